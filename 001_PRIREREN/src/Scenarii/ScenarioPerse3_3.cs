/*
 * Builds and drives the third Perse campaign scenario: the constructor fills a BoardRulesManager's
 * board with five players, region owners, capital cities, starting armies and general lists, then
 * defines a single ScenarioStep. That step is a graph of triggers in which composite triggers take
 * earlier triggers as operands, with dialog lists attached to many nodes. Some nodes get a
 * particular ID through SetParticularID. executeCallbacks later reads the accomplished IDs and
 * acts on IDs 1 to 6: it closes the single annex goal, destroys a city, or hands region 19 to
 * Egypt. StaticXMLConvert and the XmlNode constructor cover the XML round trip through the base
 * Scenario.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;

using PRIREREN.Scenarii;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Scénarios de la campagne immersive en Perse (n°3)
    /// </summary>
    public class ScenarioPerse3_3 : Scenario, ISerializationViaXML
    {

        /// <summary>
        /// Constructor of ScenarioPerse3_3
        /// </summary>
        public ScenarioPerse3_3(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base (difficulty, "Scenarios/Perse/3/Title")
        {
        #region Scenario definition attributes setting
            // Setting the common soundtrack to use
            _startupSoundtrack = new KeyValuePair<int, int>(2, 6);   

            //==========================================================================
            //  GUIDELINE FOR SETTING BELOW ATTRIBUTES
            //  To use an original scenario event, you need to modify two things:
            //  _scenarioID
            //  _initializeForcesHandler
            //
            //  To use a custom scenario, just modify _initializeForcesHandler, 
            //  and set _scenarioID to "ScenarioManager.CustomScenarioID
            //==========================================================================
            _scenarioID = 10;

            _isFreeMode = false;

            // The human civilization set here is Perse, which matches the one player added below
            // whose second constructor argument is false.
            _humanCivilization = CivilizationType.Perse;

            _saveEnabled = true;
        #endregion

        #region Defining how AI behave using this scenario
            //==========================================================================
            //  GUIDELINE FOR ADDING PLAYERS INTO 'boardRulesManager.BoardState' 
            //  UNTIL THE TURN THE SCENARIO STARTS
            //==========================================================================

            // Adding a player to play the scenario
            Player humanPlayer = new Player(2500, false, CivilizationType.Perse, "Perse");
            // Players are added in a fixed order: the human Perse player first, then Egypt,
            // Carthage, Rome and Greece. Every player receives the same first argument, 2500.
            boardRulesManager.BoardState.AddPlayer(humanPlayer);

            // Adding all the IA playing civs
            Player IAEgypt = new Player(2500, true, CivilizationType.Egypte, "Egypte");
            // Each of the four players added from here on has true as its second argument, while
            // the Perse player above has false, so only the Perse player differs on that flag.
            boardRulesManager.BoardState.AddPlayer(IAEgypt);

            Player IACarth = new Player(2500, true, CivilizationType.Carthage, "Carthage");
            boardRulesManager.BoardState.AddPlayer(IACarth);

            Player IARome = new Player(2500, true, CivilizationType.Rome, "Rome");
            boardRulesManager.BoardState.AddPlayer(IARome);

            Player IAGrece = new Player(2500, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(IAGrece);

            // Round counter setting
            boardRulesManager.DisableFirstTurn();

            // Advanced capital deactivation
            boardRulesManager.SetDynamicCapitals(false);

            #endregion

        #region Initializing the scenario
            //==========================================================================
            //  GUIDELINE FOR INITIALIZING THE SCENARIO GAME SETTING (COUNPONENTS, ...)
            //  AT THE START OF THE GAME
            //==========================================================================

            // Modifying territories ownership
            // Step 1: territories are liberated (perse-occupied)
            int[] perseRegions = { 56, 19 };
            // Each region in the array is first given to Perse, and then any unit still on it is
            // removed. Regions 56 and 19 are also the first two entries of armyPositionsList
            // below, so this clears them before armyPerse0 and armyPerse1 are placed there.
            foreach (int regionID in perseRegions)
            {
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Perse);
                // If an unit was on the same territory, remove it
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                {
                    // GetUnitForRegion is called a second time to get the unit to remove, so it
                    // has to return the same unit that the null test just saw.
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
                }
            }
            // Giving the perse territories level 1 cities
            City perseCity = (City)boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            // The city comes from the region that GetCapitalForCivilization returns for Perse, not
            // from the loop's regions. The cast throws if that object is not a City, and Build
            // throws a NullReferenceException if CityForRegion returned null. Build runs before
            // Upgrade on the same object.
            perseCity.Build();
            perseCity.Upgrade();

            // Setting territories owned by Egypt
            int[] egyptRegions = { 70 };
            foreach (int regionID in egyptRegions)
            {
                // The pattern is the same as in the Perse loop but uses a one-element array.
                // Region 70 is the third entry of armyPositionsList, so the Egypt hero army later
                // lands on the region cleared here.
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Egypte);
                // If an unit was on the same territory, remove it
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
                }
            }
            // Giving the just-conquised territories cities
            City egyptCity = (City)boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            // As for Perse, the city built and upgraded is the one at Egypt's capital region as
            // reported by the board rules manager, not necessarily region 70 itself.
            egyptCity.Build();
            egyptCity.Upgrade();

            // Setting territories owned by Carthage
            int[] carthageRegions = { 51 };
            foreach (int regionID in carthageRegions)
            {
                // Region 51 goes to Carthage and is cleared. It is the fourth position in
                // armyPositionsList and receives armyCarthage0.
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Carthage);
                // If an unit was on the same territory, remove it
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
                }
            }
            // Giving the just-conquised territories cities
            City carthageCity = (City)boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            carthageCity.Build();
            carthageCity.Upgrade();

            // Setting territories owned by Rome
            int[] romeRegions = { 18 };
            foreach (int regionID in romeRegions)
            {
                // Region 18 goes to Rome and is cleared. It is the fifth position in
                // armyPositionsList and receives armyRome0.
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Rome);
                // If an unit was on the same territory, remove it
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
                }
            }
            // Giving the just-conquised territories cities
            City romeCity = (City)boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            romeCity.Build();
            romeCity.Upgrade();

            // Setting territories owned by Greece
            int[] greceRegions = { 41 };
            foreach (int regionID in greceRegions)
            {
                // Region 41 goes to Greece and is cleared. It is the sixth and last position in
                // armyPositionsList and receives armyGrece0.
                boardRulesManager.BoardState.UpdateOwner(regionID, CivilizationType.Grece);
                // If an unit was on the same territory, remove it
                if (boardRulesManager.GetUnitForRegion(regionID) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionID));
                }
            }
            // Giving the just-conquised territories cities
            City greceCity = (City)boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            greceCity.Build();
            greceCity.Upgrade();

            // Setting units in the map
            List<Unit> unitList = new List<Unit>();
            // Positions pair with unitList by index, so the order of Add calls below decides where
            // each army goes: index 0 armyPerse0 to 56, 1 armyPerse1 to 19, 2 armyEgypt0 to 70, 3
            // armyCarthage0 to 51, 4 armyRome0 to 18, 5 armyGrece0 to 41.
            int[] armyPositionsList = { 56, 19, 70, 51, 18, 41 };

            // Setting units at start for Perse
            int persePlayerHeroTab = 0;
            // This single General0 object is placed in armyPerse1 and is also handed to the
            // ItemPossession, SubUnitPresence and SpecialLocationReaching triggers below, so all
            // of them receive the same instance that sits on the board.
            General0 azarGeneral = new General0(CivilizationType.Perse);
            Hero perseHero = new Hero(CivilizationType.Perse);
            // The army name is built by string concatenation, so with the tab variable at 0 the
            // name is "Hero 0". The civilization is taken from the hero object rather than passed
            // directly.
            Army armyPerse0 = new Army("Hero " + persePlayerHeroTab, perseHero.Civilization);
            armyPerse0.AddSubUnit(perseHero);
            // armyPerse0 ends up holding two sub units: the Perse hero and one Pretre.
            armyPerse0.AddSubUnit(new Pretre(CivilizationType.Perse));
            unitList.Add(armyPerse0);

            // The second Perse army gets an empty name and takes its civilization from perseHero,
            // which is Perse. It holds azarGeneral and two Infanterie.
            Army armyPerse1 = new Army("", perseHero.Civilization);
            armyPerse1.AddSubUnit(azarGeneral);
            armyPerse1.AddSubUnit(new Infanterie(CivilizationType.Perse));
            armyPerse1.AddSubUnit(new Infanterie(CivilizationType.Perse));
            unitList.Add(armyPerse1);

            // Setting units at start for Egypt
            int egyptPlayerHeroTab = 0;
            Hero egyptHero = new Hero(CivilizationType.Egypte);
            // Every AI civilization gets one army named "Hero 0" that holds only its hero. The
            // Egypt hero object is also used later for the NamePath of the Egypt dialog lines.
            Army armyEgypt0 = new Army("Hero " + egyptPlayerHeroTab, egyptHero.Civilization);
            armyEgypt0.AddSubUnit(egyptHero);
            unitList.Add(armyEgypt0);

            // Setting units at start for Carthage
            int carthagePlayerHeroTab = 0;
            Hero carthageHero = new Hero(CivilizationType.Carthage);
            Army armyCarthage0 = new Army("Hero " + carthagePlayerHeroTab, carthageHero.Civilization);
            armyCarthage0.AddSubUnit(carthageHero);
            unitList.Add(armyCarthage0);

            // Setting units at start for Rome
            int romePlayerHeroTab = 0;
            Hero romeHero = new Hero(CivilizationType.Rome);
            Army armyRome0 = new Army("Hero " + romePlayerHeroTab, romeHero.Civilization);
            armyRome0.AddSubUnit(romeHero);
            unitList.Add(armyRome0);

            // Setting units at start for Greece
            int grecePlayerHeroTab = 0;
            Hero greceHero = new Hero(CivilizationType.Grece);
            Army armyGrece0 = new Army("Hero " + grecePlayerHeroTab, greceHero.Civilization);
            armyGrece0.AddSubUnit(greceHero);
            unitList.Add(armyGrece0);

            // Adding units to region
            for (int i = 0; i < unitList.Count; ++i)
            {
                // The loop runs over unitList.Count and indexes armyPositionsList with the same i.
                // Both hold six entries now; adding an army without a matching position would
                // throw an IndexOutOfRangeException on the seventh iteration.
                boardRulesManager.BoardState.AddUnit(unitList[i], armyPositionsList[i]);
            }

            
            // Initializing the soldier panels of all civilizations en version complete
            VDLM grecePVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            // The VDLM is looked up through the region that MapInfo gives for the civilization.
            // Greece, Egypt, Carthage and Rome each get five generals, General0 to General4.
            grecePVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            grecePVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            grecePVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            grecePVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            grecePVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            VDLM persePVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            // The Perse list starts at General1 and holds four entries. The General0 for Perse is
            // the azarGeneral instance already placed in armyPerse1.
            persePVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            persePVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            persePVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            persePVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            VDLM egyptPVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            // Each list entry is a new object built for Egypt, so no general instance is shared
            // between the civilizations' lists.
            egyptPVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egyptPVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egyptPVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egyptPVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egyptPVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            VDLM carthagePVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            carthagePVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            carthagePVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            carthagePVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            carthagePVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
            carthagePVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

            VDLM romePVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            romePVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            romePVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            romePVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            romePVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            romePVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            #endregion

        #region Defining how the scenario works, overview windows
            // Building of window definitions for in-game popups
            List<VisualGoalContainer> dispensableVisualGoals = new List<VisualGoalContainer>();
            // The same dispensable list object, holding two containers, is passed to both the
            // entering and the victory window definitions below, so the two windows share these
            // containers.
            dispensableVisualGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/DispensableObjective/1", false, 6000));
            dispensableVisualGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/DispensableObjective/2", false, 5000));

            // Building the list of annex goals, seen as (goal, completionPercentage)
            List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();
            // annexGoals holds exactly one entry. executeCallbacks reaches it as AnnexGoals[0] of
            // the entering window for IDs 1, 2 and 6, so that index only works while this entry
            // exists.
            annexGoals.Add(new VisualGoalContainer("Scenarios/Perse/3/MainObjective", false, 0));

            // The entering window definition - Only one annex goal
            _currentEnteringWindowDefinition = new QuestWindowDefinition(
                MissionTitleLocalizationID,
                "Scenarios/Perse/3/Annex", 
                "Windows/InGameCampaignWindows/Perse/visual_3", 
                annexGoals, 
                dispensableVisualGoals, 
                "Scenarios/Perse/3/FailureMessage");

            // Victory window
            _victoryWindowDefinition = new MissionClearedWindowDefinition(
                "Windows/InGameCampaignWindows/Perse/visual_3", 
                "Scenarios/Dialog/Perse/3/Victory", 
                annexGoals, 
                dispensableVisualGoals);

        #endregion

        #region Setting the first scenario step
            // ----- STEP 1 -----
            ScenarioStep perseScenario3Step1 = new ScenarioStep();

            // Goal 0 -- Always true
            List<DialogDefinition> perseScenario3Step1Goal0Prelude = new List<DialogDefinition>();
            
            // In each dialog list the entries play in the order they are added. The fourth
            // argument switches between consecutive entries here: true, false, true.
            perseScenario3Step1Goal0Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/1/1", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                true));
                
            perseScenario3Step1Goal0Prelude.Add(new DialogDefinition ( 
                "Scenarios/Dialog/Perse/3/1/2", 
                "Dialog/Perse/Pretre_standard", 
                "Perse/Pretre/Name", 
                false));

            perseScenario3Step1Goal0Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/1/3", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                true));

            // This is the first goal added to the step, and it carries the three-entry opening
            // prelude built just above.
            GameRunningTrigger perseScenario3Step1Goal0 = new GameRunningTrigger (
                true,
                false,
                perseScenario3Step1Goal0Prelude);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal0);

            // Goal 1
            List<DialogDefinition> perseScenario3Step1Goal1Prelude = new List<DialogDefinition>();
            
            // The speaker name comes from persePVDLM.NamePath, so this line relies on persePVDLM
            // having been fetched in the setup section above.
            perseScenario3Step1Goal1Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/2/1", 
                "Dialog/Perse/Azar_standard", 
                persePVDLM.NamePath, 
                true));

            // Building the actual goal
            List<CivilizationType> armyList = new List<CivilizationType>();
            armyList.Add(CivilizationType.Perse);

            // Goal 1 watches region 27 for the list that holds only Perse and carries the one-line
            // prelude above.
            TerritoryOwnershipTrigger perseScenario3Step1Goal1 = new TerritoryOwnershipTrigger(
                        armyList,
                        false, 27,
                                            true,
                        true,
                        perseScenario3Step1Goal1Prelude);
            // ID 4 matches case 4 in executeCallbacks, which calls Destroy on the city that
            // GetCityForRegion returns for region 27.
            perseScenario3Step1Goal1.SetParticularID(4);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal1);

            // Goal 2
            List<CivilizationType> perseArmyGoal2 = new List<CivilizationType>();
            perseArmyGoal2.Add(CivilizationType.Perse);

            // This ownership trigger on region 27 has no dialogs. It is the second operand of the
            // Goal3, Goal5, Goal7 and Goal9Prelude combinative triggers, so all four city-level
            // stages share it.
            TerritoryOwnershipTrigger perseScenario3Step1Goal2 = new TerritoryOwnershipTrigger(
                        perseArmyGoal2,
                        false, 27,
                        false,
                        true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal2);

            // Goals 3
            List<DialogDefinition> perseScenario3Step1Goal3Dialogs = new List<DialogDefinition>();
            
            // The list holds one entry and is attached to the Goal3 combinative trigger below, not
            // to a trigger of its own.
            perseScenario3Step1Goal3Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/3/1", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));
            
            // Goal 4 - NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal4 = new CityAtLevelTrigger(27, 1);
			// The level trigger is registered with the step before the combinative trigger that
			// uses it as an operand. Every composite in this step follows that order.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal4);

			// Goal3 pairs level 1 of the city in region 27 with the shared Goal2 ownership
			// trigger, gives both operands true and passes (false, true, true) for the next three
			// flags. Goals 5, 7 and 9Prelude repeat this layout for levels 2, 3 and 4.
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal3 = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal4,
				true,
				perseScenario3Step1Goal2, 
				true,
				false, true, true,
				perseScenario3Step1Goal3Dialogs);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal3);

            // Goal 5
            List<DialogDefinition> perseScenario3Step1Goal5Dialogs = new List<DialogDefinition>();
            
            // Six entries in this list go to the Goal5 combinative trigger. The fourth argument
            // again switches between true and false from one entry to the next.
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/1", 
                "Dialog/Perse/Azar_standard", 
                persePVDLM.NamePath, 
                true));
            
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/2", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/3", 
                "Dialog/Perse/Azar_interrogative", 
                persePVDLM.NamePath, 
                true));
            
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/4", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/5", 
                "Dialog/Perse/Azar_happy", 
                persePVDLM.NamePath, 
                true));
            
            perseScenario3Step1Goal5Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/4/6", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
                
            // Goal 6 - NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal6 = new CityAtLevelTrigger(27, 2);
			// This is the same region-27 level check, at level 2.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal6);

			// Same layout as Goal3: level 2 of region 27 combined with Goal2, with the six-entry
			// list attached.
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal5 = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal6,
				true,
				perseScenario3Step1Goal2, 
				true,
				false, true, true,
				perseScenario3Step1Goal5Dialogs);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal5);

            // Goal 7
            List<DialogDefinition> perseScenario3Step1Goal7Dialogs = new List<DialogDefinition>();
            
            perseScenario3Step1Goal7Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/5/1", 
                "Dialog/Perse/Pretre_standard", 
                "Perse/Pretre/Name", 
                true));
            
            perseScenario3Step1Goal7Dialogs.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/5/2", 
                "Dialog/Perse/Schizo_happy", 
                perseHero.NamePath, 
                false));
                
            // Goal 8 - NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal8 = new CityAtLevelTrigger(27, 3);
			// Level 3 of the city in region 27.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal8);

			// Same layout as Goal3, with the two-entry list attached, for level 3.
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal7 = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal8,
				true,
				perseScenario3Step1Goal2,
				true,
				false, true, true,
				perseScenario3Step1Goal7Dialogs);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal7);

            // Goal 9 - NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal9 = new CityAtLevelTrigger(27, 4);
			// Level 4 of the city in region 27, the last level checked for this city.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal9);

			// Unlike the other level stages, no dialog list is passed here. This trigger is only
			// an operand of the three Specific triggers that follow.
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal9Prelude = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal9,
				true,
				perseScenario3Step1Goal2,
				true,
				false, true, true);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal9Prelude);

            // Switch to let Mazda say something if it is done building
            ScenarioSwitch perseScenario3Step1Switch = new ScenarioSwitch(
					new CityBuildingConstructionEvent(27, BuildingType.Temple));
			// The switch wraps a temple construction event in region 27 and becomes the second
			// operand of Specific1, Specific2 and Specific3.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Switch);

			// Mazda pop-up if the temple is done and not the castle
			List<DialogDefinition> perseScenario3Step1Specific1Dialogs = new List<DialogDefinition>();
            
            // This two-entry list is attached to the trigger named perseScenario3Step1Specific2
            // below.
            perseScenario3Step1Specific1Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/7/1", 
                    "Dialog/Perse/Mazda_standard", 
                    "Scenarios/AdditionnalCharacters/Mazda", 
                    true));

            perseScenario3Step1Specific1Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/7/2", 
                    "Dialog/Perse/Schizo_standard", 
                    perseHero.NamePath, 
                    false));

            // Pop-up if the castle is done and not the temple
            List<DialogDefinition> perseScenario3Step1Specific2Dialogs = new List<DialogDefinition>();

            // This four-entry list is attached to the trigger named perseScenario3Step1Specific1
            // below.
            perseScenario3Step1Specific2Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/6/1", 
                    "Dialog/Perse/Schizo_interrogative", 
                    perseHero.NamePath, 
                    true));

            perseScenario3Step1Specific2Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/6/2", 
                    "Dialog/Perse/Pretre_standard", 
                    "Perse/Pretre/Name", 
                    false));

            perseScenario3Step1Specific2Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/6/3", 
                    "Dialog/Perse/Schizo_interrogative", 
                    perseHero.NamePath, 
                    true));

            perseScenario3Step1Specific2Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/6/4", 
                    "Dialog/Perse/Pretre_standard", 
                    "Perse/Pretre/Name", 
                    false));

            // Mazda pop-up if both objectives are accomplished
            List<DialogDefinition> perseScenario3Step1Specific3Dialogs = new List<DialogDefinition>();

            // This seven-entry list is passed to both perseScenario3Step1Specific3 and
            // perseScenario3Step1Specific4.
            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/1", 
                    "Dialog/Perse/Mazda_standard", 
                    "Scenarios/AdditionnalCharacters/Mazda", 
                    true));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/2", 
                    "Dialog/Perse/Schizo_interrogative", 
                    perseHero.NamePath, 
                    false));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/3", 
                    "Dialog/Perse/Mazda_standard", 
                    "Scenarios/AdditionnalCharacters/Mazda", 
                    true));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/4", 
                    "Dialog/Perse/Schizo_interrogative", 
                    perseHero.NamePath, 
                    false));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/5", 
                    "Dialog/Perse/Mazda_standard", 
                    "Scenarios/AdditionnalCharacters/Mazda", 
                    true));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/6", 
                    "Dialog/Perse/Schizo_interrogative", 
                    perseHero.NamePath, 
                    false));

            perseScenario3Step1Specific3Dialogs.Add(new DialogDefinition (
                    "Scenarios/Dialog/Perse/3/8/7", 
                    "Dialog/Perse/Mazda_standard", 
                    "Scenarios/AdditionnalCharacters/Mazda", 
                    true));

            // The three Specific triggers share the same two operands, Goal9Prelude and the temple
            // switch, and differ in their operand flags. Here they are (true, false), in Specific2
            // (false, true) and in Specific3 (true, true), so each dialog list is tied to one
            // combination.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Specific1 = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal9Prelude,
				true,
                perseScenario3Step1Switch,
                false,
					false, true, true,
                perseScenario3Step1Specific2Dialogs);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Specific1);

            // This is the only one of the three whose fifth argument is true; the other two pass
            // false there.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Specific2 = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal9Prelude,
				false,
                perseScenario3Step1Switch,
                true,
                true, true, true,
                perseScenario3Step1Specific1Dialogs);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Specific2);
           
			// Specific for both objectives accomplishments
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Specific3 = new CombinativeAccomplishedGoalsTrigger(
                 perseScenario3Step1Goal9Prelude,
                 true,
                 perseScenario3Step1Switch,
                 true,
                 false, true, true,
                perseScenario3Step1Specific3Dialogs);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Specific3);

            // Wraps Specific3 itself as its operand and passes the same seven-entry list object
            // again.
            ScenarioGoalAccomplishedTrigger perseScenario3Step1Specific4 = new ScenarioGoalAccomplishedTrigger(
                perseScenario3Step1Specific3,
                true,
                true, 
                false, 
        		perseScenario3Step1Specific3Dialogs);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Specific4);

            // Goal 10
            List<DialogDefinition> perseScenario3Step1Goal10 = new List<DialogDefinition>();
            
            // The nine entries of this list alternate speakers. They are attached to the Goal11
            // switch below.
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/1", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath,
                true));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/2", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/3", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/4", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/5", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/6", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/7", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/8", 
                "Dialog/Perse/Schizo_traitor", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal10.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/9/9", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            // The switch wraps a displacement event on region 19 for Perse and carries the
            // nine-line list built above.
            ScenarioSwitch perseScenario3Step1Goal11 = new ScenarioSwitch(
				new UnitDisplacementEvent(
					19,
					0,
					CivilizationType.Perse), 
				true,
				perseScenario3Step1Goal10);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal11);

            // Goal 11
            List<DialogDefinition> perseScenario3Step1Goal11Prelude = new List<DialogDefinition>();
            
            // These four entries are attached to Goal15Real further down, not to the Goal11
            // switch.
            perseScenario3Step1Goal11Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/10/1", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal11Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/10/2", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal11Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/10/3", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal11Prelude.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/10/4", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
                

            // Goal 12
            List<DialogDefinition> perseScenario3Step1Goal12 = new List<DialogDefinition>();
            
            // This single entry is attached to Goal16Real.
            perseScenario3Step1Goal12.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/12/1", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

            // Goal 13 
            List<DialogDefinition> perseScenario3Step1Goal13 = new List<DialogDefinition>();

            // These four entries are attached to Goal14Preliminary2.
            perseScenario3Step1Goal13.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/13/1", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal13.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/13/2", 
                "Dialog/Perse/Infanterie_standard", 
                "Perse/Infanterie/Name", 
                false));
            
            perseScenario3Step1Goal13.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/13/3", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                true));
            
            perseScenario3Step1Goal13.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/13/4", 
                "Dialog/Perse/Infanterie_standard", 
                "Perse/Infanterie/Name", 
                false));

            // Goal 14
            List<DialogDefinition> perseScenario3Step1Goal14 = new List<DialogDefinition>();
            
            // These two entries are attached to Goal14Hero just below.
            perseScenario3Step1Goal14.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/11/1", 
                "Dialog/Perse/Infanterie_standard", 
                "Perse/Infanterie/Name", 
                true));
            
            perseScenario3Step1Goal14.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/11/2", 
                "Dialog/Perse/Tabber_standard", 
                azarGeneral.NamePath, 
                false));

            // Building the actual goal
            ItemPossessionTrigger perseScenario3Step1Goal14Hero = new ItemPossessionTrigger(
                    19,
                    azarGeneral,
                    CivilizationType.Perse,
                    true, // To give
                    true, 
                    true,
                    perseScenario3Step1Goal14);
            // ID 2 matches case 2 in executeCallbacks, which marks AnnexGoals[0] as terminated
            // with true.
            perseScenario3Step1Goal14Hero.SetParticularID(2);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Hero);

            // Building the actual goal
            ItemPossessionTrigger perseScenario3Step1Goal14General = new ItemPossessionTrigger(
                    19,
                    azarGeneral,
                    CivilizationType.Perse,
                    false, // Not to give
					false, true);
            // Same region 19, same azarGeneral object and same civilization as Goal14Hero, but
            // with false as the give argument, no dialogs and no particular ID.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14General);

            // Building the actual goal
            ItemDisponibilityAtSpecialLocationTrigger perseScenario3Step1Goal14Disponibility = new ItemDisponibilityAtSpecialLocationTrigger(
                    3,
					false, true);
            // Special location 3 is also the location passed to Goal15 and Goal16 below.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Disponibility);

            // Building the actual goal
            SubUnitPresenceAtTerritoryTrigger perseScenario3Step1Goal14GeneralPresence = new SubUnitPresenceAtTerritoryTrigger(
                    azarGeneral, 
                    CivilizationType.Perse, 
                    0,
					false, false, true);
            // Checks the same azarGeneral instance for Perse with 0 as the third argument. It is
            // only used through the ScenarioGoalAccomplishedTrigger wrapper that follows.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14GeneralPresence);

			ScenarioGoalAccomplishedTrigger perseScenario3Step1Goal14GeneralPresenceReal = new ScenarioGoalAccomplishedTrigger(
                perseScenario3Step1Goal14GeneralPresence,
                false,
                true,
                true);
			// This wrapper, not the presence trigger itself, is the operand given to
			// Goal14Preliminary1.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14GeneralPresenceReal);

            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal14Preliminary1 = new CombinativeAccomplishedGoalsTrigger(
                perseScenario3Step1Goal14Hero,
                false,
                perseScenario3Step1Goal14GeneralPresenceReal,
                true,
                false, true, true);
            // Both Preliminary1 and Preliminary2 carry ID 1. Either one leads to case 1, which
            // marks AnnexGoals[0] as terminated with false.
            perseScenario3Step1Goal14Preliminary1.SetParticularID(1);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Preliminary1);

            // Preliminary2 shares Goal14Hero as an operand with Preliminary1, with both operand
            // flags false, and adds the four-line list attached to it.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal14Preliminary2 = new CombinativeAccomplishedGoalsTrigger(
                    perseScenario3Step1Goal14Disponibility,
                    false,
                    perseScenario3Step1Goal14Hero,
                    false,
                    false, true, true,
                    perseScenario3Step1Goal13);
            perseScenario3Step1Goal14Preliminary2.SetParticularID(1);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Preliminary2);

            // The first permutative level joins Preliminary1 with Goal14Hero, so Goal14Hero
            // appears in this graph both directly and inside Preliminary1.
            PermutativeAccomplishedGoalsTrigger perseScenario3Step1Goal14Preliminary12 =
                new PermutativeAccomplishedGoalsTrigger(
                    perseScenario3Step1Goal14Preliminary1,
                    perseScenario3Step1Goal14Hero,
                    true,
					false, true, true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Preliminary12);

            // The second permutative level joins the first level with Preliminary2. The result is
            // the operand that Goal15Real and Goal16Real share.
            PermutativeAccomplishedGoalsTrigger perseScenario3Step1Goal14Preliminary123 =
                new PermutativeAccomplishedGoalsTrigger(
                    perseScenario3Step1Goal14Preliminary12,
                    perseScenario3Step1Goal14Preliminary2,
                    true,
					false, true, true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal14Preliminary123);

            // Building the actual goal
            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger perseScenario3Step1Goal15 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger (
                    azarGeneral,
                    CivilizationType.Perse,
                    true,
                    3,
                    true, true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal15);

            SpecialLocationReachingWithSpecificSubUnitSwitchTrigger perseScenario3Step1Goal16 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger (
                    azarGeneral,
                    CivilizationType.Perse,
                    false, // Army left
                    3,
                    true,
                    true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal16);

            // Goal15Real joins Goal15 with Preliminary123, flagged true and false, and shows the
            // four-line list. Goal16Real uses the same layout on Goal16 with the one-line list.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal15Real = new CombinativeAccomplishedGoalsTrigger(
                    perseScenario3Step1Goal15,
                    true,
                    perseScenario3Step1Goal14Preliminary123,
                    false,
                    true, true, 
                    true,
                    perseScenario3Step1Goal11Prelude);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal15Real);

            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal16Real = new CombinativeAccomplishedGoalsTrigger(
                    perseScenario3Step1Goal16,
                    true,
                    perseScenario3Step1Goal14Preliminary123,
                    false,
                    true, true, 
					true,
                    perseScenario3Step1Goal12);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal16Real);

            // Goal 14
            List<DialogDefinition> perseScenario3Step1Goal17 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/1",
                "Dialog/Perse/Katherine_standard",
                "Scenarios/AdditionnalCharacters/PersianChick",
                false));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/2", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                true));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/3", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/PersianChick",
                false));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/4", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                true));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/5", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/PersianChick",
                false));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/6", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                true));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/7", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/PersianChick",
                false));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/8", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                true));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/9", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/PersianChick",
                false));
            
            perseScenario3Step1Goal17.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/14/10", 
                "Dialog/Perse/Schizo_traitor", 
                perseHero.NamePath, 
                true));

            // Goal 15
            List<DialogDefinition> perseScenario3Step1Goal18 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal18.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/15/1", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/PersianChick",
                true));
            
            perseScenario3Step1Goal18.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/15/2", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal18.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/15/3", 
                "Dialog/Perse/Azar_happy", 
                persePVDLM.NamePath, 
                true));
            
            perseScenario3Step1Goal18.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/15/4", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            // The combined list copies references in order: the ten entries of Goal17 first, then
            // the four of Goal18, giving 14 entries. These are the same DialogDefinition objects
            // as in the source lists, not new ones.
            List<DialogDefinition> perseScenario3Step1Goal18Dialogs = new List<DialogDefinition>();
            foreach (DialogDefinition theDialog in perseScenario3Step1Goal17)
            {
                perseScenario3Step1Goal18Dialogs.Add(theDialog);
            }
            foreach (DialogDefinition theDialog in perseScenario3Step1Goal18)
            {
                perseScenario3Step1Goal18Dialogs.Add(theDialog);
            }

            // Setting the two territory ownership goals
            List<CivilizationType> perse3_1_181 = new List<CivilizationType>();
            // Both ownership triggers below receive this same list object.
            perse3_1_181.Add(CivilizationType.Perse);
            TerritoryOwnershipTrigger perseScenario3Step1Goal18Ownership0 = new TerritoryOwnershipTrigger(
                perse3_1_181,
                false, 63,
                true,
                true);
            // Ownership of region 63 for Perse has no ID. Region 66 is handled separately below.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal18Ownership0);

            TerritoryOwnershipTrigger perseScenario3Step1Goal18Ownership1 = new TerritoryOwnershipTrigger(
                perse3_1_181,
                false, 66,
                true,
                true);
            // ID 3 matches case 3 in executeCallbacks, which destroys the city that
            // GetCityForRegion returns for region 66. That is the same region whose level and
            // defence triggers come later.
            perseScenario3Step1Goal18Ownership1.SetParticularID(3);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal18Ownership1);

            // Linking these goals
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal181 = new CombinativeAccomplishedGoalsTrigger(
                        perseScenario3Step1Goal18Ownership0,
                        true,
                        perseScenario3Step1Goal18Ownership1,
                        false,
						false, true, true,
                        perseScenario3Step1Goal17);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal181);

            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal182 = new CombinativeAccomplishedGoalsTrigger(
                        perseScenario3Step1Goal18Ownership0,
                        false,
                        perseScenario3Step1Goal18Ownership1,
                        true,
						false, true, true,
                        perseScenario3Step1Goal18Dialogs);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal182);

            // Goal183 uses Goal181 itself as its first operand, together with ownership of 66, and
            // attaches only the four-entry list.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal183 = new CombinativeAccomplishedGoalsTrigger(
                        perseScenario3Step1Goal181,
                        true,
                        perseScenario3Step1Goal18Ownership1,
                        true,
						false, true, true,
                        perseScenario3Step1Goal18);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal183);

            // Goal 16
            List<DialogDefinition> perseScenario3Step1Goal19 = new List<DialogDefinition>();
            
            // This eleven-entry list mixes the Egypt hero, the Perse hero and the persePVDLM
            // speaker. It is attached to Goal19Check.
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/1", 
                "Dialog/Egypte/Dhan_standard", 
                egyptHero.NamePath, 
                true));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/2", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/3", 
                "Dialog/Egypte/Dhan_standard", 
                egyptHero.NamePath, 
                true));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/4", 
                "Dialog/Perse/Schizo_angry", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/5", 
                "Dialog/Egypte/Dhan_standard", 
                egyptHero.NamePath, 
                true));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/6", 
                "Dialog/Perse/Schizo_interrogative", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/7", 
                "Dialog/Egypte/Dhan_interrogative", 
                egyptHero.NamePath, 
                true));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/8", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                false));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/9", 
                "Dialog/Egypte/Dhan_happy", 
                egyptHero.NamePath, 
                true));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/10", 
                "Dialog/Perse/Azar_angry", 
                persePVDLM.NamePath, 
                false));
            
            perseScenario3Step1Goal19.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/16/11", 
                "Dialog/Perse/Schizo_traitor", 
                perseHero.NamePath, 
                true));
            
            // Setting up goal 19 - NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal20 = new CityAtLevelTrigger(66, 1, true);
			// This is the only CityAtLevelTrigger in the step built with a third argument, here
			// true.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal20);

            // Defeat 2 - Checking if territory ownership is always in persian hands
            List<CivilizationType> perse3_1_191 = new List<CivilizationType>();
            perse3_1_191.Add(CivilizationType.Perse);
            // Ownership of region 66 for Perse, used as the second operand of Goal19Real.
            TerritoryOwnershipTrigger perseScenario3Step1Goal21 = new TerritoryOwnershipTrigger(
                perse3_1_191,
                false, 66,
                false,
                true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal21);

            // The wiped check on Egypt is only consumed through the
            // ScenarioGoalAccomplishedTrigger wrapper below.
            CivilizationWipedTrigger perseScenario3Step1Goal22 = new CivilizationWipedTrigger(
                CivilizationType.Egypte,
                false, 
				true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal22);

            ScenarioGoalAccomplishedTrigger perseScenario3Step1Goal23 = new ScenarioGoalAccomplishedTrigger(
                        perseScenario3Step1Goal22,
                        false, 
                        false, 
                        true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal23);

            // Goal19Real joins level 1 of the city in region 66 with ownership of 66, both flagged
            // true, and has no dialogs.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal19Real = new CombinativeAccomplishedGoalsTrigger(
                        perseScenario3Step1Goal20,
                        true,
                        perseScenario3Step1Goal21,
                        true,
                        false, true, true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal19Real);

            // Goal19Check combines Goal19Real with the Egypt-wiped wrapper and carries the
            // eleven-line list.
            CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal19Check = new CombinativeAccomplishedGoalsTrigger(
                        perseScenario3Step1Goal19Real,
                        true,
                        perseScenario3Step1Goal23,
                        true,
                        false, true, true,
                        perseScenario3Step1Goal19);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal19Check);

            ScenarioGoalAccomplishedTrigger perseScenario3Step1Goal19CheckREAL = new ScenarioGoalAccomplishedTrigger(
                        perseScenario3Step1Goal19Check,
						true, 
						true,
                        true);
            // ID 5 matches case 5 in executeCallbacks. That case requires Egypt to still be a
            // playing civilization, clears region 19 and gives it to Egypt.
            perseScenario3Step1Goal19CheckREAL.SetParticularID(5);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal19CheckREAL);

            // Goal 16
            List<CivilizationType> perse3_1_1101 = new List<CivilizationType>();
            perse3_1_1101.Add(CivilizationType.Perse);
            // The arguments match Goal21, but this is a separate trigger with its own list object,
            // and it serves as the second operand of Goal25Real.
            TerritoryOwnershipTrigger perseScenario3Step1Goal24 = new TerritoryOwnershipTrigger(
                perse3_1_1101,
                false, 66,
                false,
                true);
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal24);

            // Building of dialog
            List<DialogDefinition> perseScenario3Step1Goal25 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal25.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/17/1", 
                "Dialog/Perse/Katherine_standard", 
                "Scenarios/AdditionnalCharacters/Katherine",
                false));
            
            perseScenario3Step1Goal25.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/17/2", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

			// NEW MECHANICS
			CityAtLevelTrigger perseScenario3Step1Goal26 = new CityAtLevelTrigger(66, 2);
			// Level 2 of the city in region 66.
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal26);

			// Joins level 2 of region 66 with the Goal24 ownership trigger and carries the
			// two-entry list.
			CombinativeAccomplishedGoalsTrigger perseScenario3Step1Goal25Real = new CombinativeAccomplishedGoalsTrigger(
				perseScenario3Step1Goal26,
				true,
				perseScenario3Step1Goal24,
				true,
				false, true, true,
				perseScenario3Step1Goal25);
			perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal25Real);

            // Goals FORTIF CITE 3
            List<DialogDefinition> perseScenario3Step1Goal27 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal27.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/18/1",
                "Dialog/Perse/Katherine_standard",
                "Scenarios/AdditionnalCharacters/Katherine",
                false));

            perseScenario3Step1Goal27.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/18/2", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

            // New mechanics
            ScenarioSwitch perseScenario3Step1Goal27Real = new ScenarioSwitch(
                    new CityDefenseConstructionEvent(66, CivilizationType.Perse, 3), 
                    true, 
                    perseScenario3Step1Goal27);
            // Each fortification stage wraps a CityDefenseConstructionEvent on region 66 for Perse
            // in a switch with its own two-line list. The stages use levels 3, 4, 5 and 6, added
            // in that order.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal27Real);

            // Goals FORTIF CITE 4
            List<DialogDefinition> perseScenario3Step1Goal28 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal28.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/19/1",
                "Dialog/Perse/Katherine_standard",
                "Scenarios/AdditionnalCharacters/Katherine",
                false));

            perseScenario3Step1Goal28.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/19/2", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

            // New mechanics
            ScenarioSwitch perseScenario3Step1Goal28Real = new ScenarioSwitch(
                    new CityDefenseConstructionEvent(66, CivilizationType.Perse, 4), 
                    true, 
                    perseScenario3Step1Goal28);
            // The level 4 defence stage, with its own two-entry list.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal28Real);

            // Goals FORTIF CITE 5
            List<DialogDefinition> perseScenario3Step1Goal29 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal29.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/20/1",
                "Dialog/Perse/Katherine_standard",
                "Scenarios/AdditionnalCharacters/Katherine",
                false));

            perseScenario3Step1Goal29.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/20/2", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

            // New mechanics
            ScenarioSwitch perseScenario3Step1Goal29Real = new ScenarioSwitch(
                    new CityDefenseConstructionEvent(66, CivilizationType.Perse, 5), 
                    true, 
                    perseScenario3Step1Goal29);
            // The level 5 defence stage, with its own two-entry list.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal29Real);

            // Goals FORTIF CITE 6
            List<DialogDefinition> perseScenario3Step1Goal30 = new List<DialogDefinition>();
            
            perseScenario3Step1Goal30.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/21/1",
                "Dialog/Perse/Katherine_standard",
                "Scenarios/AdditionnalCharacters/Katherine",
                false));

            perseScenario3Step1Goal30.Add(new DialogDefinition (
                "Scenarios/Dialog/Perse/3/21/2", 
                "Dialog/Perse/Schizo_standard", 
                perseHero.NamePath, 
                true));

            // New mechanics
            ScenarioSwitch perseScenario3Step1Goal30Real = new ScenarioSwitch(
                    new CityDefenseConstructionEvent(66, CivilizationType.Perse, 6), 
                    true, 
                    perseScenario3Step1Goal30);
            // Only the level 6 defence has an ID; ID 6 closes annex goal 0.
            perseScenario3Step1Goal30Real.SetParticularID(6);
            // The ID is set before the switch is added to the step, as with every other ID in this
            // step.
            perseScenario3Step1.AddSingleGoal(perseScenario3Step1Goal30Real);

            // Defeat Condition
            perseScenario3Step1.AddSingleDefeatCondition (
                new CivilizationWipedTrigger(
                    CivilizationType.Perse,
                    false, false));

            // Setting event restrictors
            perseScenario3Step1.AddRestrictor ( new ScenarioRestrictor (
                new StrategicEventPullingEvent(2)));
            // Four restrictors are added. Each wraps a StrategicEventPullingEvent with its own
            // number, 2, 16, 23 and 40; the numbers are passed as they are.
            perseScenario3Step1.AddRestrictor ( new ScenarioRestrictor (
                new StrategicEventPullingEvent(16)));
            perseScenario3Step1.AddRestrictor ( new ScenarioRestrictor (
                new StrategicEventPullingEvent(23)));
            perseScenario3Step1.AddRestrictor ( new ScenarioRestrictor (
                new StrategicEventPullingEvent(40)));

            // Adding the scenario to the scenario list
            AddScenarioStep(perseScenario3Step1);

            #endregion
        }

        /// <summary>
        /// Constructor of ScenarioPerse3_3 - for serialisation
        /// </summary>
        /// <param name="currentNode">current XmlNode</param>
        public ScenarioPerse3_3(XmlNode currentNode)
            : base(currentNode)
        {
        }


        /// <summary>
        /// Static convertion of a scenario into XMLp - to improve the development
        /// </summary>
        /// <param name="baseDocument">XML document base</param>
        /// <param name="upperNode">parent node</param>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // The element is named "scenario" and created with an empty namespace URI.
            XmlNode scenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

            XmlAttribute scenarioType = baseDocument.CreateAttribute("type");
            // The type attribute is a string literal equal to the class name. Renaming the class
            // does not change it.
            scenarioType.InnerText = "ScenarioPerse3_3";
            scenarioNode.Attributes.Append(scenarioType);

            // The base class's ScenarioXMLCreation fills the scenario node, after the type
            // attribute has been appended. The filled node is attached to the parent only at the
            // end.
            ScenarioXMLCreation(baseDocument, scenarioNode);

            upperNode.AppendChild(scenarioNode);
        }


        /// <summary>
        /// Executing commands associated to accomplished goals 
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager) 
        {
            // Processing any accomplished goal
            foreach (int accomplishedGoalID in _accomplishedGoalsIDs)
            {
                // IDs are handled one by one in the order the list holds them. A repeated ID runs
                // its case again, and when both 1 and 2 appear, the two markGoalAsTerminated calls
                // happen in list order.
                switch (accomplishedGoalID)
                {
                    case 1:
						// ID 1 comes from Goal14Preliminary1 or Goal14Preliminary2 and marks the
						// single annex goal with false.
						markGoalAsTerminated(
							_currentEnteringWindowDefinition.AnnexGoals[0],
							false, 
							boardRulesManager);
                        break;

                    case 2:
						// ID 2 comes from Goal14Hero and marks the same annex goal with true.
						markGoalAsTerminated(
							_currentEnteringWindowDefinition.AnnexGoals[0],
							true, 
							boardRulesManager);
                        break;

                    case 3:
                        // ID 3 comes from ownership of region 66. If GetCityForRegion returns null
                        // here, the Destroy call throws a NullReferenceException.
                        boardRulesManager.GetCityForRegion(66).Destroy();
                        break;

                    case 4:
                        // ID 4 comes from Goal1, the region 27 ownership trigger, and destroys
                        // that region's city under the same null rule.
                        boardRulesManager.GetCityForRegion(27).Destroy();
                        break;

                    case 5:
                        // ID 5 comes from Goal19CheckREAL. If Egypt is no longer a playing
                        // civilization, this throws instead of giving it region 19.
                        if (!boardRulesManager.BoardState.IsPlayingCivilization(CivilizationType.Egypte))
                            throw new Exception("[ScenarioPerse3_3] Egypt doesn't exist, but scenario goals just acted as if they do!");
                        // The view is centred on region 19 first, then any unit there is removed,
                        // then the owner changes. This is the same remove-then-assign order used
                        // in the constructor's setup loops.
                        boardRulesManager.SendRegionCentringCommandToVisual(19, 1.0f);
                        if (boardRulesManager.GetUnitForRegion(19) != null)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(19));
                        }
                        boardRulesManager.BoardState.UpdateOwner(19, CivilizationType.Egypte);							
                        break;

                    case 6:
						// ID 6 comes from the level 6 defence switch and marks the annex goal with
						// true, the same as ID 2.
						markGoalAsTerminated(
							_currentEnteringWindowDefinition.AnnexGoals[0],
							true, 
							boardRulesManager);
							break;

                    // Any ID outside 1 to 6 reaches this branch and leaves the board unchanged.
                    default:
                        break;
                }
            }
        }
    }
}
