/*
 * Shows the outcome of a finished fight as a scaled window: a victory or defeat banner, a
 * narrative text, the casualty portraits of both sides, a monster reward row or a score row, and
 * an OK button. initializeWindow runs first: it picks the scale from the screen width, reads the
 * fighting rule manager from GameSingleton, works out retreat, winner, loser and whether the local
 * player won, records trophies, plays a sound and may submit a score. puzzleResultWindowDisplay
 * then draws every frame from those fields. SetAsMonsterFight supplies the reward shown when a
 * monster was the defender.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using PRIREREN;

public class FightingResultWindow : PuzzleResultWindow
{
	#region internal variables
	/// <summary>
	/// Fight source read in initializeWindow; its Attacker, Defender, DefenderRegion and Result
	/// drive every decision in this window.
	/// </summary>
	private PRIREREN.RuleManagers.FightingRuleManager _ruleManager;
	/// <summary>
	/// Suffix appended to the localization keys, for example "Fight/City/Victory" plus the index,
	/// to vary the narrative text.
	/// </summary>
	private int _chosenTextIndex;
	private bool _retreat;
	private bool _won;
	private Unit _loser;
	private Unit _winner;
	private PRIREREN.Items.Item _supposedToBeEarnedItem;
	private bool _hasGotItem;
	private bool _hasDefeatedMonster;
	/// <summary>
	/// Assigned the leaderboard the score was submitted to, or left at 0 if nothing was submitted.
	/// </summary>
	private int _associatedOFLeaderBoard;
	private AScroll scroller_;
	/// <summary>
	/// Multiplier applied to most layout sizes; set once in initializeWindow from the screen width.
	/// </summary>
	private float scale_ = 1f;
	#endregion

	#region public properties
	public bool won() { return _won; }
	#endregion

	#region Overriden Unity functions
	/// <summary>
	/// Uses the same width thresholds as initializeWindow, so the font scale stays in step with
	/// scale_ on every draw.
	/// </summary>
	protected override void puzzleResultWindowDisplay(int id)
	{
		if(Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(16);
		}
		else if(Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(11); 
		}
		else if(Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(8);
		}
		else
		{
			AFontHelper.set_scale_factor(4);
		}
		// The scroll offset only advances while the GUI accepts input.
		if(GUI.enabled) _top = scroller_.update();
		PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult _result = _ruleManager.Result as PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult;
		Texture tex = null;
		// Against a non-monster on the board map, a CPU-driven winner shows the generic defeat
		// banner. Any other case shows the winner civilization's own victory banner.
		if(!(_loser is PRIREREN.MonsterUnit) && _boardRulesManager!= null)
		{
			if(_boardRulesManager.BoardState.IsCPUDrivenCivilization(_winner.Civilization))
				tex = Resources.Load("Windows/FightingResultWindow/Defeat") as Texture;
			else
				tex = Resources.Load("Windows/FightingResultWindow/"+_winner.Civilization+"_victory") as Texture;
		}
		else
		{
			tex = Resources.Load("Windows/FightingResultWindow/"+_winner.Civilization+"_victory") as Texture;
		}
		// The banner keeps a 460:138 aspect ratio. At scale 1.4 the height is 523*1.4 = 732.2, so
		// the banner is about 164 high and 547 wide, centred horizontally.
		float _height_tex = _height * 43f/192f;
		float _width_tex = _height_tex * 460f/138f;
		GUI.DrawTexture(new Rect((_width - _width_tex)/2f, _height * 14f/192f, _width_tex, _height_tex), tex);
		GUI.Label(new Rect(_width/12f, 165f*scale_, 360f*scale_, 60f*scale_), _retreat?LocalizationManager.Instance.GetString(LocalizationID.ID_ENDFIGHT_RETREAT):_won?LocalizationManager.Instance.GetString(LocalizationID.ID_ENDFIGHT_VICTORY):LocalizationManager.Instance.GetString(LocalizationID.ID_ENDFIGHT_DEFEAT), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black));
		string text = string.Empty;
		// Priority order: a multiplayer game over without a valid retreat, then a valid retreat,
		// then a retreat, then the win or loss texts.
		if(MultiPlayer.Instance.CurrentState == MultiPlayer.State.GameOver && !MultiPlayer.Instance.ValidRetreat) text = LocalizationManager.Instance.GetString("Fight/Standard/Victory0");
		else if(MultiPlayer.Instance.ValidRetreat) text = LocalizationManager.Instance.GetString("PlayerDefeat/1/Description");
		else if(_retreat)  text = LocalizationManager.Instance.GetString("Fight/Retreat"+_chosenTextIndex, (_ruleManager.Result as PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult).Deserter.Name);
		else if(_won)
		{
			string type = string.Empty;
			string cityName = string.Empty;
			// The key group comes from the defender kind. A city only counts when a board is
			// loaded, the region is a city site and the city level is above 0. "City" means the
			// attacker's side won, and "CityDefense" means the defender's side held.
			if(_ruleManager.Defender is PRIREREN.MonsterUnit)
				type = "Monster";
			else if(_ruleManager.Defender is PRIREREN.Ship)
				type = "Naval";
			else if(_boardRulesManager != null && PRIREREN.MapInfo.Instance.IsCitySite(_ruleManager.DefenderRegion) && _boardRulesManager.GetCityForRegion(_ruleManager.DefenderRegion).Level > 0)
			{
				if(_ruleManager.Attacker.Civilization == _winner.Civilization)
					type = "City";
				else
					type = "CityDefense";
				cityName = PRIREREN.MapInfo.Instance.GetCityName(_ruleManager.DefenderRegion);
			}
			else
				type = "Standard";
			// City texts receive the city name as a format argument. The other texts take no
			// argument.
			if(cityName.Length>0) text = LocalizationManager.Instance.GetString("Fight/"+type+"/Victory"+_chosenTextIndex, cityName);
			else text = LocalizationManager.Instance.GetString("Fight/"+type+"/Victory"+_chosenTextIndex);
		}
		else
		{
			string type = string.Empty;
			string cityName = string.Empty;
			if(_ruleManager.Defender is PRIREREN.MonsterUnit)
				type = "Monster";
			else if(_ruleManager.Defender is PRIREREN.Ship)
				type = "Naval";
			else if(_boardRulesManager != null && PRIREREN.MapInfo.Instance.IsCitySite(_ruleManager.DefenderRegion) && _boardRulesManager.GetCityForRegion(_ruleManager.DefenderRegion).Level > 0)
			{
				// The test is inverted from the victory branch, so on a defeat "City" still means
				// the attacker took the city. For example, if the attacker's civilization won, the
				// defeated player sees "CityDefense".
				if(_ruleManager.Attacker.Civilization != _winner.Civilization)
					type = "City";
				else
					type = "CityDefense";
				cityName = PRIREREN.MapInfo.Instance.GetCityName(_ruleManager.DefenderRegion);
			}
			else
				type = "Standard";
			if(cityName.Length>0) text = LocalizationManager.Instance.GetString("Fight/"+type+"/Defeat"+_chosenTextIndex, cityName);
			else text = LocalizationManager.Instance.GetString("Fight/"+type+"/Defeat"+_chosenTextIndex);
		}
		GUI.Label(new Rect(_width/24f, _height*0.37f, _width*11f/12f, _height*20f/64f), text, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
		
		PRIREREN.Unit a = _ruleManager.Attacker.Clone();
		// Column spacing j and left offset ii for the five casualty slots. Slot i sits at x = (ii
		// + i*j)*scale_, so with the defaults slot 4 is at 320*scale_.
		int j = 75; int ii = 20; 
		
		// A destroyed ship needs a sixth slot for the ship itself. The columns tighten to j=67 and
		// ii=6, putting the ship at (6+67*5) = 341*scale_ so six slots fit.
		if(_ruleManager.Attacker.IsDeadUnit && _ruleManager.Attacker is PRIREREN.Ship)
		{
			j = 67; ii = 6;
			GUI.DrawTexture(new Rect((ii+j*5)*scale_, 285f*scale_, 65f*scale_, 65f*scale_), Resources.Load("SubUnits/Portraits_thumbs/"+a.Civilization+"/Bateau") as Texture);
			GUI.DrawTexture(new Rect((ii+j*5+40)*scale_, 280f*scale_, 25f*scale_, 25f*scale_), _assetHolder.Skull);
		}
		// Only the first five casualties are drawn. Empty slots show the cadre frame, and each
		// fallen sub-unit gets a skull overlaid at its top right.
		for(int i = 0; i < 5; i++)
		{
			if(i < _result.AttackerCasualties.Count)
			{
				GUI.DrawTexture(new Rect((ii+i*j)*scale_, 285f*scale_, 65f*scale_, 65f*scale_), Resources.Load("SubUnits/Portraits_thumbs/"+a.Civilization+"/"+_result.AttackerCasualties[i].GetType().Name) as Texture);
				GUI.DrawTexture(new Rect((ii+40+i*j)*scale_, 280f*scale_, 25f*scale_, 25f*scale_), _assetHolder.Skull);
			}
			else
			{
				GUI.DrawTexture(new Rect((ii+i*j)*scale_, 285f*scale_, 65f*scale_, 65f*scale_), _assetHolder.IconCadreComposition);
			}
		}

		// A monster defender has no portrait row. That space shows the monster reward instead, but
		// only when a defeat was reported through SetAsMonsterFight.
		if(!(_ruleManager.Defender is PRIREREN.MonsterUnit))
		{
			PRIREREN.Unit d = _ruleManager.Defender.Clone();
			j = 75; ii = 20; 
			if(_ruleManager.Defender.IsDeadUnit && _ruleManager.Defender is PRIREREN.Ship)
			{
				j = 67; ii = 6;
				GUI.DrawTexture(new Rect((ii+j*5)*scale_, 365f*scale_, 65f*scale_, 65f*scale_), Resources.Load("SubUnits/Portraits_thumbs/"+d.Civilization+"/Bateau") as Texture);
				GUI.DrawTexture(new Rect((ii+j*5+40)*scale_, 360f*scale_, 25f*scale_, 25f*scale_), _assetHolder.Skull);
			}
			for(int i = 0; i < 5; i++)
			{
				if(i < _result.DefenderCasualties.Count)
				{
					Texture t = Resources.Load("SubUnits/Portraits/"+d.Civilization+"/"+_result.DefenderCasualties[i].GetType().Name) as Texture;
					// Barbarian defenders in southern regions use portraits with the "_south"
					// suffix.
					if(_ruleManager.Defender.Civilization == PRIREREN.Enums.CivilizationType.Barbare && _boardRulesManager != null && PRIREREN.MapInfo.Instance.IsSouthernBarbarianRegion(_ruleManager.DefenderRegion))
						t = Resources.Load("SubUnits/Portraits/"+d.Civilization+"/"+_result.DefenderCasualties[i].GetType().Name+"_south") as Texture;
					GUI.DrawTexture(new Rect((ii+i*j)*scale_, 365f*scale_, 65f*scale_, 65f*scale_), t);
					GUI.DrawTexture(new Rect((ii+40+i*j)*scale_, 360f*scale_, 25f*scale_, 25f*scale_), _assetHolder.Skull);
				}
				else
				{
					GUI.DrawTexture(new Rect((ii+i*j)*scale_, 365f*scale_, 65f*scale_, 65f*scale_), _assetHolder.IconCadreComposition);
				}
			}
		}
		else if(_hasDefeatedMonster)
		{
			// The reward row is laid out at the full window width. iconSizeY is 90*2/3 = 60 in
			// integer math. The income icon keeps its texture's aspect ratio, so a 128x64 texture
			// gives 60*128/64 = 120.
			int width = (int)_width;
			int howHigh = 90;
			int iconSizeY = howHigh * 2/3;
			int iconSizeX = iconSizeY;
			int iconSizeYY = iconSizeY;
			int iconSizeXX = iconSizeY * _assetHolder.MoneyLootVisualTex.width/_assetHolder.MoneyLootVisualTex.height;
			GUILayout.BeginArea(new Rect((_width - width)/2f, 355f*scale_, width, howHigh*scale_));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_ENDFIGHT_VICTORY), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Clicking the item icon attaches an ItemDescriptionWindow for that item to this game
			// object.
			if(GUILayout.Button(Resources.Load("items/" + _supposedToBeEarnedItem.ItemID) as Texture, _skin.GetStyle("Result_font"), GUILayout.Width(iconSizeX*scale_), GUILayout.Height(iconSizeY*scale_)))
			{
				ItemDescriptionWindow did = gameObject.AddComponent<ItemDescriptionWindow>();
				did.SetItemToDisplay(_supposedToBeEarnedItem);
			}
			// The last layout rect is clamped to the icon size so the red cross covers only the
			// icon. The cross marks an item that was not obtained.
			Rect acrossButtonPosition = GUILayoutUtility.GetLastRect();
			acrossButtonPosition.width = iconSizeX*scale_;
			acrossButtonPosition.height = iconSizeY*scale_;
			if(!_hasGotItem)
				GUI.DrawTexture(acrossButtonPosition, _assetHolder.RedCrossTex);
			GUILayout.FlexibleSpace();
			// The money reward is read from the map data for the defender region, not from the
			// fight result.
			GUILayout.Label(MapInfo.Instance.GetMoneyForSpecialLocation(_ruleManager.DefenderRegion).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black));
			GUILayout.Label(_assetHolder.IncomeSymbolTex, GUILayout.Width(iconSizeXX*scale_), GUILayout.Height(iconSizeYY*scale_));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		// The OK button sits in the bottom-right corner and is sized from the window height. Its
		// label is empty, so its look comes from the skin's button style.
		float ok_width = _height*0.14f;
		float ok_height = _height*0.12f;
		float ok_posx = _width - ok_width * 1.1f;
		float ok_posy = _height - ok_height * 1.2f;
		if(GUI.Button(new Rect(ok_posx, ok_posy, ok_width, ok_height), string.Empty)) closeWindow();
		// The score row appears only for a non-zero score, and its 62-pixel height is not scaled.
		if(_result.Score != 0)
		{
			GUILayout.BeginArea(new Rect(0, _height - 93f*scale_, _width, 62f));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62f));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_result.Score.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}

	protected override void initializeWindow()
	{
		// Must run before any drawing, because the skin, scroller, sizes and fight fields used by
		// puzzleResultWindowDisplay are all set here.
		_skin = _assetHolder.FightingResultWindowSkin;
		scroller_ = new AScroll();
		
		if(Screen.width > 1900)
		{
			// A 1920-wide screen gives scale 1.8, so the window is 420*1.8 = 756 wide and 523*1.8
			// = 941.4 high.
			scale_ = 1.8f;
			AFontHelper.set_scale_factor(16);
		}
		else if(Screen.width > 1200)
		{
			scale_ = 1.4f;
			AFontHelper.set_scale_factor(11); 
		}
		else if(Screen.width > 1000)
		{
			scale_ = 1.2f;
			AFontHelper.set_scale_factor(8);
		}
		else
		{
			scale_ = 1.15f;
			AFontHelper.set_scale_factor(4);
		}
		
		_width = 420f*scale_;
		_height = 523f*scale_;
		_top = scroller_.init(_height, false, false, true);
		
		_left = (Screen.width - _width)/2f;
		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as PRIREREN.RuleManagers.FightingRuleManager;
		// A fight where both units survive counts as a retreat. The retreating side is always the
		// attacker, so it becomes the loser and the defender the winner.
		_retreat = (_ruleManager.Attacker.IsDeadUnit == false && _ruleManager.Defender.IsDeadUnit == false) || MultiPlayer.Instance.ValidRetreat;
		_loser = _ruleManager.Attacker.IsDeadUnit?_ruleManager.Attacker:_retreat?_ruleManager.Attacker:_ruleManager.Defender;
		_winner = _ruleManager.Attacker.IsDeadUnit?_ruleManager.Defender:_retreat?_ruleManager.Defender:_ruleManager.Attacker;
		if(GameSingleton.Instance.BoardRulesManager != null)
		{
			// On the board map the local player won when the current player being CPU-driven
			// matches the attacker's death. For example, a human current player (CPUDriven false)
			// wins when the attacker is not dead.
			_won = GameSingleton.Instance.BoardRulesManager.BoardState.CurrentPlayer.CPUDriven == _ruleManager.Attacker.IsDeadUnit;
			PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult result = _ruleManager.Result as PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult;
			if(_won)
			{
				if(_loser is PRIREREN.MonsterUnit)
				{
					// The monster kill is identified by the first defender casualty. It is
					// credited with the winner's remaining sub-units plus the attacker's
					// casualties.
					SaveManager.Instance.Trophies.AddMonsterKill((result.DefenderCasualties[0] as PRIREREN.SubUnits.Monster).ID, _winner.SubUnits.Count + result.AttackerCasualties.Count);
				}
				else
				{
					// Clones get their casualties added back, so the trophy sees each unit with
					// both its surviving and fallen sub-units without altering _winner or _loser.
					// A winner that is neither fighter throws.
					Unit winnerClone = _winner.Clone();
					Unit loserClone = _loser.Clone();
					if(_winner == _ruleManager.Attacker)
					{
						foreach(SubUnit su in result.AttackerCasualties)
						{
							winnerClone.AddSubUnit(su.Clone());
						}
						foreach(SubUnit su in result.DefenderCasualties)
						{
							loserClone.AddSubUnit(su.Clone());
						}
					}
					else if(_winner == _ruleManager.Defender)
					{
						foreach(SubUnit su in result.DefenderCasualties)
						{
							winnerClone.AddSubUnit(su.Clone());
						}
						foreach(SubUnit su in result.AttackerCasualties)
						{
							loserClone.AddSubUnit(su.Clone());
						}
					}
					else throw new Exception("oops");
					if(_retreat == false)
					{
						SaveManager.Instance.Trophies.EnemyUnitDefeated(winnerClone, loserClone);
					}
				}
			}
			// Sub-unit kills count the casualties of the side opposite the current player, meaning
			// the attacker's casualties when the current player is CPU-driven.
			if(!(_loser is PRIREREN.MonsterUnit))
			{
				if(GameSingleton.Instance.BoardRulesManager.BoardState.CurrentPlayer.CPUDriven)
					SaveManager.Instance.Trophies.AddSubUnitsKill(result.AttackerCasualties.Count);
				else
					SaveManager.Instance.Trophies.AddSubUnitsKill(result.DefenderCasualties.Count);
			}
		}
		else if(MultiPlayer.Instance.PlayVSBot)
		{
			// With no board, against a bot: if a unit died, the player won exactly when the
			// defender died. If both survived, _retreat is true, so _won is false.
			_won = (_ruleManager.Attacker.IsDeadUnit || _ruleManager.Defender.IsDeadUnit)?_ruleManager.Defender.IsDeadUnit:_ruleManager.Defender.IsDeadUnit || !_retreat;
		}
		else if(MultiPlayer.Instance.WasClient || MultiPlayer.Instance.WasServer)
		{
			// Networked games never show a retreat. The server side wins when the defender dies,
			// the client side when the attacker dies, and winner and loser are taken again from
			// the deaths alone.
			_retreat = false;
			_won = (MultiPlayer.Instance.WasServer && _ruleManager.Defender.IsDeadUnit) || (MultiPlayer.Instance.WasClient && _ruleManager.Attacker.IsDeadUnit);
			_winner = _ruleManager.Defender.IsDeadUnit?_ruleManager.Attacker:_ruleManager.Defender;
			_loser = _ruleManager.Attacker.IsDeadUnit?_ruleManager.Attacker:_ruleManager.Defender;
		}
		else
		{
			// Other games count as won when a CPU-controlled side was the one that died.
			_won = (_ruleManager.AttackerIsCPU && _ruleManager.Attacker.IsDeadUnit) || (_ruleManager.DefenderIsCPU && _ruleManager.Defender.IsDeadUnit);
		}
		// A won retreat still plays the defeat sound.
		_assetHolder.audio.PlayOneShot((_won && !_retreat)?_assetHolder.SoundM3Victory:_assetHolder.SoundM3Defeat, SaveManager.Instance.SoundVolume);
		
		// Chosen once, so the narrative text stays the same across redraws.
		_chosenTextIndex = RandomGenerator.Instance.Next(3);
		if(_won) submitOFScore();
	}
	#endregion
	
	#region public methods
	/// <summary>
	/// Stores the monster reward state read by the display pass. It must be set before drawing for
	/// the reward row to show, since _supposedToBeEarnedItem is read there whenever
	/// _hasDefeatedMonster is true.
	/// </summary>
	public void SetAsMonsterFight(bool hasDefeatedMonster, PRIREREN.Items.Item supposedToBeEarnedItem, bool hasGotItem)
	{
		_hasDefeatedMonster = hasDefeatedMonster;
		_hasGotItem = hasGotItem;
		_supposedToBeEarnedItem = supposedToBeEarnedItem;
	}
	#endregion
	
	#region private methods
	private void submitOFScore()
	{
		// A submission happens only when the user has approved OpenFeint and it is online.
		// Otherwise nothing is sent and the leaderboard field keeps its value.
		if(OpenFeint.hasUserApprovedFeint && OpenFeint.isOnline)
		{
			PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult result = _ruleManager.Result as PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult;
			int leaderboard = 0;
			string loser = string.Empty;
			if(_loser is PRIREREN.MonsterUnit)
			{
				loser = "Monster";
			}
			else
			{
				#region important OpenFeint
				// The loser label becomes part of the submitted score text, for example "1200
				// versus Greeks". A civilization not listed leaves the label empty.
				switch(_loser.Civilization)
				{
				case PRIREREN.Enums.CivilizationType.Rome:
					loser = "Romans";
					break;
				case PRIREREN.Enums.CivilizationType.Grece:
					loser = "Greeks";
					break;
				case PRIREREN.Enums.CivilizationType.Perse:
					loser = "Persians";
					break;
				case PRIREREN.Enums.CivilizationType.Egypte:
					loser = "Egyptians";
					break;
				case PRIREREN.Enums.CivilizationType.Carthage:
					loser = "Carthaginians";
					break;
				case PRIREREN.Enums.CivilizationType.Barbare:
					loser = "Barbarians";
					break;
				}
				#endregion
			}
			#region important OpenFeint
			// The leaderboard is chosen by the winner's civilization. A winner with no case here,
			// such as Barbare, leaves leaderboard at 0 for the submission.
			switch(_winner.Civilization)
			{
			case PRIREREN.Enums.CivilizationType.Rome:
				leaderboard = 782906;
				break;
			case PRIREREN.Enums.CivilizationType.Grece:
				leaderboard = 782916;
				break;
			case PRIREREN.Enums.CivilizationType.Perse:
				leaderboard = 782926;
				break;
			case PRIREREN.Enums.CivilizationType.Egypte:
				leaderboard = 782936;
				break;
			case PRIREREN.Enums.CivilizationType.Carthage:
				leaderboard = 782946;
				break;
			}
			#endregion
			OpenFeint.SubmitHighScore( result.Score, result.Score.ToString()+" versus "+loser, leaderboard, true);
			_associatedOFLeaderBoard = leaderboard;
		}
	}
	#endregion
}
