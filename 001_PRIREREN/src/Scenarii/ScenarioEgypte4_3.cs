/*
 * Sets up a fixed campaign mission on a BoardRulesManager. It registers four players, gives
 * regions and cities to each side, places one army per side and fills each market's general list.
 * It then builds a ScenarioStep tree of dialogs, goals, one defeat condition and restrictors, and
 * passes it to AddScenarioStep. The two generals held in fields are shared by the board setup, the
 * dialog speakers, the save data and the callbacks. The second constructor and StaticXMLConvert
 * save and reload those two generals under an additionnalFields node. When goals tagged with
 * SetParticularID are accomplished, executeCallbacks maps IDs 1 to 5 to an annex goal result, a
 * hit point cut for Greek units, the removal of kellops, or nothing.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Représente le mode histoire, égypte, mission 4-3
	/// </summary>
	public class ScenarioEgypte4_3 : Scenario
	{
		#region Properties

		/// <summary>
		/// General1 instance that the first constructor places in Egypt's market list and uses as a
		/// dialog speaker; it is written to and read from the poquemon save node.
		/// </summary>
		General1 poquemon;
		/// <summary>
		/// General4 instance that starts inside Egypt's second army; executeCallbacks finds its
		/// on-board copy through SubUnitCurrentUniqueNumber, and it is saved under the kellopps
		/// node.
		/// </summary>
		General4 kellops;

		#endregion

		#region Constructeur & Co

		/// <summary>
		/// Construit une égypte 4-3.
		/// </summary>
		/// <param name="difficulty">La difficulté de jeu</param>
		/// <param name="boardRulesManager">Le gestionnaire de règles</param>
		public ScenarioEgypte4_3( Difficulty difficulty, BoardRulesManager boardRulesManager ) : base( difficulty, "Scenarios/Egypte/3/Title" )
		{
			// Toutes les variables inhérentes à ce scenario
			_startupSoundtrack = new KeyValuePair<int, int>( 2, 7 );
			// Fixed identity and mode values for this mission: a scenario number, campaign rather
			// than free mode, Egypt as the human side, and saving allowed.
			_scenarioID = 14;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Egypte;
			_saveEnabled = true;

			// Joueurs
			Player egypt = new Player( 2500, false, CivilizationType.Egypte, "Egypte" );
			// Players are registered in the order Egypt, Rome, Greece, Persia. Only Egypt gets
			// false as the second argument, and only Persia gets 0 instead of 2500 as the first.
			boardRulesManager.BoardState.AddPlayer( egypt );
			Player rome = new Player( 2500, true, CivilizationType.Rome, "Rome" );
			boardRulesManager.BoardState.AddPlayer( rome );
			Player greece = new Player( 2500, true, CivilizationType.Grece, "Grec" );
			boardRulesManager.BoardState.AddPlayer( greece );
			Player persian = new Player( 0, true, CivilizationType.Perse, "Perse" );
			boardRulesManager.BoardState.AddPlayer( persian );

			// Pas de premier tour
			boardRulesManager.DisableFirstTurn();
			// Pas de changement dynamique des capitales
			boardRulesManager.SetDynamicCapitals( false );

			// Joueur/Civs
			// Principales
			int[] territories = new int[] { 70, 76, 79 };
			// Each listed region is given to Egypt and any unit already on it is removed, so
			// regions 70 and 79 are empty when the Egyptian armies are added below.
			foreach( int territory in territories )
			{
				// Ownership is changed before the unit check; GetUnitForRegion is then called a
				// second time to get the unit to remove.
				boardRulesManager.BoardState.UpdateOwner( territory, CivilizationType.Egypte );
				if(boardRulesManager.GetUnitForRegion( territory ) != null)
				boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( territory ) );
			}

			// Egypt's capital region comes from GetCapitalForCivilization and its city from
			// CityForRegion. The city is built and then upgraded twice; Rome and Greece get the
			// same treatment below.
			City currentCity = boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Egypte ) );
			// Build comes before both Upgrade calls, so the upgrades apply to a city that has been
			// built.
			currentCity.Build();
			currentCity.Upgrade();
			currentCity.Upgrade();

			// Principales
			territories = new int[] { 18 };
			// Same owner-and-clear pass for Rome's single region 18, which later receives Rome's
			// army.
			foreach(int territory in territories)
			{
				boardRulesManager.BoardState.UpdateOwner( territory, CivilizationType.Rome );
				if(boardRulesManager.GetUnitForRegion( territory ) != null)
				boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( territory ) );
			}
			// Rome's capital is built and upgraded twice, matching Egypt's capital.
			currentCity = boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Rome ) );
			currentCity.Build();
			currentCity.Upgrade();
			currentCity.Upgrade();

			// Principales
			territories = new int[] { 41 };
			// Same pass for Greece's single region 41, which later receives Greece's army.
			foreach( int territory in territories )
			{
				boardRulesManager.BoardState.UpdateOwner( territory, CivilizationType.Grece );
				if(boardRulesManager.GetUnitForRegion( territory ) != null)
				boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( territory ) );
			}
			// Greece's capital gets one Build and two Upgrades, like the other two major sides.
			currentCity = boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Grece ) );
			currentCity.Build();
			currentCity.Upgrade();
			currentCity.Upgrade();

			// Principales
			territories = new int[] { 56, 63, 71, 67, 54, 42, 34 };
			// Seven regions go to Persia. This array stays in territories and the restrictor loop
			// near the end of the constructor reads it again, so changing it also changes those
			// restrictions.
			foreach( int territory in territories )
			{
				boardRulesManager.BoardState.UpdateOwner( territory, CivilizationType.Perse );
				if(boardRulesManager.GetUnitForRegion( territory ) != null)
				boardRulesManager.BoardState.RemoveUnit( boardRulesManager.GetUnitForRegion( territory ) );
			}
			// Persia's capital is only built, with no upgrade.
			currentCity = boardRulesManager.BoardState.CityForRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Perse ) );
			currentCity.Build();

			// Regions 63 and 42 are both in the Persian list above, so these cities are built on
			// Persian land and are not upgraded.
			currentCity = boardRulesManager.BoardState.CityForRegion( 63 );
			currentCity.Build();

			currentCity = boardRulesManager.BoardState.CityForRegion( 42 );
			currentCity.Build();

			// Barbarians
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion( boardRulesManager.GetCapitalForCivilization( CivilizationType.Carthage ) );

			// Armées
			List<Unit> unitsToCreate = new List<Unit>();
			// One region per army, matched by index with unitsToCreate: armyEgypte goes to 70,
			// armyEgypte2 to 79, Rome's army to 18, Greece's to 41 and Persia's to 56. Both lists
			// must keep the same length and order; otherwise armies land in the wrong regions or
			// the array indexer throws IndexOutOfRangeException.
			int[] territoriesArmy = new int[] { 70, 79, 18, 41, 56 };

			// The field instances are created here so that the same objects serve as army member,
			// market entry, dialog speaker and callback target.
			poquemon = new General1( CivilizationType.Egypte );
			kellops = new General4( CivilizationType.Egypte );

			// Each side's hero goes into its own new Army, which takes the hero's civilization.
			Hero heroEgypte = new Hero( CivilizationType.Egypte );
			Army armyEgypte = new Army( "Hero " + 0, heroEgypte.Civilization );
			armyEgypte.AddSubUnit( heroEgypte );
			unitsToCreate.Add( armyEgypte );
			// The second Egyptian army holds kellops rather than a hero, and takes its
			// civilization from the Egyptian hero.
			Army armyEgypte2 = new Army( "Hero " + 0, heroEgypte.Civilization );
			armyEgypte2.AddSubUnit( kellops );
			unitsToCreate.Add( armyEgypte2 );

			Hero heroRome = new Hero( CivilizationType.Rome );
			Army armyRome = new Army( "Hero " + 0, heroRome.Civilization );
			armyRome.AddSubUnit( heroRome );
			unitsToCreate.Add( armyRome );

			Hero heroGreece = new Hero( CivilizationType.Grece );
			Army armyGreece = new Army( "Hero " + 0, heroGreece.Civilization );
			armyGreece.AddSubUnit( heroGreece );
			unitsToCreate.Add( armyGreece );

			Hero heroPersian = new Hero( CivilizationType.Perse );
			Army armyPersian = new Army( "Hero " + 0, heroPersian.Civilization );
			armyPersian.AddSubUnit( heroPersian );
			unitsToCreate.Add( armyPersian );

			// Placement depends on list order; with five armies the loop runs i = 0 to 4 and reads
			// territoriesArmy at the same index.
			for( int i = 0 ; i < unitsToCreate.Count ; i++ )
				boardRulesManager.BoardState.AddUnit( unitsToCreate[i], territoriesArmy[i] );

			// Marchés/Généraux
			VDLM vdlmGreece = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Grece ) );
			// The Greek market's GeneralToSoldList is filled with General0 through General4, in
			// that order.
			vdlmGreece.GeneralToSoldList.Add( new General0( CivilizationType.Grece ) );
			vdlmGreece.GeneralToSoldList.Add( new General1( CivilizationType.Grece ) );
			vdlmGreece.GeneralToSoldList.Add( new General2( CivilizationType.Grece ) );
			vdlmGreece.GeneralToSoldList.Add( new General3( CivilizationType.Grece ) );
			vdlmGreece.GeneralToSoldList.Add( new General4( CivilizationType.Grece ) );

			// Persia's market gets the same five general types, General0 through General4.
			VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Perse ) );
			vdlmPerse.GeneralToSoldList.Add( new General0( CivilizationType.Perse ) );
			vdlmPerse.GeneralToSoldList.Add( new General1( CivilizationType.Perse ) );
			vdlmPerse.GeneralToSoldList.Add( new General2( CivilizationType.Perse ) );
			vdlmPerse.GeneralToSoldList.Add( new General3( CivilizationType.Perse ) );
			vdlmPerse.GeneralToSoldList.Add( new General4( CivilizationType.Perse ) );

			// Egypt's list holds the shared poquemon object instead of a new General1, and it has
			// no General4 because kellops is already placed in armyEgypte2.
			VDLM vdlmEgypte = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Egypte ) );
			vdlmEgypte.GeneralToSoldList.Add( new General0( CivilizationType.Egypte ) );
			vdlmEgypte.GeneralToSoldList.Add( poquemon );
			vdlmEgypte.GeneralToSoldList.Add( new General2( CivilizationType.Egypte ) );
			vdlmEgypte.GeneralToSoldList.Add( new General3( CivilizationType.Egypte ) );

			// Rome's market gets the full General0 to General4 set.
			VDLM vdlmRome = boardRulesManager.BoardState.GetVDLMFromRegion( MapInfo.Instance.GetVDLMRegionForCivilization( CivilizationType.Rome ) );
			vdlmRome.GeneralToSoldList.Add( new General0( CivilizationType.Rome ) );
			vdlmRome.GeneralToSoldList.Add( new General1( CivilizationType.Rome ) );
			vdlmRome.GeneralToSoldList.Add( new General2( CivilizationType.Rome ) );
			vdlmRome.GeneralToSoldList.Add( new General3( CivilizationType.Rome ) );
			vdlmRome.GeneralToSoldList.Add( new General4( CivilizationType.Rome ) );

			/////////////////////////////////////// Windows /////////////////////////////////////////
			List<VisualGoalContainer> annexGoals = new List< VisualGoalContainer >();
			// This is the only annex goal. executeCallbacks reads AnnexGoals[0] of the entering
			// window built from this list, so the position of this goal matters for cases 1 and 3.
			annexGoals.Add( new VisualGoalContainer( "Scenarios/Egypte/3/DispensableObjective/1", false, 7000 ) );
			List<VisualGoalContainer> mainGoals = new List< VisualGoalContainer >();
			mainGoals.Add( new VisualGoalContainer( "Scenarios/Egypte/3/MainObjective", false, 0 ) );
			// The same mainGoals and annexGoals list objects are passed to both the entering
			// window and the victory window below.
			_currentEnteringWindowDefinition = new QuestWindowDefinition( MissionTitleLocalizationID, "Scenarios/Egypte/3/Annex", "Windows/InGameCampaignWindows/Egypte/visual_3", mainGoals, annexGoals, "Scenarios/Egypte/3/FailureMessage" );

			_victoryWindowDefinition = new MissionClearedWindowDefinition( "Windows/InGameCampaignWindows/Egypte/visual_3", "Scenarios/Dialog/Egypte/3/Victory", mainGoals, annexGoals );
			List<string> restrictor = new List<string>();
			restrictor.Add( "Scenarios/Dialog/Egypte/3/RestrictorWarning" );
			// Warning shown with restrictor messages; the Egyptian market's NamePath is the
			// speaker name.
			_restrictorWarningPreface = new RestrictorDialogDefinition( string.Empty, restrictor, "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true );
			// tree collects every goal, defeat condition and restrictor of this mission. It is
			// registered only once, at the end, through AddScenarioStep.
			ScenarioStep tree = new ScenarioStep();
			//Les égyptiens doivent re-conquérir 1 a 1 les capitales principales après que celle-ci aient été dévastées et ce jouant au tour par tour contre les autres civilisations.
			//Arrivée à Kellops
			List<DialogDefinition> currentDialog = new List<DialogDefinition>();
			// Each DialogDefinition takes a text key, a portrait path and a speaker name; the last
			// argument alternates between true and false from line to line.
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/1", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/3", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/5", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/6", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, false ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/7", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/8", "Dialog/Egypte/Petosiris_thinking", vdlmEgypte.NamePath, false ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/9", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/10", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", false ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/11", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true ) );
			currentDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/1/12", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			// Root trigger that carries the opening dialog. The turn-based triggers below are all
			// built with it as their reference.
			GameRunningTrigger firstInitialTrigger = new GameRunningTrigger( true, false, currentDialog );
			tree.AddSingleGoal( firstInitialTrigger );

			//Après le premier tour
			List<DialogDefinition> poquemonDialog = new List<DialogDefinition>();
			// Speaker names come from the poquemon field's NamePath, so this dialog follows
			// whatever general object the field holds.
			poquemonDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/2/1", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true ) );
			poquemonDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/2/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false ) );
			poquemonDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/2/3", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true ) );
			poquemonDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/2/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			poquemonDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/2/5", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true ) );
			// Dialog trigger for Egypt with an offset of 1 from firstInitialTrigger.
			TurnNumberAfterGoalSwitchTrigger poquemonIntroductionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 1, CivilizationType.Egypte, true, true, poquemonDialog );
			tree.AddSingleGoal( poquemonIntroductionTrigger );

			//Quelques tours plus tard
			List<DialogDefinition> interrogativeDialog = new List<DialogDefinition>();
			// Conversation between the Egyptian hero and kellops; kellops supplies the speaker
			// name.
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/2", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/4", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/6", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/7", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/8", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/9", "Dialog/Egypte/Dhan_shy", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/10", "Dialog/Egypte/Kellops_panic", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/11", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/12", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/13", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/14", "Dialog/Egypte/Kellops_happy", kellops.NamePath, false ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/15", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			interrogativeDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/3/16", "Dialog/Egypte/Kellops_interrogative", kellops.NamePath, false ) );
			// Same trigger pattern with offset 2, carrying the conversation built above.
			TurnNumberAfterGoalSwitchTrigger currentTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 2, CivilizationType.Egypte, true, true, interrogativeDialog );
			tree.AddSingleGoal( currentTrigger );

			// Dialog shown when currentHaveSomeItemTrigger, the success branch of the item chain,
			// is accomplished.
			List<DialogDefinition> introductionDialog = new List<DialogDefinition>();
			introductionDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			introductionDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/2", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false ) );
			introductionDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true ) );
			introductionDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/4", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false ) );
			// Item goal tied to special location 20 for Egypt, with a
			// SpecialLocationItemRecuperationEvent on that same location. It is the first link of
			// the item chain.
			ImmuableItemRecuperatorSwitch secondAvailabilityTrigger = new ImmuableItemRecuperatorSwitch( null, CivilizationType.Egypte, 20, true, new SpecialLocationItemRecuperationEvent( 20, null, CivilizationType.Egypte ), true, null );
			tree.AddSingleGoal( secondAvailabilityTrigger );

			// Accomplished once secondAvailabilityTrigger is; every later trigger in the item
			// chain depends on it.
			ScenarioGoalAccomplishedTrigger secondPossessionTrigger = new ScenarioGoalAccomplishedTrigger( secondAvailabilityTrigger, true, true, true );
			tree.AddSingleGoal( secondPossessionTrigger );
			// Dialog for the ID 2 follow-up that also halves Greek hit points.
			List<DialogDefinition> currentHarderDialog = new List<DialogDefinition>();
			currentHarderDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			currentHarderDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/6", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", false ) );
			currentHarderDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/13/7", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true ) );

			// Failure dialog, attached to lostSomeItemTrigger.
			List<DialogDefinition> finalAcquisitionSuefDialog = new List<DialogDefinition>();
			finalAcquisitionSuefDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/12/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			finalAcquisitionSuefDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/12/2", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false ) );
			finalAcquisitionSuefDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/12/3", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			// Watches special location 21.
			ItemDisponibilityAtSpecialLocationTrigger loseSecondTrigger = new ItemDisponibilityAtSpecialLocationTrigger( 21, false, true );
			tree.AddSingleGoal( loseSecondTrigger );
			// Combines item possession with loseSecondTrigger; this is the first way into the
			// failure branch.
			CombinativeAccomplishedGoalsTrigger currentLostAllItemTrigger = new CombinativeAccomplishedGoalsTrigger( secondPossessionTrigger, true, loseSecondTrigger, false, false, true, true );
			tree.AddSingleGoal( currentLostAllItemTrigger );

			// Offset 19 from firstInitialTrigger, the largest turn offset in this mission.
			// Combined with possession, it gives the second way into lostSomeItemTrigger.
			TurnNumberAfterGoalSwitchTrigger harderGoalTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 19, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( harderGoalTrigger );
			CombinativeAccomplishedGoalsTrigger currentLostSomeItemTrigger = new CombinativeAccomplishedGoalsTrigger( harderGoalTrigger, true, secondPossessionTrigger, false, false, true, true );
			tree.AddSingleGoal( currentLostSomeItemTrigger );
			// Either of the two combined triggers can complete this one. It shows the failure
			// dialog and carries ID 3, which makes executeCallbacks mark the annex goal as failed.
			PermutativeAccomplishedGoalsTrigger lostSomeItemTrigger = new PermutativeAccomplishedGoalsTrigger( currentLostAllItemTrigger, currentLostSomeItemTrigger, true, false, true, true, finalAcquisitionSuefDialog );
			lostSomeItemTrigger.SetParticularID( 3 );
			tree.AddSingleGoal( lostSomeItemTrigger );
			// ID 1: combines possession with lostSomeItemTrigger and shows introductionDialog.
			// executeCallbacks marks the annex goal as achieved for this ID.
			CombinativeAccomplishedGoalsTrigger currentHaveSomeItemTrigger = new CombinativeAccomplishedGoalsTrigger( secondPossessionTrigger, true, lostSomeItemTrigger, false, false, true, true, introductionDialog );
			currentHaveSomeItemTrigger.SetParticularID( 1 );
			tree.AddSingleGoal( currentHaveSomeItemTrigger );
			// Follow-up with ID 4, for which executeCallbacks does nothing.
			ScenarioGoalAccomplishedTrigger firstIntroductionDialogTrigger = new ScenarioGoalAccomplishedTrigger( currentHaveSomeItemTrigger, true, true, true );
			firstIntroductionDialogTrigger.SetParticularID( 4 );
			tree.AddSingleGoal( firstIntroductionDialogTrigger );
			// Follow-up with ID 2 and currentHarderDialog; its callback halves the hit points of
			// every Greek sub-unit on the board.
			ScenarioGoalAccomplishedTrigger secondIntroductionDialogTrigger = new ScenarioGoalAccomplishedTrigger( currentHaveSomeItemTrigger, true, true, true, currentHarderDialog );
			secondIntroductionDialogTrigger.SetParticularID( 2 );
			tree.AddSingleGoal( secondIntroductionDialogTrigger );
			// Completed by either outcome of the item chain, success (ID 1) or failure (ID 3).
			// Every city objective below uses it as its second condition, so the item chain must
			// be built before them.
			PermutativeAccomplishedGoalsTrigger firstArmyConstraintTrigger = new PermutativeAccomplishedGoalsTrigger( lostSomeItemTrigger, currentHaveSomeItemTrigger, true, false, true, true );
			tree.AddSingleGoal( firstArmyConstraintTrigger );

			// Objectif : Chute de Kellops
			List<DialogDefinition> kellopsConditionErrorDialog = new List<DialogDefinition>();
			kellopsConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/4/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			kellopsConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/4/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			// City objective pattern, repeated four more times below: a turn offset from
			// firstInitialTrigger is combined with firstArmyConstraintTrigger and given its own
			// dialog. The offsets are 3, 5, 9, 14 and 18.
			TurnNumberAfterGoalSwitchTrigger kellopsConditionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 3, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( kellopsConditionTrigger );
			// The booleans between the two condition triggers are false, false, true, true, the
			// same in every city objective.
			CombinativeAccomplishedGoalsTrigger kellopsTrigger = new CombinativeAccomplishedGoalsTrigger( kellopsConditionTrigger, true, firstArmyConstraintTrigger, false, false, true, true, kellopsConditionErrorDialog );
			tree.AddSingleGoal( kellopsTrigger );

			// Objectif : Capture d'Athènes
			List<DialogDefinition> athensConditionErrorDialog = new List<DialogDefinition>();
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/3", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/4", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, false ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/5", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/6", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false ) );
			athensConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/5/7", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true ) );
			TurnNumberAfterGoalSwitchTrigger athensConditionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 5, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( athensConditionTrigger );
			// Offset 5 variant of the city objective pattern.
			CombinativeAccomplishedGoalsTrigger athensTrigger = new CombinativeAccomplishedGoalsTrigger( athensConditionTrigger, true, firstArmyConstraintTrigger, false, false, true, true, athensConditionErrorDialog );
			tree.AddSingleGoal( athensTrigger );

			// Objectif : Chute de Rhodes
			List<DialogDefinition> rhodosConditionErrorDialog = new List<DialogDefinition>();
			rhodosConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/9/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			rhodosConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/9/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			rhodosConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/9/3", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true ) );
			rhodosConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/9/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			TurnNumberAfterGoalSwitchTrigger rhodosConditionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 9, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( rhodosConditionTrigger );
			// Offset 9 variant.
			CombinativeAccomplishedGoalsTrigger rhodosTrigger = new CombinativeAccomplishedGoalsTrigger( rhodosConditionTrigger, true, firstArmyConstraintTrigger, false, false, true, true, rhodosConditionErrorDialog );
			tree.AddSingleGoal( rhodosTrigger );

			// Objectif : Chute de Syracuse
			List<DialogDefinition> syracuseConditionErrorDialog = new List<DialogDefinition>();
			syracuseConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/10/1", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true ) );
			syracuseConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/10/2", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, false ) );
			syracuseConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/10/3", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true ) );
			syracuseConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/10/4", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			TurnNumberAfterGoalSwitchTrigger syracuseConditionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 14, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( syracuseConditionTrigger );
			// Offset 14 variant, with a dialog that uses happy portraits instead of sulky ones.
			CombinativeAccomplishedGoalsTrigger syracuseTrigger = new CombinativeAccomplishedGoalsTrigger( syracuseConditionTrigger, true, firstArmyConstraintTrigger, false, false, true, true, syracuseConditionErrorDialog );
			tree.AddSingleGoal( syracuseTrigger );

			// Objectif : Chute de Carthage
			List<DialogDefinition> carthageageConditionErrorDialog = new List<DialogDefinition>();
			carthageageConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/11/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true ) );
			carthageageConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/11/2", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, false ) );
			TurnNumberAfterGoalSwitchTrigger carthageConditionTrigger = new TurnNumberAfterGoalSwitchTrigger( firstInitialTrigger, 18, CivilizationType.Egypte, true, true );
			tree.AddSingleGoal( carthageConditionTrigger );
			// Offset 18 variant, the last city objective before the item chain's offset 19.
			CombinativeAccomplishedGoalsTrigger carthageTrigger = new CombinativeAccomplishedGoalsTrigger( carthageConditionTrigger, true, firstArmyConstraintTrigger, false, false, true, true, carthageageConditionErrorDialog );
			tree.AddSingleGoal( carthageTrigger );

			// Objectif : Chute de Kital Kition
			List<DialogDefinition> kitalkitionConditionErrorDialog = new List<DialogDefinition>();
			kitalkitionConditionErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/7/1", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, true ) );
			// Switch triggered by building a Fort in region 70, which is paired below with Egypt
			// owning region 70.
			ScenarioSwitch kitalkitionSpecial = new ScenarioSwitch( new CityBuildingConstructionEvent( 70, BuildingType.Fort ), true );
			tree.AddSingleGoal( kitalkitionSpecial );
			List<CivilizationType> listCivsParticularTerritory = new List<CivilizationType>();
			listCivsParticularTerritory.Add( CivilizationType.Egypte );
			// Ownership check on region 70 for the civilizations in the list, which contains only
			// Egypt.
			TerritoryOwnershipTrigger citadelTrigger = new TerritoryOwnershipTrigger( listCivsParticularTerritory, false, 70, false, true );
			tree.AddSingleGoal( citadelTrigger );
			// Unlike the city objectives, both conditions here are passed with true, true.
			CombinativeAccomplishedGoalsTrigger citadelOwnershipTrigger = new CombinativeAccomplishedGoalsTrigger( kitalkitionSpecial, true, citadelTrigger, true, true, true, true, kitalkitionConditionErrorDialog );
			tree.AddSingleGoal( citadelOwnershipTrigger );

			//Objectif Thyr Phéacie Île
			List<DialogDefinition> condesXIIIErrorDialog = new List<DialogDefinition>();
			condesXIIIErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/8/1", "Dialog/Egypte/Dhan_happy", heroEgypte.NamePath, true ) );
			condesXIIIErrorDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/8/2", "Dialog/Egypte/Petosiris_happy", vdlmEgypte.NamePath, false ) );
			List<CivilizationType> listCivsParticularTerritory2 = new List<CivilizationType>();
			listCivsParticularTerritory2.Add( CivilizationType.Egypte );
			// Three ownership checks for Egypt, on regions 26, 27 and 29.
			TerritoryOwnershipTrigger firstTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger( listCivsParticularTerritory2, false, 26, true, true );
			tree.AddSingleGoal( firstTerritoryOwnershipTrigger );
			TerritoryOwnershipTrigger secondTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger( listCivsParticularTerritory2, false, 27, true, true );
			tree.AddSingleGoal( secondTerritoryOwnershipTrigger );
			TerritoryOwnershipTrigger thirdTerritoryOwnershipTrigger = new TerritoryOwnershipTrigger( listCivsParticularTerritory2, false, 29, true, true );
			tree.AddSingleGoal( thirdTerritoryOwnershipTrigger );
			// Nesting two pairs covers all three regions: 27 with 29 here, then 26 with that
			// result, so finalSpecialObjective needs all three.
			CombinativeAccomplishedGoalsTrigger allThreeTrigger = new CombinativeAccomplishedGoalsTrigger( secondTerritoryOwnershipTrigger, true, thirdTerritoryOwnershipTrigger, true, true, true, true );
			tree.AddSingleGoal( allThreeTrigger );
			CombinativeAccomplishedGoalsTrigger finalSpecialObjective = new CombinativeAccomplishedGoalsTrigger( firstTerritoryOwnershipTrigger, true, allThreeTrigger, true, true, true, true, condesXIIIErrorDialog );
			tree.AddSingleGoal( finalSpecialObjective );

			// Dialog between the Egyptian hero and kellops, attached to the kellops switch below.
			List<DialogDefinition> poquemonCanivalBurlesqueDialog = new List<DialogDefinition>();
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/1", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/2", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/3", "Dialog/Egypte/Dhan_interrogative", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/4", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/5", "Dialog/Egypte/Dhan_seductive", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/6", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/7", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/8", "Dialog/Egypte/Kellops_panic", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/9", "Dialog/Egypte/Dhan_shy", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/10", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/11", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/12", "Dialog/Egypte/Kellops_standard", kellops.NamePath, false ) );
			poquemonCanivalBurlesqueDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/6/13", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true ) );
			// Switch on the kellops object, tied to a UnitDisplacementEvent on region 79 for
			// Egypt; it shows the dialog above.
			ParticularSubUnitDisplacmentSwitch poquemonNotDieSwitch = new ParticularSubUnitDisplacmentSwitch( kellops, true, new UnitDisplacementEvent( 79, 0, CivilizationType.Egypte ), true, poquemonCanivalBurlesqueDialog );
			tree.AddSingleGoal( poquemonNotDieSwitch );

			List<DialogDefinition> poquemonLostDialog = new List<DialogDefinition>();
			poquemonLostDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/14/1", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true ) );
			poquemonLostDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/14/2", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, false ) );
			// Presence check on region 27 for Egypt with a null first argument; it shows
			// poquemonLostDialog.
			SubUnitPresenceAtTerritoryTrigger poquemonLostTrigger = new SubUnitPresenceAtTerritoryTrigger( null, CivilizationType.Egypte, 27, false, true, true, poquemonLostDialog );
			tree.AddSingleGoal( poquemonLostTrigger );

			// Dialog mixing Greek and Egyptian speakers, attached to onepFailTrigger.
			List<DialogDefinition> onepFailDialog = new List<DialogDefinition>();
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/1", "Dialog/Grece/Vival_angry", heroGreece.NamePath, true ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/2", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", false ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/3", "Dialog/Grece/Vival_interrogative", heroGreece.NamePath, true ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/4", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", false ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/5", "Dialog/Egypte/Dhan_standard", heroEgypte.NamePath, true ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/6", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/7", "Dialog/Egypte/Dhan_panic", heroEgypte.NamePath, true ) );
			onepFailDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/8", "Dialog/Egypte/Kellops_sulky", kellops.NamePath, false ) );
			// Follow-up dialog, shown by onepVictory.
			List<DialogDefinition> onepVictoryDialog = new List<DialogDefinition>();
			onepVictoryDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/9", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true ) );
			onepVictoryDialog.Add( new DialogDefinition( "Scenarios/Dialog/Egypte/3/15/10", "Dialog/Egypte/Dhan_standard", kellops.NamePath, false ) );
			// Same kind of presence check on region 26. Its follow-up onepFailed carries ID 5,
			// whose callback removes kellops from the board if it is still in a unit.
			SubUnitPresenceAtTerritoryTrigger onepFailTrigger = new SubUnitPresenceAtTerritoryTrigger( null, CivilizationType.Egypte, 26, false, true, true, onepFailDialog );
			tree.AddSingleGoal( onepFailTrigger );
			ScenarioGoalAccomplishedTrigger onepFailed = new ScenarioGoalAccomplishedTrigger( onepFailTrigger, true, true, true );
			onepFailed.SetParticularID( 5 );
			tree.AddSingleGoal( onepFailed );
			// Chained after onepFailed and shows onepVictoryDialog.
			ScenarioGoalAccomplishedTrigger onepVictory = new ScenarioGoalAccomplishedTrigger( onepFailed, true, true, true, onepVictoryDialog );
			tree.AddSingleGoal( onepVictory );


			//////////////////// DEFAITES /////////////////////
			tree.AddSingleGoal( new CivilizationWipedTrigger( CivilizationType.Grece, true, false ) );
			// Greece being wiped out is added as a goal, and Egypt being wiped out is the only
			// defeat condition of this step.
			tree.AddSingleDefeatCondition( new CivilizationWipedTrigger( CivilizationType.Egypte, true, false ) );

			// Restrictions

			// Restriction aux autres joueurs que hors ceux ciblés.
			tree.AddRestrictor( new ScenarioRestrictor( new PlayerPlayEvent( CivilizationType.Perse ) ) );

			//Restriction aux types d'unités pour les autres armées.
			CivilizationType[] particularTerritories = { CivilizationType.Egypte, CivilizationType.Rome, CivilizationType.Grece };
			// territories still holds the seven Persian regions from setup. The loop therefore
			// adds four restrictors for each of 7 regions and 3 civilizations, 84 in total, each
			// with 0 as its first argument.
			foreach( int particularTerr in territories )
			{
				foreach( CivilizationType civ in particularTerritories )
				{
					// The civilization loop covers Egypt, Rome and Greece but not Persia, which is
					// already restricted as a player above.
					tree.AddRestrictor( new ScenarioRestrictor( new UnitRecruitEvent( 0, particularTerr, null, civ, null ) ) );
					tree.AddRestrictor( new ScenarioRestrictor( new UnitDisplacementEvent( 0, particularTerr, civ ) ) );
					tree.AddRestrictor( new ScenarioRestrictor( new UnitSplitEvent( 0, particularTerr, null, civ ) ) );
					tree.AddRestrictor( new ScenarioRestrictor( new UnitRecruitEvent( 0, particularTerr, null, civ, null ) ) );
				}
			}
			//Restrictions supplémentaires d'emprise
			tree.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 2 ) ) );
			// Event numbers 2, 16, 23 and 40 each get a StrategicEventPullingEvent restrictor.
			tree.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 16 ) ) );
			tree.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 23 ) ) );
			tree.AddRestrictor( new ScenarioRestrictor( new StrategicEventPullingEvent( 40 ) ) );
			// Called last, once the tree holds every goal, defeat condition and restrictor built
			// above.
			AddScenarioStep( tree );
		}

		/// <summary>
		/// Crée un scénario ŝ partir d'un noeud xml
		/// </summary>
		/// <param name="currentNode">Le noeud xml contenant les informations</param>
		public ScenarioEgypte4_3( XmlNode currentNode ) : base( currentNode )
		{
			// After base(currentNode) runs, the two generals are rebuilt from the first child of
			// the kellopps and poquemon nodes that StaticXMLConvert writes. A missing node makes
			// SelectSingleNode return null, and the FirstChild access then throws
			// NullReferenceException.
			XmlNode fields = currentNode.SelectSingleNode( "additionnalFields" );
			// The node names must match StaticXMLConvert exactly, including the kellopps spelling.
			kellops = new General4( fields.SelectSingleNode( "kellopps" ).FirstChild );
			poquemon = new General1( fields.SelectSingleNode( "poquemon" ).FirstChild );
		}

		/// <summary>
		/// Pour les sauvegardes, convertis ce scénario en un noeud XML.
		/// </summary>
		/// <param name="baseDocument">Le document où isnérer le noeud converti</param>
		/// <param name="upperNode">Le noeud parent où insérer le noeud converti</param>
		public override void StaticXMLConvert( XmlDocument baseDocument, XmlNode upperNode )
		{
			// Builds a scenario element, lets ScenarioXMLCreation fill it, then appends
			// additionnalFields with the two generals.
			XmlNode scenarioNode = baseDocument.CreateNode( XmlNodeType.Element, "scenario", string.Empty );
			XmlAttribute scenarioType = baseDocument.CreateAttribute( "type" );
			// The type attribute holds the class name as a fixed string, so renaming the class
			// needs a matching change here.
			scenarioType.InnerText = "ScenarioEgypte4_3";
			scenarioNode.Attributes.Append( scenarioType );

			ScenarioXMLCreation( baseDocument, scenarioNode );

			XmlNode additionnalFields = baseDocument.CreateNode( XmlNodeType.Element, "additionnalFields", string.Empty );
			// The local nodes use the same names as the fields, so the fields are reached through
			// this.
			XmlNode kellops = baseDocument.CreateNode( XmlNodeType.Element, "kellopps", string.Empty );
			// Each general writes itself into its own child node, and that node's first child is
			// what the load constructor reads back.
			this.kellops.StaticXMLConvert( baseDocument, kellops );
			additionnalFields.AppendChild( kellops );
			XmlNode poquemon = baseDocument.CreateNode( XmlNodeType.Element, "poquemon", string.Empty );
			this.poquemon.StaticXMLConvert( baseDocument, poquemon );
			additionnalFields.AppendChild( poquemon );

			scenarioNode.AppendChild( additionnalFields );
			// The scenario node is attached to upperNode only after it is fully built.
			upperNode.AppendChild( scenarioNode );
		}

		#endregion

		#region Méthodes & Fonctions

		/// <summary>
		/// exécutes les fonctions objectifs déterminés par les objectifs réussis
		/// </summary>
		/// <param name="boardRulesManager">Le gestionnaire de règles</param>
		protected override void executeCallbacks( BoardRulesManager boardRulesManager )
		{
			// Handles every ID in _accomplishedGoalsIDs; any ID without a case falls to default
			// and does nothing.
			foreach( int currentID in _accomplishedGoalsIDs )
			{
				switch( currentID )
				{
					case 1:
					{
						// Annex goal 0 is closed as achieved.
						markGoalAsTerminated( _currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager );
					}
					break;
					case 2:
					{
						// Scans every unit on the board and keeps only Greek ones.
						Unit[] currentUnits = boardRulesManager.BoardState.Units;
						for( int i = 0, c = currentUnits.Length ; i < c ; i++ )
						{
							if( currentUnits[i].Civilization == CivilizationType.Grece )
							{
								foreach( SubUnit subunit in currentUnits[i].SubUnits )
								{
									// Each sub-unit of a Greek unit keeps half its hit points, so
									// 40 becomes 20; each time this case runs, it halves them
									// again.
									subunit.HitPoints = subunit.HitPoints / 2;
								}
							}
						}
					}
					break;
					case 3:
					{
						// The same annex goal is closed as failed.
						markGoalAsTerminated( _currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager );
					}
					break;
					case 4:
					{
						// Intro
					}
					break;
					case 5:
					{
						//Kills Kellopp
						General4 kellops = boardRulesManager.GetSubUnitOnBoardFromID( this.kellops.SubUnitCurrentUniqueNumber ) as General4;
						// Execution happens only when kellops is on the board and still belongs to
						// a unit; otherwise this case does nothing.
						if(kellops != null && boardRulesManager.GetSubUnitUnit( kellops ) != null)
						{
							boardRulesManager.ExecuteSubUnit( kellops, 1f, true );
						}
					
					}
					break;
					default:
						break;
				}
			}
		}

		
		#endregion
	}
}
