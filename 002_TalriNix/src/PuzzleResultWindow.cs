/*
 * Abstract base for puzzle result windows: Start runs the subclass's initializeWindow, then
 * allowDisplay, and each draw sets the skin, draws the shared wallpaper inside the window group
 * and hands off to puzzleResultWindowDisplay.
 */
using UnityEngine;
using PRIREREN;

public abstract class PuzzleResultWindow : PRIRERENWindow {

	/// <summary>
	/// Cleared by onItemDescriptionWindowClosed; subclasses set and read it.
	/// </summary>
	protected bool _disableInterfaceUnderItemWindow;

	protected abstract void puzzleResultWindowDisplay(int id);

	protected abstract void initializeWindow();

	protected PuzzleResultWindow()
	{
	}

	private void Start()
	{
		this.initializeWindow();
		base.allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.skin = this._skin;
		GUI.BeginGroup(new Rect(this._left, this._top, this._width, this._height));
		GUI.DrawTexture(new Rect(0f, 0f, this._width, this._height), Resources.Load("GUI/FightingResultWindow/Wallpaper") as Texture);
		this.puzzleResultWindowDisplay(0);
		GUI.EndGroup();
	}

	protected void onItemDescriptionWindowClosed()
	{
		this._disableInterfaceUnderItemWindow = false;
	}
}
