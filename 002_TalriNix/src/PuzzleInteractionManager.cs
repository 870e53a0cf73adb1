using UnityEngine;

/// <summary>
/// Base of the components that run one kind of puzzle (fight, event, search) in the puzzle scene:
/// they join the scene's grid to the rule manager held by GameSingleton. PuzzleGameManager adds
/// the one that fits the rule manager.
/// </summary>
public abstract class PuzzleInteractionManager : MonoBehaviour
{
	/// <summary>
	/// The scene's grid; found on Awake, so the grid must be in the scene before the manager is
	/// added.
	/// </summary>
	protected GridVisual _gridVisual;
	
	/// <summary>
	/// Drawn full screen on PuzzleGameManager.GUIBackground behind the puzzle; none leaves the
	/// scene's own background.
	/// </summary>
	public Texture BackgroundTexture;
	
	protected void Awake()
	{
		this._gridVisual = FindObjectOfType(typeof(GridVisual)) as GridVisual;
	}
}
