/*
 * Shows what a region's special location holds and lets a unit standing there act on it.
 * InitializeLocationDiscoveryWindow stores the unit, the region IDs, the territory flag and an
 * optional search puzzle manager, sizes the window, and creates the AScroll that
 * DrawPRIRERENWindow polls for the top position. On every pass, specialLocationWindowDisplay
 * derives three flags from whether a unit and a puzzle manager are present. It uses them to choose
 * region or monster text, income, a loot or scout preview, and search or fight buttons.
 * SetHasGotItemFlag and SetEarnedMoney feed the loot display after a search, and the buttons hand
 * control to GameSingleton, _boardRulesManager or a new ItemDescriptionWindow.
 */
using UnityEngine;

using System;
using PRIREREN;
using PRIREREN.RuleManagers;
using PRIREREN.SubUnits;

public class SpecialLocationWindow : PRIRERENWindow
{
	/// <summary>
	/// Handler type for MonsterFightAutoSolved, which is raised after the auto button resolves a
	/// monster fight and before this component is destroyed.
	/// </summary>
	public delegate void MonsterFightAutoSolvedHandler();

	public event SpecialLocationWindow.MonsterFightAutoSolvedHandler MonsterFightAutoSolved;

	/// <summary>
	/// Unit that opened the window; when it is null and no puzzle manager is set, the window shows
	/// a plain region view with income and a close button.
	/// </summary>
	private Unit _searchingUnit;

	/// <summary>
	/// With a unit and no puzzle manager, true switches the text to the region's monster and the
	/// buttons to escape, fight and auto.
	/// </summary>
	private bool _isMonsterTerritory;

	private int _regionID;

	/// <summary>
	/// Region passed to EscapeFight, StartFight and InitFight together with the unit.
	/// </summary>
	private int _previousUnitRegionID;

	/// <summary>
	/// Null before a search; once set, the window shows the search result text, loot, earned money
	/// and score.
	/// </summary>
	private PuzzleRuleManager _puzzleRuleManager;

	/// <summary>
	/// Set through SetHasGotItemFlag; while a puzzle manager is set, false puts a red cross over
	/// the loot icon.
	/// </summary>
	private bool _hasGotItem;

	/// <summary>
	/// Shown in the loot zone in place of the map's money value while a puzzle manager is set.
	/// </summary>
	private int _earnedMoney;

	/// <summary>
	/// Made in InitializeLocationDiscoveryWindow; its init gives the first top and update gives
	/// each later one.
	/// </summary>
	private AScroll scroller_;

	private float scale_ = 1f;

	public override void DrawPRIRERENWindow()
	{
		// The top only moves while GUI input is enabled and a scroller exists.
		if (GUI.enabled && scroller_ != null)
		{
			_top = scroller_.update();
		}

		GUI.skin = this._skin;

		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0f, 0f, _width, _height), Resources.Load("GUI/SpecialLocationWindow/Wallpaper") as Texture);
		this.specialLocationWindowDisplay(0);
		GUI.EndGroup();
	}

	public void InitializeLocationDiscoveryWindow(Unit unit, bool isMonsterTerritory, int regionID, int previousUnitRegionID, SearchRuleManager searchRuleManager)
	{
		// Width over 1600 gives scale 2 and font factor 14, over 1200 gives 1.4 and 6, and any
		// other width gives 1.35 and 4, so every width sets scale_.
		if(Screen.width > 1600)
		{
			scale_ = 2f;
			AFontHelper.set_scale_factor(14);
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.4f;
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			scale_ = 1.35f;
			AFontHelper.set_scale_factor(4);
		}
		this._searchingUnit = unit;
		this._isMonsterTerritory = isMonsterTerritory;
		this._regionID = regionID;
		this._previousUnitRegionID = previousUnitRegionID;
		this._skin = this._assetHolder.SpecialLocationWindowSkin;
		// The search manager is stored in the base-typed field, which the draw code tests for null
		// and for SearchRuleManager.
		this._puzzleRuleManager = searchRuleManager;
		// Any earlier scroller is replaced by a new one, so calling this again restarts the top
		// position from init.
		if (scroller_ != null)
		{
			scroller_ = null;
		}

		// The window is 512 × 484 times scale_ and centered horizontally only; e.g. a 1280-wide
		// screen gives scale 1.4, a 716.8 × 677.6 window and left 281.6.
		_width = 512f * scale_;
		_height = 484f * scale_;
		_left = (Screen.width - _width) / 2f;
		scroller_ = new AScroll();
		_top = scroller_.init(_height, false, false, true);
		allowDisplay();
	}

	private void Update()
	{
	}

	private void specialLocationWindowDisplay(int id)
	{
		// The font tiers match InitializeLocationDiscoveryWindow and are set again on each pass
		// because set_scale_factor is a shared static setting.
		if(Screen.width > 1600)
		{
			AFontHelper.set_scale_factor(14);
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			AFontHelper.set_scale_factor(4);
		}

		// The content zone is 89/96 × 39/48 of the window, and the location picture keeps a
		// 250:512 aspect; e.g. a _height of 677.6 gives a 551-high zone and a 269-wide picture.
		int zoneHauteur = System.Convert.ToInt32(this._height * 39f / 48f);
		int zoneLargeur = System.Convert.ToInt32(this._width * 89f / 96f);
		GUI.BeginGroup(new Rect(this._width * 1f / 24f, this._height * 5f / 48f, zoneLargeur, zoneHauteur));
		int largeurTexture = System.Convert.ToInt32(zoneHauteur * 250 / 512);
		GUI.DrawTexture(new Rect(0f, 0f, largeurTexture, zoneHauteur / 1), Resources.Load("SpecialLocations/" + this._regionID + string.Empty) as Texture);
		// The right panel takes 29/48 of the zone width and is pinned to its right edge.
		int rightPanelWidth = zoneLargeur * 29 / 48;
		int rightHeight = zoneHauteur * 95 / 96;

		GUI.BeginGroup(new Rect((float)(zoneLargeur - rightPanelWidth), 0f, rightPanelWidth, rightHeight));
		Rect titleRect = new Rect(0,
		                          0,
		                          rightPanelWidth,
		                          rightHeight / 16);
		Rect descRect = new Rect(0,
		                         rightHeight * 5 / 64,
		                         rightPanelWidth,
		                         rightHeight / 2);

		// fighting means the unit has an Eclaireur and enables the loot preview; canDisplayPieces
		// means a unit or a puzzle manager exists; isLayingInTerritory means a unit but no search
		// yet, which enables the action buttons.
		bool fighting = (_searchingUnit != null)
			&& (_searchingUnit.SubUnits.Exists(x=> x is Eclaireur));//there is an explorer in this list
		bool canDisplayPieces = (_searchingUnit != null) 
			|| (_puzzleRuleManager != null);
		bool isLayingInTerritory = (_searchingUnit != null) 
			&& (_puzzleRuleManager == null);

		if (_puzzleRuleManager == null)
		{
			// A unit in monster territory sees the name and description of the first subunit of
			// the region's board unit; if the board returns no unit, title and description stay
			// blank.
			if (_searchingUnit != null 
			    && _puzzleRuleManager == null
			    && _isMonsterTerritory)
			{
				if (_boardRulesManager.GetUnitForRegion(_regionID) != null)
				{
					GUI.Label(titleRect, _boardRulesManager.GetUnitForRegion(_regionID).SubUnits[0].Name, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, false, true));
					GUI.Label(descRect, _boardRulesManager.GetUnitForRegion(_regionID).SubUnits[0].Description, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
				}
			}
			else
			{
				GUI.Label(titleRect, PRIREREN.MapInfo.Instance.GetRegionName(_regionID), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, false, true));

				// An empty special location shows the region description, otherwise its content
				// text.
				if (_boardRulesManager.BoardState.IsSpecialLocationEmpty(_regionID))
					GUI.Label(descRect, PRIREREN.MapInfo.Instance.GetRegionDescription(_regionID), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
				else
					GUI.Label(descRect, PRIREREN.MapInfo.Instance.GetRegionContent(_regionID), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
			}
			
			// Inside this branch no puzzle manager is set, so the test passes only when there is
			// also no unit; income therefore appears only in the plain region view.
			if (!canDisplayPieces && !isLayingInTerritory)
			{
				//money display zone
				int incomeZoneWidth = rightPanelWidth;
				int incomeZoneHeight = rightHeight / 8;

				// The income strip is 1/8 of the panel height and starts 1.2 strip heights above
				// the bottom; the symbol keeps its aspect and the value sits to its right in 1/5
				// of the width.
				GUI.BeginGroup(new Rect(0f, rightHeight - 1.2f * incomeZoneHeight, incomeZoneWidth, incomeZoneHeight));
				int incomeTexHeight = incomeZoneHeight;
				int incomeTexWidth = this._assetHolder.IncomeSymbolTex.width * incomeTexHeight / this._assetHolder.IncomeSymbolTex.height;
				GUI.DrawTexture(new Rect(0f, 0f, incomeTexWidth, incomeTexHeight), this._assetHolder.IncomeSymbolTex);

				GUI.Label(new Rect(incomeTexWidth, 0f, incomeZoneWidth / 5, incomeZoneHeight), PRIREREN.MapInfo.Instance.GetRegionIncome(this._regionID).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black, false, true));

				GUI.EndGroup();
			}
		}
		else if (_puzzleRuleManager is SearchRuleManager)
		{
			GUI.Label(titleRect, PRIREREN.MapInfo.Instance.GetRegionName(_regionID), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, false, true));
			// The result is read through an as-cast to SearchPuzzleResult, so Result must be of
			// that type here.
			GUI.Label(descRect, ((_puzzleRuleManager.Result as SearchRuleManager.SearchPuzzleResult).Text), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
		}

		if (canDisplayPieces)
		{
			//subunit pieces zone
			int picesZoneWidth = rightPanelWidth;
			// The pieces zone starts halfway down the panel and is a quarter tall; the message
			// fills its top third and the icons its lower two thirds.
			int picesZoneHeight = rightHeight * 1 / 4;
			GUI.BeginGroup(new Rect(0f, rightHeight * 48 / 96, picesZoneWidth, picesZoneHeight));
			
			string piecesMessage;
			// Message priority: loot after a search, then the scout report when an Eclaireur is
			// present, otherwise no report.
			if (_puzzleRuleManager != null)
			{
				piecesMessage = LocalizationManager.Instance.GetString(LocalizationID.ID_SPECIAL_LOCATION_WINDOW_LOOT);
			}
			else if (fighting)
			{
				piecesMessage = LocalizationManager.Instance.GetString(LocalizationID.ID_SPECIAL_LOCATION_WINDOW_SCOUT_REPORT);
			}
			else
			{
				piecesMessage = LocalizationManager.Instance.GetString(LocalizationID.ID_SPECIAL_LOCATION_WINDOW_SCOUT_NO_REPORT);
			}
			GUI.Label(new Rect(0f, 0, picesZoneWidth, picesZoneHeight / 3), piecesMessage, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, false, true));

			int icone_item_height = picesZoneHeight * 2 / 3;
			int icone_item_width = icone_item_height;
			int icone_money_height = icone_item_height;
			// The money icon keeps the loot texture's aspect at the same height as the square item
			// icon.
			int icone_main_width = icone_item_height * this._assetHolder.MoneyLootVisualTex.width / this._assetHolder.MoneyLootVisualTex.height;

			Rect iconRect;
			// After a search or when scouting, the item and money are previewed; the item ID comes
			// from MapInfo for this region.
			if (fighting || _puzzleRuleManager != null)
			{ 
				//display piece reward
				iconRect = new Rect(picesZoneWidth / 8, picesZoneHeight - icone_item_height, icone_item_width, icone_item_height);
				GUI.DrawTexture(iconRect, Resources.Load("items/" + MapInfo.Instance.GetItemIDForSpecialLocation(this._regionID) ) as Texture);

				// An invisible button over the icon adds an ItemDescriptionWindow for that item to
				// this GameObject on each click.
				if (GUI.Button(iconRect, string.Empty, this._skin.GetStyle("InvisibleButton")))
				{
					ItemDescriptionWindow itemWindow = this.gameObject.AddComponent<ItemDescriptionWindow>();
					itemWindow.SetItemToDisplay(ItemsInfo.Instance.GetItemFromID(MapInfo.Instance.GetItemIDForSpecialLocation(this._regionID)));
				}

				GUI.DrawTexture(new Rect(picesZoneWidth * 5 / 8,
				                         picesZoneHeight - icone_money_height,
				                         icone_main_width,
				                         icone_money_height), this._assetHolder.MoneyLootVisualTex);
				
				// The amount is _earnedMoney after a search, otherwise the map's money for the
				// location, right-aligned to the left of the money icon.
				GUI.Label(new Rect(0,
				                   picesZoneHeight / 3,
				                   picesZoneWidth * 5 / 8,
				                   icone_money_height / 2),
				          _puzzleRuleManager != null ? 
				          		_earnedMoney.ToString() : 
				          		MapInfo.Instance.GetMoneyForSpecialLocation(_regionID).ToString(), 
				          AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black, false, true));
			}
			else
			{
				//display interrogation mark
				iconRect = new Rect((picesZoneWidth - icone_item_width) * 0.5f,
				                         picesZoneHeight - icone_item_height,
				                         icone_item_width,
				                         icone_item_height);
				// Without scouting or a search, the loot is hidden behind an unknown-unit texture
				// centered in the zone.
				GUI.DrawTexture(iconRect, this._assetHolder.UnknowUnitTex[6]);
			}

			// A puzzle manager always leads to the preview branch above, so the red cross covers
			// the item icon while _hasGotItem is false.
			if (_puzzleRuleManager != null && !_hasGotItem)
			{
				GUI.DrawTexture(iconRect, _assetHolder.RedCrossTex);
			}

			GUI.EndGroup();
		}

		//Fight Button zone
		if (isLayingInTerritory)
		{
			if (!_isMonsterTerritory)
			{
				//search button
				int buttonWidth = rightPanelWidth * 3 / 4;
				// The search button is 3/4 of the panel width, with its height taken from the
				// SearchButton background's aspect, and sits 1/16 of the panel height above the
				// bottom.
				int buttonHeight = System.Convert.ToInt32(buttonWidth * this._skin.GetStyle("SearchButton").normal.background.height / this._skin.GetStyle("SearchButton").normal.background.width);
				if (GUI.Button(new Rect((rightPanelWidth - buttonWidth) / 2, rightHeight - (buttonHeight + rightHeight / 16), buttonWidth, buttonHeight), string.Empty, this._skin.GetStyle("SearchButton")))
				{
					// Starts a search puzzle on a 9 × 9 board with six token types, the board
					// difficulty, the unit and this region.
					GameSingleton.Instance.StartPuzzle(new SearchRuleManager(new PuzzleState(9, 9, new PRIREREN.Enums.TokenType[]{ PRIREREN.Enums.TokenType.Search0,
						PRIREREN.Enums.TokenType.Search1,
						PRIREREN.Enums.TokenType.Search2,
						PRIREREN.Enums.TokenType.Monster, 
						PRIREREN.Enums.TokenType.Search3,
						PRIREREN.Enums.TokenType.Key }, 6),
					                                                 this._boardRulesManager.Difficulty,
					                                                 this._searchingUnit,
					                                                 _regionID));
					// Leaves at once, so nothing further is drawn this pass.
					return;
				}

				// The localized caption is drawn after the button in the same rectangle, so it
				// appears on top.
				GUI.Label(new Rect((rightPanelWidth - buttonWidth) / 2, rightHeight - (buttonHeight + rightHeight / 16), buttonWidth, buttonHeight), LocalizationManager.Instance.GetString(LocalizationID.ID_SPECIAL_LOCATION_WINDOW_SEARCH), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, false, true));
				
				// In scenario 1 at objective index 5 or 6, a right-pointing arrow 1/8 of the
				// window width is drawn at x 0 of the current group, 20/32 of the window height
				// down.
				if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID >= 0 && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID == 1)
				{
					if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 5
						|| PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 6)
					{
						int taille_eclair = System.Convert.ToInt32(_width * 2f / 16f);
						drawArrow(new Rect(_width * 0f / 32f, _height * 20f / 32f, taille_eclair, taille_eclair), "right");
					}
				}
			}
			else
			{
				//fight or escape buttons
				int rightPanelWidthMonster = rightPanelWidth;
				// The action strip starts 17/24 down the panel and is a third of its height;
				// escape and fight are 16/48 of its width, auto is 15/48 at the right edge, and
				// each height follows its background's aspect.
				int monsterZoneHeight = rightHeight / 3;
				GUI.BeginGroup(new Rect(0f, rightHeight * 17 / 24, rightPanelWidthMonster, monsterZoneHeight));

				//escape button
				GUIStyle finalEscapeStyle = this._skin.GetStyle("RetreatButton");
				int largeurBoutonEscape = rightPanelWidthMonster * 16 / 48;
				int hauteurBoutonEscape = largeurBoutonEscape * finalEscapeStyle.normal.background.height / finalEscapeStyle.normal.background.width;
				Rect escapeButtonRect = new Rect(0f, monsterZoneHeight * 1 / 4, largeurBoutonEscape, hauteurBoutonEscape);

				// Escape can only be clicked when the scenario's restrictors authorize a
				// FightingRetreatEvent; otherwise a disabled texture takes its place.
				if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.FightingRetreatEvent(), false))
				{
					if (GUI.Button(escapeButtonRect, string.Empty, finalEscapeStyle))
					{
						// EscapeFight gets the unit, the region's monster unit and the previous
						// region; Object.Destroy is deferred, so the rest of this pass still runs.
						this._boardRulesManager.EscapeFight(_searchingUnit, _boardRulesManager.GetUnitForRegion(_regionID), _previousUnitRegionID);
						UnityEngine.Object.Destroy(this);
					}
				}
				else
				{
					GUI.DrawTexture(escapeButtonRect, this._assetHolder.EscapeButtonDisableTex);
				}

				//fight button
				GUIStyle finalFightStyle = this._skin.GetStyle("AttackButton");
				int fightButtonWidth = rightPanelWidthMonster * 16 / 48;
				int fightButtonHeight = fightButtonWidth * finalFightStyle.normal.background.height / finalFightStyle.normal.background.width;
				if (GUI.Button(new Rect(rightPanelWidthMonster * 34 / 96, monsterZoneHeight * 13 / 48, fightButtonWidth, fightButtonHeight), string.Empty, finalFightStyle))
				{
					// Fight is always offered and passes the difficulty, the unit, the region's
					// monster unit and the previous region to StartFight.
					GameSingleton.Instance.StartFight(this._boardRulesManager.Difficulty, _searchingUnit, _boardRulesManager.GetUnitForRegion(_regionID), _previousUnitRegionID);
				}

				//auto button
				GUIStyle finalAutoStyle = this._skin.GetStyle("AutoButton");
				int autoButtonWidth = rightPanelWidthMonster * 15 / 48;
				int autoButtonHeight = autoButtonWidth * finalAutoStyle.normal.background.height / finalAutoStyle.normal.background.width;
				Rect autoButtonRect = new Rect(rightPanelWidthMonster - autoButtonWidth, monsterZoneHeight * 1 / 4, autoButtonWidth, autoButtonHeight);

				if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.FightingAutoResolverEvent(), false))
				{
					if (GUI.Button(autoButtonRect, string.Empty, finalAutoStyle))
					{
						//launch auto resolution (ironically, the puzzle instance will be created there
						//on main board!)
						GameSingleton.Instance.InitFight(this._boardRulesManager.Difficulty,
						                                      this._searchingUnit,
						                                      this._boardRulesManager.GetUnitForRegion(_regionID),
						                                      this._previousUnitRegionID);

						// InitFight has run just before, and the puzzle manager is read from
						// GameSingleton only now, so the resolver gets what InitFight left there;
						// subscribers are then told and the window removed.
						new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, _searchingUnit);

						MonsterFightAutoSolved();

						UnityEngine.Object.Destroy(this);
						return;
					}
				}
				else
				{
					GUI.DrawTexture(autoButtonRect, _assetHolder.AutoButtonDisabledTex);
				}

				GUI.EndGroup();
			}
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();

		//close button zone
		if (!_isMonsterTerritory || _searchingUnit == null)
		{
			// The close button is hidden whenever a unit is in monster territory, with or without
			// a search; it is 13% of the window width and height, bottom-right with a 10% margin.
			float buttonWidth = this._width * 0.13f;
			float buttonHeight = this._height * 0.13f;
			float buttonLeft = this._width - buttonWidth * 1.1f;
			float buttonTop = this._height - buttonHeight * 1.1f;
			if (GUI.Button(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), string.Empty))
			{
				closeWindow();
			}
		}

		//score zone
		if (_puzzleRuleManager != null)
		{
			// The score strip appears after a search and uses fixed pixel offsets (93 up from the
			// bottom, 62 tall) without scale_; the flexible spaces center the score texture and
			// value horizontally and the value vertically.
			GUILayout.BeginArea(new Rect(largeurTexture, _height - 93, _width - largeurTexture, 62));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62));

			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_puzzleRuleManager.Result.Score.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperLeft, Color.black, false, true));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	/// <summary>
	/// Read by the loot zone on each pass while a puzzle manager is set.
	/// </summary>
	public void SetHasGotItemFlag(bool hasGotItem)
	{
		this._hasGotItem = hasGotItem;
	}
	
	/// <summary>
	/// Shown as the loot amount on each pass while a puzzle manager is set.
	/// </summary>
	public void SetEarnedMoney(int earnedMoney)
	{
		this._earnedMoney = earnedMoney;
	}
}
