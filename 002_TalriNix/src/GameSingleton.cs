/*
 * Keeps one game session alive across scene changes. A lazily built singleton owns the board rules
 * manager for the campaign map, the puzzle rules manager for the current fight, the running score
 * and a saved camera view. Building it sets the save folder and loads the static CSV data once. A
 * campaign builds a fresh board manager, wires its events, spawns monsters and barbarians, then
 * attaches a scenario and opens the board scene. Each fight becomes a puzzle rules manager, either
 * auto-resolved between CPU sides or played in the puzzle scene, and PuzzleFinished adds its score
 * and picks what to show next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.IA;
using Scenarii = PRIREREN.Scenarii;

/// <summary>
/// The constructor is private, so the only way in is the Instance property, which builds the single
/// object on first use.
/// </summary>
public class GameSingleton
{
	private static GameSingleton _instance;

	/// <summary>
	/// Null outside a campaign. PuzzleFinished relies on that null to tell a standalone battle from
	/// a campaign fight.
	/// </summary>
	private BoardRulesManager _boardRulesManager;
	private PuzzleRuleManager _puzzleRuleManager;

	/// <summary>
	/// Set only when SaveCamera finds a camera controller. RestoreCamera does nothing until then.
	/// Reset clears it and LoadAndStart takes it from a save.
	/// </summary>
	private bool _cameraSaved = false;
	private float _distance = 0;
	private int _score = 0;

	private Vector3 _lookAt = Vector3.zero;

	/// <summary>
	/// Becomes true only after every static table has loaded, so a failed load leaves it false.
	/// </summary>
	private bool _staticDataLoaded = false;

	/// <summary>
	/// In the editor, saves go under the user's Personal folder. In a player build they go under
	/// Application.persistentDataPath. The save manager is set up before the static data is read.
	/// </summary>
	private GameSingleton()
	{
		if (Application.isEditor)
			SaveManager.Instance.Initialize(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/PRIREREN_Savegames/");
		else
			SaveManager.Instance.Initialize(Application.persistentDataPath + "/PRIREREN_Savegames/");

		loadStaticData();
	}

	public BoardRulesManager BoardRulesManager
	{
		get { return _boardRulesManager; }
	}
	
	public PuzzleRuleManager PuzzleRuleManager
	{
		get { return _puzzleRuleManager; }
	}

	public int Score
	{
		get { return _score; }
	}

	/// <summary>
	/// Only drops the board manager. The score, scenario, camera flag and puzzle manager are kept,
	/// unlike in Reset.
	/// </summary>
	public void resetBoardRulesManager()
	{
		_boardRulesManager = null;
	}

	/// <summary>
	/// Packs the board manager, camera flag, camera distance, score and current scenario for
	/// saving. The look-at point is not included, so a loaded game keeps whatever _lookAt already
	/// holds.
	/// </summary>
	public RemovableGSDataContainer ConvertIntoRemovableGSDataContainer()
	{
		return new RemovableGSDataContainer(_boardRulesManager, _cameraSaved, _distance, _score, Scenarii.ScenariiManager.Instance.Scenario);
	}
	
	/// <summary>
	/// Does nothing when no BoardCameraController is in the scene, so an earlier saved view stays
	/// in place.
	/// </summary>
	public void SaveCamera()
	{
		BoardCameraController b = UnityEngine.Object.FindObjectOfType(typeof(BoardCameraController)) as BoardCameraController;
		if(b != null)
		{
			_lookAt = b.RealLookAt;
			_distance = b.RealDistance;
			_cameraSaved = true;
		}
	}
	
	public void RestoreCamera()
	{
		BoardCameraController b = UnityEngine.Object.FindObjectOfType(typeof(BoardCameraController)) as BoardCameraController;
		if(b != null && _cameraSaved)
		{
			b.Restore(_lookAt, _distance);
		}
	}
	
	/// <summary>
	/// The logger is pointed at Unity's Debug before construction, so the ParseException log in
	/// loadStaticData has a target.
	/// </summary>
	public static GameSingleton Instance
	{
		get{
			if(_instance == null){
				Logger.SetLog<Debug>();
				_instance = new GameSingleton();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Loads the locale text first and only then stores the choice in the save manager. A missing
	/// resource throws before anything is stored.
	/// </summary>
	public void SetLocale(LocaleID id)
	{
		setLocale(id);
		SaveManager.Instance.LocaleID = id;
	}

	/// <summary>
	/// The enum name builds the resource paths, e.g. "Locales/" + id + "/static" and the matching
	/// "/dynamic" text asset. A missing asset makes the .text access throw.
	/// </summary>
	private void setLocale(LocaleID id)
	{
		string staticData = (Resources.Load("Locales/" + id + "/static") as TextAsset).text;
		string dynamicData = (Resources.Load("Locales/" + id + "/dynamic") as TextAsset).text;
		LocalizationManager.Instance.ParseLocale(staticData, dynamicData);
	}

	/// <summary>
	/// Reads items, map regions with anchors and territories, per-civilization sub-unit specs,
	/// monsters and events from Resources.
	/// </summary>
	private void loadStaticData()
	{
		if (_staticDataLoaded)
			return;

		try {
			ItemsInfo.Instance.LoadCSV((Resources.Load("items") as TextAsset).text);
			MapInfo.Instance.LoadAllCSV((Resources.Load("regions") as TextAsset).text, (Resources.Load("anchors") as TextAsset).text, (Resources.Load("territoires") as TextAsset).text);
			// There must be one SubUnits/Specs resource for every CivilizationType value,
			// including Monster and Barbare. A missing one makes the .text access throw.
			foreach (CivilizationType civ in Enum.GetValues(typeof(CivilizationType)))
				SubUnitInfo.Instance.LoadCSV(civ, (Resources.Load("SubUnits/Specs/" + civ) as TextAsset).text);
			MonsterInfo.Instance.LoadCSV((Resources.Load("monsters") as TextAsset).text);
			StrategicEventInfo.Instance.LoadCSV((Resources.Load("events") as TextAsset).text);
		}
		catch (MapInfo.ParseException ex)
		{
			// Only map parse errors are logged here before being rethrown. Other exceptions pass
			// up without a log line.
			Logger.Log("ParseException:\n" + ex);
			throw ex;
		}

		_staticDataLoaded = true;
	}

	/// <summary>
	/// Clears the scenario, camera flag, both rule managers and the score. _lookAt and _distance
	/// keep their old values, but RestoreCamera ignores them until SaveCamera runs again.
	/// </summary>
	public void Reset()
	{
		Scenarii.ScenariiManager.Instance.SetScenario(null);
		_cameraSaved = false;
		_puzzleRuleManager = null;
		_boardRulesManager = null;
		_score = 0;
	}

	/// <summary>
	/// Calls Reset first, so any earlier campaign state is gone before the new board is built. The
	/// new manager is stored in the singleton and also returned.
	/// </summary>
	public BoardRulesManager CreateBoardRulesManager(bool allowSpecialLocations, Difficulty difficulty)
	{
		Logger.SetLog<Debug>();
		Reset();

		BoardState bs = new BoardState();
		bs.SpecialLocationsEnabled = allowSpecialLocations;
		_boardRulesManager = new BoardRulesManager(bs, difficulty);
		_boardRulesManager.SetDynamicCapitals(true);
		// Must run after _boardRulesManager is assigned, because it subscribes to that manager and
		// its board state.
		plugEvents();
		// Clears the board's pending income list and the CPU controller so nothing carries over
		// from the last game.
		BoardGameManager.IncomeToAddList.Clear();

		TopCPUController.Instance.Reset();

		//spawns neutral monsters and barbarians
		for (int i=1; i<=MapInfo.Instance.RegionCount; ++i)
		{
			// Region ids run from 1 to RegionCount inclusive. A monster is placed only when
			// special locations are on, so for example scenario id 0 gets none.
			if (MapInfo.Instance.IsMonsterRegion(i) && _boardRulesManager.BoardState.SpecialLocationsEnabled)
			{
				MonsterUnit monster = new MonsterUnit("monster " + i, CivilizationType.Monster);
				monster.AddSubUnit(new PRIREREN.SubUnits.Monster(CivilizationType.Monster, i));
				_boardRulesManager.BoardState.AddUnit(monster, i);
			}
			// Every city site that is not a capital starts with a barbarian army, whatever the
			// special-locations setting.
			if (MapInfo.Instance.IsCitySite(i) && ! _boardRulesManager.IsCapital(i))
				_boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(i);
		}
		return _boardRulesManager;
	}

	private void onScoreAdded(int scoreToAdd)
	{
		Logger.Log("Score added: " + scoreToAdd);
		_score += scoreToAdd;
	}

	/// <summary>
	/// Removes the score handler before adding it, because plugEvents has already subscribed it.
	/// Without the removal each added score would be counted twice.
	/// </summary>
	public void StartScenario(Scenarii.Scenario scenario)
	{
		_boardRulesManager.ScoreAdded -= onScoreAdded;

		Scenarii.ScenariiManager.Instance.SetScenario(scenario);
		_score = 0;
		_boardRulesManager.ScoreAdded += onScoreAdded;
		
		HUBTransition.Instance.StartTransition("BoardGame");
	}
	
	/// <summary>
	/// Sets up a 9 by 9 puzzle with seven token types and passes the city defense bonus through. It
	/// only stores the manager and does not change scene.
	/// </summary>
	public void InitPuzzleFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, float defenseBonus, int attackerRegion, int defenderRegion)
	{
		FightingRuleManager rm = new FightingRuleManager(
					new PuzzleState(9, 9, new TokenType[] { TokenType.CorpsACorps, TokenType.Distance, TokenType.Tactique, TokenType.Rapide, TokenType.Personnage, TokenType.Mystique, TokenType.Bomb }, 6), 
					difficulty, 
					attacker, 
					attackerIsCPU, 
					defender, 
					defenderIsCPU, 
					defenseBonus,
					attackerRegion,
					defenderRegion);
		_puzzleRuleManager = rm;
	}

	/// <summary>
	/// Same board as a land fight plus the Bateau token, eight types in all. The defense bonus is
	/// fixed at -1.
	/// </summary>
	public void InitPuzzleNavalFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, int attackerRegion, int defenderRegion)
	{
		_puzzleRuleManager = new FightingRuleManager(
					new PuzzleState(9, 9, new TokenType[] { TokenType.CorpsACorps, TokenType.Distance, TokenType.Tactique, TokenType.Rapide, TokenType.Personnage, TokenType.Mystique, TokenType.Bateau, TokenType.Bomb }, 7), 
					difficulty, 
					attacker, 
					attackerIsCPU, 
					defender, 
					defenderIsCPU, 
					-1f,
					attackerRegion,
					defenderRegion);
	}

	/// <summary>
	/// Same token set as a land fight, but the defense bonus is always -1, so a monster never
	/// benefits from a city.
	/// </summary>
	public void InitPuzzleMonsterFight(Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, int attackerRegion, int defenderRegion)
	{
		_puzzleRuleManager = new FightingRuleManager(
					new PuzzleState(9, 9, new TokenType[] { TokenType.CorpsACorps, TokenType.Distance, TokenType.Tactique, TokenType.Rapide, TokenType.Personnage, TokenType.Mystique, TokenType.Bomb }, 6), 
					difficulty, 
					attacker, 
					attackerIsCPU, 
					defender, 
					defenderIsCPU, 
					-1f,
					attackerRegion,
					defenderRegion);
	}

	public void InitPuzzle(PuzzleRuleManager ruleManager)
	{
		_puzzleRuleManager = ruleManager;
	}

	/// <summary>
	/// Stores the given manager, then switches to the puzzle scene, which reads it through
	/// PuzzleRuleManager.
	/// </summary>
	public void StartPuzzle(PuzzleRuleManager ruleManager)
	{
		InitPuzzle(ruleManager);
		
		HUBTransition.Instance.StartTransition("PuzzleGame");
	}

	/// <summary>
	/// Raised by StartFight after a CPU-against-CPU fight. Invoking it with no subscriber throws
	/// NullReferenceException, so the board must subscribe before such a fight.
	/// </summary>
	public event FightAutoSolvedHandler FightAutoSolved;
	public delegate void FightAutoSolvedHandler();

	/// <summary>
	/// Needs _puzzleRuleManager and its Result to be set. The score is added only inside a
	/// campaign, then the scene and result window are chosen from the scene and session state.
	/// </summary>
	public void PuzzleFinished()
	{
		Logger.Log("PuzzleFinished");
		if (_boardRulesManager != null)
		{
			if (_puzzleRuleManager is FightingRuleManager)
			{
				Logger.Log("Dispatching fighting score: " + _puzzleRuleManager.Result.Score);
				FightingRuleManager rm = _puzzleRuleManager as FightingRuleManager;
				// When the current player is CPU-driven, the full score counts only if the
				// attacker died. Otherwise it counts only if the defender died. Failing that,
				// integer division keeps a tenth, e.g. 95 becomes 9 and 7 becomes 0.
				if (_boardRulesManager.GetCurrentPlayer().CPUDriven)
				{
					if (rm.Attacker.IsDeadUnit)
						Logger.Log("CPU attacker is dead - full score");
					else
					{
						Logger.Log("CPU attacker is not dead - 10% score");
						_puzzleRuleManager.Result.Score = _puzzleRuleManager.Result.Score / 10;
					}
				}
				else
				{
					if (rm.Defender.IsDeadUnit)
						Logger.Log("CPU defender is dead - full score");
					else
					{
						Logger.Log("CPU defender is not dead - 10% score");
						_puzzleRuleManager.Result.Score = _puzzleRuleManager.Result.Score / 10;
					}
				}
			}
			// Non-fight puzzles add their result score unchanged.
			onScoreAdded(_puzzleRuleManager.Result.Score);
		}

		// FindObjectOfType returns null when no BoardGameManager exists, which means the finished
		// puzzle ran in its own scene.
		if (UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) == null)
		{
			// No board rules manager means a battle outside a campaign. Multiplayer and bot games
			// reload the current level and reset the session when the window closes. Other
			// standalone battles return to the main menu, unless a PRIRERENWindow is already open.
			if (Instance.BoardRulesManager == null)
			{
				if ((MultiPlayer.Instance.WasClient) || (MultiPlayer.Instance.WasServer) || (MultiPlayer.Instance.PlayVSBot))
				{
					GameObject o = new GameObject();
					FightingResultWindow frw = o.AddComponent<FightingResultWindow>();
					frw.WindowClosed += delegate() {
						Application.LoadLevel(Application.loadedLevel);
						MultiPlayer.Instance.StopGame = true;
						MultiPlayer.Instance.ResetServerClientRegistrations();
					};
				}
				else if (UnityEngine.Object.FindObjectOfType(typeof(PRIRERENWindow)) == null)
				{
					FightingRuleManager rm = _puzzleRuleManager as FightingRuleManager;

					if (rm != null && ((rm.AttackerIsCPU && rm.Attacker.IsDeadUnit) ||
					    (rm.DefenderIsCPU && rm.Defender.IsDeadUnit)))
						TalriNix.SDK.Utils.Analytics.track("FastBattleWin");

					GameObject o = new GameObject();
					FightingResultWindow frw = o.AddComponent<FightingResultWindow>();
					frw.WindowClosed += delegate() {
						GameSingleton.Instance.GotoMainMenu();
					};
				}
			}
			else if (_puzzleRuleManager is FightingRuleManager && !((_puzzleRuleManager as FightingRuleManager).Defender is MonsterUnit))
			{
				// A campaign fight played in the puzzle scene shows the result window first and
				// returns to the board when it closes.
				GameObject o = new GameObject();
				FightingResultWindow frw = o.AddComponent<FightingResultWindow>();
				frw.WindowClosed += delegate() {
					HUBTransition.Instance.StartTransition("BoardGame");
				};
			}
			else
			{
				// Fights against a MonsterUnit, and non-fight puzzles, return to the board scene
				// straight away with no result window.
				HUBTransition.Instance.StartTransition("BoardGame");
			}
		}
		else
		{
			// Here the fight was resolved while the board scene was loaded. A result window is
			// added to the board object unless the defender is a monster.
			if (_puzzleRuleManager is FightingRuleManager && !((_puzzleRuleManager as FightingRuleManager).Defender is MonsterUnit))
			{
				// The window is skipped only when both sides are CPU-driven. One human side is
				// enough to show it.
				if (!((_puzzleRuleManager as FightingRuleManager).DefenderIsCPU && (_puzzleRuleManager as FightingRuleManager).AttackerIsCPU))
				{
					(UnityEngine.Object.FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager).gameObject.AddComponent<FightingResultWindow>();
				}
			}
		}
	}

	/// <summary>
	/// Finds the defender's region from the board state and decides CPU control for each side from
	/// its civilization, then picks the fight type.
	/// </summary>
	public void InitFight(Difficulty difficulty, Unit attacker, Unit defender, int attackerRegion)
	{
		int defenderRegion = _boardRulesManager.BoardState.RegionForUnit(defender);

		// -1 stays as the bonus unless the defender stands on a city site. Then the city's damage
		// reduction is used, but only ordinary land fights receive it.
		float defenseBonus = -1;
		if (MapInfo.Instance.IsCitySite(defenderRegion))
		{
			defenseBonus = _boardRulesManager.BoardState.CityForRegion(defenderRegion).GetDamageReduction();
		}

		// The naval board needs both units to be ships. A ship attacking a monster or a land unit
		// falls through to the later branches.
		if (attacker is Ship && defender is Ship)
		{
			InitPuzzleNavalFight(
				difficulty,
				attacker, 
				_boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), 
				defender, 
				_boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization),
				attackerRegion,
				defenderRegion
				);
		}
		else if (defender is MonsterUnit)
		{
			InitPuzzleMonsterFight(
				difficulty,
				attacker, 
				_boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), 
				defender, 
				_boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization),
				attackerRegion,
				defenderRegion
				);
		}
		else
		{
			InitPuzzleFight(
                difficulty,
                attacker, 
                _boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization), 
                defender, 
                _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization),
                defenseBonus,
                attackerRegion,
                defenderRegion
                );
		}
	}

	/// <summary>
	/// A fight between two CPU civilizations never opens the puzzle scene. It is always set up at
	/// Hard, resolved at once, and reported through FightAutoSolved. The difficulty argument is
	/// used only when a human takes part.
	/// </summary>
	public void StartFight(Difficulty difficulty, Unit attacker, Unit defender, int attackerRegion)
	{
		// Decided by civilization, so two CPU civilizations always take the auto-resolve path
		// here.
		if (_boardRulesManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization) && _boardRulesManager.BoardState.IsCPUDrivenCivilization(defender.Civilization))
		{
			InitFight(Difficulty.Hard, attacker, defender, attackerRegion);

			// The resolver is built with the stored puzzle manager and null, and no reference to
			// it is kept. The fight result is expected to be on _puzzleRuleManager by the time the
			// event is raised.
			new FightAutoResolver(_puzzleRuleManager ,null);

			this.FightAutoSolved();
		}
		else
		{
			// The board camera is saved before leaving the scene so RestoreCamera can bring the
			// same view back on return.
			SaveCamera();
			InitFight(difficulty, attacker, defender, attackerRegion);
			HUBTransition.Instance.StartTransition("PuzzleGame");
		}
	}

	/// <summary>
	/// Each call adds handlers again, and nothing here removes them. It is called once per new or
	/// loaded board manager.
	/// </summary>
	private void plugEvents()
	{
		_boardRulesManager.BoardState.UnitAdded += delegate(Unit a, int b) { };
		_boardRulesManager.BoardState.UnitRemoved += delegate(Unit a) { };
		_boardRulesManager.BoardState.SpecialLocationDiscovered += delegate(Unit a) { };
		// The board manager hears its own region-owner changes through the board state event.
		_boardRulesManager.BoardState.RegionOwnerUpdated += _boardRulesManager.OnRegionOwnerUpdated;
		_boardRulesManager.ScoreAdded += onScoreAdded;

		// Every city site must have a City in the board state, since CityForRegion's result is
		// used without a null check.
		for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
		{
			if (MapInfo.Instance.IsCitySite(i))
			{
				City c = _boardRulesManager.BoardState.CityForRegion(i);
				c.CityDowngraded += delegate(City obj) { };
				c.CityUpgraded += delegate(City obj) { };
			}
		}
	}

	/// <summary>
	/// Takes the board manager, camera flag, score and scenario from the container and clears any
	/// pending puzzle before opening the board scene.
	/// </summary>
	public void LoadAndStart(RemovableGSDataContainer reference)
	{
		_boardRulesManager = reference.BRM;
		_puzzleRuleManager = null;
		
		_cameraSaved = reference.CameraSaved;
		_score = reference.Score;

		Scenarii.ScenariiManager.Instance.SetScenario(reference.Scenario);

		// Events are not part of the container, so they are wired again on the loaded manager.
		plugEvents();
		
		HUBTransition.Instance.StartTransition("BoardGame");
	}

	/// <summary>
	/// Needs a running board manager and a current scenario, since both are read without checks.
	/// The filled header and a fresh container are passed to the save manager, whose result is
	/// returned.
	/// </summary>
	public SaveHeader SaveState(SaveHeader header)
	{
		header.PlayingCiv = _boardRulesManager.GetCurrentPlayer().Civilization;
		header.MissionNameIndex = Scenarii.ScenariiManager.Instance.Scenario.MissionTitleLocalizationID;
		header.ProfileName = SaveManager.Instance.GetProfileName();
		header.Score = GameSingleton.Instance.Score;
		header.TurnNumber = _boardRulesManager.BoardState.CurrentTurn;

		return SaveManager.Instance.SaveWithIndex(header, ConvertIntoRemovableGSDataContainer());
	}

	public string MainMenuName
	{
		get { return  (DateTime.Now.Hour>=18 || DateTime.Now.Hour<6)?"Menu":"Menu";}
	}
	
	public void GotoMainMenu()
	{
		HUBTransition.Instance.StartTransition(MainMenuName);
	}

	/// <summary>
	/// Returns the first enabled locale in the order English, French, German, Russian, and throws
	/// when the build enables none.
	/// </summary>
	public LocaleID GetDefaultLocale()
	{
		if (BuildInfo.UseEnglishLocalization)
			return LocaleID.English;
		else if (BuildInfo.UseFrenchLocalization)
			return LocaleID.French;
		else if (BuildInfo.UseGermanLocalization)
			return LocaleID.German;
		else if (BuildInfo.UseRussianLocalization)
			return LocaleID.Russian;
		else
			throw new Exception("[GameSingleton] no locale available?!");
	}

    /// <summary>
    /// Lists every enabled locale in the same order as GetDefaultLocale and throws when the list
    /// would be empty.
    /// </summary>
    public List<LocaleID> GetAvailableLocales()
    {
        List<LocaleID> locales = new List<LocaleID>();

        if (BuildInfo.UseEnglishLocalization)
            locales.Add(LocaleID.English);

        if (BuildInfo.UseFrenchLocalization)
            locales.Add(LocaleID.French);

        if (BuildInfo.UseGermanLocalization)
            locales.Add(LocaleID.German);

        if (BuildInfo.UseRussianLocalization)
            locales.Add(LocaleID.Russian);
        
        if (locales.Count == 0)
            throw new Exception("[GameSingleton] no locale available?!");

        return locales;
    }

	/// <summary>
	/// Ids 0 to 19 map to four missions per campaign: Rome and Greece at Easy, Persia and Egypt
	/// at Medium, Carthage at Hard. Only id 0 starts with special locations disabled.
	/// </summary>
	public void StartScenarioFromID(int id)
	{
		Scenarii.Scenario s = null;
		// Each branch calls CreateBoardRulesManager, which resets the session, before the scenario
		// object is constructed around the new manager.
		if(id == 0)
			s = new Scenarii.ScenarioRome1_1(Difficulty.Easy, CreateBoardRulesManager(false, Difficulty.Easy));
		if(id == 1)
			s = new Scenarii.ScenarioRome1_2(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 2)
			s = new Scenarii.ScenarioRome1_3(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 3)
			s = new Scenarii.ScenarioRome1_4(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 4)
			s = new Scenarii.ScenarioGrece2_1(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 5)
			s = new Scenarii.ScenarioGrece2_2(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 6)
			s = new Scenarii.ScenarioGrece2_3(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 7)
			s = new Scenarii.ScenarioGrece2_4(Difficulty.Easy, CreateBoardRulesManager(true, Difficulty.Easy));
		if(id == 8)
			s = new Scenarii.ScenarioPerse3_1(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 9)
			s = new Scenarii.ScenarioPerse3_2(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 10)
			s = new Scenarii.ScenarioPerse3_3(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 11)
			s = new Scenarii.ScenarioPerse3_4(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 12)
			s = new Scenarii.ScenarioEgypte4_1(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 13)
			s = new Scenarii.ScenarioEgypte4_2(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 14)
			s = new Scenarii.ScenarioEgypte4_3(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 15)
			s = new Scenarii.ScenarioEgypte4_4(Difficulty.Medium, CreateBoardRulesManager(true, Difficulty.Medium));
		if(id == 16)
			s = new Scenarii.ScenarioCarthage5_1(Difficulty.Hard, CreateBoardRulesManager(true, Difficulty.Hard));
		if(id == 17)
			s = new Scenarii.ScenarioCarthage5_2(Difficulty.Hard, CreateBoardRulesManager(true, Difficulty.Hard));
		if(id == 18)
			s = new Scenarii.ScenarioCarthage5_3(Difficulty.Hard, CreateBoardRulesManager(true, Difficulty.Hard));
		if(id == 19)
			s = new Scenarii.ScenarioCarthage5_4(Difficulty.Hard, CreateBoardRulesManager(true, Difficulty.Hard));
		// StartScenario subscribes scoring, resets the score to 0 and opens the board scene with
		// the chosen scenario.
		StartScenario(s);
	}

}
