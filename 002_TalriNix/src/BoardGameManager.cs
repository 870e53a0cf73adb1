/*
 * Runs the strategic board scene: it takes the board state and rules manager from GameSingleton,
 * builds a GameObject visual for each unit, city site and VDLM, and keeps them in step by handling
 * events from the board state, rules manager, scenario and GUI bars. Drags, drops and clicks on
 * visuals become rules-manager calls such as MoveUnit, SplitUnit or RecruitUnit, whose events then
 * rebuild or animate visuals. AllowPlay keeps a block counter shared by coroutines and handlers.
 * Update advances the scenario, CPU or trophy checks only while that counter is zero and no window
 * is open. OnDisable undoes the model and scenario subscriptions made in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using TalriNix.SDK;
using TalriNix.SDK.Utils;

/// <summary>
/// Main class dealing with the core of the game, including visuals, rules
/// strategy etc.
/// </summary>
public class BoardGameManager : GameManager {
    /// <summary>
    /// Found by name in Start. Its button and double-click events feed the same handlers as the
    /// bottom bar's, and its deactivateGUI and activateGUI calls bracket every drag that places a
    /// new unit.
    /// </summary>
    private GUIManager gui_manager_;
    private FingerMouse finger_mouse_;
	
	private BottomBar _bottomBar;
	private LeftBar _leftBar;
	private AssetHolder _assetHolder;
	/// <summary>
	/// Both are taken from GameSingleton in Awake, so they are already set when Start subscribes to
	/// their events.
	/// </summary>
	private BoardState _boardState;
	private BoardRulesManager _ruleManager;

	private BoardVisual _boardVisual;
	private BoardDualAudioPlayer _boardDualAudioPlayer;
	
	/// <summary>
	/// Debug panel modes read by onRegionClicked. The panel's buttons never leave both set, because
	/// turning one on turns the other off. With both false, a click opens the normal region
	/// windows.
	/// </summary>
	private bool _provincePainterEnabled = false;
	private bool _wipeRegion = false;
	/// <summary>
	/// The player that painted regions and debug-spawned armies belong to. It is reset to the
	/// current player in Awake and at each turn start.
	/// </summary>
	private Player _selectedPlayerForPainter = null;
	/// <summary>
	/// When set, a plain drop of a placed unit calls TeleportSubUnits instead of MoveUnit.
	/// </summary>
	private bool _unitTeleportEnabled = false;
	private bool _freeCamera = false;
	/// <summary>
	/// When the setter is on, opening a sub-unit or ship window overwrites its hit points with its
	/// maximum times the multiplier, which is a slider value in 0..1.
	/// </summary>
	private bool _unitHealthSetterEnabled = false;
	private float _unitOnClickHealthMultiplicator = 1.0f;
	/// <summary>
	/// Set at the end of a CPU player's income sequence and cleared when any turn ends. Other code
	/// reads it through UnlockCameraDuringAITurn.
	/// </summary>
	private bool _unlockCameraDuringIATurn = false;
	/// <summary>
	/// Cycles through 0..7999 in Update, gaining about 10000 per second. drawArrow shows its
	/// texture only while the value is at most 6000, which gives roughly 0.6 s on and 0.2 s off.
	/// </summary>
	private int _arrowTiltingCounter = 0;
	private bool _isGrabbingZoomBar = false;
	/// <summary>
	/// Number of outstanding interaction blocks; see AllowPlay. Zero means the board, and the CPU
	/// through Update, may act.
	/// </summary>
	private int _playAuthorizations = 0;
	private int _selectedRegion = 0;
	private float _currentCameraDistancePercent = -1.0f;
	/// <summary>
	/// Holds one visual per non-monster unit. createVisual throws if a unit already has one, so
	/// every rebuild removes the entry first, as refreshVisualForUnit and onUnitVisualDropped do.
	/// </summary>
	private Dictionary<Unit, UnitVisual> _unitVisuals = new Dictionary<Unit, UnitVisual>();
	private Dictionary<City, CityVisual> _cityVisuals = new Dictionary<City, CityVisual>();
	private Dictionary<VDLM, VDLMVisual> _VDLMVisuals = new Dictionary<VDLM, VDLMVisual>();
	/// <summary>
	/// Update prunes every emitter whose AudioSource has stopped playing; the list is not pruned
	/// anywhere else.
	/// </summary>
	private List<GameObject> _soundEmitters = new List<GameObject>();
	
	/// <summary>
	/// Three spatial audio emitters instantiated in Start from the same prefab. Each is moved to a
	/// region anchor before it plays a one-shot clip: clip_player_ for coDropObjectInRegion,
	/// move_player_ for finished moves, and drop_player_ for drop sounds the rules request.
	/// </summary>
	private GameObject clip_player_;
	private GameObject move_player_;
	private GameObject drop_player_;
	private PRIRERENWindowZManager wzm_;
	
	/// <summary>
	/// Fight parameters that onHostileEncountered saves when a CPU attacks.
	/// ShowFightWindowAfterCameraMoved reads them once the camera has panned to the defender.
	/// </summary>
	private Unit _attakerUnit;
	private Unit _defenderUnit;
	private int _defenderRegion = -1;
	private int _attackerRegion = -1;
	
	public BoardRulesManager RulesManager { get { return _ruleManager; } }
	/// <summary>
	/// These lookups use the dictionary indexer, so asking for an object that has no visual throws
	/// KeyNotFoundException. Monster units never get a unit visual.
	/// </summary>
	public UnitVisual getUnitVisual(Unit unit){ return _unitVisuals[unit]; }
	public CityVisual getCityVisual(City city){ return _cityVisuals[city]; }
	public VDLMVisual getVDLMVisual(VDLM vdlm){ return _VDLMVisuals[vdlm]; }
	public BoardVisual getBoardVisual(){ return _boardVisual; }
	
	public int PlayAuthorizations { get { return _playAuthorizations; } }
	private int SelectedRegion { get { return _selectedRegion; } set { _selectedRegion = value; } }
	public bool FreeCamera { get { return _freeCamera; } }
	public bool UnlockCameraDuringAITurn { get { return _unlockCameraDuringIATurn; } }
	
	#region gameplay prefabs
	public  GameObject[] RingPrefab;
	public  GameObject BannerPrefab;
	public  Texture[] BannerTextures;
	public  GameObject ShipPrefab;
	public 	GameObject SpacialSoundEmitterPrefab;
	public  Texture[] ShipTextures;
	public  GameObject[] CityPrefab;
	public  GameObject[] WallPrefab;
	public  GameObject[] VDLMPrefab;
	public  GameObject[] HeroPrefab;
	public  GameObject MoneyPrefab;
	#endregion
	
	#region gui elements
	public Font IncomeFont;
	public GUISkin TopBarSkin;
	public GUISkin EndTurnButtonSkin;
	public GUISkin BottomBarSkin;
	public GUISkin LeftBarSkin;
	#endregion
	
	#region colors
	public Color[] OwnerColors;
	public	Color SelectionColor;
	public	Color NeighbourColor;
	public 	Color SourceColor;
	public 	Color ValidDestinationColor;
	public 	Color InvalidDestinationColor;
	#endregion
	
	#region textures
	public Font BigFont;
	#endregion
		
	public bool CurrentPlayerIsCPU()
	{
        return _boardState.CurrentPlayer.CPUDriven;
	}
	
	/// <summary>
	/// True while any unit visual is flagged Moving. That covers real drags and the new visuals
	/// that createAndMoveVisual starts in drag mode.
	/// </summary>
	public bool IsDragging() 
    {
        foreach(UnitVisual uv in _unitVisuals.Values)
            if (uv.Moving)
                return true;
        return false;
    }
	
	/// <summary>
	/// A reference-counted gate: each AllowPlay(false) adds one block and each AllowPlay(true)
	/// removes one, never below zero. The board and every unit, city and VDLM visual accept
	/// interaction only when the count is zero. Example: a move animation and an income sequence
	/// each block, so the count is 2. When the move ends it drops to 1 and input stays off. An
	/// extra AllowPlay(true) at 0 leaves it at 0.
	/// </summary>
	public override void AllowPlay(bool allow) 
    {
        _playAuthorizations += allow?-1:1;
        _playAuthorizations = Mathf.Max(0, _playAuthorizations);

        _boardVisual.InteractionEnabled = _playAuthorizations == 0;
        foreach (UnitVisual unitVisual in _unitVisuals.Values) 
            unitVisual.InteractionEnabled = _playAuthorizations == 0;
        foreach (CityVisual cityVisual in _cityVisuals.Values) 
            cityVisual.InteractionEnabled = _playAuthorizations == 0;
        foreach (VDLMVisual vdlmVisual in _VDLMVisuals.Values) 
            vdlmVisual.InteractionEnabled = _playAuthorizations == 0;
    }
	
	/// <summary>
	/// Runs when GameSingleton has no rules manager yet. It builds a default game: an easy board
	/// with a human Rome player first and a CPU Egypte player, then starts ScenarioBigRip at medium
	/// difficulty. In the editor it also makes sure a profile name and the default locale are set.
	/// In every case it then caches the board state and rules manager and recomputes region owners.
	/// </summary>
	private void Awake()
	{
		if(GameSingleton.Instance.BoardRulesManager == null)
		{
			BoardRulesManager br = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Easy);
			
			if (Application.isEditor) 
			{
				if (SaveManager.Instance.GetProfileName() == null)
					SaveManager.Instance.SetProfileName("STD");
				GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());
			}
			
			br.BoardState.AddPlayer(new Player(10000, false,  CivilizationType.Rome,   "Human"));
			br.BoardState.AddPlayer(new Player(00000, true , CivilizationType.Egypte,   "CPU"   ));
			
			GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioBigRip(Difficulty.Medium,br));
		}
		
		_boardState       = GameSingleton.Instance.BoardRulesManager.BoardState;
        _ruleManager      = GameSingleton.Instance.BoardRulesManager;
		_selectedPlayerForPainter = _ruleManager.GetCurrentPlayer();
		// Owners are recomputed here so that the displayOwner call reached from Start draws an
		// up-to-date overlay.
		_boardState.UpdateAllOwners();
	}
    
    /// <summary>
    /// Ends the human turn from the GUI: it refreshes and hides the GUI and saves the camera.
    /// Clearing _cameraRestored lets the BeginTurnWindow close handler in coIncomesSequence restore
    /// the camera exactly once. Finally it asks the rules manager for the next turn.
    /// </summary>
    private void nextTurnButtonPressed () {
        
        gui_manager_.updateGeneralsLeft(true);
        
        gui_manager_.deactivateGUI();
        gui_manager_.setForceActivateMode();
        
		_cameraRestored = false;
		GameSingleton.Instance.SaveCamera();
        nextTurnClicked();
    }
    
    /// <summary>
    /// Opens the user menu on the TopBar component that Start adds, and locks touch input on the
    /// GUI manager.
    /// </summary>
    private void gameMenuButtonPressed () {
        
        GetComponent<TopBar>().showUserMenuWindow();
        
        gui_manager_.lockTouch ();
    }
	
	/// <summary>
	/// The order matters. First the GUI, bars and audio emitters are created and the board state,
	/// rules, scenario and trophy events are subscribed. Then visuals are built for units, city
	/// sites and the VDLMs. Only after that does manageBoardReturns apply a pending result or start
	/// the turn, because handlers it can set off look visuals up by key. Music and the one-time
	/// mission entry window come last.
	/// </summary>
	private void Start() 
	{
        FingerMouse finger_mouse = FindObjectOfType(typeof(FingerMouse)) as FingerMouse;
        wzm_ = FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
        
        // With no window manager in the scene, one is created on an empty GameObject, so later
        // set_force_action_only calls have a target.
        if(wzm_ == null)
        {
            wzm_ = new GameObject().AddComponent<PRIRERENWindowZManager>();
            
        }
        
        gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
        gui_manager_.split_army += onSplitClicked;
        gui_manager_.subunit_double_clicked += onSubUnitDoubleClicked;
        gui_manager_.ship_double_clicked += onShipClicked;
        gui_manager_.game_menu_button_clicked += gameMenuButtonPressed;
        gui_manager_.next_turn_button_clicked += nextTurnButtonPressed;
    
		clip_player_ = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
		move_player_ = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
		drop_player_ = Instantiate(SpacialSoundEmitterPrefab) as GameObject;
		
		_boardVisual        = FindObjectOfType(typeof(BoardVisual      )) as BoardVisual;
		_assetHolder        = FindObjectOfType(typeof(AssetHolder      )) as AssetHolder;
        _boardDualAudioPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
        
		_boardVisual.RegionClicked += onRegionClicked;
		// The bars and every window are added as components of this GameObject. Update pauses the
		// game loop while any PRIRERENWindow component is present here.
		_bottomBar = gameObject.AddComponent<BottomBar>();
		_leftBar   = gameObject.AddComponent<LeftBar>();
        gameObject.AddComponent<TopBar>();
		
		_bottomBar.SplitClicked          += onSplitClicked;
		_bottomBar.SubUnitDoubleClicked  += onSubUnitDoubleClicked;
		_bottomBar.ShipClicked           += onShipClicked;
		_leftBar.Recentred               += onUnitVisualCentred;
		_leftBar.UnitPortraitDoubleClicked += onSubUnitDoubleClicked;
	    
		_boardState.UnitRemoved             += onUnitRemoved;
		_boardState.UnitAdded               += onUnitAdded;
		_boardState.SpecialLocationDiscovered += onSearchLocationDiscovered;
        _boardState.RegionOwnerUpdated      += onRegionOwnerUpdated;
		_boardState.SubUnitRemoved+=onSubUnitRemoved;
		
		_ruleManager.UnitMoved               += onUnitMoved;
		_ruleManager.UnitDropped             += onUnitDropped;
		_ruleManager.TurnStarted             += onTurnStarted;
		_ruleManager.TurnEnded               += onTurnEnded;
		_ruleManager.HostileUnitEncountered  += onHostileEncountered;
		_ruleManager.MoneyAdded               += onMoneyAdded;
		_ruleManager.StrategicEventTriggered += onStrategicEventTriggered;
		_ruleManager.SearchRegionSearched    += onSearchRegionSearched;
		_ruleManager.MonsterResultApplied    += onMonsterResultApplied;
		_ruleManager.FightResultApplied      += onFightResultApplied;
		_ruleManager.CurrentEventApplied     += onCurrentEventApplied;
        _ruleManager.CivilizationDestroyed   += onCivilizationDestroyed;
        _ruleManager.SubUnitExecuted         += onSubUnitExecuted;
		_ruleManager.RegionCentredLocked     += onRegionVisualCentredLocked;
		_ruleManager.UnitDropSoundRequired   += onUnitDropSoundRequired;
		
        GameSingleton.Instance.FightAutoSolved+= onFightAutoSolved;
		
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioWon += onScenarioWon;
        PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified += onGoalAccomplishmentNotified;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioRestrictorFailed += onScenarioRestrictorFailed;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioLost += onHumanPlayerDefeated;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalUnlocked += onDispensableGoalUnlocked;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalTerminated += onDispensableGoalAccomplished;
		SaveManager.Instance.Trophies.TrophyUnlocked += onTrophyUnlocked;
		
		// Upgrade and downgrade events belong to each City object, so every city site is
		// subscribed on its own. Region IDs run from 1 to RegionCount inclusive.
		for(int cityID=1; cityID<=MapInfo.Instance.RegionCount; cityID++)
		{
			if(MapInfo.Instance.IsCitySite(cityID))
			{
				_boardState.CityForRegion(cityID).CityUpgraded += onCityUpgraded;
				_boardState.CityForRegion(cityID).CityDowngraded += onCityDowngraded;
			}
		}
		
		foreach(Unit unit in _boardState.Units)
		{
			// Monsters and Monster units never get visuals; the same filter is used in onUnitAdded
			// and refreshVisualForUnit.
			if(!(unit is MonsterUnit) && unit.Civilization != CivilizationType.Monster)
				createVisual(unit, _boardState.RegionForUnit(unit));
		}
		
		// createVisual is called for every city site but creates no GameObject for a site whose
		// city level is 0.
		for (int regionID=1; regionID <= MapInfo.Instance.RegionCount; ++regionID)
			if (MapInfo.Instance.IsCitySite(regionID))
				createVisual(_boardState.CityForRegion(regionID), regionID);
		
		// One VDLM is placed for each listed civilization, at the map's VDLM anchor for that
		// civilization's region. VDLMPrefab is indexed by the enum value, so it needs an entry at
		// each of these values.
		foreach(CivilizationType aCivilization in 
				new CivilizationType[] {CivilizationType.Rome, CivilizationType.Carthage, 
										CivilizationType.Egypte, CivilizationType.Grece, 
										CivilizationType.Perse}) 
		{
			int regionID = MapInfo.Instance.GetVDLMRegionForCivilization(aCivilization);
			GameObject VDLM = Instantiate(VDLMPrefab[(int)aCivilization]) as GameObject;
			VDLMVisual visual = VDLM.AddComponent<VDLMVisual>();
            _VDLMVisuals.Add(_ruleManager.GetVDLMForRegion(regionID), visual);
			visual.Selected += this.onVDLMContacted;	
			visual.VDLM = _ruleManager.GetVDLMForRegion(regionID);
			VDLM.transform.position = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<VDLM>(regionID));
		}
		
		manageBoardReturns();
		_boardDualAudioPlayer.StartPlaying(_ruleManager.GetCurrentPlayer().Civilization, 
		                                   PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.StartupSoundtrack);
        
	    // The scenario records that the entering window was shown, so it opens at most once per
	    // scenario.
	    if(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition != null 
          && !PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.EnteringWindowDisplayed)
       {
	        gameObject.AddComponent<EnteringMissionWindow>();
	        PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.SetEnteringWindowAsDisplayed();
	    }
	}
	
	/// <summary>
	/// Stops the board music, or freezes it instead when GameSingleton holds a puzzle rule manager.
	/// Then it removes the board state, rules, scenario, trophy, auto-solve and per-city
	/// subscriptions that Start made.
	/// </summary>
	private void OnDisable()
	{
		if(_boardDualAudioPlayer != null)
		{
			if(GameSingleton.Instance.PuzzleRuleManager == null)
				_boardDualAudioPlayer.StopPlaying();
			else
				_boardDualAudioPlayer.FreezePlaying();
		}
		_boardState.UnitRemoved       -= onUnitRemoved;
		_boardState.UnitAdded         -= onUnitAdded;
		_boardState.SpecialLocationDiscovered -= onSearchLocationDiscovered;
        _boardState.RegionOwnerUpdated-= onRegionOwnerUpdated;
		_boardState.SubUnitRemoved-=onSubUnitRemoved;
		
		_ruleManager.UnitMoved          -= onUnitMoved;
		_ruleManager.UnitDropped        -= onUnitDropped;
		_ruleManager.TurnStarted        -= onTurnStarted;
		_ruleManager.TurnEnded          -= onTurnEnded;
		_ruleManager.HostileUnitEncountered -= onHostileEncountered;
		_ruleManager.MoneyAdded          -= onMoneyAdded;
		_ruleManager.StrategicEventTriggered-= onStrategicEventTriggered;
		_ruleManager.SearchRegionSearched   -= onSearchRegionSearched;
		_ruleManager.MonsterResultApplied   -= onMonsterResultApplied;
		_ruleManager.FightResultApplied     -= onFightResultApplied;
		_ruleManager.CurrentEventApplied    -= onCurrentEventApplied;
		_ruleManager.CivilizationDestroyed  -= onCivilizationDestroyed;
		_ruleManager.SubUnitExecuted        -= onSubUnitExecuted;
		_ruleManager.RegionCentredLocked    -= onRegionVisualCentredLocked;
		_ruleManager.UnitDropSoundRequired  -= onUnitDropSoundRequired;
		
		GameSingleton.Instance.FightAutoSolved-= onFightAutoSolved;
		
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioWon -= onScenarioWon;
        PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified -= onGoalAccomplishmentNotified;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioRestrictorFailed -= onScenarioRestrictorFailed;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioLost -= onHumanPlayerDefeated;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalUnlocked -= onDispensableGoalUnlocked;
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.DispensableGoalTerminated -= onDispensableGoalAccomplished;
		SaveManager.Instance.Trophies.TrophyUnlocked -= onTrophyUnlocked;
		
		for(int cityID=1; cityID<=MapInfo.Instance.RegionCount; cityID++)
		{
			if(MapInfo.Instance.IsCitySite(cityID))
			{
				_boardState.CityForRegion(cityID).CityUpgraded -= onCityUpgraded;
				_boardState.CityForRegion(cityID).CityDowngraded -= onCityDowngraded;
			}
		}
	}
	 	  
	/// <summary>
	/// Static, so the pending income list is shared by every instance and outlives this component.
	/// coIncomesSequence clears it after each turn's incomes.
	/// </summary>
	static public IList<IncomeToAdd> IncomeToAddList { get { return _incomeToAddList; } }
	
	/// <summary>
	/// Escape always opens the user menu. The game advances only while no block is held and no
	/// PRIRERENWindow is on this object. In that case the scenario updates its triggers and shows
	/// pending optional-goal notifications, then a CPU-driven current player makes its next move,
	/// or for a human the board trophies are checked.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{ // show menu
			TopBar tb = gameObject.GetComponent<TopBar>();
            tb.showUserMenuWindow();
		}
		
		if(_playAuthorizations==0 && gameObject.GetComponents<PRIRERENWindow>().Length==0)
		{
			PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.UpdateTriggersAndCallbacks(_ruleManager, null);
            PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.DisplayDispensableGoalsNotifications();

			if(_ruleManager.GetCurrentPlayer().CPUDriven)
			{
				PRIREREN.IA.TopCPUController.Instance.PlayNextMove(_ruleManager);
			}
			else
			   PRIREREN.SaveManager.Instance.Trophies.UpdateBoardTrophies(_ruleManager);
		}
		
		// Time.deltaTime*10000 is rounded to an int. At 60 frames per second about 167 is added
		// per frame, so the counter wraps every 0.8 s.
		_arrowTiltingCounter = (_arrowTiltingCounter + Convert.ToInt32(Time.deltaTime*10000)) % 8000;
        _soundEmitters.RemoveAll(delegate(GameObject soundEmitter) { return !soundEmitter.audio.isPlaying; });
	}
	
	/// <summary>
	/// Decides what the board does on entry. With a puzzle rule manager set, the scenario gets
	/// BoardStartingEvent(true) and the puzzle's result is applied by its type: fight, event or
	/// search. Otherwise the camera centres on the current civilization and, once the first turn is
	/// done, a pending event is shown to a human or applied with zero gauges for a CPU, and play is
	/// released. Before the first turn, DoTurn starts play and the game autosaves. The ownership
	/// overlay is redrawn in every case.
	/// </summary>
	private void manageBoardReturns() 
	{
		PuzzleRuleManager prm = GameSingleton.Instance.PuzzleRuleManager;
		
		if(prm != null)
		{
			PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
            	 new PRIREREN.Scenarii.BoardStartingEvent(true));
			
			if(prm is PRIREREN.RuleManagers.FightingRuleManager)
			{
                PRIREREN.RuleManagers.FightingRuleManager frm = prm as PRIREREN.RuleManagers.FightingRuleManager;
                
                _boardState.RegionForUnit(frm.Defender);
                            
                _ruleManager.ApplyFightingResultFromFight(frm.Attacker, frm.Defender, 
				       frm.Result as PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult, frm.AttackerRegion);
                
			}
			else if(prm is PRIREREN.RuleManagers.EventRuleManager)
			{
				// The FilledGauges of the event puzzle result decide how the current event is
				// applied; the CPU paths pass 0 instead.
				_ruleManager.ApplyCurrentEvent((prm.Result as PRIREREN.RuleManagers.EventRuleManager.EventPuzzleResult).FilledGauges);
			}
			else if(prm is PRIREREN.RuleManagers.SearchRuleManager)
			{
				_ruleManager.AddSearchRewardToPlayer(prm.Result as PRIREREN.RuleManagers.SearchRuleManager.SearchPuzzleResult);
			}
		}
		else 
		{
			lookAtCurrentCiv();
			PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
             new PRIREREN.Scenarii.BoardStartingEvent(false));
			
			if(_ruleManager.FirstTurnDone)
			{
				if(_ruleManager.CurrentEvent != null)
				{
					if(!_ruleManager.GetCurrentPlayer().CPUDriven)
						popEventWindow(_ruleManager.CurrentEvent);
					else
						_ruleManager.ApplyCurrentEvent(0);
				}

				AllowPlay(true);
			}
			else
			{
				_ruleManager.DoTurn();
				AutoSave();
			}
		}
		
		displayOwner();
	}
    /// <summary>
	/// sites des windows de ville
	/// </summary>
	/// <param name='regionID'>
	/// Region identifier.
	/// </param>
	private void onBuildCity(int regionID)
	{	//RegionBuilding
		if(_boardVisual == null)
            throw new System.Exception("[BoardGameManager] visual failure on onBuildCity");
		
		// Wired to RegionWindow.BuildClicked in onRegionClicked; the rules manager performs the
		// build.
		_ruleManager.BuildCity(regionID);
	}
    /// <summary>
	/// sites des windows de ville
	/// </summary>
	/// <param name='regionID'>
	/// Region identifier.
	/// </param>
	private void onUpgradeCity(int regionID)
	{	//RegionUpgrading
		if(_boardVisual == null)
            throw new System.Exception("[BoardGameManager] visual failure on onBuildCity");
	}
	
	/// <summary>
	/// Opens the VDLM window only when the clicked VDLM belongs to the current player's
	/// civilization, and a second open VDLM window is treated as an error. A general bought there
	/// comes back through onGeneralBought.
	/// </summary>
	private void onVDLMContacted(VDLMVisual vdlm)
	{
		if(vdlm.VDLM.Civilization == _ruleManager.GetCurrentPlayer().Civilization)
        {
	        VDLMWindow vdlmWindow = GetComponent<VDLMWindow>();
			if(vdlmWindow != null) 
				throw new Exception("[BoardGameManager] double beforeFightingWindow opened");
			_bottomBar.DisplayNothingAndHide();
			vdlmWindow = gameObject.AddComponent<VDLMWindow>();
			vdlmWindow.SetVDLMWindow(vdlm.VDLM);
			vdlmWindow.GeneralBought += onGeneralBought;
		}
	}
	
	/// <summary>
	/// Starts the placement drag for a bought general. Play is blocked and a visual is created at
	/// the VDLM's region, already in drag mode. VDLMDropData records the source region and army, so
	/// onUnitVisualDropped can charge and place the general, or cancel, on drop; both outcomes
	/// release the block. The GUI stays off and the window manager is limited to forced actions
	/// until then.
	/// </summary>
	private void onGeneralBought(int VDLMRegion, Army generalArmy)
	{
		AllowPlay(false);
		UnitVisual unitVisual = createAndMoveVisual(generalArmy, VDLMRegion);
		unitVisual.CurrentDropData = new UnitVisual.VDLMDropData(VDLMRegion, generalArmy);
        
        gui_manager_.deactivateGUI();
        wzm_.set_force_action_only(true);

	}
	
	/// <summary>
	/// Like onGeneralBought, but for a unit recruited in a city window. The visual also locks touch
	/// briefly and starts at the region's unit anchor, moved 0.05 along negative z.
	/// </summary>
	private void onRecruitOrdered(int regionForRecruit, Unit newCreatedUnit)
	{
		AllowPlay(false);
	    UnitVisual unitVisual = createAndMoveVisual(newCreatedUnit, regionForRecruit);
		unitVisual.CurrentDropData = new UnitVisual.RecruitDropData(regionForRecruit, newCreatedUnit);
        
        gui_manager_.deactivateGUI();
        wzm_.set_force_action_only(true);
        
        unitVisual.lockTouchForSec ();
        
        
        Vector3 regionCityPosition = _boardVisual.GetAnchorWorldPosition<Unit>(
            regionForRecruit);
        regionCityPosition.z -= 0.05f;
        unitVisual.transform.position = regionCityPosition;

	}
	
	//function for split button
	private void onSplitClicked(Unit sourceUnit, List<SubUnit> SubUnitsToSplit)
	{
	    if (!PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.SplitRequestingEvent(), true)) return;
		Army armyFromSplit = new Army(sourceUnit.Label+"'", sourceUnit.Civilization);

		foreach(SubUnit su in SubUnitsToSplit) armyFromSplit.AddSubUnit(su);
		
		UnitVisual unitVisual = createAndMoveVisual(armyFromSplit, _ruleManager.GetRegionForUnit(sourceUnit));
	    unitVisual.CurrentDropData = new UnitVisual.SplitDropData(_ruleManager.GetRegionForUnit(sourceUnit), sourceUnit, SubUnitsToSplit);
		
		gui_manager_.deactivateGUI();
        wzm_.set_force_action_only(true);
	}
	
	/// <summary>
	/// Skips monsters, using the same filter as Start. The block around createVisual is released at
	/// once, so the count is unchanged, but the pair re-applies InteractionEnabled to every visual,
	/// including the new one.
	/// </summary>
	private void onUnitAdded(Unit unit, int regionID) 
	{
		if(unit is MonsterUnit || unit.Civilization == CivilizationType.Monster)
			return;
		AllowPlay(false);
        createVisual(unit, regionID);
		AllowPlay(true);
	}

	/// <summary>
	/// Rebuilds the city visual at its new level and drops it from 5 units above the region's city
	/// anchor over 0.3 s. The upgrade sound plays when it lands.
	/// </summary>
	private void onCityUpgraded(City city) 
	{
		createVisual(city, _ruleManager.GetRegionForCity(city));
		StartCoroutine(coDropObjectInRegion(_cityVisuals[city].gameObject, 
		                                    _ruleManager.GetRegionForCity(city), 
		                                    0.3f, false, _assetHolder.SoundCityUpgrade));
	}

	/// <summary>
	/// A downgrade to level 0 leaves no visual, so no drop is played. Otherwise the rebuilt city
	/// drops without a sound.
	/// </summary>
	private void onCityDowngraded(City city) 
	{
		if(createVisual(city, _ruleManager.GetRegionForCity(city)) != null)
		{
			StartCoroutine(coDropObjectInRegion(_cityVisuals[city].gameObject, 
			                                    _ruleManager.GetRegionForCity(city), 
			                                    0.3f, false, null));
		}
	}
	
    private void onCivilizationDestroyed(CivilizationType civilization) {
        
		CivilizationDestructionWindow cdw = gameObject.AddComponent<CivilizationDestructionWindow>();
		cdw.SetDefeatedCivilization(civilization);
    }
  
    /// <summary>
    /// When the leaderboard service is approved and online, it picks a per-civilization board ID
    /// and submits the score with a text of the form "score, localized mission title, difficulty".
    /// In free mode the difficulty comes from the rules manager, otherwise from the scenario. Free
    /// mode then shows the capitals victory window. A mission win shows the mission cleared window,
    /// tracks analytics for three of the civilizations and stores the score under the scenario ID.
    /// </summary>
    private void onScenarioWon(PRIREREN.Scenarii.Scenario.MissionClearedWindowDefinition windowDefinition, bool isFreeMode) 
    {
		bool hasApprovedFeint = false;
        // board_id stays 0 when the service is unavailable, and that 0 is still handed to the
        // window.
        int board_id = 0;
		if (OpenFeint.hasUserApprovedFeint && OpenFeint.isOnline)
		{
			switch (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.HumanCivilization)
			{
				case CivilizationType.Rome: board_id = 782856; break;
				case CivilizationType.Grece: board_id = 782866; break;
				case CivilizationType.Perse: board_id = 782876; break;
				case CivilizationType.Egypte: board_id = 782886; break;
				case CivilizationType.Carthage: board_id = 782896; break;

			}
			OpenFeint.SubmitHighScore(GameSingleton.Instance.Score, GameSingleton.Instance.Score.ToString() +
													  ", " + LocalizationManager.Instance.GetString
													(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.MissionTitleLocalizationID) +
													  ", " + (isFreeMode ? _ruleManager.Difficulty.ToString() : PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.Difficulty.ToString()), (long)board_id, true);
			   
	   }
		
        if(isFreeMode)
        {
			CapitalsVictoryWindow cvw = gameObject.AddComponent<CapitalsVictoryWindow>();
			cvw.SetDefinition(windowDefinition, board_id);
			if (hasApprovedFeint) cvw.DisplayHighScorePopUp();
        }
        else
        {
            MissionClearedWindow mcw = gameObject.AddComponent<MissionClearedWindow>();
		
            mcw.SetDefinition(windowDefinition, board_id);
            
            int addScore = 0;
        
            // Adds the score of every accomplished annex goal. Example: goals worth 300 and 200
            // with a game score of 1000 store 1500.
            foreach(PRIREREN.Scenarii.Scenario.VisualGoalContainer c in windowDefinition.AnnexGoalsAccomplished) addScore += c.Score;
            
            switch (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.HumanCivilization)
			{
				case CivilizationType.Rome:
                    Analytics.track("CompanyRimWin", null);
                    break;
				case CivilizationType.Grece:
                    Analytics.track("CompanyGrecWin", null);
                    break;
				case CivilizationType.Perse: 
                    Analytics.track("CompanyPersWin", null);
                    break;
				case CivilizationType.Egypte: 
                    break;
				case CivilizationType.Carthage: 
                    break;
			}
            
            ASaveMng.Instance.setScore(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID, GameSingleton.Instance.Score + addScore);
        }
    }
	
	/// <summary>
	/// Shows the restrictor's dialog when a scenario restriction refuses an action.
	/// </summary>
	private void onScenarioRestrictorFailed(PRIREREN.Scenarii.Scenario.RestrictorDialogDefinition text)
	{
		DialogWindow dw = gameObject.AddComponent<DialogWindow>();
		dw.DisplayRestrictorFailedWarning(text);
	}
	
	/// <summary>
	/// Shows the defeat window and tells it whether the game was in free mode.
	/// </summary>
	private void onHumanPlayerDefeated(bool wasFreeMode)
	{
		HumanPlayerDefeatWindow hpdw = gameObject.AddComponent<HumanPlayerDefeatWindow>();
		hpdw.WasFreeMode(wasFreeMode);
	}
			
	/// <summary>
	/// popEventWindow clears CurrentEvent for events without a puzzle, so this test only finds
	/// puzzle events, which are applied here with zero gauges. Every other case goes straight to
	/// the income sequence.
	/// </summary>
	private void onEventPreviewWindowClosed()
	{
		if(_ruleManager.CurrentEvent != null && _ruleManager.CurrentEvent.HasPuzzleGame)
		{
			_ruleManager.ApplyCurrentEvent(0);
		}
		else
		{
			StartCoroutine(coIncomesSequence());
		}
	}
	
	/// <summary>
	/// Closing the event result window that onCurrentEventApplied opened continues with the income
	/// sequence.
	/// </summary>
	private void onEventResultWindowClosed()
	{
		StartCoroutine(coIncomesSequence());
	}

	/// <summary>
	/// Shows a search outcome. The puzzle rule manager is passed through an as-cast to
	/// SearchRuleManager, which yields null when there is no puzzle or it is of another type.
	/// </summary>
	private void onSearchRegionSearched(Unit searchingUnit, bool hasGotItem, int earnedMoney)
	{
		SpecialLocationWindow slw = gameObject.AddComponent<SpecialLocationWindow>();
		slw.InitializeLocationDiscoveryWindow(searchingUnit, false, _ruleManager.GetRegionForUnit(searchingUnit), 0,
		                                      (GameSingleton.Instance.PuzzleRuleManager as PRIREREN.RuleManagers.SearchRuleManager));
		slw.SetHasGotItemFlag(hasGotItem);
		slw.SetEarnedMoney(earnedMoney);
	}
	
	/// <summary>
	/// _cheatString keeps only the most recent characters typed. _cheatInterface is static, so an
	/// opened debug panel stays open across board instances.
	/// </summary>
	private string _cheatString  = string.Empty;
	private static bool _cheatInterface = false;
    private static IList<IncomeToAdd> _incomeToAddList = new List<IncomeToAdd>();
    /// <summary>
    /// Draws the debug panel only in builds with BuildInfo.DebugCheatCodes set. Typing the cheat
    /// sequence or pressing the DBG button toggles it. While open it offers money, turn, music,
    /// visual, AI and camera controls and per-player AI sliders on the left. On the right it shows
    /// spawn buttons for debug armies or a ship, player selection, and the region wiper and painter
    /// toggles.
    /// </summary>
    void OnGUI()
    {
        if(BuildInfo.DebugCheatCodes)
        {
            if (Event.current.rawType == EventType.KeyDown && Event.current.character != default(char))
            {
                _cheatString += Event.current.character;
                // Keeps at most the last eight characters. Example: after typing "abcdefghij" the
                // string holds "cdefghij".
                _cheatString = _cheatString.Substring(Math.Max(0, _cheatString.Length - 8));
                if (_cheatString == "dranoza")
                {
                    _cheatInterface = !_cheatInterface;
                    // Returning skips the rest of this OnGUI call, so the panel is drawn from the
                    // next GUI event on.
                    return ;
                }
            }

            if (GUI.Button(new Rect(480, 0, 64, 16), "DBG"))
            {
                _cheatInterface = !_cheatInterface;
                return;
            }
            if (_cheatInterface)
            {
                GUI.enabled = true;
                // The left column starts one twelfth of the screen height from the left edge and
                // spans the full screen height.
                GUILayout.BeginArea(new Rect(Screen.height / 12, 0, Screen.width, Screen.height));
				GUILayout.BeginVertical(GUILayout.Height(Screen.height));
                if (GUILayout.Button("Get some Gold", GUILayout.Width(200)))
                    _boardState.CurrentPlayer.Finances.EarnMoneyFromEvent(1000);
                if (GUILayout.Button("Lose all money", GUILayout.Width(200)))
                    _boardState.CurrentPlayer.Finances.SpendMoneyForEvent(_boardState.CurrentPlayer.Finances.CurrentMoney);
                if (GUILayout.Button("Increase turn", GUILayout.Width(200)))
                    _boardState.DebugAddTurn();
                if (GUILayout.Button("kill music", GUILayout.Width(200)))
                    _boardDualAudioPlayer.StopPlaying();
                // Destroys and recreates every unit and city visual straight from the board state,
                // then recomputes owners and redraws the overlay. When no block is held,
                // AllowPlay(true) keeps the count at 0 and re-enables interaction on the new
                // visuals.
                if (GUILayout.Button("Reboot Visuals", GUILayout.Width(200)))
                {
                    foreach(KeyValuePair<Unit, UnitVisual> entry in _unitVisuals)
                        Destroy(entry.Value.gameObject);
                    _unitVisuals.Clear();
                    foreach(Unit unit in _boardState.Units)
                        createVisual(unit, _boardState.RegionForUnit(unit));
                    foreach(KeyValuePair<City, CityVisual> entry in _cityVisuals)
                        Destroy(entry.Value.gameObject);
                    _cityVisuals.Clear();
                    for(int cityID=1; cityID<=MapInfo.Instance.RegionCount; cityID++)
                        if(MapInfo.Instance.IsCitySite(cityID))
                            createVisual(_boardState.CityForRegion(cityID), cityID);
                    _boardState.UpdateAllOwners();
                    displayOwner();
                    AllowPlay(_playAuthorizations==0);
                }
				if (GUILayout.Button("Refresh infl. Map", GUILayout.Width(200)))
				{
					PRIREREN.IA.SubStrategicCPUController.Instance.InfluenceMapCalculation(_ruleManager, true);
				}
		       // Each button flips that player between CPU and manual control; the label names the
		       // mode it switches to.
		       foreach(Player p in _boardState.Players)
	                if (GUILayout.Button(p.CPUDriven?p.Civilization+" controle manuel":p.Civilization+" controle CPU", GUILayout.Width(200)))
	                    p.SetDriveMode(!p.CPUDriven);

                // Forces a single CPU move even while the AI is switched off, then restores the
                // previous AI flag.
                if (GUILayout.Button("CPU play a move", GUILayout.Width(200)))
                {
                    bool cpuwasenabled = PRIREREN.IA.TopCPUController.Instance.AIEnabled;
                    PRIREREN.IA.TopCPUController.Instance.AIEnabled = true;
                    PRIREREN.IA.TopCPUController.Instance.PlayNextMove(_ruleManager);
                    PRIREREN.IA.TopCPUController.Instance.AIEnabled = cpuwasenabled;
                }

                if (GUILayout.Button(PRIREREN.IA.TopCPUController.Instance.AIEnabled ? "Stop IA" : "Run IA", GUILayout.Width(200)))
                    PRIREREN.IA.TopCPUController.Instance.AIEnabled = !PRIREREN.IA.TopCPUController.Instance.AIEnabled;

                if (GUILayout.Button(!_freeCamera ? "Unlock camera" : "Lock camera", GUILayout.Width(200)))
                    _freeCamera = !_freeCamera;
                if (GUILayout.Button((_unitTeleportEnabled ? "Disable" : "Enable") + " teleport", GUILayout.Width(200)))
                    _unitTeleportEnabled = !_unitTeleportEnabled;
		        if(GUILayout.Button("Override scenario", GUILayout.Width(200)))
			        PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.OverrideScenario();
		        if (GUILayout.Button("Flush dialogs", GUILayout.Width(200)))
			        PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.FlushDialogs();
				
				GUILayout.BeginHorizontal(GUILayout.Width(200));
				GUILayout.Label("health set.:"+_unitOnClickHealthMultiplicator, GUILayout.Width(115));
		        if (GUILayout.Button(_unitHealthSetterEnabled?"on":"off", GUILayout.Width(35)))
		            _unitHealthSetterEnabled = !_unitHealthSetterEnabled;
				// Example: at 0.5, the next sub-unit window opened gets half its RealMaxHitPoints.
				_unitOnClickHealthMultiplicator = Convert.ToSingle(GUILayout.HorizontalSlider(_unitOnClickHealthMultiplicator, 0, 1, GUILayout.Width(50)));
				GUILayout.EndHorizontal();
				
				GUILayout.Label("play authorization: " + _playAuthorizations, GUILayout.Width(200));
				GUILayout.FlexibleSpace();
				foreach(Player p in _boardState.Players)
				{
					GUILayout.BeginHorizontal(GUILayout.Width(128), GUILayout.Height(20));
					GUILayout.Label(p.Civilization+",atq:"+p.IA_Fighting_Tendance, GUILayout.Width(100));
					GUILayout.FlexibleSpace();
					// The three sliders edit each player's fighting, expansion and defense
					// tendencies in place, each in 0..1.
					p.IA_Fighting_Tendance = GUILayout.HorizontalSlider(p.IA_Fighting_Tendance, 0, 1, GUILayout.Width(28));
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal(GUILayout.Width(128), GUILayout.Height(20));
					GUILayout.Label(p.Civilization+",xp:"+p.IA_Expansion_Tendance, GUILayout.Width(100));
					GUILayout.FlexibleSpace();
					p.IA_Expansion_Tendance = GUILayout.HorizontalSlider(p.IA_Expansion_Tendance, 0, 1, GUILayout.Width(28));
					GUILayout.EndHorizontal();
					GUILayout.BeginHorizontal(GUILayout.Width(128), GUILayout.Height(20));
					GUILayout.Label(p.Civilization+",def:"+p.IA_Defense_Tendance, GUILayout.Width(100));
					GUILayout.FlexibleSpace();
					p.IA_Defense_Tendance = GUILayout.HorizontalSlider(p.IA_Defense_Tendance, 0, 1, GUILayout.Width(28));
					GUILayout.EndHorizontal();
				}
                
				GUILayout.EndVertical();
				GUILayout.EndArea();
                
				// Sub-unit types the spawner can create. Each type needs a public constructor that
				// takes a CivilizationType, which the reflection call below invokes.
				Type[] subUnitsType = new Type[]{
					typeof(PRIREREN.SubUnits.Infanterie), 
					typeof(PRIREREN.SubUnits.Cavalerie), 
					typeof(PRIREREN.SubUnits.Assassin), 
					typeof(PRIREREN.SubUnits.Artillerie), 
					typeof(PRIREREN.SubUnits.Tir), 
					typeof(PRIREREN.SubUnits.Mythique), 
					typeof(PRIREREN.SubUnits.Pretre), 
					typeof(PRIREREN.SubUnits.Eclaireur),
					typeof(PRIREREN.SubUnits.Special)
				};
				
				// One iteration past the type list draws the ship button. Buttons are 20 pixels
				// tall along the right edge, so the nine types and the ship fill y 0 to 199, above
				// the player rows that start at 240.
				for(int i=0; i<(subUnitsType.Length+1); ++i)
				{
					if(i<subUnitsType.Length)
					{
                    	if(GUI.Button(new Rect(Screen.width-80, 20*i, 80, 20), subUnitsType[i].Name))
                    	{
                        	// The debug army never enters the board state here. It gets an
                        	// unregistered temporary visual in drag mode with DebugDropData, which
                        	// lets the drag through even for another civilization. On release,
                        	// onUnitVisualDropped passes it to DropUnit and releases the block
                        	// taken here.
                        	AllowPlay(false);
                        	Army army = new Army("dbgArmy",_selectedPlayerForPainter.Civilization);
                        	army.AddSubUnit((SubUnit) subUnitsType[i].GetConstructor(new Type[]{typeof(PRIREREN.Enums.CivilizationType)}).Invoke(new object[]{_selectedPlayerForPainter.Civilization}));
                        	UnitVisual unitVisual = createTempVisual(army);
                        	unitVisual.Moving = true;
                        	unitVisual.Dragging += onUnitVisualDragged;
                        	unitVisual.Dropped += onUnitVisualDropped;
                        	unitVisual.Clicked += onUnitVisualClicked;
                        	unitVisual.DoubleClicked += onUnitVisualCentred;
                        	unitVisual.Unit = army;
                        	unitVisual.CurrentDropData = new UnitVisual.DebugDropData(0);
                    	}
					}
					else
					{
						if (GUI.Button(new Rect(Screen.width - 80, 20 * i, 80, 20), "ship"))
						{
							Ship ship = new Ship("dbgShip", _selectedPlayerForPainter.Civilization);
							UnitVisual unitVisual = createTempVisual(ship);
							unitVisual.Moving = true;
							unitVisual.Dragging += onUnitVisualDragged;
							unitVisual.Dropped += onUnitVisualDropped;
							unitVisual.Clicked += onUnitVisualClicked;
							unitVisual.DoubleClicked += onUnitVisualCentred;
							unitVisual.Unit = ship;
							unitVisual.CurrentDropData = new UnitVisual.DebugDropData(0);
						}
					}
				}
				// Rows from y 240 down: one button per player to choose the painter's player, then
				// a label with the choice, then the wiper and painter toggles. Example with two
				// players: buttons at 240 and 260, label at 280, wiper at 300, painter at 320.
				for(int i=0; i<=_boardState.Players.Count+2; ++i)
				{
					if(i < _boardState.Players.Count) 
	                	if(GUI.Button(new Rect(Screen.width-80, 240+i*20, 80, 20), _boardState.Players[i].Civilization.ToString()))
							_selectedPlayerForPainter = _boardState.Players[i];
					if(i == _boardState.Players.Count)
						GUI.Label(new Rect(Screen.width-80, 240+i*20, 80, 20), "sel: "+_selectedPlayerForPainter.Civilization.ToString());

					if(i == _boardState.Players.Count+1) 
					if(GUI.Button(new Rect(Screen.width-120, 240+i*20, 120, 20),
					              _wipeRegion?"RWiper activated":"RWiper disabled"))
					{
						_wipeRegion=!_wipeRegion;
						_provincePainterEnabled = false;
					}
					
					if(i == _boardState.Players.Count+2) 
					if(GUI.Button(new Rect(Screen.width-120, 240+i*20, 120, 20),
					              _provincePainterEnabled?"RPainter activated":"RPainter disabled"))
					{
						_provincePainterEnabled=!_provincePainterEnabled;
						_wipeRegion=false;
					}
				}
            }
        }
    }
	
	/// <summary>
	/// Loads the arrow texture for the given direction from Resources on every call. It is drawn
	/// only in the visible part of the blink cycle that Update keeps.
	/// </summary>
	private void drawArrow(Rect arrowRect, string arrowDirection)
	{
		if(_arrowTiltingCounter <= 6000)
			GUI.DrawTexture(arrowRect, Resources.Load("GUI/tutorialVisualHelpingArrow_"+arrowDirection) as Texture);
	}
    
	/// <summary>
	/// Opens the event preview and wires its close and centring callbacks. The window receives the
	/// event before CurrentEvent is cleared for events without a puzzle game, so
	/// onEventPreviewWindowClosed finds a pending event only when it has a puzzle.
	/// </summary>
	private void popEventWindow(StrategicEvent evt)
	{
		EventPreviewWindow epw = gameObject.AddComponent<EventPreviewWindow>();
		epw.EventPreviewWindowClosed += onEventPreviewWindowClosed;
		epw.EventPreviewWindowRegionCentred += onRegionVisualCentred;
		epw.EventWindowSubUnitClicked += onRegionVisualCentred;
		
		epw.SetEvent(evt);
		if(!_ruleManager.CurrentEvent.HasPuzzleGame) // section hors puzzle
			_ruleManager.CurrentEvent = null;
	}
	
	/// <summary>
	/// Replaces any existing visual for the city, so it can be called on every upgrade or
	/// downgrade. The city prefab is CityPrefab[Level-1]. A defended city also gets WallPrefab[0]
	/// for defense levels 1 to 3, or WallPrefab[1] above that, parented to the city object.
	/// Example: level 2 with defense 4 uses CityPrefab[1] and WallPrefab[1]. A level 0 city returns
	/// null.
	/// </summary>
	private CityVisual createVisual(City city, int regionID) 
    {
		CityVisual visual;
		if(_cityVisuals.TryGetValue(city, out visual)) 
        {
			Destroy(visual.gameObject);
			_cityVisuals.Remove(city);
		}
		int index = city.Level - 1;
		if (index < 0) // city is destroyed
			return null;
		
		GameObject cityObject = Instantiate(CityPrefab[index]) as GameObject;
		cityObject.transform.position = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<City>(regionID));

		if (city.DefenseLevel > 0) {
			int wallIndex = city.DefenseLevel <= 3 ? 0 : 1;
			GameObject wallObject=Instantiate(WallPrefab[wallIndex]) as GameObject;
			wallObject.transform.position=cityObject.transform.position;
			wallObject.transform.parent=cityObject.transform;
		}

		visual = cityObject.AddComponent<CityVisual>();
		visual.City = city;
		visual.Selected       += onCitySelected;

		_cityVisuals[city] = visual;
		return(visual);
	}

	/// <summary>
	/// Does nothing when restrictors refuse the selection. It clears the region selection and
	/// bottom bar, then opens the city window only for a city in a region the current player owns.
	/// A second city window is treated as an error. Recruits ordered there come back through
	/// onRecruitOrdered.
	/// </summary>
	private void onCitySelected(CityVisual visual)
	{
        if(!PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.CitySelectionEvent(_boardState.RegionForCity(visual.City)), true)) return;
		SelectedRegion = 0;
		_bottomBar.DisplayNothingAndHide();
		if(_boardState.OwnerForRegion(_boardState.RegionForCity(visual.City)) == _boardState.CurrentPlayer)
		{
			CityWindow cityWindow = gameObject.GetComponent<CityWindow>(); // regarde si la fenetre existe déjà (normalement non)
			if(cityWindow != null) 
				throw new Exception("[BoardGameManager] double city window");
            
			cityWindow = gameObject.AddComponent<CityWindow>();
            
			cityWindow.SetCityToDisplay(visual.City);
			cityWindow.RecruitOrdered += onRecruitOrdered;
            
		}
	}

	/// <summary>
	/// Shows one detail window at a time. Any open sub-unit, hero or general window is removed,
	/// then the window for the sub-unit's type is added, with SubUnitWindow as the fallback.
	/// SubUnitWindow is removed with DestroyImmediate; the other two use Destroy, which Unity
	/// defers to the end of the frame. With the debug health setter on, hit points become
	/// RealMaxHitPoints times the slider value.
	/// </summary>
	private void onSubUnitDoubleClicked(SubUnit su)
	{
		SubUnitWindow suw = gameObject.GetComponent<SubUnitWindow>();
		if(suw != null)
		{
			DestroyImmediate(suw);
		}
        
        HeroWindow heroWindow = gameObject.GetComponent<HeroWindow>();
		if(heroWindow != null)
		{
			Destroy(heroWindow);
		}
        
        GeneralWindow generalWindow = gameObject.GetComponent<GeneralWindow>();
		if(generalWindow != null)
		{
			Destroy(generalWindow);
		}
	    
		if(su is PRIREREN.SubUnits.Hero)
        {
			heroWindow = gameObject.AddComponent<HeroWindow>();
			heroWindow.SetSUToDisplay((PRIREREN.SubUnits.Hero)su);
        }
        else if(su is PRIREREN.SubUnits.General)
        {
            generalWindow = gameObject.AddComponent<GeneralWindow>();
			generalWindow.SetSUToDisplay((PRIREREN.SubUnits.General)su);
        }
        else
        {
			suw = gameObject.AddComponent<SubUnitWindow>();
			suw.SetSUToDisplay(su);
		}
		if(BuildInfo.DebugCheatCodes && _unitHealthSetterEnabled)
            su.HitPoints = su.RealMaxHitPoints * _unitOnClickHealthMultiplicator;
	}
    
	/// <summary>
	/// Unlike sub-unit windows, a second ship window throws instead of replacing the first. The
	/// debug health value goes through Convert.ToInt32, which rounds half to even: MaxHitPoints 10
	/// at 0.25 gives 2.5, stored as 2.
	/// </summary>
	private void onShipClicked(Ship ship)
	{
		ShipWindow sw = gameObject.GetComponent<ShipWindow>();
		if(sw != null) throw new Exception("[BoardGameManager] double shipWindow opened");
		sw = gameObject.AddComponent<ShipWindow>();
		sw.SetShipToDisplay(ship);
		if(BuildInfo.DebugCheatCodes && _unitHealthSetterEnabled)
            ship.HitPoints = Convert.ToInt32(ship.MaxHitPoints * _unitOnClickHealthMultiplicator);
	}

    /// <summary>
    /// Rebuilds the unit's visual after one of its sub-units is removed, so its rings match the new
    /// count.
    /// </summary>
    private void onSubUnitRemoved(Unit unit)
	{
		refreshVisualForUnit(unit);
	}
    
    /// <summary>
    /// Callback for the camera's ReachedDestination. It replaces any open pre-fight window with one
    /// built from the parameters that onHostileEncountered stored.
    /// </summary>
    void ShowFightWindowAfterCameraMoved()
    {
        BeforeFightingWindow bfw = GetComponent<BeforeFightingWindow>();
        if(bfw != null) Destroy(bfw);
        
        bfw = gameObject.AddComponent<BeforeFightingWindow>();
		bfw.SetFightParameters(_attakerUnit, _defenderUnit, _defenderRegion, _attackerRegion);
		bfw.FightAutoSolved+= onFightAutoSolved;
    }

	/// <summary>
	/// Chooses how a hostile contact is presented. When the current player and the defender's
	/// civilization are both CPU-driven, GameSingleton starts the fight directly with no window.
	/// Otherwise a monster defender opens the special location window in monster mode. A CPU
	/// attacker pans the camera to the defender's city anchor and opens the pre-fight window when
	/// the camera arrives. A human attacker gets the pre-fight window at once. Auto-solved fights
	/// come back through onFightAutoSolved.
	/// </summary>
	private void onHostileEncountered(Unit attacker, Unit defender, int defenderRegion, int attackerRegion)
	{
		if(!_ruleManager.GetCurrentPlayer().CPUDriven || !_ruleManager.BoardState.IsCPUDrivenCivilization(defender.Civilization))
		{
			if(!(defender is MonsterUnit)) 
			{
                if(_ruleManager.BoardState.IsCPUDrivenCivilization(attacker.Civilization))
                {
                    _attakerUnit = attacker;
                    _defenderUnit = defender;
                    _attackerRegion = attackerRegion;
                    _defenderRegion = defenderRegion;

                    Camera.main.GetComponent<BoardCameraController>().__waitCameraMove = true;
                    Camera.main.GetComponent<BoardCameraController>().ReachedDestination += ShowFightWindowAfterCameraMoved;
                    Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<City>(defenderRegion));

                    return;
                }
                
                BeforeFightingWindow bfw = GetComponent<BeforeFightingWindow>();
                if(bfw != null) Destroy(bfw);
				
				bfw = gameObject.AddComponent<BeforeFightingWindow>();
				bfw.SetFightParameters(attacker, defender, defenderRegion, attackerRegion);
				bfw.FightAutoSolved+= onFightAutoSolved;
			}
			else
			{
				SpecialLocationWindow slw = gameObject.AddComponent<SpecialLocationWindow>();
				slw.InitializeLocationDiscoveryWindow(attacker, true, defenderRegion, attackerRegion, null);
				slw.MonsterFightAutoSolved += onFightAutoSolved;
			}
		}
        else
        {
			GameSingleton.Instance.StartFight(_ruleManager.Difficulty,
                                        attacker, 
			                             defender,
			                             attackerRegion);
        }
	}
	
	/// <summary>
	/// The block pair around the refresh leaves the count unchanged but re-applies
	/// InteractionEnabled to the rebuilt visuals.
	/// </summary>
	private void onFightResultApplied(Unit attacker, Unit defender, PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult result)
	{
		AllowPlay(false);
		refreshVisualsAfterFight(attacker, defender);
		AllowPlay(true);
	}
	
	/// <summary>
	/// Each unlocked optional goal is announced and adds 5000 to the score.
	/// </summary>
	private void onDispensableGoalUnlocked(string text)
	{
		DispensableGoalsNotificationWindow dgnw = gameObject.AddComponent<DispensableGoalsNotificationWindow>();
		dgnw.SetGoalToDisplay(false, true, text);
		GameSingleton.Instance.BoardRulesManager.AddScore(5000);
	}
    
    /// <summary>
    /// Type 0 means the target unit already holds five sub-units; type 1 covers any other refused
    /// destination. The text is chosen for French, German, English or Russian. For any other locale
    /// or type it stays null, and the notification is still shown with null.
    /// </summary>
    private void notifyWrongAction (int type) {
        
        string textToDisplay = null;
        
        switch(SaveManager.Instance.LocaleID)
		{
			case LocaleID.French:
				switch (type)
                {
                    case 0:
                        textToDisplay = "Vous ne pouvez pas ajouter plus de soldats dans cette unité. Action annulée.";
                        break;
                    case 1:
                        textToDisplay = "Vous ne pouvez pas déplacer les unités vers cette région. Action annulée.";
                        break;
                }
                break;
			case LocaleID.German:
				switch (type)
                {
                    case 0:
                        textToDisplay = "Du kannst keine weiteren Soldaten zu dieser Einheit hinzufügen. Aktion abgebrochen.";
                        break;
                    case 1:
                        textToDisplay = "Du kannst diese Einheit nicht in diese Region bewegen. Aktion abgebrochen.";
                        break;
                }
				break;
			case LocaleID.English:
				switch (type)
                {
                    case 0:
                        textToDisplay = "You can`t add more soldiers to this unit. Action cancelled.";
                        break;
                    case 1:
                        textToDisplay = "You can`t move the unit to this region. Action cancelled.";
                        break;
                }
                break;
			case LocaleID.Russian:
				switch (type)
                {
                    case 0:
                        textToDisplay = "Вы не можете нанять больше солдат в этот отряд. Действие отменено";
                        break;
                    case 1:
                        textToDisplay = "Вы не можете поставить отряд в этот регион. Действие отменено";
                        break;
                }
				break;
		}
        
        DispensableGoalsNotificationWindow dgnw = gameObject.AddComponent<DispensableGoalsNotificationWindow>();
        dgnw.showNotifycation(textToDisplay);
    }
	
	private void onDispensableGoalAccomplished(string text, bool successStatus)
	{
		DispensableGoalsNotificationWindow dgnw = gameObject.AddComponent<DispensableGoalsNotificationWindow>();
		dgnw.SetGoalToDisplay(successStatus, false, text);
	}
	
	/// <summary>
	/// Refreshes both visuals first, then shows the monster fight result to a human current player.
	/// A second result window is treated as an error.
	/// </summary>
	private void onMonsterResultApplied(Unit attacker, Unit defender, bool hasDefeatedMonster, 
	                                    PRIREREN.Items.Item supposedToBeEarnedItem, bool hasGotItem)
	{
		refreshVisualsAfterFight(attacker, defender);
		
		if(!_ruleManager.GetCurrentPlayer().CPUDriven)
		{
			FightingResultWindow frw = gameObject.GetComponent<FightingResultWindow>();
			if(frw != null) 
				throw new BoardGameManager.Exception("[BoardGameManager] double puzzleResult window exception");
			frw = gameObject.AddComponent<FightingResultWindow>();
			frw.SetAsMonsterFight(hasDefeatedMonster, supposedToBeEarnedItem, hasGotItem);
		}                       
	}
	
	/// <summary>
	/// Only units the board state still references are refreshed, so a unit removed by the fight is
	/// not looked up.
	/// </summary>
	private void refreshVisualsAfterFight(Unit attacker, Unit defender) 
	{	
		if(_boardState.IsReferencedUnit(attacker))
		   refreshVisualForUnit(attacker);
		if(_boardState.IsReferencedUnit(defender))
		   refreshVisualForUnit(defender);
	}
	
	/// <summary>
	/// Moves an object from 5 units above the region's city anchor down onto it. It eases in with k
	/// squared, so at half the duration a quarter of the drop is covered. A negative duration swaps
	/// the endpoints for a rise of the same length. Play is blocked throughout and for 0.2 s after
	/// arrival, when the optional clip plays at the region's unit anchor. destroyObjectAtEnd
	/// removes the object on arrival.
	/// </summary>
	private System.Collections.IEnumerator coDropObjectInRegion(GameObject gameObject, int regionID, 
	                                                          float duration, bool destroyObjectAtEnd, 
	                                                          AudioClip endClipToPlay)
    {
		AllowPlay(false);
		Vector3 p1 = _boardVisual.Point2WorldCoordinates(MapInfo.Instance.GetAnchor<City>(regionID));
		Vector3 p0 = p1 + 5.0f * Vector3.up;
		
		if(duration < 0.0f) 
		{
			duration=-duration;
			Vector3 tmp=p0;
			p0=p1;
			p1=tmp;
		}
		
		float t = 0.0f;
		while(t < duration)
	    {
			float k = t/duration;
			gameObject.transform.position = Vector3.Lerp(p0, p1, k*k);
			// Time advances only after the yield and the loop stops before t reaches duration, so
			// k stays below 1. The line after the loop snaps the object to p1.
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		
		gameObject.transform.position = p1;
		if(destroyObjectAtEnd)
			Destroy(gameObject);
		
		if(endClipToPlay != null)
		{
			clip_player_.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(regionID);
			clip_player_.audio.PlayOneShot(endClipToPlay, SaveManager.Instance.SoundVolume);
		}
		
		yield return new WaitForSeconds(0.2f);
		AllowPlay(true);
	}

	/// <summary>
	/// Holds one interaction block for the given number of seconds, counted from frame deltas.
	/// </summary>
	private System.Collections.IEnumerator coDelayedInteractionBlocker(float duration)
	{
		AllowPlay(false);
		float t = 0.0f;
		while(t < duration)
	    {
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		AllowPlay(true);
	}
	
	/// <summary>
	/// Places the turn banner in camera space for progress k in 0..1. Its x offset is 150 times
	/// (-k³/3 + k²/2 - k/4 + 1/24). That offset has slope -(k-1/2)², which is zero only at k = 0.5,
	/// and goes from +6.25 at k=0 to 0 at k=0.5 and -6.25 at k=1. So the banner glides in, stops at
	/// the centre and glides out. The sine term brings it up to 3 units nearer the camera at
	/// mid-travel.
	/// </summary>
	private void moveTurnCounter(GameObject go, float k) 
	{
		go.transform.localPosition = 
		    4.5f * Vector3.forward 
			- 10.0f * go.GetComponentInChildren<MeshRenderer>().bounds.extents.y / 2.0f * Vector3.up;
		float k2 = k*k;
		float k3 = k2*k;
		go.transform.localPosition -= 
			150.0f * (-k3/3.0f + k2/2.0f - k/4.0f + 1.0f/24.0f) * Vector3.left;
		go.transform.localPosition -=
			3.0f * Mathf.Sin(Mathf.PI * k) * Vector3.forward;
	}
	
	/// <summary>
	/// Starts true. nextTurnButtonPressed sets it false after saving the camera, and the
	/// BeginTurnWindow close handler restores the camera once and sets it back.
	/// </summary>
	private bool _cameraRestored = true;
	
	/// <summary>
	/// Centres the camera on the current civilization's capital. When the capital region is 0, it
	/// uses the region of the player's hero unit instead, and a player with neither throws. In free
	/// camera mode the camera is left alone; otherwise it is also zoomed to half distance.
	/// </summary>
	private void lookAtCurrentCiv() 
	{
		int region = _ruleManager.GetCapitalForCivilization(_boardState.CurrentPlayer.Civilization);
		if(region == 0) 
		{
			Unit unit = _ruleManager.GetHeroUnitForPlayer(_ruleManager.GetCurrentPlayer());
			if(unit == null) throw new System.Exception("[BoardGameManager] coBeginturn on a supposed ejected player!");
			region = _ruleManager.GetRegionForUnit(unit);
		
		}
		if(!_freeCamera)
		{
			Camera.main.GetComponent<BoardCameraController>().LookAt(
				_boardVisual.GetAnchorWorldPosition<City>(region));
			Camera.main.GetComponent<BoardCameraController>().RequestDistancePercent(0.5f);
		}
	}

    /// <summary>
    /// Plays the turn-start sequence with play blocked. The camera moves to the current
    /// civilization, and a banner textured for it flies in over 0.25 s, holds for 0.8 s and leaves
    /// over another 0.25 s. A pending event is then shown to a human after an autosave, or applied
    /// with zero gauges for a CPU, followed by incomes. With no event, humans autosave and every
    /// player goes on to the income sequence.
    /// </summary>
    private IEnumerator coBeginTurnAnimation() {
        
		AllowPlay(false);

		lookAtCurrentCiv();
		// Show Flying Banner
		GameObject flyingUnit = Instantiate(BannerPrefab) as GameObject;
		flyingUnit.transform.FindChild("ROOT").GetComponentInChildren<MeshRenderer>().material.mainTexture 
			= BannerTextures[(int)_boardState.CurrentPlayer.Civilization];
		flyingUnit.transform.parent= Camera.main.transform;
		flyingUnit.transform.localRotation = Quaternion.AngleAxis(180.0f, Vector3.up);

		float t=0.0f;
		while(t < 0.25f)
	    {
			// k = t/0.5 with t below 0.25 keeps k below 0.5, so this loop covers only the entry
			// half. The second loop restarts at t = 0.25 for the exit half.
			float k = t/0.5f;
			moveTurnCounter(flyingUnit, k);
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		
		moveTurnCounter(flyingUnit, 0.5f);
		
		yield return new WaitForSeconds(0.8f);
		
		t=0.25f;
		while(t < 0.5f)
	    {
			float k = t/0.5f;
			moveTurnCounter(flyingUnit, k);
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		
		Destroy(flyingUnit);
		
		yield return new WaitForEndOfFrame();
		
		if(_ruleManager.CurrentEvent != null) 
		{
			if(!_ruleManager.GetCurrentPlayer().CPUDriven)
			{
				AutoSave();
				popEventWindow(_ruleManager.CurrentEvent);
			}
			else
			{
				_ruleManager.ApplyCurrentEvent(0);
			    StartCoroutine(coIncomesSequence());
			}
		}
        else
        {
			if(!_ruleManager.GetCurrentPlayer().CPUDriven)
			{
				AutoSave();
			}
            StartCoroutine(coIncomesSequence());
        }
			
		AllowPlay(true);
	}
	
	/// <summary>
	/// Saves only when the scenario allows saving and Core.isDefUp() returns false. The header is
	/// built with true and named with the localized autosave label.
	/// </summary>
	private void AutoSave()
	{
		if(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.SaveEnabled && !TalriNix.SDK.Core.isDefUp())
		{
			SaveHeader sh = new SaveHeader(true);
			sh.Comment = LocalizationManager.Instance.GetString(LocalizationID.ID_AUTOSAVE_NAME);
			GameSingleton.Instance.SaveState(sh);
		}
	}
    
	/// <summary>
	/// For a CPU player, each pending income is animated by coIncome 0.2 s apart, followed by a 1 s
	/// pause. A human gets the begin-turn window instead; closing it restores the camera saved at
	/// turn end, once, and reactivates the GUI. The pending list is then cleared and play released.
	/// During a CPU turn the camera unlock flag is also set.
	/// </summary>
	private IEnumerator coIncomesSequence()
	{
		AllowPlay(false);
		
		if(_ruleManager.GetCurrentPlayer().CPUDriven)
		{
			foreach(IncomeToAdd incomeToAdd in _incomeToAddList) 
			{
				StartCoroutine(coIncome(incomeToAdd));
				yield return new WaitForSeconds(0.2f);
			}
			yield return new WaitForSeconds(1.0f);
		}
		
		if(!_ruleManager.GetCurrentPlayer().CPUDriven)
		{
		    gameObject.AddComponent<BeginTurnWindow>().WindowClosed +=
				delegate()
				{
					if(!_cameraRestored)
					{
						_cameraRestored = true;
						GameSingleton.Instance.RestoreCamera();
					}
					gui_manager_.activateGUI(true);
				}
			;
		}
		else
		{
			// A CPU player's finance counters are reset here, since no begin-turn window is shown
			// to it.
			_ruleManager.GetCurrentPlayer().Finances.ResetCounters();
			AllowPlay(true);
		}
		
		_incomeToAddList.Clear();
		yield return new WaitForEndOfFrame();
		AllowPlay(true);
		
		if(_ruleManager.GetCurrentPlayer().CPUDriven)
		{
			_unlockCameraDuringIATurn = true;
		}
		yield return 0;
	}
	
	/// <summary>
	/// Shows the removed sub-unit's token texture at half its pixel size, just above the visual's
	/// top edge, in viewport coordinates. Over 0.5 s it slides 50 pixels to the right while fading
	/// out with k squared, then is destroyed.
	/// </summary>
	private IEnumerator coDisplayRemovedSubUnit(UnitVisual visual, SubUnit su)
    {
		GameObject go = new GameObject();
		GUITexture texture = go.AddComponent<GUITexture>();
		texture.texture = _assetHolder.TokenTextures[(int)su.RequiredToken];
		texture.transform.localScale = new Vector3(texture.texture.width/2.0f/Screen.width, texture.texture.height/2.0f/Screen.height); 
		Vector2 p0 = Camera.main.WorldToScreenPoint(visual.transform.position 
		                            + new Vector3(0, visual.renderer.bounds.extents.y, 0));
		p0.x /= Screen.width;
		p0.y /= Screen.height;
		texture.transform.position = p0;
		
		Vector2 p1 = p0 + new Vector2(50.0f/Screen.width, 0.0f);
		
		float t=0.0f;
		Color c0 = texture.color;
		Color c1 = c0;
		c1.a = 0.0f;
		while(t < 0.5f)
	    {
			float k = t/0.5f;
			texture.color = Color.Lerp(c0, c1, k*k);
			texture.transform.position = Vector3.Lerp(p0, p1, k);
			yield return new WaitForEndOfFrame();
			t += Time.deltaTime;
		}
		
		Destroy(go);

	}
	
    /// <summary>
    /// One income to animate: coIncome shows Amount times Multiplier. Region is stored, but
    /// coIncome draws at the capital or hero region instead.
    /// </summary>
    public struct IncomeToAdd 
    {
        public int Region;
        public int Amount;
        public float Multiplier;
        
        public IncomeToAdd(int region, int amount, float multiplier) {
            Region = region;
            Amount = amount;
            Multiplier = multiplier;
        }
    };
    
    /// <summary>
    /// Merges the turn's incomes into one entry. The first call stores the region, amount times
    /// multiplier truncated to int, and multiplier 1. Later calls add their own truncated product
    /// and keep the first region. Example: (5, 100, 1.5) then (7, 40, 0.5) leave one entry with
    /// region 5 and amount 150 + 20 = 170.
    /// </summary>
    private void onMoneyAdded(int region, int amount, float multiplier) 
    {
        IncomeToAdd incomeToAdd;
        if(_incomeToAddList.Count != 0) 
        {
            incomeToAdd = _incomeToAddList[0];
            incomeToAdd.Amount += (int) (amount * multiplier);
            _incomeToAddList.RemoveAt(0);
        } 
        else
            incomeToAdd = new IncomeToAdd(region, (int)(amount*multiplier), 1);
        
        _incomeToAddList.Add(incomeToAdd);
    }
	
	/// <summary>
	/// A fight solved without a puzzle is closed on GameSingleton and then handled by
	/// manageBoardReturns, the same path a finished puzzle takes.
	/// </summary>
	private void onFightAutoSolved()
	{
		GameSingleton.Instance.PuzzleFinished();
		manageBoardReturns();
	}

	private void onStrategicEventTriggered( StrategicEvent evt)
	{	

	}
	
	/// <summary>
	/// Only a human sees the event result window. Closing it continues to the incomes, and its
	/// sub-unit links centre the camera on a region.
	/// </summary>
	private void onCurrentEventApplied(StrategicEvent evt)
	{
		if(!_ruleManager.GetCurrentPlayer().CPUDriven)
		{
			EventResultWindow erw = gameObject.AddComponent<EventResultWindow>();
			erw.SetEvent(evt);
			erw.EventResultWindowClosed += onEventResultWindowClosed; 
			erw.EventWindowSubUnitClicked += onRegionVisualCentred;
		}
	}

    /// <summary>
    /// Animates one income at the current capital, or at the hero's region when there is no
    /// capital. Over 1.5 s a coin rises 1 unit along k(2-k), easing out, while spinning five full
    /// turns. The amount follows it on screen as white text over a black copy offset by one pixel.
    /// The coin fades as 1 - k² and the text as 1 - k⁶, so at k = 0.5 the coin has 0.75 alpha and
    /// the text about 0.98.
    /// </summary>
    private IEnumerator coIncome(IncomeToAdd incomeToAdd) {
        
		_assetHolder.audio.PlayOneShot(_assetHolder.SoundMoney, SaveManager.Instance.SoundVolume);

		GameObject shadowGO = new GameObject();
		GUIText shadowText = shadowGO.AddComponent<GUIText>();
		shadowText.font = IncomeFont;
		shadowText.anchor = TextAnchor.MiddleLeft;
		shadowText.text = (incomeToAdd.Amount*incomeToAdd.Multiplier).ToString();
		shadowText.material.color = Color.black;
		
		// The white text is a clone of the black one, so both share font, anchor and text.
		GameObject normalGO = Instantiate(shadowGO) as GameObject;
		GUIText normalText = normalGO.guiText;
		normalText.material.color = Color.white; 
		
        GameObject coin = Instantiate(MoneyPrefab) as GameObject;
        
        int targetRegion = _ruleManager.GetCapitalForCivilization(_boardState.CurrentPlayer.Civilization);
        if(targetRegion == 0) 
        {
            Unit unit = _ruleManager.GetHeroUnitForPlayer(_ruleManager.GetCurrentPlayer());
            if(unit == null) throw new System.Exception("[BoardGameManager] coIncome on a supposed ejected player!");
            targetRegion = _ruleManager.GetRegionForUnit(unit);
        }
        
        Vector3 startPosition = _boardVisual.GetAnchorWorldPosition<City>(targetRegion);
        
        coin.transform.position = startPosition;
        coin.transform.rotation = Quaternion.AngleAxis(90, Vector2.right);
        
        float k = 0;
        while(k < 1) 
        {
            // advance to next state
            k = Math.Min(k+Time.deltaTime/1.5f, 1);            
            
            // wait for next frame
            yield return new WaitForEndOfFrame();
            
            coin.transform.position = startPosition + k*(2-k)*Vector3.up;
            coin.transform.rotation = Quaternion.AngleAxis(k*360*5, Vector2.up) * Quaternion.AngleAxis(90, Vector2.right);
            
            Vector3 textPosition = Camera.main.WorldToScreenPoint(coin.transform.position);
            
            shadowText.transform.position = new Vector3((textPosition.x+20f)/Screen.width, (textPosition.y)/Screen.height, 0);
			normalText.transform.position = new Vector3((textPosition.x+19f)/Screen.width, (textPosition.y+1f)/Screen.height, 0.1f);
            
            float alpha1 = 1 - k*k;
            coin.renderer.material.color = new Color(1,1,1,alpha1);
            
			float alpha2 = 1 - k*k*k*k*k*k;
			shadowText.material.color = new Color(0,0,0,alpha2);
			normalText.material.color = new Color(1,1,1,alpha2);
        }
        
		Destroy(normalGO);
		Destroy(shadowGO);
        Destroy(coin);
    }
	
	
    /// <summary>
    /// Clears selections, makes the current player the painter target, plays the start-turn sound
    /// and starts the begin-turn animation. Unity runs that coroutine up to its first yield right
    /// away, so its own block is already held. The AllowPlay(true) here releases the block that
    /// onTurnEnded took. Always returns true.
    /// </summary>
    private bool onTurnStarted()
	{
		_bottomBar.DisplayNothingAndHide();
		SelectedRegion = 0;
		_selectedPlayerForPainter = _ruleManager.GetCurrentPlayer();
		_assetHolder.audio.PlayOneShot(_assetHolder.SoundStartTurn, SaveManager.Instance.SoundVolume);

		StartCoroutine(coBeginTurnAnimation());

		AllowPlay(true);
		return true;
	}
	
	/// <summary>
	/// Blocks play from the end of one turn until onTurnStarted releases it, and clears the CPU
	/// camera unlock.
	/// </summary>
	private void onTurnEnded()
	{
		_unlockCameraDuringIATurn = false;
		AllowPlay(false);
	}

	/// <summary>
	/// Draws every owned region in its owner's civilization colour from OwnerColors. Regions
	/// without an owner are not touched here; onRegionOwnerUpdated or ClearOverlay removes them.
	/// </summary>
	private void displayOwner()
	{  
		for(int regionID=1; regionID <= MapInfo.Instance.RegionCount; ++regionID) 
		{
			Player owner = _boardState.OwnerForRegion(regionID);
			if(owner != null)
			{
				_boardVisual.AddRegionToOverlay(regionID, OwnerColors[(int)owner.Civilization]);
			}
		}

	}

	/// <summary>
	/// Creates and registers a visual that starts in drag mode. It is used for new generals,
	/// recruits and split armies.
	/// </summary>
	private UnitVisual createAndMoveVisual(Unit unit, int regionID)
	{
		UnitVisual unitVisual = createVisual(unit, regionID);
		unitVisual.Moving = true;
		return unitVisual;
	}

	/// <summary>
	/// Builds a banner GameObject with a UnitVisual, neither registered nor wired to events. Ships
	/// get the ship prefab, monsters the banner with a debug texture, units with a hero the
	/// civilization's hero prefab, and all others the civilization-textured banner. The ship and
	/// the plain banner show the star child only when a General is among the sub-units. The i-th
	/// sub-unit gets RingPrefab[i], so RingPrefab needs at least as many entries as the unit has
	/// sub-units.
	/// </summary>
	private UnitVisual createTempVisual(Unit unit)
	{
		GameObject banner=null;
		if(unit is Ship) 
		{
			banner = Instantiate(ShipPrefab) as GameObject;
			banner.transform.FindChild("Root").GetComponentInChildren<MeshRenderer>().material.mainTexture=ShipTextures[(int)unit.Civilization];
			banner.transform.FindChild("etoile").GetComponentInChildren<MeshRenderer>().enabled = (unit.SubUnits.Find(x => x is PRIREREN.SubUnits.General)!= null);
		}
		else if(unit is MonsterUnit || unit.Civilization == CivilizationType.Monster) 
		{
			banner = Instantiate(BannerPrefab) as GameObject;
			banner.transform.FindChild("ROOT").GetComponentInChildren<MeshRenderer>().material.mainTexture=_assetHolder.DebugSquareTex;
		}
        else if(unit.SubUnits.Find(x => x is PRIREREN.SubUnits.Hero) != null)
        {
			banner = Instantiate(HeroPrefab[(int)unit.Civilization]) as GameObject;
        }
		else
		{
			banner = Instantiate(BannerPrefab) as GameObject;
			banner.transform.FindChild("ROOT").GetComponentInChildren<MeshRenderer>().material.mainTexture=BannerTextures[(int)unit.Civilization];
			banner.transform.FindChild("etoile").GetComponentInChildren<MeshRenderer>().enabled = (unit.SubUnits.Find(x => x is PRIREREN.SubUnits.General)!= null);
		}
		for(int i=0; i < unit.SubUnits.Count; ++i)
	    {
			GameObject ring = Instantiate(RingPrefab[i]) as GameObject;
			ring.transform.parent=banner.transform;
		}
		
		UnitVisual unitVisual = banner.AddComponent<UnitVisual>();
		return(unitVisual);
	}

	/// <summary>
	/// Registers a new visual at the region's unit anchor and wires drag, drop, click and
	/// double-click. A second visual for the same unit throws, so callers remove the old entry
	/// first.
	/// </summary>
	private UnitVisual createVisual(Unit unit, int regionID)
	{
		if(_unitVisuals.ContainsKey(unit))
		{
			throw new System.SystemException("Visual is not null");
		}

		UnitVisual unitVisual = createTempVisual(unit);

		unitVisual.Dragging += onUnitVisualDragged;
		unitVisual.Dropped  += onUnitVisualDropped;
		unitVisual.Clicked  += onUnitVisualClicked;
		unitVisual.DoubleClicked += onUnitVisualCentred;
		unitVisual.Unit = unit;
		unitVisual.transform.position= _boardVisual.GetAnchorWorldPosition<Unit>(regionID);

        _unitVisuals[unit] = unitVisual;
		return unitVisual;
	}
	
	/// <summary>
	/// Re-enables left-button board navigation, which onUnitVisualDragged turned off, and rebuilds
	/// the dropped unit's visual.
	/// </summary>
	private void onUnitDropped(Unit unit)
	{
		_boardVisual.EnableLMBNavigation = true;
		refreshVisualForUnit(unit);
	}

	/// <summary>
	/// Rebuilds a unit's visual from the board state. Monsters, Monster units and null are never
	/// given visuals and are skipped.
	/// </summary>
	private void refreshVisualForUnit(Unit unit)
	{
		if(unit == null || unit is MonsterUnit || unit.Civilization == CivilizationType.Monster)
           return;

		// The indexer throws KeyNotFoundException for a unit with no visual. The null test catches
		// a visual whose GameObject has already been destroyed, since UnityEngine.Object then
		// compares equal to null.
		UnitVisual unitVisual = _unitVisuals[unit];
		if(unitVisual == null)
            throw new Exception("No visual to refresh");

		Destroy(unitVisual.gameObject);
		_unitVisuals.Remove(unit);
		_bottomBar.DisplayNothingAndHide();
		createVisual(unit, _boardState.RegionForUnit(unit));
	}
	
	/// <summary>
	/// Rebuilds the visual of the unit in a region, if there is one and it is not a monster.
	/// </summary>
	private void refreshVisualInRegion(int region)
	{
		Unit unitInRegion = _boardState.UnitForRegion(region);
        
		if(unitInRegion != null && !(unitInRegion is MonsterUnit) && unitInRegion.Civilization !=CivilizationType.Monster) 
		{
			refreshVisualForUnit(_boardState.UnitForRegion(region));
		}
	}

	private void nextTurnClicked()
	{
		_ruleManager.NextTurn();
	}

    /// <summary>
    /// Only a human current player's own units are selected: the select sound plays and the bottom
    /// bar shows the unit. Every click is reported to the scenario with the unit's region.
    /// </summary>
    private void onUnitVisualClicked(UnitVisual unitVisual)
	{
		SelectedRegion = 0;
		_bottomBar.DisplayNothingAndHide();
		if(unitVisual.Unit.Civilization==_boardState.CurrentPlayer.Civilization && !_ruleManager.GetCurrentPlayer().CPUDriven) 
		{
			unitVisual.gameObject.audio.PlayOneShot(_assetHolder.SoundSelectUnit, SaveManager.Instance.SoundVolume);
			_bottomBar.DisplayUnit(unitVisual.Unit);
		}
		
		PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new PRIREREN.Scenarii.UnitSelectionOnRegionEvent(_ruleManager.GetRegionForUnit(unitVisual.Unit)));
	}

	/// <summary>
	/// Ignored in free camera mode. Throws for a unit without a visual, and shows the unit in the
	/// bottom bar when selectUnit is set.
	/// </summary>
	private void onUnitVisualCentred(Unit unit, bool selectUnit)
	{
		if(_freeCamera)
			return;
		if(!_unitVisuals.ContainsKey(unit)) 
		    throw new BoardGameManager.Exception("[BoardGameManager] recentring camera on a non-existing/visible Unit!");
		
		Camera.main.GetComponent<BoardCameraController>().LookAt(_unitVisuals[unit].transform.position);
		if(selectUnit)
		    _bottomBar.DisplayUnit(unit);
	}

	/// <summary>
	/// Accepts region IDs 1 to 80 only and centres on the region's unit anchor unless the camera is
	/// free.
	/// </summary>
	private void onRegionVisualCentred(int regionID)
	{
		if(_freeCamera)
			return;
		if(regionID <= 0 || regionID > 80)
		    throw new BoardGameManager.Exception("[BoardGameManager] recentring camera on a forbidden region!");
        
		Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));
	}
	
	/// <summary>
	/// Zooms to 10 percent distance, centres on the region and blocks interaction for the given
	/// number of seconds. In free camera mode nothing happens, including the block.
	/// </summary>
	private void onRegionVisualCentredLocked(int regionID, float duration)
	{
		if(_freeCamera)
			return;
		if(regionID <= 0 || regionID > 80)
		    throw new BoardGameManager.Exception("[BoardGameManager] recentring camera on a forbidden region!");
        
		Camera.main.GetComponent<BoardCameraController>().RequestDistancePercent(0.1f);
		Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));
		
		StartCoroutine(coDelayedInteractionBlocker(duration));
	}
	
	/// <summary>
	/// Plays the sea drop sound for sea regions and the air drop sound for all other regions.
	/// </summary>
	private void onUnitDropSoundRequired(int regionID)
	{
		drop_player_.transform.position = _boardVisual.GetAnchorWorldPosition<Unit>(regionID);
		AudioClip targetDropSound = (MapInfo.Instance.IsSea(regionID)) ? _assetHolder.SoundSeaDrop : _assetHolder.SoundAirDrop;
		drop_player_.audio.PlayOneShot(targetDropSound, SaveManager.Instance.SoundVolume);
	}

    /// <summary>
    /// Called on each drag step with the pointer's board coordinates. For another civilization's
    /// unit without DebugDropData it stops the drag and returns false. Otherwise navigation is
    /// turned off and the overlay redrawn. Except for debug units, it shows the source region,
    /// every reachable region, and the hovered region in the invalid colour when that region is not
    /// the source, not 0 and not reachable. New units use their drop data's source region; placed
    /// units use their board region.
    /// </summary>
    private bool onUnitVisualDragged(UnitVisual unitVisual, Vector2 uv)
	{
		SelectedRegion = 0;
		_boardVisual.ClearOverlay();

		if(unitVisual.Unit.Civilization != _boardState.CurrentPlayer.Civilization)
	    {
			if(unitVisual.CurrentDropData == null || !(unitVisual.CurrentDropData is UnitVisual.DebugDropData)) 
			{
				unitVisual.Moving = false;
				displayOwner();
				return false;
			}
		}

		_boardVisual.EnableLMBNavigation = false;
		int regionAtCoordinates = _boardVisual.GetRegionAt(uv.x, uv.y);

		displayOwner();
		
        if(unitVisual.CurrentDropData != null && unitVisual.CurrentDropData is UnitVisual.DebugDropData)
            return true;
        
		int sourceRegion = unitVisual.CurrentDropData == null? _ruleManager.GetRegionForUnit(unitVisual.Unit) : unitVisual.CurrentDropData.SourceRegion;
		
		_boardVisual.AddRegionToOverlay(sourceRegion, SourceColor);

		List<int> destinations = _ruleManager.GetUnitReachableRegions(unitVisual.Unit, sourceRegion);
		
		foreach(int d in destinations) 
		{
			_boardVisual.AddRegionToOverlay(d, ValidDestinationColor);
		}
		if(regionAtCoordinates != sourceRegion && regionAtCoordinates != 0 && !destinations.Contains(regionAtCoordinates))
		{
			_boardVisual.AddRegionToOverlay(regionAtCoordinates, InvalidDestinationColor);
		}
		
		return true;
	}

	/// <summary>
	/// Refreshes whatever is left in the source region and the ownership overlay, then animates the
	/// move over 0.4 s. A unit without a visual, such as a monster, is animated with a temporary
	/// visual that is destroyed afterwards.
	/// </summary>
	private void onUnitMoved(Unit unitToMove, int sourceID, int destinationID)
	{
		_boardVisual.EnableLMBNavigation = true;
		refreshVisualInRegion(sourceID);
		_boardState.UpdateAllOwners();
		displayOwner();
		
		if(!_unitVisuals.ContainsKey(unitToMove))
			StartCoroutine(coMoveTempUnitVisual(unitToMove, sourceID, destinationID, 0.4f));
		else
			StartCoroutine(coMoveUnitVisual(_unitVisuals[unitToMove], sourceID, destinationID, 0.4f));
	}

	/// <summary>
	/// Destroys the visual of a removed unit if it has one; units without one are ignored.
	/// </summary>
	private void onUnitRemoved(Unit unit)
	{
		if(_unitVisuals.ContainsKey(unit))
		{
			UnitVisual unitVisual = _unitVisuals[unit];
			_unitVisuals.Remove(unit);
			Destroy(unitVisual.gameObject);
		}
	}

	/// <summary>
	/// Runs only for a human current player. A second special location window is treated as an
	/// error.
	/// </summary>
	private void onSearchLocationDiscovered(Unit unit)
	{
		if(!_ruleManager.GetCurrentPlayer().CPUDriven)
		{
			if(gameObject.GetComponent<SpecialLocationWindow>() != null)
				throw new Exception("[BoardGameManager] Multiple SpecialLocationWindow");
			SpecialLocationWindow slw = gameObject.AddComponent<SpecialLocationWindow>();
			slw.InitializeLocationDiscoveryWindow(unit, false, _ruleManager.GetRegionForUnit(unit), 0, null);
		}
	}

	/// <summary>
	/// Finishes a drag. The GUI and window manager return to normal, the overlay is redrawn, and
	/// another civilization's unit is refused unless it carries DebugDropData. A drop outside the
	/// board counts as region 0. Placed units are moved, or teleported in teleport mode, and snap
	/// back to their region anchor when refused. For units with drop data, the drag visual is
	/// destroyed first, then the split, debug drop, general purchase or recruit is carried out. A
	/// refused split or recruit shows notifyWrongAction.
	/// </summary>
	private bool onUnitVisualDropped(UnitVisual unitVisual, bool hasHit, Vector2 uv) 
	{ // called when drag&drop ends, in order to update the model.
		gui_manager_.activateGUI(false);
		wzm_.set_force_action_only(false);

		_boardVisual.EnableLMBNavigation = true;
		_boardVisual.ClearOverlay();
		displayOwner();
		
		if(unitVisual.Unit.Civilization != _ruleManager.GetCurrentPlayer().Civilization)
	    {
			if(unitVisual.CurrentDropData == null || !(unitVisual.CurrentDropData is UnitVisual.DebugDropData)) 
			{
				return false;
			}
		}

		int regionID = hasHit ? _boardVisual.GetRegionAt(uv.x, uv.y) : 0;
		
		if(unitVisual.CurrentDropData == null) 
		{
			if(!_unitTeleportEnabled)
			{
				if (!_ruleManager.MoveUnit(unitVisual.Unit, regionID)) {
					unitVisual.transform.position=
						_boardVisual.GetAnchorWorldPosition<Unit>(_ruleManager.GetRegionForUnit(unitVisual.Unit));
				} 
			} else {
				if (!_ruleManager.TeleportSubUnits(unitVisual.Unit, unitVisual.Unit.SubUnits, regionID)) {
					unitVisual.transform.position=
						_boardVisual.GetAnchorWorldPosition<Unit>(_ruleManager.GetRegionForUnit(unitVisual.Unit));
				}
			}
		}
		else 
		{
			UnitVisual.DropData dropData = unitVisual.CurrentDropData;
			// The drag visual and its entry are removed first, so a visual created later for the
			// same unit does not hit createVisual's duplicate check.
			_unitVisuals.Remove(unitVisual.Unit);
			Destroy(unitVisual.gameObject);
			if(dropData is UnitVisual.SplitDropData) 
			{
				if(!_ruleManager.SplitUnit((dropData as UnitVisual.SplitDropData).ParentUnit,
				                           (dropData as UnitVisual.SplitDropData).SubUnitsToSplit, 
				                           regionID))
				{
					Unit unitInRegion = _ruleManager.GetUnitForRegion(regionID);
					// A unit with five sub-units is reported as full; any other refusal is
					// reported as a wrong region.
					if(unitInRegion != null && unitInRegion.SubUnits.Count == 5)
					{
						notifyWrongAction(0);
					}
					else
					{
						notifyWrongAction(1);
					}
				}
				else
				{
					// A successful split returns at once, skipping the overlay redraw at the end.
					// A refused split falls through and returns true.
					return true;
				}
			}
			if(dropData is UnitVisual.DebugDropData)
			{
				_ruleManager.DropUnit(unitVisual.Unit, regionID);
				// Releases one block; the debug army spawner took one when it created this unit.
				AllowPlay(true);
			}
			if(dropData is UnitVisual.VDLMDropData) 
			{
				UnitVisual.VDLMDropData vdlmDropData = dropData as UnitVisual.VDLMDropData;
				// The general is placed only if it can still be bought from its VDLM and its
				// sub-units may be recruited from the VDLM region into the drop region. Otherwise
				// the purchase is cancelled and false returned.
				if(_ruleManager.CanBuyGeneral((vdlmDropData.RecruitedGeneral as Unit).SubUnits[0] as PRIREREN.SubUnits.General, _ruleManager.GetVDLMForRegion(vdlmDropData.SourceRegion)) &&
				   _ruleManager.CanRecruitSubUnitSetToRegion(vdlmDropData.SourceRegion, regionID, (vdlmDropData.RecruitedGeneral as Unit).SubUnits, false))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
					_ruleManager.BuyGeneralToVDLM(vdlmDropData.RecruitedGeneral, vdlmDropData.SourceRegion, regionID);
					AllowPlay(true);
				}
				else
				{
					_bottomBar.DisplayNothingAndHide();
					AllowPlay(true);
					return false; // cancelled
				}
			}
			else if(dropData is UnitVisual.RecruitDropData)
			{
				UnitVisual.RecruitDropData recruitDropData = dropData as UnitVisual.RecruitDropData;
				// The last argument tells the rule check whether the recruit is a ship.
				if(_ruleManager.CanRecruitSubUnitSetToRegion(recruitDropData.SourceRegion, regionID, recruitDropData.RecruitedUnit.SubUnits, (recruitDropData.RecruitedUnit is Ship)))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
					_ruleManager.RecruitUnit(recruitDropData.RecruitedUnit, recruitDropData.SourceRegion, regionID);
					SaveManager.Instance.Trophies.UnitRecruited(recruitDropData.RecruitedUnit);
					AllowPlay(true);
					if(regionID==30) //make region 37 owned after placement in region 30
					{
						_ruleManager.BoardState.RemoveOwner(37);
						_ruleManager.BoardState.UpdateOwner(37, _ruleManager.BoardState.CurrentPlayer.Civilization);
					}
				}
				else
				{
					Unit unitInRegion = _ruleManager.GetUnitForRegion(regionID);
					if(unitInRegion != null && unitInRegion.SubUnits.Count == 5)
					{
						notifyWrongAction(0);
					}
					else
					{
						notifyWrongAction(1);
					}
					_bottomBar.DisplayNothingAndHide();
					AllowPlay(true);
					return false; // cancelled
				}
			}
		}	
		displayOwner();
		return true;
	}
	
	/// <summary>
	/// Animates a unit that has no registered visual with a throwaway one. It waits for the move to
	/// finish before destroying it.
	/// </summary>
	private System.Collections.IEnumerator coMoveTempUnitVisual(Unit unit, int sourceRegionID, int regionID, float duration) {
		UnitVisual unitVisual = createTempVisual(unit);
		yield return StartCoroutine(coMoveUnitVisual(unitVisual, sourceRegionID, regionID, duration));
		Destroy(unitVisual.gameObject);
	}
	
	/// <summary>
	/// Slides a visual in a straight line from the source anchor to the destination anchor, raised
	/// 0.01 units while moving, with play blocked. Afterwards the visual of the unit now in the
	/// destination region is rebuilt and a sound plays there. A ship at sea gets the sea drop
	/// sound, any other unit in a sea region the ship loading sound, and land the land drop sound.
	/// The block lasts 0.2 s longer.
	/// </summary>
	private System.Collections.IEnumerator coMoveUnitVisual(UnitVisual unitVisual, 
	                                                        int sourceRegionID,
	                                                        int destinationRegionID, float duration)
    {
		AllowPlay(false);
		Vector3 p0 = _boardVisual.GetAnchorWorldPosition<Unit>(sourceRegionID);
		Vector3 p1 = _boardVisual.GetAnchorWorldPosition<Unit>(destinationRegionID);
		Unit unit0 = unitVisual.Unit;
		Unit unit1 = _ruleManager.GetUnitForRegion(destinationRegionID);
		
		// When the destination holds another civilization's unit (not Monster or Barbare), the
		// visual stops 0.22 units short of it so the two banners do not overlap.
		if(unit0 != null && unit1 != null 
		   && unit0.Civilization != unit1.Civilization 
		   && unit1.Civilization != CivilizationType.Monster 
		   && unit1.Civilization != CivilizationType.Barbare)
		   p1 -= (p1-p0).normalized * 0.22f;
		
		unitVisual.transform.position=p0;
		// A zero or negative duration skips the slide, and the visual is placed straight at p1.
		if(duration > 0.0f) 
		{
			float t0 = Time.time;
			while(Time.time - t0 < duration) 
			{
				unitVisual.transform.position = 
					Vector3.Lerp(p0, p1, (Time.time - t0)/duration)+0.01f*Vector3.up;
				yield return new WaitForEndOfFrame();
			}
		}
		unitVisual.transform.position=p1;
		
		

		refreshVisualInRegion(destinationRegionID);
		move_player_.transform.position = p1;
		if(MapInfo.Instance.IsSea(destinationRegionID))
		{
			if(unitVisual.Unit is Ship)
			{
				move_player_.audio.PlayOneShot(_assetHolder.SoundSeaDrop, SaveManager.Instance.SoundVolume);
			}
			else
			{
				move_player_.audio.PlayOneShot(_assetHolder.SoundShipLoading, SaveManager.Instance.SoundVolume);
			}
		}
		else
		{
			move_player_.audio.PlayOneShot(_assetHolder.SoundLandDrop, SaveManager.Instance.SoundVolume);
		}

		yield return new WaitForSeconds(0.2f);
		
		AllowPlay(true);
	}

	/// <summary>
	/// For region 0, or when restrictors refuse the click, only SelectedRegion changes. In normal
	/// mode, a land click opens the special location window for search or monster regions, passing
	/// the current player's unit there unless the location is empty, or the region window for other
	/// regions; it does nothing if that window is already open. The painter gives the region to the
	/// selected player, first removing unit and city when the owner differs. The wiper removes
	/// unit, city and owner. The scenario then receives the selection.
	/// </summary>
	private void onRegionClicked(int regionID)
	{
        if(regionID != 0 && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PRIREREN.Scenarii.RegionSelectionEvent(regionID), true))
        {
			string of = String.Empty;
	        foreach(KeyValuePair<CivilizationType, KeyValuePair<float,int>> pair in PRIREREN.IA.SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(regionID, _ruleManager))
	        {
		        of += (pair.Key + ": " + pair.Value.Key + "x" + pair.Value.Value + ",");
	        }


			if(!_provincePainterEnabled && !_wipeRegion   // si mode normal
			   && !MapInfo.Instance.IsSea(regionID))      // sauf si mer
			{
				bool isSpecial = _ruleManager.IsSearchRegion(regionID) || _ruleManager.IsMonsterRegion(regionID);
				bool isMonster = _ruleManager.IsMonsterRegion(regionID);
				if(isSpecial) 
				{	Unit unitForRegion = _boardState.UnitForRegion(regionID);
					if(unitForRegion!=null && unitForRegion.Civilization != _ruleManager.GetCurrentPlayer().Civilization) unitForRegion=null;
		            // ajout du test : si le jeu attend de forcer la window, rien faire
		            SpecialLocationWindow windowSL = GetComponent<SpecialLocationWindow>();
		            if(windowSL != null)
		            {
		                return;
		            }
		            
		            windowSL = gameObject.AddComponent<SpecialLocationWindow>();
		            
		            windowSL.InitializeLocationDiscoveryWindow(_boardState.IsSpecialLocationEmpty(regionID)? null : unitForRegion,
					                                               isMonster, regionID, 0, null);
				}
		        else
		        {
					RegionWindow rw = gameObject.GetComponent<RegionWindow>();
					if(rw != null) 
					{
			            // ajout du test : si le jeu attend de forcer la window, rien faire
			            return;
					}
					
					rw = gameObject.AddComponent<RegionWindow>();
		            
		            rw.BuildClicked += onBuildCity;
					rw.SetRegionToDisplay(regionID);
				}
			}
			else if(_provincePainterEnabled) 
			{
				if(_boardState.OwnerForRegion(regionID) != _selectedPlayerForPainter) 
				{
					if(_boardState.UnitForRegion(regionID) != null)
					    _boardState.RemoveUnit(_boardState.UnitForRegion(regionID));
					if(MapInfo.Instance.IsCitySite(regionID))
					{
						PRIREREN.City city=_boardState.CityForRegion(regionID);
						if(_cityVisuals.ContainsKey(city))
						{
							Destroy(_cityVisuals[city].gameObject);
							_cityVisuals.Remove(city);
						}
						_boardState.RemoveCity(regionID);
						// After RemoveCity the site is subscribed again through CityForRegion, as
						// Start does for every city site.
						_boardState.CityForRegion(regionID).CityUpgraded += onCityUpgraded;
						_boardState.CityForRegion(regionID).CityDowngraded += onCityDowngraded;
					}
				}
				_boardState.UpdateOwner(regionID, _selectedPlayerForPainter.Civilization);
			}
			else if(_wipeRegion) 
			{
		        Unit unitInRegion = _boardState.UnitForRegion(regionID);
				if(unitInRegion != null) _boardState.RemoveUnit(unitInRegion);
				if(MapInfo.Instance.IsCitySite(regionID))
				{
					PRIREREN.City city=_boardState.CityForRegion(regionID);
					if(_cityVisuals.ContainsKey(city))
					{
						Destroy(_cityVisuals[city].gameObject);
						_cityVisuals.Remove(city);
					}
					_boardState.RemoveCity(regionID);
					_boardState.CityForRegion(regionID).CityUpgraded += onCityUpgraded;
					_boardState.CityForRegion(regionID).CityDowngraded += onCityDowngraded;
				}
				_boardState.RemoveOwner(regionID);
			}
			PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new PRIREREN.Scenarii.RegionSelectionEvent(regionID));
        }
        
		SelectedRegion = regionID;
	}

    /// <summary>
    /// Keeps the overlay in step with ownership: the new owner's colour is drawn, or the region is
    /// removed when it is left without an owner.
    /// </summary>
    private void onRegionOwnerUpdated(int regionID, Player previousOwner, Player newOwner)
	{
		if(newOwner != null) 
		{
            _boardVisual.AddRegionToOverlay(regionID, OwnerColors[(int)newOwner.Civilization]);
		} 
		else 
		{
            _boardVisual.RemoveRegionFromOverlay(regionID);
		}
	}
	
	/// <summary>
	/// Any window opening aborts every visual move in progress. The visuals are copied into an
	/// array first, so a change to _unitVisuals during an abort cannot break the enumeration.
	/// </summary>
	public override void WindowOpened(string windowType)
	{
		base.WindowOpened(windowType);
		
		// grrr python<3 is so easier
		UnitVisual[] visuals = new UnitVisual[_unitVisuals.Count];
		int idx=0;
		foreach(KeyValuePair<Unit, UnitVisual> entry in _unitVisuals)
		{
			visuals[idx]=entry.Value;
			idx++; // because I don't have any enumerate function!
		}
		for(int i=0; i<visuals.Length; ++i)
		{
            visuals[i].AbortVisualMoving();
		}
	}
	
	/// <summary>
	/// Shows an execution as an empty-labelled army of the sub-unit's civilization rising from the
	/// region over duration seconds and then destroyed, using the negative duration of
	/// coDropObjectInRegion. The camera centres there unless it is free, and the execution sound
	/// plays only when asked.
	/// </summary>
	private void onSubUnitExecuted(SubUnit subUnit, int regionID, float duration, bool playSound)
	{
		Army ghostArmy = new Army(String.Empty, subUnit.Civilization);
		
		if(!_freeCamera)
			Camera.main.GetComponent<BoardCameraController>().LookAt(_boardVisual.GetAnchorWorldPosition<Unit>(regionID));
		StartCoroutine(coDropObjectInRegion(createTempVisual(ghostArmy).gameObject, regionID, 
		                                                      -duration, true, null));
		if(playSound) _assetHolder.audio.PlayOneShot(_assetHolder.SoundExecution, SaveManager.Instance.SoundVolume);
	}
	
	/// <summary>
	/// Inside BoardGameManager an unqualified Exception names this SystemException subclass, so
	/// throws such as "double city window" use it. System.Exception is written out where that type
	/// is meant.
	/// </summary>
	private class Exception : System.SystemException
	{
		public Exception(string s) : base(s)
		{
		}
	}
}
