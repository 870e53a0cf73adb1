/*
 * Sets up one campaign mission for the Perse civilization and restores it from a save. The main
 * constructor fills the board: three players, the regions each owns, their cities, the starting
 * armies and the generals each side can hire. It then builds one scenario step made of linked
 * triggers, defeat conditions and restrictors. Triggers given a number through SetParticularID
 * report that number once accomplished, and executeCallbacks turns it into game effects such as
 * money, goal updates, unit drops, an item, camera moves or removing units. The XML constructor
 * and StaticXMLConvert save and reload _general4 and _titan, which those callbacks still need
 * after a reload.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	// Datas concerning the Perse scenario n°3_4
	////
	public class ScenarioPerse3_4 : Scenario, ISerializationViaXML
	{
		////////
		// STORAGE
		////
		private General4 _general4;
		/// <summary>
		/// Filled in the main constructor from whatever stands on region 39, and kept here so
		/// callback 9 can put it back on the board later. The `as` cast leaves it null if that unit
		/// is not a MonsterUnit, and StaticXMLConvert reads it without a null check.
		/// </summary>
		private MonsterUnit _titan;
		
		/////////
		// CONSTRUCTOR - DESTRUCTOR
		////
		public ScenarioPerse3_4(Difficulty difficulty, BoardRulesManager boardRulesManager) : 
		base (difficulty, "Scenarios/Perse/" + 4 + "/Title")
		{
			// Soundtrack
			_startupSoundtrack = new KeyValuePair<int, int>( 2, 3 );
			// ID
			_scenarioID = 11;
			////
			// New game type
			_isFreeMode = false;
			// Human player civilization
			_humanCivilization = CivilizationType.Perse;
			// Save enabled
			_saveEnabled = true;
			////
			// Players
			Player persePlayer = new Player( 100, false, CivilizationType.Perse, "Perse" );
			// Adding player to boardState
			boardRulesManager.BoardState.AddPlayer( persePlayer );
			///////
			// Adding CPU players
			Player carthagePlayer = new Player( 100, true, CivilizationType.Carthage, "Carthage" );
			// Carthage and Rome get true as their second argument where the human Perse player got
			// false, which the comment above marks as CPU control. Players are added in the order
			// Perse, Carthage, Rome.
			boardRulesManager.BoardState.AddPlayer( carthagePlayer );
			Player romePlayer = new Player( 100, true, CivilizationType.Rome, "Rome" );
			boardRulesManager.BoardState.AddPlayer( romePlayer );
			////
			// Board scenario rules
			////
			// First turn
			boardRulesManager.DisableFirstTurn();
			// Capitals
			boardRulesManager.SetDynamicCapitals( false );
			////
			// Units
			_titan = boardRulesManager.GetUnitForRegion( 39 ) as MonsterUnit;
			// Regions
			boardRulesManager.BoardState.VisitSearchLocation( 39 );
				
			// _titan was read from region 39 above, before these loops run. The Rome loop below
			// lists 39 and removes any unit found there, so that read must stay ahead of it or the
			// monster would be lost.
			int[] persePlayerRegionsID = {56, 42, 63};
			// For each region ID, ownership passes to the civilization and any unit standing there
			// is removed from the board. For example, 56 becomes Perse land and is emptied, ready
			// for the Perse hero army dropped on 56 further down.
			for ( int i = 0; i < persePlayerRegionsID.Length; ++i )
			{
				// Ownership changes first and the unit is removed second. The entering armies
				// placed later land on regions that are already owned and empty.
				boardRulesManager.BoardState.UpdateOwner( persePlayerRegionsID[i], CivilizationType.Perse );
				// GetUnitForRegion is called twice: once to test for null and once to get the unit
				// to remove.
				if ( boardRulesManager.GetUnitForRegion( persePlayerRegionsID[i] ) != null )
				{ boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( persePlayerRegionsID[i] ) ); }
			}
			// Cities
			City persePlayerCity = 
			boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Perse ) );
			// Build is called before Upgrade on the same city object, so the capital starts
			// already built and upgraded once.
			persePlayerCity.Build();
			persePlayerCity.Upgrade();
			
			// These three regions are the drop points of the three Carthage armies below (entries
			// 2, 3 and 4 of enteringUnitsRegionsIDs).
			int[] carthagePlayerRegionsID = {51, 60, 58};
			for ( int i = 0; i < carthagePlayerRegionsID.Length; ++i )
			{
				boardRulesManager.BoardState.UpdateOwner( carthagePlayerRegionsID[i], CivilizationType.Carthage );
				if ( boardRulesManager.GetUnitForRegion( carthagePlayerRegionsID[i] ) != null )
				{ boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( carthagePlayerRegionsID[i] ) ); }
			}
			// Cities
			City carthagePlayerCity =
			boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Carthage ) );
			carthagePlayerCity.Build();
			carthagePlayerCity.Upgrade();
			
			// Rome's four regions match the drop points 18, 39, 15 and 31 of its four armies.
			// Region 39 is also the one visited earlier and the one the titan came from.
			int[] romePlayerRegionsID = {18, 15, 31, 39};
			for ( int i = 0; i < romePlayerRegionsID.Length; ++i )
			{
				boardRulesManager.BoardState.UpdateOwner( romePlayerRegionsID[i], CivilizationType.Rome );
				if ( boardRulesManager.GetUnitForRegion( romePlayerRegionsID[i] ) != null )
				{ boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( romePlayerRegionsID[i] ) ); }
			}
			// Cities
			City romePlayerCity = 
			boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Rome ) );
			romePlayerCity.Build();
			romePlayerCity.Upgrade();
			
			// Barbarians
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Grece ) );
			// Grece and Egypte have no player in this mission. A barbarian army is created on each
			// of their capital regions.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Egypte ) );
			
			// Storing entering units placements
			List<Unit> enteringUnits = new List<Unit>();
			
			// Storing entering units regions IDs
			int[] enteringUnitsRegionsIDs = {56, 53, 51, 60, 58, 18, 39, 15, 31};
			// indexI is never changed in this constructor, so every army built below gets the name
			// "Hero 0".
			int indexI = 0;
			
			// Drop at region 56
			// Perse Hero, part 1
			Hero hero0Unit0 = new Hero( CivilizationType.Perse );
			// The Perse army holds the hero plus one Eclaireur. hero0Unit0 is also reused as the
			// speaker (NamePath) for most Perse dialog lines below.
			Army hero0Army = new Army( "Hero " + indexI, hero0Unit0.Civilization );
			hero0Army.AddSubUnit( hero0Unit0 );
			hero0Army.AddSubUnit( new Eclaireur( CivilizationType.Perse ) );
			enteringUnits.Add( hero0Army );
			// Drop at region 53
			// Ship
			Ship enteringShip = new Ship( string.Empty, hero0Unit0.Civilization );
			// The ship goes to region 53, which none of the ownership loops above touched, and
			// takes its civilization from the Perse hero.
			enteringUnits.Add( enteringShip );
			// Drop at region 51
			// Carthage Hero, part 1
			Hero hero1Unit0 = new Hero( CivilizationType.Carthage );
			// Only the first army of each CPU civilization holds the Hero itself. The later "part"
			// armies only borrow its Civilization value.
			Army hero1Army0 = new Army( "Hero " + indexI, hero1Unit0.Civilization );
			hero1Army0.AddSubUnit( hero1Unit0 );
			hero1Army0.AddSubUnit( new Eclaireur( CivilizationType.Carthage ) );
			enteringUnits.Add( hero1Army0 );
			// Drop at region 60
			// Carthage Hero, part 2
			Army hero1Army1 = new Army( "Hero " + indexI, hero1Unit0.Civilization );
			// Second and third Carthage armies: one Eclaireur each, dropped on 60 and 58.
			hero1Army1.AddSubUnit( new Eclaireur( CivilizationType.Carthage ) );
			enteringUnits.Add( hero1Army1 );
			// Drop at region 58
			// Carthage Hero, part 3
			Army hero1Army2 = new Army( "Hero " + indexI, hero1Unit0.Civilization );
			hero1Army2.AddSubUnit( new Eclaireur( CivilizationType.Carthage ) );
			enteringUnits.Add( hero1Army2 );
			// Drop at region 18
			// Rome Hero, part 1
			Hero hero2Unit0 = new Hero( CivilizationType.Rome );
			// The Rome hero army lands on 18. The remaining Rome armies follow in list order: 39,
			// then 15, then 31.
			Army hero2Army0 = new Army( "Hero " + indexI, hero2Unit0.Civilization );
			hero2Army0.AddSubUnit( hero2Unit0 );
			hero2Army0.AddSubUnit( new Eclaireur( CivilizationType.Rome ) );
			enteringUnits.Add( hero2Army0 );
			// Drop at region 39
			// Rome Hero, part 2
			Army hero2Army1 = new Army( "Hero " + indexI, hero2Unit0.Civilization );
			// The army for region 39 is the only one without an Eclaireur. It holds three Mythique
			// units.
			hero2Army1.AddSubUnit( new Mythique( CivilizationType.Rome ) );
			hero2Army1.AddSubUnit( new Mythique( CivilizationType.Rome ) );
			hero2Army1.AddSubUnit( new Mythique( CivilizationType.Rome ) );
			enteringUnits.Add( hero2Army1 );
			// Drop at region 15
			// Rome Hero, part 3
			Army hero2Army2 = new Army( "Hero " + indexI, hero2Unit0.Civilization );
			hero2Army2.AddSubUnit( new Eclaireur( CivilizationType.Rome ) );
			enteringUnits.Add( hero2Army2 );
			// Drop at region 31
			// Rome Hero, part 4
			Army hero2Army3 = new Army( "Hero " + indexI, hero2Unit0.Civilization );
			hero2Army3.AddSubUnit( new Eclaireur( CivilizationType.Rome ) );
			// enteringUnits now holds nine units, and the loop below pairs enteringUnits[i] with
			// enteringUnitsRegionsIDs[i]. Adding a unit without its region ID runs past the end of
			// the array and throws IndexOutOfRangeException. Reordering either list moves units to
			// other regions.
			enteringUnits.Add( hero2Army3 );
			// Drop on Board
			for ( int i = 0; i < enteringUnits.Count; ++i )
			{ boardRulesManager.BoardState.AddUnit( enteringUnits[i], enteringUnitsRegionsIDs[i] ); }
			////////
			// VDLM content
			////
			// Perse VDLM
			VDLM persePlayerVDLM = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Perse ) );
			// Adding default dumb sols
			persePlayerVDLM.GeneralToSoldList.Add( new General0( CivilizationType.Perse ) );
			// Perse's list gets only General0 to General3. Its General4 is kept in _general4
			// instead, so it can only join the Perse side through callback 5 (drop on region 67).
			persePlayerVDLM.GeneralToSoldList.Add( new General1( CivilizationType.Perse ) );
			persePlayerVDLM.GeneralToSoldList.Add( new General2( CivilizationType.Perse ) );
			persePlayerVDLM.GeneralToSoldList.Add( new General3( CivilizationType.Perse ) );
			// General4
			_general4 = new General4( CivilizationType.Perse );
			// Carthage VDLM
			VDLM carthagePlayerVDLM = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Carthage ) );
			// Adding default dumb sols
			carthagePlayerVDLM.GeneralToSoldList.Add( new General0( CivilizationType.Carthage ) );
			carthagePlayerVDLM.GeneralToSoldList.Add( new General1( CivilizationType.Carthage ) );
			carthagePlayerVDLM.GeneralToSoldList.Add( new General2( CivilizationType.Carthage ) );
			carthagePlayerVDLM.GeneralToSoldList.Add( new General3( CivilizationType.Carthage ) );
			// Carthage and Rome both get all five generals, General4 included, in their lists.
			carthagePlayerVDLM.GeneralToSoldList.Add( new General4( CivilizationType.Carthage ) );
			// Rome VDLM
			VDLM romePlayerVDLM = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Rome ) );
			// Adding default dumb sols
			romePlayerVDLM.GeneralToSoldList.Add( new General0( CivilizationType.Rome ) );
			romePlayerVDLM.GeneralToSoldList.Add( new General1( CivilizationType.Rome ) );
			romePlayerVDLM.GeneralToSoldList.Add( new General2( CivilizationType.Rome ) );
			romePlayerVDLM.GeneralToSoldList.Add( new General3( CivilizationType.Rome ) );
			romePlayerVDLM.GeneralToSoldList.Add( new General4( CivilizationType.Rome ) );
			
			////////
			// Victories
			////
			// Window content
			////
			// Annex goals
			List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();
			// Order matters here. Callbacks 2 and 4 reach these entries as AnnexGoals[0] and
			// AnnexGoals[1] of the entering window, so inserting a goal ahead of them shifts which
			// goal they mark.
			annexGoals.Add( new VisualGoalContainer( "Scenarios/Perse/" + 4 + "/DispensableObjective/1", false, 7000 ) );
			// This is the one annex goal built with true as its second argument. Callback 3 later
			// calls unhideGoal on it (AnnexGoals[1]).
			annexGoals.Add( new VisualGoalContainer( "Scenarios/Perse/" + 4 + "/DispensableObjective/2", true, 5000 ) );
			// Main goals
			List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
			// The same mainGoals and annexGoals list objects are handed to both window definitions
			// below.
			mainGoals.Add( new VisualGoalContainer( "Scenarios/Perse/" + 4 + "/MainObjective", false, 0 ) );
			// Window content
			_currentEnteringWindowDefinition = 
			new QuestWindowDefinition( MissionTitleLocalizationID, "Scenarios/Perse/" + 4 + "/Annex",
						   "Windows/InGameCampaignWindows/Perse/visual_" + 4, mainGoals, annexGoals,
						   "Scenarios/Perse/" + 4 + "/FailureMessage" );
			// Victory window
			_victoryWindowDefinition = 
			new MissionClearedWindowDefinition( "Windows/InGameCampaignWindows/Perse/visual_" + 4, "Scenarios/Dialog/Perse/" + 4 + "/Victory",
							    mainGoals, annexGoals );
			////////
			// Scenario steps
			////
			// Step 0
			ScenarioStep scenarioStep0 = new ScenarioStep();
			// Step 0 - Goals
			GameRunningTrigger scenario3_49RunningTrigger;
			// Step 0 - Ending conditions
			List<ScenarioGoal> defeatConditions = new List<ScenarioGoal>();
			// The defeat list is declared here but filled near the end of the step. It is passed
			// to AddDefeatConditionORList only after its three entries are added.
			List<DialogDefinition> scenario3_49RunningTriggerDialogs = new List<DialogDefinition>();
			scenario3_49RunningTriggerDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/1/1", "Dialog/Perse/Katherine_standard", 
										     "Scenarios/AdditionnalCharacters/Katherine", true ) );
			scenario3_49RunningTriggerDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/1/2", "Dialog/Perse/Schizo_angry", 
										     hero0Unit0.NamePath, false ) );
			// The opening dialogs hang on a GameRunningTrigger. The turn-count trigger below is
			// keyed to this object, so that trigger's dialogs come after these.
			scenario3_49RunningTrigger = new GameRunningTrigger( true, false, scenario3_49RunningTriggerDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49RunningTrigger );
			////
			// The assassin - "What? Have I spelled anything wrong? No? Is everything else besides my existence a shock to you?"
			List<DialogDefinition> scenario3_49Timed10DialogsIn = new List<DialogDefinition>();
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/1", "Dialog/Perse/Assassin_standard", 
										    "Perse/Assassin/Name", true ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/2", "Dialog/Perse/Schizo_interrogative", 
										    hero0Unit0.NamePath, false ) );			
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/3", "Dialog/Perse/Azar_interrogative", 
										    persePlayerVDLM.NamePath, true ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/4", "Dialog/Perse/Schizo_traitor", 
										    hero0Unit0.NamePath, false ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/5", "Dialog/Perse/Azar_interrogative", 
										    persePlayerVDLM.NamePath, true ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/6", "Dialog/Perse/Schizo_traitor", 
										    hero0Unit0.NamePath, false ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/7", "Dialog/Perse/Azar_interrogative", 
										    persePlayerVDLM.NamePath, true ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/8", "Dialog/Perse/Schizo_standard", 
										    hero0Unit0.NamePath, false ) );
			scenario3_49Timed10DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/9", "Dialog/Perse/Azar_angry", 
										    persePlayerVDLM.NamePath, true ) );
			List<DialogDefinition> scenario3_49Timed10DialogsOut = new List<DialogDefinition>();
			scenario3_49Timed10DialogsOut.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/10", "Dialog/Perse/Assassin_happy", 
										     "Perse/Assassin/Name", false ) );
			scenario3_49Timed10DialogsOut.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/2/11", "Dialog/Perse/Schizo_interrogative", 
										     hero0Unit0.NamePath, true ) );
			// Counts one turn for Perse after the running trigger switches, then plays the "2/1"
			// to "2/9" dialogs. The follow-up below plays "2/10" and "2/11" once this trigger is
			// accomplished.
			TurnNumberAfterGoalSwitchTrigger scenario3_49Timed10Trigger = new TurnNumberAfterGoalSwitchTrigger( scenario3_49RunningTrigger, 1, CivilizationType.Perse, true, true, scenario3_49Timed10DialogsIn );
			scenarioStep0.AddSingleGoal( scenario3_49Timed10Trigger );
			ScenarioGoalAccomplishedTrigger scenario3_49PostponedTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49Timed10Trigger, true, true, true, scenario3_49Timed10DialogsOut );
			// ID 1 makes executeCallbacks pay 8000 through EarnMoneyFromEvent to the current
			// player once this follow-up is accomplished.
			scenario3_49PostponedTriggerOut.SetParticularID( 1 );
			scenarioStep0.AddSingleGoal( scenario3_49PostponedTriggerOut );
			////
			// The assassin - "We request your army to leave Perse Territory immediately"
			// Occupy region 55
			List<CivilizationType> PersepolisPlayerML = new List<CivilizationType>();
			// This single-entry Perse list is shared by the six occupation triggers for regions
			// 55, 59, 47, 33, 25 and 37.
			PersepolisPlayerML.Add( CivilizationType.Perse );
			List<DialogDefinition> scenario3_49PrereqDialogs = new List<DialogDefinition>();
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/1", "Dialog/Perse/Assassin_happy", 
										   "Perse/Assassin/Name", true ) );
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/2", "Dialog/Perse/Schizo_standard", 
										   hero0Unit0.NamePath, false ) );			
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/3", "Dialog/Perse/Assassin_standard", 
										   "Perse/Assassin/Name", true ) );
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/4", "Dialog/Perse/Schizo_standard", 
										   hero0Unit0.NamePath, false ) );
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/5", "Dialog/Perse/Assassin_standard", 
										   "Perse/Assassin/Name", true ) );
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/6", "Dialog/Perse/Schizo_standard", 
										   hero0Unit0.NamePath, false ) );
			scenario3_49PrereqDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/3/7", "Dialog/Perse/Assassin_standard", 
										   "Perse/Assassin/Name", true ) );
			// The occupation trigger carries no dialogs (null). Its lines are played by the
			// ScenarioGoalAccomplishedTrigger built right after it, the watched goal and then its
			// follow-up, as for each temple below.
			TerritoryOwnershipTrigger scenario3_49PersepolisTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 55, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49PersepolisTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49PersepolisTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49PersepolisTrigger, true, true, true, scenario3_49PrereqDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49PersepolisTriggerOut );
			////
			// The assassin - "And the TEMPLE OF BEL. Leave or die."
			// Occupy region 59
			List<DialogDefinition> scenario3_49TempleOfBelDialogs = new List<DialogDefinition>();
			scenario3_49TempleOfBelDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/4/1", "Dialog/Perse/Schizo_standard", 
										      hero0Unit0.NamePath, true ) );
			scenario3_49TempleOfBelDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/4/2", "Dialog/Perse/Assassin_happy", 
										      "Perse/Assassin/Name", false ) );			
			scenario3_49TempleOfBelDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/4/3", "Dialog/Perse/Schizo_standard", 
										      hero0Unit0.NamePath, true ) );
			scenario3_49TempleOfBelDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/4/4", "Dialog/Perse/Assassin_standard", 
										      "Perse/Assassin/Name", false ) );
			// Same pattern for region 59, sharing the Perse list from above.
			TerritoryOwnershipTrigger scenario3_49EctabanaPrereqTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 59, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49EctabanaPrereqTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49EctabanaPrereqTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49EctabanaPrereqTrigger, true, true, true, scenario3_49TempleOfBelDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49EctabanaPrereqTriggerOut );
			////
			// The assassin - "We also pray for the Nemean Temple."
			// Occupy region 47
			List<DialogDefinition> scenario3_49NemeaDialogs = new List<DialogDefinition>();
			scenario3_49NemeaDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/5/1", "Dialog/Perse/Schizo_standard", 
									    hero0Unit0.NamePath, true ) );
			scenario3_49NemeaDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/5/2", "Dialog/Perse/Assassin_happy", 
									    "Perse/Assassin/Name", false ) );			
			// Same pattern for region 47, with two dialog lines.
			TerritoryOwnershipTrigger scenario3_49NemeaCityPrereqTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 47, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49NemeaCityPrereqTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49NemeaCityPrereqTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49NemeaCityPrereqTrigger, true, true, true, scenario3_49NemeaDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49NemeaCityPrereqTriggerOut );
			////
			// The assassin - "We also pray for the Temple of the Bull."
			// Occupy region 33
			List<DialogDefinition> scenario3_49BullTempleDialogs = new List<DialogDefinition>();
			scenario3_49BullTempleDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/6/1", "Dialog/Perse/Schizo_happy", 
									       hero0Unit0.NamePath, true ) );			
			TerritoryOwnershipTrigger scenario3_49BullTempleCityPrereqTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 33, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49BullTempleCityPrereqTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49BullTempleCityPrereqTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49BullTempleCityPrereqTrigger, true, true, true, scenario3_49BullTempleDialogs );
			// ID 5 ties taking region 33 to callback 5, which tries to drop _general4 as a Perse
			// army on region 67.
			scenario3_49BullTempleCityPrereqTriggerOut.SetParticularID( 5 );
			scenarioStep0.AddSingleGoal( scenario3_49BullTempleCityPrereqTriggerOut );
			////
			// The assassin - "We would have buried me to the Acheron - Water of Woes"
			// Occupy region 25
			List<DialogDefinition> scenario3_49OlympDialogs = new List<DialogDefinition>();
			scenario3_49OlympDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/8/1", "Dialog/Perse/Schizo_standard", 
									      hero0Unit0.NamePath, true ) );
			scenario3_49OlympDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/8/2", "Dialog/Perse/Assassin_standard", 
										      "Perse/Assassin/Name", false ) );
			scenario3_49OlympDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/8/3", "Dialog/Perse/Schizo_traitor", 
										      hero0Unit0.NamePath, true ) );
			// Same pattern for region 25. Its dialog keys use group 8 while region 33 used group
			// 6.
			TerritoryOwnershipTrigger scenario3_49OlympCityPrereqTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 25, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49OlympCityPrereqTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49OlympCityPrereqTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49OlympCityPrereqTrigger, true, true, true, scenario3_49OlympDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49OlympCityPrereqTriggerOut );
			////
			// The assassin - "We would have been happy planting flowers at the Temple of Eudaimonia"
			// Occupy region 37
			List<DialogDefinition> scenario3_49EudaimoniaDialogs = new List<DialogDefinition>();
			scenario3_49EudaimoniaDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/9/1", "Dialog/Perse/Schizo_interrogative", 
									       hero0Unit0.NamePath, true ) );
			scenario3_49EudaimoniaDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/9/2", "Dialog/Perse/Assassin_happy", 
										       "Perse/Assassin/Name", false ) );
			TerritoryOwnershipTrigger scenario3_49EudaimoniaCityPrereqTrigger = 
			new TerritoryOwnershipTrigger( PersepolisPlayerML, false, 37, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49EudaimoniaCityPrereqTrigger );
			ScenarioGoalAccomplishedTrigger scenario3_49EudaimoniaCityPrereqTriggerOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49EudaimoniaCityPrereqTrigger, true, true, true, scenario3_49EudaimoniaDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49EudaimoniaCityPrereqTriggerOut );
			// Main goals
			// Combinative PersepolisEctabanaInc
			CombinativeAccomplishedGoalsTrigger scenario3_49PersepolisEctabanaInc = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49PersepolisTrigger, true, scenario3_49EctabanaPrereqTrigger, true, false, false, true, null );
			// The six occupation triggers pair up into three combinations: 55 with 59, 47 with 33,
			// and 25 with 37. Two further stages below join these pairs into one goal covering all
			// six regions.
			scenarioStep0.AddSingleGoal( scenario3_49PersepolisEctabanaInc );
			// Combinative NemeaBullInc
			CombinativeAccomplishedGoalsTrigger scenario3_49NemeaBullInc = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49NemeaCityPrereqTrigger, true, scenario3_49BullTempleCityPrereqTrigger, true, false, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49NemeaBullInc );
			// Combinative OlympEudaimoniaInc
			CombinativeAccomplishedGoalsTrigger scenario3_49OlympEudaimoniaInc = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49OlympCityPrereqTrigger, true, scenario3_49EudaimoniaCityPrereqTrigger, true, false, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49OlympEudaimoniaInc );
			// First combinative stage
			CombinativeAccomplishedGoalsTrigger scenario3_49FirstCombinative = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49PersepolisEctabanaInc, true, scenario3_49NemeaBullInc, true, false, false, true, null );
			// First stage: combines the 55/59 pair with the 47/33 pair.
			scenarioStep0.AddSingleGoal( scenario3_49FirstCombinative );
			// Second combinative stage
			CombinativeAccomplishedGoalsTrigger scenario3_49SecondCombinative = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49FirstCombinative, true, scenario3_49OlympEudaimoniaInc, true, false, true, true, null );
			// The last stage joins the first stage with the 25/37 pair. Its ID 2 makes callback 2
			// mark the first annex goal as terminated. Unlike the earlier combinations, its sixth
			// argument is true.
			scenario3_49SecondCombinative.SetParticularID( 2 );
			scenarioStep0.AddSingleGoal( scenario3_49SecondCombinative );
			// Secondary goals
			// Recruit - "You're in luck. I was at the end of my contract. Here, a new contract, for a whole month."
			List<DialogDefinition> scenario3_49AnnexGoal0Dialogs = new List<DialogDefinition>();
			// These lines are spoken by General4 (through _general4.NamePath) and are attached to
			// its recruitment trigger below, not to the region 33 goal whose dialog group they
			// share.
			scenario3_49AnnexGoal0Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/6/2", "Dialog/Perse/General4_standard", 
										 _general4.NamePath, true ) );
			scenario3_49AnnexGoal0Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/6/3", "Dialog/Perse/Schizo_standard", 
										 hero0Unit0.NamePath, false ) );
			scenario3_49AnnexGoal0Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/6/4", "Dialog/Perse/General4_standard", 
										 _general4.NamePath, true ) );
			scenario3_49AnnexGoal0Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/6/5", "Dialog/Perse/Schizo_angry", 
										 hero0Unit0.NamePath, false ) );
			// Recruit - "I do not mind fighting for you because you are better armed... and because you pay better."
			List<DialogDefinition> scenario3_49AnnexGoal0MeterActionDialogs = new List<DialogDefinition>();
			// Played by the step meter below, which counts General4.
			scenario3_49AnnexGoal0MeterActionDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/7/1", "Dialog/Perse/General4_standard", 
										 _general4.NamePath, true ) );
			scenario3_49AnnexGoal0MeterActionDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/7/2", "Dialog/Perse/Schizo_interrogative", 
										 hero0Unit0.NamePath, false ) );
			// Recruiting General4 at Ectabana
			SubUnitPresenceAtTerritoryTrigger scenario3_49AnnexGoal0 = 
			new SubUnitPresenceAtTerritoryTrigger( _general4, CivilizationType.Perse, 67, false, true, true, null );
			// Watches _general4 for Perse on region 67. ID 6 makes callback 6 centre the camera on
			// 67 for 1.5.
			scenario3_49AnnexGoal0.SetParticularID( 6 );
			scenarioStep0.AddSingleGoal( scenario3_49AnnexGoal0 );
			ScenarioGoalAccomplishedTrigger scenario3_49AnnexGoal0RecruitOut = new 
			ScenarioGoalAccomplishedTrigger( scenario3_49AnnexGoal0, true, true, true, scenario3_49AnnexGoal0Dialogs );
			scenarioStep0.AddSingleGoal( scenario3_49AnnexGoal0RecruitOut );
			// Built with count 1 on the same _general4 object that callback 5 drops. The meter and
			// the presence trigger therefore both follow the one instance saved by
			// StaticXMLConvert.
			SpecificSubUnitStepMeter scenario3_49AnnexGoal0MeterAction = 
			new SpecificSubUnitStepMeter( 1, _general4, true, true, scenario3_49AnnexGoal0MeterActionDialogs );
			scenarioStep0.AddSingleGoal( scenario3_49AnnexGoal0MeterAction );
			////
			// Carthage attack - "They are attacking Acropolis, we better defend it."
			List<DialogDefinition> scenario3_49Timed100DialogsIn = new List<DialogDefinition>();
			scenario3_49Timed100DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/10/1", "Dialog/Perse/Assassin_happy", 
										       "Perse/Assassin/Name", true ) );
			scenario3_49Timed100DialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/10/2", "Dialog/Perse/Schizo_angry", 
										       hero0Unit0.NamePath, false ) );
			List<DialogDefinition> scenario3_49ACropolisDialogs = new List<DialogDefinition>();
			scenario3_49ACropolisDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/11/1", "Dialog/Perse/Schizo_standard", 
										hero0Unit0.NamePath, true ) );
			// Acropolis control
			List<CivilizationType> civTypesForPerse = new List<CivilizationType>();
			// Acropolis ownership uses its own Perse list rather than reusing PersepolisPlayerML.
			// Its contents are the same.
			civTypesForPerse.Add( CivilizationType.Perse );
			// Region 24 is given true as its fourth argument, unlike the six occupation triggers
			// above, which passed false.
			TerritoryOwnershipTrigger scenario3_49AcropolisTrigger = 
			new TerritoryOwnershipTrigger( civTypesForPerse, false, 24, true, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisTrigger );
			// Unit inside Acropolis
			SubUnitTypePresenceAtTerritoryTrigger scenario3_49AcropolisPresenceTrigger = 
			new SubUnitTypePresenceAtTerritoryTrigger( typeof( Personnage ), CivilizationType.Perse, 24, true, true, null );
			// Watches for any sub-unit of type Personnage belonging to Perse on region 24, rather
			// than one specific unit.
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisPresenceTrigger );
			// Timed 100 triggers
			CombinativeAccomplishedGoalsTrigger scenario3_49Timed100TriggerIn = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49AcropolisTrigger, true, scenario3_49AcropolisPresenceTrigger, false, false, true, true, 
								 scenario3_49Timed100DialogsIn );
			// The "In" and "Out" combinations watch the same two Acropolis triggers. They differ
			// only in the bool paired with the presence trigger (false here, true in "Out"), in
			// their dialogs, and in "Out" carrying ID 3.
			scenarioStep0.AddSingleGoal( scenario3_49Timed100TriggerIn );
			// Acropolis - Acropolis-presence
			CombinativeAccomplishedGoalsTrigger scenario3_49Timed100TriggerOut = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49AcropolisTrigger, true, scenario3_49AcropolisPresenceTrigger, true, false, true, true, 
			                                         scenario3_49ACropolisDialogs );
			// ID 3 makes callback 3 unhide AnnexGoals[1], the annex goal built with true in the
			// window setup.
			scenario3_49Timed100TriggerOut.SetParticularID( 3 );
			scenarioStep0.AddSingleGoal( scenario3_49Timed100TriggerOut );
			////
			// Acropolis defenses
			List<DialogDefinition> scenario3_49AcropolisDefenseDialogs = new List<DialogDefinition>();
			scenario3_49AcropolisDefenseDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/12/1", "Dialog/Perse/Assassin_standard", 
											"Perse/Assassin/Name", true ) );
			scenario3_49AcropolisDefenseDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/12/2", "Dialog/Perse/Schizo_interrogative", 
											hero0Unit0.NamePath, false ) );
			scenario3_49AcropolisDefenseDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/12/3", "Dialog/Perse/Assassin_standard", 
											"Perse/Assassin/Name", true ) );
			scenario3_49AcropolisDefenseDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/12/4", "Dialog/Perse/Schizo_happy", 
											hero0Unit0.NamePath, false ) );
			scenario3_49AcropolisDefenseDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/12/5", "Dialog/Perse/Assassin_standard", 
											"Perse/Assassin/Name", true ) );
			////
			// Rome attack - cerberus - "They are coming with Cerberus"
			List<DialogDefinition> scenario3_49DamageDialogsIn = new List<DialogDefinition>();
			scenario3_49DamageDialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/13/1", "Dialog/Perse/Schizo_happy", 
										     hero0Unit0.NamePath, true ) );
			scenario3_49DamageDialogsIn.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/13/2", "Dialog/Rome/Marcellus_angry", 
										     hero2Unit0.NamePath, false ) );
			// Acropolis control for defenses
			List<CivilizationType> civTypesForAcropolisDefense = new List<CivilizationType>();
			civTypesForAcropolisDefense.Add( CivilizationType.Perse );
			// A second ownership trigger for region 24, separate from the Acropolis one above,
			// with false as its fourth argument. The defense combinations below use this object.
			TerritoryOwnershipTrigger scenario3_49AcropolisDefenseOwnershipTrigger = 
			new TerritoryOwnershipTrigger( civTypesForAcropolisDefense, false, 24, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisDefenseOwnershipTrigger );
			// Acropolis defense levels
			CityDefenseAtLevelTrigger scenario3_49AcropolisDefenseLevel3Trigger = 
			new CityDefenseAtLevelTrigger( 24, 3, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisDefenseLevel3Trigger );
			// Defense level checks on city 24 at levels 3 and 5. Each is combined below with the
			// ownership trigger just above.
			CityDefenseAtLevelTrigger scenario3_49AcropolisDefenseLevel5Trigger = 
			new CityDefenseAtLevelTrigger( 24, 5, false, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisDefenseLevel5Trigger );
			// Acropolis - defense level 3
			CombinativeAccomplishedGoalsTrigger scenario3_49AcropolisDefenseLevel3Combinative = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49AcropolisDefenseOwnershipTrigger, true, scenario3_49AcropolisDefenseLevel3Trigger, 
								 true, false, true, true, scenario3_49AcropolisDefenseDialogs );
			// The level 3 combination only plays the Acropolis defense dialogs. It has no ID, so
			// it triggers no callback.
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisDefenseLevel3Combinative );
			// Acropolis - defense level 5
			CombinativeAccomplishedGoalsTrigger scenario3_49AcropolisDefenseLevel5Combinative = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49AcropolisDefenseOwnershipTrigger, true, scenario3_49AcropolisDefenseLevel5Trigger, 
								 true, false, true, true, null );
			// ID 4 makes callback 4 mark AnnexGoals[1] as terminated.
			scenario3_49AcropolisDefenseLevel5Combinative.SetParticularID( 4 );
			scenarioStep0.AddSingleGoal( scenario3_49AcropolisDefenseLevel5Combinative );
			// Rome wiped
			CivilizationWipedTrigger scenario3_49RomeWipedTrigger = 
			new CivilizationWipedTrigger( CivilizationType.Rome, true, true, null );
			// This Rome-wiped trigger is used only by the Rome attack combination below. A
			// separate instance is built later for the Cerberus goals.
			scenarioStep0.AddSingleGoal( scenario3_49RomeWipedTrigger );
			// Rome attack
			CombinativeAccomplishedGoalsTrigger scenario3_49RomeAttackTrigger = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49RomeWipedTrigger, false, scenario3_49AcropolisDefenseLevel5Combinative, 
								 true, false, true, true, scenario3_49DamageDialogsIn );
			// Pairs Rome-wiped with false and the level 5 defense combination with true, and plays
			// the Cerberus warning dialogs.
			scenarioStep0.AddSingleGoal( scenario3_49RomeAttackTrigger );
			////
			// Regions 27 and 70
			List<DialogDefinition> scenario3_49Region27Dialogs = new List<DialogDefinition>();
			scenario3_49Region27Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/18/1", "Dialog/Perse/Assassin_standard", 
									   "Perse/Assassin/Name", false ) );
			List<DialogDefinition> scenario3_49Region70Dialogs = new List<DialogDefinition>();
			scenario3_49Region70Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/19/1", "Dialog/Perse/Azar_interrogative", 
									   persePlayerVDLM.NamePath, true ) );
			scenario3_49Region70Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/19/2", "Dialog/Perse/Schizo_interrogative", 
									   hero0Unit0.NamePath, false ) );
			scenario3_49Region70Dialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/19/3", "Dialog/Perse/Azar_interrogative", 
									   persePlayerVDLM.NamePath, true ) );
			List<CivilizationType> civTypesForRegions = new List<CivilizationType>();
			civTypesForRegions.Add( CivilizationType.Perse );
			// Regions 27 and 70 carry their dialogs directly on the ownership trigger. There is no
			// follow-up trigger and no ID.
			TerritoryOwnershipTrigger scenario3_49Region27Trigger = 
			new TerritoryOwnershipTrigger( civTypesForRegions, false, 27, true, true, scenario3_49Region27Dialogs );
			scenarioStep0.AddSingleGoal( scenario3_49Region27Trigger );
			TerritoryOwnershipTrigger scenario3_49Region70Trigger = 
			new TerritoryOwnershipTrigger( civTypesForRegions, false, 70, true, true, scenario3_49Region70Dialogs );
			scenarioStep0.AddSingleGoal( scenario3_49Region70Trigger );
			////
			// Cerberus
			List<DialogDefinition> scenario3_49FirstCerberusDialogs = new List<DialogDefinition>();
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/1", "Dialog/Perse/Schizo_angry", 
									      hero0Unit0.NamePath, true ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/2", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead1", false ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/3", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead2", true ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/4", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead3", false ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/5", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead1", true ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/6", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead2", false ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/7", "Dialog/Perse/Schizo_angry", 
									      hero0Unit0.NamePath, true ) );
			scenario3_49FirstCerberusDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/14/8", "Dialog/Rome/Cerberus_head_standard", 
									      "Scenarios/AdditionnalCharacters/CerberusHead1", false ) );
			// Stele - "What? Have I spelled anything wrong? No? Is everything else besides my existence a shock to you?"
			List<DialogDefinition> scenario3_49CerberusStele = new List<DialogDefinition>();
			scenario3_49CerberusStele.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/15/1", "Dialog/Perse/Assassin_happy", 
									   "Perse/Assassin/Name", true ) );
			scenario3_49CerberusStele.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/15/2", "Dialog/Perse/Schizo_interrogative", 
									   hero0Unit0.NamePath, false ) );
			scenario3_49CerberusStele.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/15/3", "Dialog/Perse/Assassin_happy", 
									   "Perse/Assassin/Name", true ) );
			scenario3_49CerberusStele.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/15/4", "Dialog/Perse/Schizo_happy", 
									   hero0Unit0.NamePath, false ) );
			// Chained Cerberus
			ItemPossessionTrigger scenario3_49ChainedCerberusTrigger = 
			new ItemPossessionTrigger( 2, null, CivilizationType.Perse, true, true, true, null );
			// Watches Perse holding item 2. Callback 7 inserts that item, the ItemDestructionEvent
			// switch below also uses it, and so do the ItemsBroughtBackAtRegion triggers.
			scenarioStep0.AddSingleGoal( scenario3_49ChainedCerberusTrigger );
			// Rome destroyed prerequisite
			CivilizationWipedTrigger scenario3_49RomeDestroyedTrigger = 
			new CivilizationWipedTrigger( CivilizationType.Rome, true, true, null );
			// A second CivilizationWipedTrigger for Rome, separate from the one built at the Rome
			// attack. The combinations from here to the end of the step refer to this instance.
			scenarioStep0.AddSingleGoal( scenario3_49RomeDestroyedTrigger );
			// Ishkhanum control
			List<CivilizationType> civTypesForIshkhanum = new List<CivilizationType>();
			civTypesForIshkhanum.Add( CivilizationType.Perse );
			// Region 39 for Perse, with true as fourth argument like region 24.
			TerritoryOwnershipTrigger scenario3_49IshkhanumOwnershipTriggerTrigger = 
			new TerritoryOwnershipTrigger( civTypesForIshkhanum, false, 39, true, true, null );
			scenarioStep0.AddSingleGoal( scenario3_49IshkhanumOwnershipTriggerTrigger );
			//
			// Rome not destroyed & Ishkhanum controlled
			CombinativeAccomplishedGoalsTrigger scenario3_49CerberusRomeCombinativeTrigger = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49RomeDestroyedTrigger, false, scenario3_49IshkhanumOwnershipTriggerTrigger, 
								 true, false, true, true, null );
			// Pairs Rome-destroyed with false and control of 39 with true. ID 7 makes callback 7
			// give item 2 to the Personnage on region 39.
			scenario3_49CerberusRomeCombinativeTrigger.SetParticularID( 7 );
			scenarioStep0.AddSingleGoal( scenario3_49CerberusRomeCombinativeTrigger );
			//			
			// Chained Cerberus & Ishkhanum combinative
			CombinativeAccomplishedGoalsTrigger scenario3_49CerberusCombinativeTrigger = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49ChainedCerberusTrigger, true, scenario3_49CerberusRomeCombinativeTrigger, 
								 true, false, true, true, 
								 scenario3_49CerberusStele );
			// Joins holding item 2 with the ID 7 combination (both true) and plays the stele
			// dialogs.
			scenarioStep0.AddSingleGoal( scenario3_49CerberusCombinativeTrigger );
			////
			// Rome second attack
			// Ishkhanum combinative without chained Cerberus
			CombinativeAccomplishedGoalsTrigger scenario3_49SecondCerberusCombinativeTrigger = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49CerberusRomeCombinativeTrigger, true, scenario3_49ChainedCerberusTrigger, 
								 false, false, true, true, null );
			// The same two goals as the previous combination, but with item possession paired with
			// false. ID 8 has an empty callback case. Its effect comes from the defeat entry built
			// just below.
			scenario3_49SecondCerberusCombinativeTrigger.SetParticularID( 8 );
			scenarioStep0.AddSingleGoal( scenario3_49SecondCerberusCombinativeTrigger );
			////
			// Ending conditions
			ScenarioGoalAccomplishedTrigger scenario3_49SecondCerberusCombinativeEndTrigger = 
			new ScenarioGoalAccomplishedTrigger( scenario3_49SecondCerberusCombinativeTrigger, true, true, false, null );
			// The defeat list ends up with three entries, all handed together to
			// AddDefeatConditionORList: the ID 8 combination being accomplished, the destruction
			// of item 2, and Perse being wiped.
			defeatConditions.Add( scenario3_49SecondCerberusCombinativeEndTrigger );
			//
			ScenarioSwitch scenario3_49ItemDestructionSwitch = 
			new ScenarioSwitch( new ItemDestructionEvent( 2 ), true, null );
			// The switch listens for an ItemDestructionEvent on item 2. It joins the step as a
			// goal so the accomplished trigger below can watch it for the defeat list.
			scenarioStep0.AddSingleGoal( scenario3_49ItemDestructionSwitch );
			ScenarioGoalAccomplishedTrigger scenario3_49ScenarioSwitchCondition = 
			new ScenarioGoalAccomplishedTrigger( scenario3_49ItemDestructionSwitch, true, true, false, null );
			defeatConditions.Add( scenario3_49ScenarioSwitchCondition );
			//
			ExtendedUnitDisplacmentSwitch scenario3_49IshkhanumDisplacementSwitch = 
			new ExtendedUnitDisplacmentSwitch( new UnitDisplacementEvent( 0, 39, CivilizationType.Perse, null ), true, null );
			// Listens for a UnitDisplacementEvent between 0 and 39 for Perse. It feeds the
			// combination below, which plays the first Cerberus dialogs.
			scenarioStep0.AddSingleGoal( scenario3_49IshkhanumDisplacementSwitch );
			////
			// Entering Ishkhanum while Rome is not destroyed
			CombinativeAccomplishedGoalsTrigger scenario3_49FinalCivilizationWipedCondition = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49IshkhanumDisplacementSwitch, true, scenario3_49RomeDestroyedTrigger, 
								 false, true, true, true, 
								 scenario3_49FirstCerberusDialogs );
			// This is the only combination here with true as its fifth argument. It pairs the
			// displacement switch with true and Rome-destroyed with false.
			scenarioStep0.AddSingleGoal( scenario3_49FinalCivilizationWipedCondition );
			////
			// Rome destroyed without chained Cerberus
			CombinativeAccomplishedGoalsTrigger scenario3_49InvercedChainedCerberusCombinativeTrigger = 
			new CombinativeAccomplishedGoalsTrigger( scenario3_49RomeDestroyedTrigger, true, scenario3_49ChainedCerberusTrigger, 
								 false, false, true, true, null );
			// Pairs Rome-destroyed with true and item 2 possession with false. ID 9 makes callback
			// 9 put _titan back on region 39.
			scenario3_49InvercedChainedCerberusCombinativeTrigger.SetParticularID( 9 );
			scenarioStep0.AddSingleGoal( scenario3_49InvercedChainedCerberusCombinativeTrigger );
			//
			// Chained Cerberus with items
			ItemsBroughtBackAtRegionTrigger victoryCondition2 =
			new ItemsBroughtBackAtRegionTrigger( 2, 56, false, CivilizationType.Perse, null, true, true, false, null );
			// Watches item 2 being brought to region 56 for Perse. Unlike the triggers for 53 and
			// 48, its eighth argument is false.
			scenarioStep0.AddSingleGoal( victoryCondition2 );
			////
			// Cerberus at region 53
			List<DialogDefinition> scenario3_49CerberusChainedDialogs = new List<DialogDefinition>();
			scenario3_49CerberusChainedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/17/1", "Dialog/Perse/Schizo_standard", 
										  hero0Unit0.NamePath, true ) );
			scenario3_49CerberusChainedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/17/2", "Dialog/Perse/Katherine_standard", 
										  "Scenarios/AdditionnalCharacters/Katherine", false ) );
			scenario3_49CerberusChainedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/17/3", "Dialog/Perse/Schizo_angry", 
										  hero0Unit0.NamePath, true ) );
			// Cerberus on Sparta
			List<DialogDefinition> scenario3_49CerberusIntimidatedDialogs = new List<DialogDefinition>();
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/1", "Dialog/Perse/Schizo_interrogative", 
											  hero0Unit0.NamePath, true ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/2", "Dialog/Perse/Assassin_happy", 
											  "Perse/Assassin/Name", false ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/3", "Dialog/Perse/Mermaid_standard", 
											  "Scenarios/AdditionnalCharacters/Mermaid", true ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/4", "Dialog/Perse/Assassin_standard", 
											  "Perse/Assassin/Name", false ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/5", "Dialog/Perse/Schizo_standard", 
											  hero0Unit0.NamePath, true ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/6", "Dialog/Perse/Assassin_standard", 
											  "Perse/Assassin/Name", false ) );
			scenario3_49CerberusIntimidatedDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/7", "Dialog/Perse/Mermaid_standard", 
											  "Scenarios/AdditionnalCharacters/Mermaid", true ) );
			// After reaching Sparta
			List<DialogDefinition> scenario3_49CerberusPowerShownDialogs = new List<DialogDefinition>();
			scenario3_49CerberusPowerShownDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/8", "Dialog/Perse/Schizo_standard", 
											 hero0Unit0.NamePath, true ) );
			scenario3_49CerberusPowerShownDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/9", "Dialog/Perse/Azar_standard", 
											 persePlayerVDLM.NamePath, false ) );
			scenario3_49CerberusPowerShownDialogs.Add( new DialogDefinition( "Scenarios/Dialog/Perse/" + 4 + "/16/10", "Dialog/Perse/Schizo_standard", 
											 hero0Unit0.NamePath, true ) );
			// Chained cerberus brought at region 53 - 17
			ItemsBroughtBackAtRegionTrigger scenario3_49CerberusAtRegion53 = 
			new ItemsBroughtBackAtRegionTrigger( 2, 53, false, CivilizationType.Perse, null, true, true, true, scenario3_49CerberusChainedDialogs );
			// Item 2 brought to 53 plays the chained-Cerberus dialogs. No other goal refers to
			// this trigger.
			scenarioStep0.AddSingleGoal( scenario3_49CerberusAtRegion53 );
			// Cerberus intimidated - 16 - "Mermaids, you should flee. You are about to be attacked by Cerberus."
			ItemsBroughtBackAtRegionTrigger scenario3_49CerberusIntimidated =
			new ItemsBroughtBackAtRegionTrigger( 2, 48, false, CivilizationType.Perse, null, true, true, true, scenario3_49CerberusIntimidatedDialogs );
			// Item 2 brought to 48 starts the chain of the last three goals, all of which watch
			// this trigger directly or through victoryCondition3.
			scenarioStep0.AddSingleGoal( scenario3_49CerberusIntimidated );
			// Reaching Sparta
			ScenarioGoalAccomplishedTrigger victoryCondition3 =
			new ScenarioGoalAccomplishedTrigger( scenario3_49CerberusIntimidated, true, true, true, null );
			// ID 10 centres the camera on 48 when the item-to-48 trigger is accomplished.
			victoryCondition3.SetParticularID( 10 );
			scenarioStep0.AddSingleGoal( victoryCondition3 );
			// Finishing victory condition
			ScenarioGoalAccomplishedTrigger victoryCondition4 =
			new ScenarioGoalAccomplishedTrigger( victoryCondition3, true, true, true, null );
			// Watches victoryCondition3 rather than the item trigger, adding one more link to the
			// chain. ID 11 runs callback 11, which removes units from the army on 48.
			victoryCondition4.SetParticularID( 11 );
			scenarioStep0.AddSingleGoal( victoryCondition4 );
			//
			// Dialogs after reaching Sparta
			ScenarioGoalAccomplishedTrigger attackingCerberusTrigger =
			new ScenarioGoalAccomplishedTrigger( victoryCondition3, true, true, true, scenario3_49CerberusPowerShownDialogs );
			// Also watches victoryCondition3, so this and victoryCondition4 depend on the same
			// goal. It only plays the closing dialogs.
			scenarioStep0.AddSingleGoal( attackingCerberusTrigger );
			
			
			/////
			// Defeat conditions	
			// Asserting scenario shift
			defeatConditions.Add( new CivilizationWipedTrigger( CivilizationType.Perse, true, false, null ) );
			
			// Step add
			scenarioStep0.AddDefeatConditionORList( defeatConditions );
			////
			// Constraints
			// Iron Key 4 + cerberus
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitDisplacementEvent( 39, 0, CivilizationType.Rome, null ) ) );
			// For both Rome and Carthage, the same five restrictors are set up with region 39:
			// moves in both directions, splits in both directions, and a recruit event.
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitDisplacementEvent( 0, 39, CivilizationType.Rome, null ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitSplitEvent( 39, 0, null, CivilizationType.Rome ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitSplitEvent( 0, 39, null, CivilizationType.Rome ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitRecruitEvent( 0, 39, null, CivilizationType.Rome, null ) ) );			
			//
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitDisplacementEvent( 39, 0, CivilizationType.Carthage, null ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitDisplacementEvent( 0, 39, CivilizationType.Carthage, null ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitSplitEvent( 39, 0, null, CivilizationType.Carthage ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitSplitEvent( 0, 39, null, CivilizationType.Carthage ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new UnitRecruitEvent( 0, 39, null, CivilizationType.Carthage, null ) ) );
			// Strategic events disabled
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 2 ) ) );
			// Four strategic events, by ID, are each wrapped in a ScenarioRestrictor on the step.
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 16 ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 23 ) ) );
			scenarioStep0.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 40 ) ) );
			
			////
			// Adding step
			AddScenarioStep( scenarioStep0 );
		}
		
		// Save-organized constructor
		////
		public ScenarioPerse3_4( XmlNode currentNode ) : base( currentNode )
		{
			// Only the two fields this class adds are read here. Everything else comes from
			// base(currentNode). The node needs an "additionnalFields" child holding "general4"
			// and "titan", each with a first child. If any of these is missing, SelectSingleNode
			// returns null and the FirstChild access throws NullReferenceException.
			XmlNode additionnalFields = currentNode.SelectSingleNode( "additionnalFields" );
			// General4
			_general4 = new General4( additionnalFields.SelectSingleNode( "general4" ).FirstChild );
			// Titan Cerberus
			_titan = new MonsterUnit( additionnalFields.SelectSingleNode( "titan" ).FirstChild );
		}
		////////
		// XML CONVERTER
		////
		// Converts object to suitable xml node for saving needs
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Object's node building
			XmlNode scenarioNode = baseDocument.CreateNode( XmlNodeType.Element, "scenario", string.Empty );
			// Type re-building attribute
			XmlAttribute typeAttribute = baseDocument.CreateAttribute( "type" );
			// The type attribute is written as a fixed string, so renaming the class does not
			// change what is saved here.
			typeAttribute.InnerText = "ScenarioPerse3_4";
			scenarioNode.Attributes.Append( typeAttribute );
			// Base content is written into the scenario node first, then the extra fields, in the
			// layout the XML constructor reads back.
			ScenarioXMLCreation( baseDocument, scenarioNode );
			// Additionnal fields
			XmlNode additionnalFieldsNode = baseDocument.CreateNode( XmlNodeType.Element, "additionnalFields", string.Empty );
			// General4
			XmlNode general4Node = baseDocument.CreateNode( XmlNodeType.Element, "general4", string.Empty );
			// Each unit writes itself inside its own wrapper element. The loader reads back that
			// element's FirstChild.
			_general4.StaticXMLConvert( baseDocument, general4Node );
			additionnalFieldsNode.AppendChild( general4Node );
			// Titan Cerberus
			XmlNode titanNode = baseDocument.CreateNode( XmlNodeType.Element, "titan", string.Empty );
			// Relies on _titan being non-null, which depends on the `as MonsterUnit` cast in the
			// main constructor having succeeded.
			_titan.StaticXMLConvert( baseDocument, titanNode );
			additionnalFieldsNode.AppendChild( titanNode );
			// Storing additionnal fields node
			scenarioNode.AppendChild( additionnalFieldsNode );
			// Returning result
			upperNode.AppendChild( scenarioNode );
		}
		
		/////////
		// SCENARIO CALLBACKS
		////
		// Called in the rules manager process to perform task to resolve stuff from scenario
		protected override void executeCallbacks( BoardRulesManager boardRulesManager )
		{
			// Iterating
			foreach ( int id in _accomplishedGoalsIDs )
			{
				// Testing IDs
				switch ( id )
				{
					// Money reward
					case 1:
						// ID 1: pays 8000 to whichever player GetCurrentPlayer returns when the
						// callbacks run.
						boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent( 8000 );
						break;
					// First annex goal accomplished
					case 2:
						// ID 2: all six occupation goals are done, and the first annex goal,
						// AnnexGoals[0], is closed as accomplished.
						markGoalAsTerminated( _currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager );
						break;
					// Unhiding second annex goal
					case 3:
						// ID 3: shows the second annex goal once the Acropolis "Out" combination
						// is accomplished.
						unhideGoal( _currentEnteringWindowDefinition.AnnexGoals[1] );
						break;
					// Second annex goal accomplished
					case 4:
						// ID 4: defense level 5 reached while holding 24 closes AnnexGoals[1].
						markGoalAsTerminated( _currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager );
						break;
					// General4 drop at Ectabana
					case 5:
						// ID 5: the stored _general4 object is wrapped in a new unnamed Perse
						// army. This is the same instance the presence trigger and the step meter
						// watch, so those can then find it.
						Army general4
						= new Army( string.Empty, CivilizationType.Perse );
						general4.AddSubUnit( _general4 );
						// The drop and its sound only happen if CanDropUnitToRegion accepts region
						// 67. Otherwise this callback leaves General4 off the board.
						if ( boardRulesManager.CanDropUnitToRegion( general4, 67 ) )
						{
							boardRulesManager.DropUnit( general4, 67 );
							boardRulesManager.SendSpecialDropNoiseToVisual( 67 );
						}
						break;
					// Centering camera on Ektabana
					case 6:
						// ID 6: General4 is on 67, and the camera is centred there with 1.5 as
						// second argument.
						boardRulesManager.SendRegionCentringCommandToVisual( 67, 1.5f );
						break;
					// Adding iron key 4 to the personnage at Ishkhanum
					case 7:
						// ID 7: item 2 is given only when a unit stands on 39, that unit has a
						// Personnage, and its inventory is not full. Otherwise nothing is
						// inserted.
						if ( boardRulesManager.GetUnitForRegion( 39 ) != null )
						{
							Personnage hero = boardRulesManager.GetUnitForRegion( 39 ).GetPersonnage();
							// GetUnitForRegion is called again here instead of reusing the earlier
							// result. GetPersonnage may return null, which is checked next.
							if ( hero != null && !hero.IsInventoryFull() )
							{ hero.InsertItemInInventory( ItemsInfo.Instance.GetItemFromID( 2 ) ); }
						}
						break;
					// Scenario asserting, nothing to do here
					case 8:
						// ID 8 does nothing in this switch. Its outcome comes from the defeat
						// entry that watches the same goal.
						break;
					// Adding titan to Ishkhanum
					case 9:
						// ID 9: puts back the monster stored at construction, or reloaded from the
						// save, on region 39 through BoardState.AddUnit.
						boardRulesManager.BoardState.AddUnit( _titan, 39 );
						break;
					// Centring camera on Sparta
					case  10:
						// ID 10: centres the camera on 48 before ID 11 acts on the army there.
						boardRulesManager.SendRegionCentringCommandToVisual( 48, 1.5f );
						break;
					// Executing Army on Sparta
					case  11:
						// ID 11 expects a unit with a Personnage on region 48 and throws an
						// Exception if either is missing.
						Unit spartaArmy = boardRulesManager.GetUnitForRegion( 48 );
						if ( spartaArmy == null )
						{ throw new Exception( "[ScenarioPerse3_4] no unit at 48 during mermaids attack, this should never happens!" ); }
						if ( spartaArmy.GetPersonnage() == null )
						{ throw new Exception( "[ScenarioPerse3_4] no personnage at 48 during mermaids attack, this should never happens!" ); }
						// Every sub-unit except Personnage is eligible. For example, a Personnage
						// with soldiers A, B and C gives the list A, B, C.
						List<SubUnit> spartaElligibles = spartaArmy.SubUnits.FindAll( subUnit => !( subUnit is Personnage ) );
						if ( spartaElligibles.Count > 0 )
						{
							// Removes eligible sub-units from the front until one is left. With A,
							// B, C, first A then B are removed, and C stays for ExecuteSubUnit. If
							// the list is empty, nothing is done and the Personnage is never
							// touched.
							while ( spartaElligibles.Count > 1 )
							{
								spartaArmy.RemoveSubUnit( spartaElligibles[0] );
								spartaElligibles.Remove( spartaElligibles[0] );
							}
							// Only the last eligible sub-unit goes through ExecuteSubUnit, with 1f
							// and true as arguments. The others were removed with RemoveSubUnit
							// just above.
							boardRulesManager.ExecuteSubUnit( spartaElligibles[0], 1f, true );
						}
						break;
				}
			}
		}
	}
}
