/*
 * Displays the start-of-turn report for the current player: turn number, day name, the income and
 * spending breakdown, and the net gold change. Start fixes the size from the screen width and
 * hands the vertical position to an AScroll, which DrawPRIRERENWindow advances each frame while
 * the GUI is enabled. All figures are read from the current player's finances on every repaint.
 * The close button resets those counters before closing the window.
 */
using UnityEngine;
using System;
using PRIREREN;
using PRIREREN.Scenarii;

public class BeginTurnWindow : PRIRERENWindow
{
	/// <summary>
	/// Size multiplier: 2 above 1900 pixels wide, 1.5 above 1200, and 1 otherwise. On a 1920-wide
	/// screen this turns the 300x482 base into 600x964.
	/// </summary>
	float scale_ = 1;
	AScroll scroller_;

	void Start ()
	{
		if (Screen.width > 1900)
		{
			scale_ = 2;
			AFontHelper.set_scale_factor(12);
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.5f;
			AFontHelper.set_scale_factor(4);
		}
		else
		{
			// Narrower screens keep the default scale of 1 and a font factor of 0.
			AFontHelper.set_scale_factor(0);
		}

		_skin = _assetHolder.BeginTurnWindowSkin;
		_width = 300*scale_;
		_height = 482*scale_;
		
		scroller_ = new AScroll();
		// The scroller owns the vertical position; it supplies the starting top and animates it in
		// DrawPRIRERENWindow.
		_top = scroller_.init(_height, false, false, true);
		_left = (Screen.width - _width) / 2;

		allowDisplay();
	}
	
	public override void DrawPRIRERENWindow()
	{
		// Set again on each draw because the same static font helper is given other values by
		// other windows.
		if (Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(12);
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(4);
		}
		else
		{
			AFontHelper.set_scale_factor(0);
		}

		// The scroll position advances only while the GUI is enabled, so the window stays still
		// while GUI input is disabled.
		if (GUI.enabled)
		{
			_top = scroller_.update();
		}

		GUI.skin = _skin;
		GUILayout.BeginArea(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/BeginTurnWindow/Wallpaper") as Texture);
		beginTurnWindowsDisplay(0);
		GUILayout.EndArea();
	}
	
	private void beginTurnWindowsDisplay(int id)
	{
		// Label and value styles differ only in alignment, so a label and its value in the same
		// row are left- and right-aligned.
		GUIStyle labelIncomeStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleLeft, Color.black, false, true);
		GUIStyle valueIncomeStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleRight, Color.black, false, true);
		
		GUI.Label(new Rect(0, (_height*1/16), _width, _height/8),
			LocalizationManager.Instance.GetString(LocalizationID.ID_TURN)+" "+ _boardRulesManager.BoardState.CurrentTurn, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.black));
		
		// The day name key is built from the current day, for example "Day/3/Name".
		GUI.Label(new Rect((_width/4), _height*10/64, _width/2, _height/12),
			LocalizationManager.Instance.GetString("Day/"+_boardRulesManager.GetCurrentDay()+"/Name"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.UpperCenter, Color.black));
		
		// The income and expense titles start a little under halfway across the window.
		int posLeftIncomeSpending = Convert.ToInt32(_width*14/30);
		
		GUI.Label(new Rect(posLeftIncomeSpending, _height*23/96, (_width - posLeftIncomeSpending), _height/16),
			LocalizationManager.Instance.GetString(LocalizationID.ID_INCOMES_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black));
		
		GUI.Label(new Rect(posLeftIncomeSpending, _height*2/4, (_width - posLeftIncomeSpending), _height/16),
			LocalizationManager.Instance.GetString(LocalizationID.ID_EXPENSES_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black));
		
		int iconSize = Convert.ToInt32(_width*1/2);
		int posLeftIncome = Convert.ToInt32(_width*1/16);
		// posTopIncome sets the block height and the row spacing. At scale 1 it is 261 for a
		// 482-pixel height, so lineHeightIncome is 65 and each row is 21 pixels tall.
		int posTopIncome = Convert.ToInt32(_height*13/24);
		float posBlockIncome = _width*0.2f;
		
		GUI.BeginGroup(new Rect(posLeftIncome, _height*25/96, iconSize*1.5f, _height*13/24));
		int lineHeightIncome = posTopIncome/4;
		
		// Territory income		
		GUI.BeginGroup(new Rect(0, posTopIncome*9/96, iconSize*1.5f, posTopIncome/4));
		// The three rows sit at offsets of 0, one third and two thirds of lineHeightIncome. The
		// value column starts a fifth of the window width to the right.
		GUI.Label(new Rect(0, 0, iconSize, lineHeightIncome/3),
			LocalizationManager.Instance.GetString(LocalizationID.ID_INCOMES_TERRITORIES), labelIncomeStyle);
		GUI.Label(new Rect(posBlockIncome, 0, iconSize, lineHeightIncome/3),
			_boardRulesManager.GetCurrentPlayer().Finances.TerritoriesIncomes.ToString(), valueIncomeStyle);
		GUI.Label(new Rect(0, lineHeightIncome/3, iconSize, lineHeightIncome/3),
			LocalizationManager.Instance.GetString(LocalizationID.ID_INCOMES_CITIES), labelIncomeStyle );
		GUI.Label(new Rect(posBlockIncome, lineHeightIncome/3, iconSize, lineHeightIncome/3),
			_boardRulesManager.GetCurrentPlayer().Finances.CityIncomes.ToString(), valueIncomeStyle);
		GUI.Label(new Rect(0, lineHeightIncome*2/3, iconSize, lineHeightIncome/3),
			LocalizationManager.Instance.GetString(LocalizationID.ID_INCOMES_EVENTS), labelIncomeStyle);
		GUI.Label(new Rect(posBlockIncome, lineHeightIncome*2/3, iconSize, lineHeightIncome/3),
			_boardRulesManager.GetCurrentPlayer().Finances.EventIncomes.ToString(), valueIncomeStyle);
		GUI.EndGroup();
		
		// Event spendings		
		GUI.BeginGroup(new Rect(0, posTopIncome*14/24, iconSize*1.5f, posTopIncome/4));		
		// The first row slot in the spending group is left empty, so its two rows sit in the
		// second and third positions.
		GUI.Label(new Rect(0, lineHeightIncome/3, iconSize, lineHeightIncome/3),
			LocalizationManager.Instance.GetString(LocalizationID.ID_EXPENSES_EVENTS), labelIncomeStyle);
		GUI.Label(new Rect(posBlockIncome, lineHeightIncome/3, iconSize, lineHeightIncome/3),
			_boardRulesManager.GetCurrentPlayer().Finances.EventSpendings.ToString(), valueIncomeStyle);		
		GUI.Label(new Rect(0, lineHeightIncome*2/3, iconSize, lineHeightIncome/3),
			LocalizationManager.Instance.GetString(LocalizationID.ID_EXPENSES_UNITS), labelIncomeStyle);
		GUI.Label(new Rect(posBlockIncome, lineHeightIncome*2/3, iconSize, lineHeightIncome/3),
			_boardRulesManager.GetCurrentPlayer().Finances.UpkeepSpendings.ToString(), valueIncomeStyle);
		GUI.EndGroup();
		
		// Totals
		GUI.Label(new Rect(posBlockIncome, posTopIncome*17/48, iconSize, posTopIncome/12),
			_boardRulesManager.GetCurrentPlayer().Finances.Incomes.ToString(), valueIncomeStyle);
		GUI.Label(new Rect(posBlockIncome, posTopIncome*27/32, iconSize, posTopIncome/12),
			_boardRulesManager.GetCurrentPlayer().Finances.Spendings.ToString(), valueIncomeStyle);
		
		GUI.EndGroup(); // end Block Income / Spending

		// Gold amount next turn
		GUI.Label(new Rect(posLeftIncome + _width*0.2f, _height*99/128, _width*21/48, _height/16),
			LocalizationManager.Instance.GetString(LocalizationID.ID_TOTAL), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black));
		
		// The net figure is computed here as total incomes minus total spendings, not read from a
		// stored field.
		GUI.Label(new Rect(posLeftIncome + posBlockIncome, _height*99/128, _width*21/48, _height/16),
			(_boardRulesManager.GetCurrentPlayer().Finances.Incomes - _boardRulesManager.GetCurrentPlayer().Finances.Spendings).ToString(), valueIncomeStyle);
		
		// Close
		if (GUI.Button(new Rect(_width*11/16, _height*7/8, _width*0.21f, _height*0.11f), ""))
		{
			// The counters are cleared only when the player presses close, so the figures stay on
			// screen until then.
			_boardRulesManager.GetCurrentPlayer().Finances.ResetCounters();
			closeWindow();
		}

		// In scenario 0 at objective index 10, an arrow pointing right is drawn near the close
		// button.
		if ((ScenariiManager.Instance.Scenario.ScenarioID >= 0) &&
		    (ScenariiManager.Instance.Scenario.ScenarioID == 0) &&
		    (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 10))
		{
			int size = Convert.ToInt32(_height*2/16);
			drawArrow(new Rect(_width*7/16, _height*14/16, size, size), "right");
		}
	}
}
