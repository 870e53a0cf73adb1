/*
 * Shows the pre-battle dialog for a fight that involves a human player, and lets that player
 * retreat, fight, or have the fight resolved automatically. Start picks a scale from the screen
 * width and centers a square window. SetFightParameters must then supply the two units and
 * regions, because the display method draws nothing while either unit is null. Each frame,
 * DrawPRIRERENWindow paints the wallpaper and calls beforeFightingWindowDisplay, which chooses
 * which side to show, builds a localized description and draws the buttons. Pressing a button
 * hands control to the board rules manager, the game singleton or the auto-resolver, and this
 * window is then removed or closed.
 */
using UnityEngine;
using System;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using PRIREREN;

public class BeforeFightingWindow : PRIRERENWindow
{
	/// <summary>
	/// Picked once when the window instance is created, so the same description variant is added to
	/// the text key on every repaint instead of changing from frame to frame.
	/// </summary>
	private int _randomText = RandomGenerator.Instance.Next(3);
	private Unit _attacker;
	private Unit _defender;
	private int _defenderRegion;
	private int _attackerRegion;

	/// <summary>
	/// Multiplier on the 420-pixel base size: at a screen width of 1920 it is 1.9, which gives a
	/// 798-pixel square window.
	/// </summary>
	float scale_ = 1;
	
	public delegate void FightAutoSolvedHandler();
	/// <summary>
	/// Raised after an auto-resolved fight has been set up and this window has been closed.
	/// </summary>
	public event FightAutoSolvedHandler FightAutoSolved; 
	
	void Start()
	{
		_skin = _assetHolder.BeforeFightingWindowSkin;
		// Thresholds are checked from the widest down, so a 1280-wide screen gets 1.6 and font
		// factor 10, and any width of 1000 or less falls through to 1.15.
		if (Screen.width > 1900)
		{
			scale_ = 1.9f;
			AFontHelper.set_scale_factor(16);
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.6f;		
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1000)
		{
			scale_ = 1.3f;		
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			scale_ = 1.15f;
			AFontHelper.set_scale_factor(2);
		}

		_width = 420 * scale_;
		_height = 420 * scale_;
		// Centers the window: with a 1080-pixel-high screen and a 798-pixel window, the top is
		// 141.
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;

		allowDisplay();
	}
	
	
	public override void DrawPRIRERENWindow()
	{
		// The font scale factor is set again on every draw because it goes through a shared static
		// helper that other windows also set to their own values.
		if (Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(16);
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			AFontHelper.set_scale_factor(2);
		}

		GUI.skin = _skin;

		GUILayout.BeginArea(new Rect(_left, _top, _width, _height));
		// The wallpaper is loaded from Resources by path on each repaint and stretched over the
		// whole area.
		GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/BeforeFightingWindow/Wallpaper") as Texture);
		beforeFightingWindowDisplay(0);
		GUILayout.EndArea();
	}
	
	public void SetFightParameters(Unit attacker, Unit defender, int defenderRegion, int attackerRegion)
	{
		_attacker = attacker;
		_defender = defender;
		_defenderRegion = defenderRegion;
		_attackerRegion = attackerRegion;
		
		// The active scenario is told about the encounter at the defender's region as soon as the
		// parameters are set, before the window is drawn.
		ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new HostileEncounteringAtRegionEvent(_defenderRegion));
	}
	
	private void beforeFightingWindowDisplay(int id)
	{
		// Nothing is drawn until both units are set. The attacking side counts as human only when
		// the current player is not CPU-driven and owns the attacker's civilization, while the
		// defending side is judged from the defender's civilization alone.
		if ((_attacker != null) && (_defender != null))
		{
			// Is a human attacking or defending?
			bool isHumanAttackingCiv = 
				(!_boardRulesManager.GetCurrentPlayer().CPUDriven 
				&& (_attacker.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization));
			bool isHumanDefendingCiv = (!_boardRulesManager.BoardState.IsCPUDrivenCivilization(_defender.Civilization));
			
			// Scout details are revealed only when a human side has at least one Eclaireur
			// sub-unit, and either side qualifies.
			bool isScoutInAttackingCiv = isHumanAttackingCiv && (_attacker.SubUnits.FindAll(x => x is Eclaireur).Count != 0);
			bool isScoutInDefendingCiv = isHumanDefendingCiv && (_defender.SubUnits.FindAll(x => x is Eclaireur).Count != 0);
			
			bool isScoutEncounter = isScoutInAttackingCiv || isScoutInDefendingCiv;
			
			// The window always shows the opposing unit. When the human attacks, the nested test
			// is already true, so the defender is shown. When only the human defends, the attacker
			// is shown. With no human on either side the result is null and the exception below is
			// thrown.
			Unit displayUnit = isHumanAttackingCiv ? 
					(_attacker.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization) ?
							_defender : _attacker
					: (isHumanDefendingCiv ? _attacker : null);
			if (displayUnit == null) 
			{
				throw new System.Exception("[BeforeFightingWindow] no human is playing during this fight and you want despite display a window!");	
			}
			Texture portrait = null;

			BoardRulesManager currentBRM = GameSingleton.Instance.BoardRulesManager;
			// Barbarian defenders in southern regions use a separate portrait set, which is why
			// the region lookup is done only for the Barbare civilization.
			if ((displayUnit == _defender) &&
			    (displayUnit.Civilization == CivilizationType.Barbare) &&
			    (currentBRM != null) &&
			    MapInfo.Instance.IsSouthernBarbarianRegion(currentBRM.GetRegionForUnit(displayUnit)))
			{
				// Resource paths are built from the civilization's enum name, for example
				// "Windows/BeforeFightingWindow/Barbare_army_south".
				portrait = (Resources.Load("Windows/BeforeFightingWindow/" + displayUnit.Civilization + "_army_south") as Texture);
			}
			else
			{
				portrait = (Resources.Load("Windows/BeforeFightingWindow/" + displayUnit.Civilization + "_army") as Texture);
			}
			
			
			// The portrait keeps a 460:138 aspect ratio. With a 672-pixel window height, the
			// height rounds to 186 and the width is 186*460/138 = 620, centered horizontally.
			int portraitHeight = Convert.ToInt32((_height*106)/384);
			int portraitWidth = portraitHeight * 460 / 138;
			GUI.DrawTexture(new Rect((_width - portraitWidth)/2, _height * 18 / 192, portraitWidth, portraitHeight), portrait);
			
			GUI.Label(new Rect(_width/12, _height*11/30 , _width*10/12, _height/8),
				LocalizationManager.Instance.GetString(LocalizationID.ID_BEFORE_FIGHTING_ENNEMY_IN_SIGHT), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
			
			string text = string.Empty;
			
			// Attack message if human attacking
			if (isHumanAttackingCiv)
			{
				string region = MapInfo.Instance.GetRegionName(_defenderRegion);
				string attackedCiv = _defender.Civilization.ToString();
				string cityname = string.Empty;
				string citydefense = string.Empty;
				// The city text is used only when the region is a city site whose city level is
				// above zero. The defense level is shown as a percentage, so level 3 reads "30%".
				if (MapInfo.Instance.IsCitySite(_defenderRegion) && (_boardRulesManager.BoardState.CityForRegion(_defenderRegion).Level > 0))
				{
					cityname = MapInfo.Instance.GetCityName(_defenderRegion);
					citydefense = (_boardRulesManager.BoardState.CityForRegion(_defenderRegion).DefenseLevel*10).ToString() + "%";
					// Each key ends with the random variant number, such as
					// "AttackDescription/City1". The same four arguments are passed in every case,
					// so naval and field texts get empty city name and defense strings.
					text = LocalizationManager.Instance.GetString("AttackDescription/City" + _randomText, attackedCiv, region, cityname, citydefense);
				}
				else if (MapInfo.Instance.IsSea(_defenderRegion))
				{
					text = LocalizationManager.Instance.GetString("AttackDescription/Naval" + _randomText, attackedCiv, region, cityname, citydefense);
				}
				else if (_defender.Civilization == CivilizationType.Barbare)
				{
					if (!isScoutEncounter)
					{
						text = LocalizationManager.Instance.GetString("AttackDescription/BarbarianBlind" + _randomText, attackedCiv, region, cityname, citydefense);
					}
					else
					{
					text = LocalizationManager.Instance.GetString("AttackDescription/BarbarianScout" + _randomText, attackedCiv, region, cityname, citydefense);
					}
				}
				else
				{
					if (!isScoutEncounter)
					{
						text = LocalizationManager.Instance.GetString("AttackDescription/Blind" + _randomText, attackedCiv, region, cityname, citydefense);
					}
					else
					{
						text = LocalizationManager.Instance.GetString("AttackDescription/Scout" + _randomText, attackedCiv, region, cityname, citydefense);
					}
				}
			}
			// Defense message if Human player attacked
			else
			{
				// When the human is defending, no region or civilization details are passed, only
				// the variant number in the key.
				text = LocalizationManager.Instance.GetString("DefenseDescription/Default" + _randomText);
			}
			
			GUI.Label(new Rect(_width/12, _height*12/30 + _height/12, _width*10/12, _height/5),
				text, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
			
			// Display Subunits portraits
			int piecesWidth = Convert.ToInt32(_width*4/5);
			// Sub-unit portraits are drawn in a group that starts one twelfth of the width in from
			// the left. Each piece is a sixth of the window width, and pieces sit side by side by
			// index.
			GUI.BeginGroup(new Rect(_width/12, _height*21/32, piecesWidth*scale_, _height/4));
			
			int pieceSize = Convert.ToInt32(_width/6); // 5 pieces max
			
			for (int i = 0; i < displayUnit.SubUnits.Count; i++)
			{
				// Without a scout, every sub-unit shows the civilization's unknown-unit texture,
				// picked by the civilization's enum value. Only a scout encounter reveals the real
				// portrait, found by sub-unit type name.
				Texture currentTex = _assetHolder.UnknowUnitTex[(int)displayUnit.Civilization];
				if (isScoutEncounter)
				{
					if (displayUnit.Civilization == CivilizationType.Barbare)
					{
						// Southern barbarian sub-unit portraits depend on the defender's region,
						// while the army portrait above uses the region that the board rules
						// manager reports for the unit.
						if (MapInfo.Instance.IsSouthernBarbarianRegion(_defenderRegion))
						{
							currentTex =
								Resources.Load("SubUnits/Portraits/" + displayUnit.Civilization + "/" +
								displayUnit.SubUnits[i].GetType().Name + "_south") as Texture;
						}
						else
						{
							currentTex =
								Resources.Load("SubUnits/Portraits/" + displayUnit.Civilization + "/" +
								displayUnit.SubUnits[i].GetType().Name) as Texture;
						}
					}
					else
					{
						currentTex =
							Resources.Load("SubUnits/Portraits/" + displayUnit.Civilization + "/" +
							displayUnit.SubUnits[i].GetType().Name) as Texture;
					}
				}
				GUI.DrawTexture(new Rect(pieceSize*i + (_width - 5*pieceSize)*0, 0, pieceSize, pieceSize), currentTex);
			}
			GUI.EndGroup();
			
			
			// Fight informations
			int buttonHeight = Convert.ToInt32(_height*3/16);
			// The button strip fills the bottom 3/16 of the window, and each button is aligned to
			// the strip's bottom edge by subtracting its own height.
			GUI.BeginGroup(new Rect(0, _height - buttonHeight, _width, buttonHeight));
			const float escapeWidthRatio = 2.3f;
			float escapeWidth = _width * 0.2095f;
			float escapeHeight = _width * 0.1595f;
			
			// Escape button
			if (isHumanAttackingCiv && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingRetreatEvent(), false))
			{
				// Retreat is offered only to a human attacker, and only when the scenario's
				// restrictors allow a FightingRetreatEvent. Otherwise a label with the disabled
				// style is drawn in the same place.
				if (GUI.Button(new Rect((_width*1/12), buttonHeight - (escapeHeight), escapeWidth, escapeHeight), "", _skin.GetStyle("EscapeButton")))
				{
					_boardRulesManager.EscapeFight(_attacker, _defender, _attackerRegion);
					// Destroy removes this window component after the board rules manager has
					// handled the escape.
					Destroy(this);
				}
			}
			else
			{
				GUI.Label(new Rect((_width*1/12), buttonHeight - (escapeHeight), escapeWidth, escapeHeight), "", _skin.GetStyle("EscapeButtonDisabled"));
			}
			
			// Attack button
			const float attackWidthRatio = 2.6f;
			float attackWidth = _width * 0.2167f;
			float attackHeight = _width * 0.1643f;
			if (GUI.Button(new Rect(_width*8/24, buttonHeight - (attackHeight), attackWidth, attackHeight), "", _skin.GetStyle("AttackButton")))
			{
				// The attack button is always available: it starts the fight through the game
				// singleton with the board difficulty, then removes this window.
				GameSingleton.Instance.StartFight(_boardRulesManager.Difficulty, _attacker, _defender, _attackerRegion);
				Destroy(this);
			}
			
			// Auto-solve button
			const float autoWidthRatio = 1.75f;
			float autoWidth = _width * 0.1857f;
			float autoHeight = _width * 0.1738f;
			Rect autoButtonRect = new Rect(_width*7/12, buttonHeight - (autoHeight), autoWidth, autoHeight);
			
			if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingAutoResolverEvent(), false))
			{
				if (GUI.Button(autoButtonRect, "",_skin.GetStyle("AutoButton")))
				{
					// The fight is initialised before the resolver is built from the puzzle rule
					// manager. The resolver gets the defender when the current player is
					// CPU-driven, and the attacker otherwise.
					GameSingleton.Instance.InitFight(_boardRulesManager.Difficulty, _attacker, _defender, _attackerRegion);

					// The autoresolver is comple once his constructor has finished, no need to keep it in memory
					new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager,
						(_boardRulesManager.GetCurrentPlayer().CPUDriven ? _defender : _attacker));

					// The window is closed before FightAutoSolved is raised, so listeners run with
					// this dialog already dismissed.
					closeWindow();
					FightAutoSolved();
				}
			}
			else
			{
				GUI.DrawTexture(autoButtonRect, _assetHolder.AutoButtonDisabledTex);
			}
			
			GUI.EndGroup();

			// In scenario 0 at objective index 12, an arrow pointing down-left is drawn just below
			// the middle of the window.
			if ((ScenariiManager.Instance.Scenario.ScenarioID >= 0) &&
			    (ScenariiManager.Instance.Scenario.ScenarioID == 0) &&
			    (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 12))
			{
				int width = Convert.ToInt32(_width*5/32);
				drawArrow(new Rect(_width*18/32, _height*11/16, width, width), "downleft");
			}
				
		}
	}
}
