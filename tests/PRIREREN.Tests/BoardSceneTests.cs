using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;
using Xunit;

/// <summary>
/// The board scene as the host builds it: the player's army is dragged on the board and the move is
/// played by the rules.
/// </summary>
[Collection("Engine")]
public class BoardSceneTests
{
	[Fact]
	public void ArmyDraggedOntoANeighbourRegionMovesThere()
	{
		EngineHost.Reset();
		// With no board set up, the board scene sets up its own (Rome against Egypt).
		GameSingleton.Instance.resetBoardRulesManager();
		ScenariiManager.Instance.SetScenario(null);
		EngineHost.SceneBuilder = Scenes.Build;
		Application.LoadLevel("BoardGame");
		for (int frame = 0; frame < 10; frame++) EngineHost.Frame();
		BoardRulesManager rules = GameSingleton.Instance.BoardRulesManager;

		UnitVisual army = null;
		foreach (UnitVisual visual in Object.FindObjectsOfType(typeof(UnitVisual)))
			if (visual.Unit.Civilization == rules.GetCurrentPlayer().Civilization && visual.Unit.MovementPoints > 0) army = visual;
		int from = rules.GetRegionForUnit(army.Unit);
		int to = System.Array.Find(MapInfo.Instance.GetNeighbours(from), r => !MapInfo.Instance.IsSea(r) && rules.GetUnitForRegion(r) == null);

		// Pressed on the banner, held while it goes over to the neighbour's strip, released there.
		Vector3 start = army.collider.bounds.center, end = new Vector3(BoardPieces.RegionX(to), start.z, 0);
		for (int step = 0; step <= 5; step++)
		{
			Input.SetMouse(Vector3.Lerp(new Vector3(start.x, start.z, 0), end, step / 5f), true);
			EngineHost.Frame();
		}
		for (int frame = 0; frame < 30; frame++) EngineHost.Frame();

		Assert.Equal(to, rules.GetRegionForUnit(army.Unit));
		EngineHost.Reset();
	}
}
