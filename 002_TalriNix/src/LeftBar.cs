/*
 * Draws the current player's left portrait bar and turns clicks into events: a hero portrait, a
 * smaller portrait per general, and an army button that cycles through the player's units with
 * movement points left. Clicks raise Recentred with selectUnit true, and a second portrait click
 * within 0.4 seconds also raises UnitPortraitDoubleClicked. Start subscribes to GUIManager's
 * left-panel events, which reach the same handlers. So armyClicked and the army button share
 * _selectedUnitIndex and continue one cycle.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
public class LeftBar : MonoBehaviour
{
	public delegate void UnitPortraitDoubleClickedHandler(PRIREREN.SubUnit subUnit);
	
	public event UnitPortraitDoubleClickedHandler UnitPortraitDoubleClicked;
	
	public delegate void UnitVisualRecentredHandler(PRIREREN.Unit unit, bool selectUnit);
	
	public event UnitVisualRecentredHandler Recentred;
	
	/// <summary>
	/// Hero and general portraits share this window through _lastClickDate, so a hero click
	/// followed within it by a general click also counts as a double click on the general.
	/// </summary>
	private const float _MAX_DELAY_FOR_DOUBLECLICK_SECONDS = 0.4f;
	
	private int update_turn_;
	
	private GUIManager gui_manager_;
	
	private List<PRIREREN.Unit> ownedAndMovableUnits;
	
	private float _top;
	private float _left;
	private float _width;
	private float _height;
	
	float _lastClickDate = 0.0f;
	
	/// <summary>
	/// Kept between calls and clamped before use, because the list of movable units may shrink
	/// between clicks.
	/// </summary>
	int _selectedUnitIndex = 0;
	
	BoardGameManager _boardGameManager;
	PRIREREN.BoardRulesManager _boardRulesManager;

	void Start ()
	{
		// Start needs a scene object named GUIManager and a BoardGameManager on this same
		// GameObject.
		gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		
		update_turn_ = 0;
		
		_boardGameManager = GetComponent<BoardGameManager>();
		_boardRulesManager = _boardGameManager.RulesManager;
		
		int margin_top = 16;
		int margin_left = 16;
		
		_width = Screen.height / 6;
		_height = Screen.height;
		_top = margin_top;
		_left = margin_left;
		
		gui_manager_.left_panel_army_clicked += armyClicked;
		gui_manager_.left_panel_unit_selected += unitClicked;
		gui_manager_.left_panel_unit_double_clicked += unitDoubleCLicked;
		
		ownedAndMovableUnits = new List<PRIREREN.Unit>();
	}
	
	void Update()
	{
		if(!_boardRulesManager.GetCurrentPlayer().CPUDriven)
		{
			gui_manager_.updateHeroLeft();
			gui_manager_.updateGeneralsLeft(false);
		}
	}
	
	void armyClicked()
	{
		ownedAndMovableUnits.Clear();
		
		foreach(PRIREREN.Unit unit in _boardRulesManager.BoardState.Units)
		{
			if(unit.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization && unit.MovementPoints > 0)
				ownedAndMovableUnits.Add(unit);
		}
		
		if(ownedAndMovableUnits.Count > 0)
		{
			// The index is clamped first, then advanced. With 3 movable units and a stale index of
			// 5, it becomes 2, then (2 + 1) % 3 = 0, so the cycle restarts at the first unit.
			if(_selectedUnitIndex >= ownedAndMovableUnits.Count)
				_selectedUnitIndex = ownedAndMovableUnits.Count - 1;
			
			_selectedUnitIndex = ++_selectedUnitIndex % ownedAndMovableUnits.Count;
			Recentred(ownedAndMovableUnits[_selectedUnitIndex], true);
		}
	}
	
	void unitClicked(PRIREREN.Unit unit)
	{
		Recentred(unit, true);
	}
	
	void unitDoubleCLicked(PRIREREN.SubUnit unit)
	{
		UnitPortraitDoubleClicked(unit);
	}
	
	/// <summary>
	/// Heights are laid out from the bar width. For a width of 180, the hero button is 180 square,
	/// each general 135 square with 11 pixels between, and the army strip 90 high, so two generals
	/// give 2*135 + 180 + 2*11 + 90 = 562.
	/// </summary>
	void leftBarDisplay(int id)
	{
		List<PRIREREN.SubUnits.General> generals = new List<PRIREREN.SubUnits.General>();
		foreach(PRIREREN.SubUnits.General general in _boardRulesManager.GetGeneralListForPlayer(_boardRulesManager.GetCurrentPlayer()))
		{
			generals.Add(general);
		}
		
		int width = System.Convert.ToInt32(_width);
		int buttonHeightAndWidth = width;
		int buttonEmptySpace = buttonHeightAndWidth * 3 / 4;
		int betweenTwoButtonSpace = buttonHeightAndWidth * 1 / 16;
		int armyButtonSpace = buttonHeightAndWidth / 2;
		
		int height = generals.Count * buttonEmptySpace + buttonHeightAndWidth + generals.Count * betweenTwoButtonSpace + armyButtonSpace;
		
		Rect contentRect = new Rect(0, 0, width, height);
		
		
		FingerMouse fingerMouse = FindObjectOfType(typeof(FingerMouse)) as FingerMouse;
		if (fingerMouse != null)
			fingerMouse.PushForbiddenRect(new Rect(_left, _top, contentRect.width, contentRect.height));
		
		
		//Watch out the drawing depth order
		GUI.BeginGroup(contentRect);
		
		Rect _heroButtonRect = new Rect(0, 0, buttonHeightAndWidth, buttonHeightAndWidth);
		
		// With no hero unit on the board, the grayscale portrait is drawn as a plain texture that
		// takes no clicks.
		if(_boardRulesManager.GetHeroUnitForPlayer(_boardRulesManager.GetCurrentPlayer()) != null)
		{
			if(GUI.Button(_heroButtonRect, Resources.Load("SubUnits/Portraits/" + _boardRulesManager.GetCurrentPlayer().Civilization + "/Hero") as Texture))
			{
				Recentred(_boardRulesManager.GetHeroUnitForPlayer(_boardRulesManager.GetCurrentPlayer()), true);
				
				if(Time.realtimeSinceStartup - _lastClickDate < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS)
					UnitPortraitDoubleClicked(_boardRulesManager.GetHeroForPlayer(_boardRulesManager.GetCurrentPlayer()));
				
				_lastClickDate = Time.realtimeSinceStartup;
			}
		}
		else
			GUI.DrawTexture(_heroButtonRect, Resources.Load("SubUnits/Portraits/" + _boardRulesManager.GetCurrentPlayer().Civilization + "/Hero_grayscale") as Texture);
		
		for(int i = 0; i < generals.Count; i++)
		{
			// For a 180-pixel bar, general i sits at y = 180 + 11 + 146 * i, and its portrait path
			// uses the general's runtime class name.
			if(GUI.Button(new Rect(0, buttonHeightAndWidth + betweenTwoButtonSpace + (buttonEmptySpace + betweenTwoButtonSpace) * i, buttonEmptySpace, buttonEmptySpace), Resources.Load("SubUnits/Portraits/" + generals[i].Civilization + "/" + generals[i].GetType().Name) as Texture))
			{
				Recentred(_boardRulesManager.GetSubUnitUnit((PRIREREN.SubUnit) generals[i]), true);
				if(Time.realtimeSinceStartup - _lastClickDate < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS)
					UnitPortraitDoubleClicked(generals[i]);
				
				_lastClickDate = Time.realtimeSinceStartup;
			}
		}
		
		Texture armyButtonTex = (FindObjectOfType(typeof(AssetHolder)) as AssetHolder).UnitToUnitButtonDisabledTex[(int)_boardRulesManager.GetCurrentPlayer().Civilization];
		// The width keeps a 98:91 ratio to the strip height in integer math, so 90 gives 96.
		int armyButtonWidth = armyButtonSpace * 98 / 91;
		
		GUI.BeginGroup(new Rect(0, height - armyButtonSpace, width, armyButtonSpace));
		
		// This list is built locally on each GUI pass, apart from the field that armyClicked
		// fills, so the button follows current movement points.
		List<PRIREREN.Unit> ownedAndMovableUnits = new List<PRIREREN.Unit>();
		
		foreach(PRIREREN.Unit unit in _boardRulesManager.BoardState.Units)
		{
			if(unit.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization && unit.MovementPoints > 0)
				ownedAndMovableUnits.Add(unit);
		}
		
		Rect armyRect = new Rect(0, 0, armyButtonWidth, armyButtonSpace);
		
		if(ownedAndMovableUnits.Count > 0)
		{
			if(_selectedUnitIndex >= ownedAndMovableUnits.Count)
				_selectedUnitIndex = ownedAndMovableUnits.Count - 1;
			
			if(GUI.Button(armyRect, string.Empty, _boardGameManager.LeftBarSkin.GetStyle(_boardRulesManager.GetCurrentPlayer().Civilization.ToString() + "UnitToUnitButton")))
			{
				_selectedUnitIndex = ++_selectedUnitIndex % ownedAndMovableUnits.Count;
				Recentred(ownedAndMovableUnits[_selectedUnitIndex], true);
			}
		}
		else
		{
			// With nothing left to move, the disabled texture is shown as a button whose click is
			// ignored.
			GUI.Button(armyRect, armyButtonTex);
		}
		
		GUI.EndGroup();
		GUI.EndGroup();
	}
}
