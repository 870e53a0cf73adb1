/*
 * Builds one scripted campaign scenario. The main constructor seeds the passed board with five
 * players, their starting cities, seven armies placed region by region and five recruitable
 * generals per civilization. It then sets up the entering and victory windows and adds four
 * ordered scenario steps, each holding goals, triggers, defeat conditions and restrictors that
 * share the same hero and speaker objects. A second constructor restores the scenario from an XML
 * node, and StaticXMLConvert writes it back as a typed "scenario" element. executeCallbacks reacts
 * to the IDs given through SetParticularID once the matching goals are accomplished.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Campaign scenario that also implements ISerializationViaXML through StaticXMLConvert, so it
    /// can be built from code for a new game or rebuilt from XML for a saved one.
    /// </summary>
    public class ScenarioGrece2_2 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// Works entirely on the given boardRulesManager. The base receives the difficulty and the
        /// localization key of the title, which later reaches the entering window as
        /// MissionTitleLocalizationID.
        /// </summary>
        public ScenarioGrece2_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Grece/2/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(1, 2);
            _scenarioID = 5;
            // Fixed settings for this mission: not free mode, the human side is Grece, and saving
            // is allowed.
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Grece;
            _saveEnabled = true;
            // Players are added before any region ownership or unit placement refers to their
            // civilizations. Only the human Grece player passes 1500 and false as the first two
            // arguments; the four other players pass 0 and true.
            Player humanPlayer = new Player(1500, false, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(humanPlayer);
            Player playerPerse = new Player(0, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(playerPerse);
            Player playerEgypt = new Player(0, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(playerEgypt);
            Player playerCarthage = new Player(0, true, CivilizationType.Carthage, "Carthage");
            boardRulesManager.BoardState.AddPlayer(playerCarthage);
            Player playerRome = new Player(0, true, CivilizationType.Rome, "Romain");
            boardRulesManager.BoardState.AddPlayer(playerRome);
            // Ownership of a capital is set before its city is fetched and built. The same
            // sequence repeats for every starting city below.
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
            City cityAthenes = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            // Calls Build first and then Upgrade twice, so the Greek capital starts two levels
            // above a freshly built city, while every other starting city only gets Build.
            cityAthenes.Build(); cityAthenes.Upgrade(); cityAthenes.Upgrade();
            // Sets presence flags for three building types in the capital only; the other starting
            // cities get none.
            cityAthenes.SetBuildingPresence(BuildingType.Caserne, true); cityAthenes.SetBuildingPresence(BuildingType.Tir, true); cityAthenes.SetBuildingPresence(BuildingType.Ecurie, true);
            // Clears any unit standing in region 46 before Grece takes it, because a Greek army is
            // placed there later. The null check skips RemoveUnit when the region is empty.
            // GetUnitForRegion is called once for the test and once more for the removal.
            if (boardRulesManager.GetUnitForRegion(46) != null)
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(46));
            boardRulesManager.BoardState.UpdateOwner(46, CivilizationType.Grece);
            City cityMarathon = boardRulesManager.BoardState.CityForRegion(46);
            cityMarathon.Build();
            // Same clearing and takeover as region 46, applied to region 26, which receives the
            // second Greek warband.
            if (boardRulesManager.GetUnitForRegion(26) != null)
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));
            boardRulesManager.BoardState.UpdateOwner(26, CivilizationType.Grece);
            City cityCorinth = boardRulesManager.BoardState.CityForRegion(26);
            cityCorinth.Build();
            // Each AI civilization receives its own capital and a built city there, in the same
            // player order used above.
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), CivilizationType.Perse);
            City cityPersepolis = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            cityPersepolis.Build();
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
            City cityThebes = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            cityThebes.Build();
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage), CivilizationType.Carthage);
            City cityCarthage = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            cityCarthage.Build();
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
            City cityRome = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            cityRome.Build();
            // Both switches are set after the map is seeded and before the units are placed.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);
            // units and units_places are parallel arrays: the loop below places units[i] in region
            // units_places[i]. Both hold seven entries in this order: hero army to the Greek
            // capital, warband1 to 46, warband2 to 26, then the Persian, Egyptian, Carthaginian
            // and Roman hero armies to their capitals. Adding a unit without a matching place
            // makes the loop index past the end of units_places.
            List<Unit> units = new List<Unit>();
            int[] units_places = { boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), 46, 26, boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage), boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome) };
            // currentHero is the single Hero instance that many later triggers watch, and its
            // NamePath is a dialog speaker. It must stay the same object that is put into the hero
            // Army here.
            Hero currentHero = new Hero(CivilizationType.Grece);
            // "Hero " + 0 gives "Hero 0". All four AI hero armies below reuse that same name.
            Army hero = new Army("Hero " + 0, currentHero.Civilization);
            hero.AddSubUnit(currentHero);
            // Only the human hero army carries extra sub-units. The AI hero armies hold their hero
            // alone.
            hero.AddSubUnit(new Tir(CivilizationType.Grece));
            hero.AddSubUnit(new Infanterie(CivilizationType.Grece));
            units.Add(hero);
            // The two warbands use an empty name, and each holds a single Eclaireur.
            Army warband1 = new Army(string.Empty, currentHero.Civilization);
            warband1.AddSubUnit(new Eclaireur(CivilizationType.Grece));
            units.Add(warband1);
            Army warband2 = new Army(string.Empty, currentHero.Civilization);
            warband2.AddSubUnit(new Eclaireur(CivilizationType.Grece));
            units.Add(warband2);
            Hero perseHero = new Hero(CivilizationType.Perse);
            Army persianHero = new Army("Hero " + 0, perseHero.Civilization);
            persianHero.AddSubUnit(perseHero);
            units.Add(persianHero);
            Hero egyptHero = new Hero(CivilizationType.Egypte);
            Army egyptianHero = new Army("Hero " + 0, egyptHero.Civilization);
            egyptianHero.AddSubUnit(egyptHero);
            units.Add(egyptianHero);
            Hero carthageHero = new Hero(CivilizationType.Carthage);
            Army carthageArmy = new Army("Hero " + 0, carthageHero.Civilization);
            carthageArmy.AddSubUnit(carthageHero);
            units.Add(carthageArmy);
            Hero romanHero = new Hero(CivilizationType.Rome);
            // The civilization comes from playerRome rather than from romanHero; both are Rome, so
            // the result matches the other hero armies.
            Army romanArmy = new Army("Hero " + 0, playerRome.Civilization);
            romanArmy.AddSubUnit(romanHero);
            units.Add(romanArmy);
            // Placement follows list order and depends on the parallel layout described at the
            // declaration of units.
            for (int cnt = 0; cnt < units.Count; cnt++)
                boardRulesManager.BoardState.AddUnit(units[cnt], units_places[cnt]);
            // Each civilization's VDLM is found through the region that MapInfo reports for it,
            // and its GeneralToSoldList gets General0 through General4. VDLMGrece.NamePath is also
            // the speaker for most dialog lines in this scenario.
            VDLM VDLMGrece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            VDLMGrece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            VDLMGrece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            VDLMGrece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            // Kept in a variable because its NamePath is the speaker of the turn-30 dialog later
            // in the second step.
            General3 mercenariesLeader = new General3(CivilizationType.Grece);
            VDLMGrece.GeneralToSoldList.Add(mercenariesLeader);
            VDLMGrece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
            VDLM VDLMPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            VDLMPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            VDLMPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            VDLMPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            VDLMPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            VDLMPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
            VDLM VDLMEgypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            VDLMEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            VDLMEgypte.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            VDLMEgypte.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            VDLMEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            VDLMEgypte.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
            VDLM VDLMCarthage = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            VDLMCarthage.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            VDLMCarthage.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            VDLMCarthage.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            VDLMCarthage.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
            VDLMCarthage.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
            VDLM VDLMRome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            VDLMRome.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            VDLMRome.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            VDLMRome.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            VDLMRome.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            VDLMRome.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
            // Despite the underscore, this is a local list. The same victory and failure list
            // instances are passed to both the entering window and the victory window below.
            List<VisualGoalContainer> _victoryGoalList = new List<VisualGoalContainer>();
            _victoryGoalList.Add(new VisualGoalContainer("Scenarios/Grece/2/DispensableObjective/1", false, 4000));
            List<VisualGoalContainer> _failureGoalList = new List<VisualGoalContainer>();
            _failureGoalList.Add(new VisualGoalContainer("Scenarios/Grece/2/MainObjective", false, 0));
            // The last argument is the default failure message key. Goals with particular ID 2
            // replace it with "FailureMessage2" in executeCallbacks.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Grece/2/Annex", "Windows/InGameCampaignWindows/Grece/visual_2", _failureGoalList, _victoryGoalList, "Scenarios/Grece/2/FailureMessage");
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_2", "Scenarios/Dialog/Grece/2/Victory", _failureGoalList, _victoryGoalList);
            // First step: a single GameRunningTrigger that carries a three-line opening dialog.
            ScenarioStep currentStep = new ScenarioStep();
            List<DialogDefinition> visDialogDefList = new List<DialogDefinition>();
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/2", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/1/3", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new GameRunningTrigger(true, false, visDialogDefList));
            AddScenarioStep(currentStep);
            // Second step, the main one. allHelperGoal adds no dialog; it is the reference point
            // for the four TurnNumberAfterGoalSwitchTrigger goals at 15, 20, 25 and 30 turns
            // further down.
            currentStep = new ScenarioStep();
            GameRunningTrigger allHelperGoal = new GameRunningTrigger(true, false, null);
            currentStep.AddSingleGoal(allHelperGoal);
            visDialogDefList = new List<DialogDefinition>();
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/1", "Dialog/Grece/Assassin_happy", "Grece/Assassin/Name", true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/2", "Dialog/Grece/Vival_sad", currentHero.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/3", "Dialog/Grece/Assassin_happy", "Grece/Assassin/Name", true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/4", "Dialog/Grece/Assassin_happy", "Grece/Assassin/Name", true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/5", "Dialog/Grece/Vival_sad", currentHero.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/26/6", "Dialog/Grece/Assassin_happy", "Grece/Assassin/Name", true));
            // Watches for one Assassin recruited by Grece and plays a six-line dialog. Particular
            // ID 1 makes executeCallbacks terminate the first annex goal of the entering window.
            // The third step's meter uses the same ID.
            UnitTypeRecruitMeter assniRecoverMeter = new UnitTypeRecruitMeter(1, typeof(Assassin), CivilizationType.Grece, true, true, visDialogDefList);
            assniRecoverMeter.SetParticularID(1);
            currentStep.AddSingleGoal(assniRecoverMeter);
            visDialogDefList = new List<DialogDefinition>();
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/2/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            // A meter tied to currentHero specifically, so it follows that hero instance and not
            // any Greek unit.
            currentStep.AddSingleGoal(new SpecificSubUnitStepMeter(1, currentHero, true, true, visDialogDefList));
            List<DialogDefinition> firstTimeConditionVisDialogDefList = new List<DialogDefinition>();
            firstTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/13/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            List<DialogDefinition> secondTimeConditionVisDialogDefList = new List<DialogDefinition>();
            secondTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/10/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            // Locations 59, 54 and 74 each get a pair of triggers that differ only in the third
            // argument (true, then false) and in their dialog list. The two lists are named for
            // the first and the second time the condition comes up.
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, true, 59, true, true, firstTimeConditionVisDialogDefList));
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, false, 59, true, true, secondTimeConditionVisDialogDefList));
            List<DialogDefinition> firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/16/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            // Declared right after the pair for location 59. The value 35 reappears in the
            // trading, destruction, recuperator and brought-back goals below, so those goals all
            // refer to the same value.
            currentStep.AddSingleGoal(new ItemPossessionTrigger(35, currentHero, CivilizationType.Grece, true, true, false, firstTimeVisDialogDefList));
            firstTimeConditionVisDialogDefList = new List<DialogDefinition>();
            firstTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/14/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            secondTimeConditionVisDialogDefList = new List<DialogDefinition>();
            secondTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/11/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, true, 54, true, true, firstTimeConditionVisDialogDefList));
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, false, 54, true, true, secondTimeConditionVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/2", "Dialog/Grece/Vival_sad", currentHero.NamePath, false));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/17/3", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            // Same shape as the trigger for 35, here for the value 30, with a three-line dialog.
            currentStep.AddSingleGoal(new ItemPossessionTrigger(30, currentHero, CivilizationType.Grece, true, true, false, firstTimeVisDialogDefList));
            firstTimeConditionVisDialogDefList = new List<DialogDefinition>();
            firstTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/15/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            secondTimeConditionVisDialogDefList = new List<DialogDefinition>();
            secondTimeConditionVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/12/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, true, 74, true, true, firstTimeConditionVisDialogDefList));
            currentStep.AddSingleGoal(new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(currentHero, CivilizationType.Grece, false, 74, true, true, secondTimeConditionVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/18/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            // Same shape again for the value 11, following the location-74 pair.
            currentStep.AddSingleGoal(new ItemPossessionTrigger(11, currentHero, CivilizationType.Grece, true, true, false, firstTimeVisDialogDefList));
            // These four lists are built here but consumed by the combinative triggers further
            // down. Their names do not match those triggers: firstTime goes to the picking1
            // branch, secondTime to picking2, thirdTime to picking3, and defeat to
            // oneTwoAndNotThreeAreAccomplished.
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/2", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, true));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/6/3", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            List<DialogDefinition> secondTimeVisDialogDefList = new List<DialogDefinition>();
            secondTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/7/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            List<DialogDefinition> thirdTimeVisDialogDefList = new List<DialogDefinition>();
            thirdTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            thirdTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/2", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, false));
            thirdTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/4/3", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            List<DialogDefinition> defeatVisDialogDefList = new List<DialogDefinition>();
            defeatVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            defeatVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/2", "Dialog/Grece/Vival_interrogative", VDLMGrece.NamePath, false));
            defeatVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/3", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            defeatVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/4", "Dialog/Grece/Vival_interrogative", VDLMGrece.NamePath, false));
            defeatVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/8/5", "Dialog/Grece/Porkous_interrogative", VDLMGrece.NamePath, true));
            // picking1, picking2 and picking3 watch ItemTradingEvent for 30, 11 and 35
            // respectively. The digits in later variable names follow this numbering, not the item
            // values.
            ScenarioSwitch picking1 = new ScenarioSwitch(new ItemTradingEvent(30, true), true, null);
            currentStep.AddSingleGoal(picking1);
            ScenarioSwitch picking2 = new ScenarioSwitch(new ItemTradingEvent(11, true), true, null);
            currentStep.AddSingleGoal(picking2);
            ScenarioSwitch picking3 = new ScenarioSwitch(new ItemTradingEvent(35, true), true, null);
            currentStep.AddSingleGoal(picking3);
            // Combines picking2 and picking3 with every flag set to true and no dialog.
            CombinativeAccomplishedGoalsTrigger oneTwoAccomplished = new CombinativeAccomplishedGoalsTrigger(picking2, true, picking3, true, true, true, true, null);
            currentStep.AddSingleGoal(oneTwoAccomplished);
            // Nests oneTwoAccomplished with picking1. The only change in the argument pattern from
            // oneTwoAccomplished is the seventh argument, which is false here, and this trigger
            // carries the five-line defeat dialog list.
            CombinativeAccomplishedGoalsTrigger oneTwoAndNotThreeAreAccomplished = new CombinativeAccomplishedGoalsTrigger(oneTwoAccomplished, true, picking1, true, true, true, false, defeatVisDialogDefList);
            currentStep.AddSingleGoal(oneTwoAndNotThreeAreAccomplished);
            // The next three triggers each take oneTwoAndNotThreeAreAccomplished with false as the
            // second argument, combined with picking1, picking3 or picking2. Which dialog plays
            // therefore depends on which trading switch pairs with the nested trigger, not on the
            // variable names.
            CombinativeAccomplishedGoalsTrigger threeButNotOneTwoAreAccomplished = new CombinativeAccomplishedGoalsTrigger(oneTwoAndNotThreeAreAccomplished, false, picking1, true, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(threeButNotOneTwoAreAccomplished);
            CombinativeAccomplishedGoalsTrigger twoButNotOneThreeAreAccomplished = new CombinativeAccomplishedGoalsTrigger(oneTwoAndNotThreeAreAccomplished, false, picking3, true, true, true, true, thirdTimeVisDialogDefList);
            currentStep.AddSingleGoal(twoButNotOneThreeAreAccomplished);
            CombinativeAccomplishedGoalsTrigger oneButNotTwoThreeAreAccomplished = new CombinativeAccomplishedGoalsTrigger(oneTwoAndNotThreeAreAccomplished, false, picking2, true, true, true, true, secondTimeVisDialogDefList);
            currentStep.AddSingleGoal(oneButNotTwoThreeAreAccomplished);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/3/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            // Brought-back goals for 35, 30 and 11, all at region 7 and all tied to currentHero.
            // Only the goal for 35 passes false as the eighth argument; the other two pass true.
            currentStep.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(35, 7, false, CivilizationType.Grece, currentHero, true, true, false, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/5/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(30, 7, false, CivilizationType.Grece, currentHero, true, true, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/1", "Dialog/Grece/Porkous_happy", VDLMGrece.NamePath, true));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/2", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, false));
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/28/3", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new ItemsBroughtBackAtRegionTrigger(11, 7, false, CivilizationType.Grece, currentHero, true, true, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/22/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            // Counts turns after allHelperGoal, so the reminders at 15, 20, 25 and 30 turns are
            // measured from that goal and not from the start of the game.
            currentStep.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(allHelperGoal, 15, CivilizationType.Grece, true, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/23/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(allHelperGoal, 20, CivilizationType.Grece, true, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/24/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            currentStep.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(allHelperGoal, 25, CivilizationType.Grece, true, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/25/1", "Dialog/Grece/General3_standard", mercenariesLeader.NamePath, false));
            // The last reminder differs in two ways: it passes false as the fourth argument, and
            // it speaks through mercenariesLeader instead of the VDLM.
            currentStep.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(allHelperGoal, 30, CivilizationType.Grece, false, true, firstTimeVisDialogDefList));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/9/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            // Transport switch for currentHero toward region 7, the same region used by the
            // brought-back goals and by the third step's presence trigger.
            currentStep.AddSingleGoal(new ItemTransportationSwitch(currentHero, 0, 7, true, null, true, firstTimeVisDialogDefList));
            // Two defeat lists, each added below as one alternative through
            // AddDefeatConditionORList. Each list gets its own CivilizationWipedTrigger instance.
            // List 1 then collects the three destruction switches and the three recuperator
            // switches. List 2 collects the six negative accomplished-triggers that watch those
            // same switches. Each list ends with seven entries.
            List<ScenarioGoal> defeatConditionANDlist1 = new List<ScenarioGoal>();
            List<ScenarioGoal> defeatConditionANDlist2 = new List<ScenarioGoal>();
            defeatConditionANDlist1.Add(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
            defeatConditionANDlist2.Add(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/19/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            // Each watched switch follows one pattern. The switch gets particular ID 2, which
            // swaps the failure message in executeCallbacks, and goes into defeat list 1. A
            // trigger on it with true as the fourth argument and a dialog joins the step's goals.
            // A second trigger on it, with false as the fourth argument and ID 3, goes into defeat
            // list 2.
            ScenarioSwitch destructionGoalSwitch1 = new ScenarioSwitch(new ItemDestructionEvent(35), false, null);
            destructionGoalSwitch1.SetParticularID(2);
            defeatConditionANDlist1.Add(destructionGoalSwitch1);
            ScenarioGoalAccomplishedTrigger destructionCondition1 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch1, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(destructionCondition1);
            ScenarioGoalAccomplishedTrigger destructionNegativeCondition1 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch1, true, true, false, null);
            destructionNegativeCondition1.SetParticularID(3);
            defeatConditionANDlist2.Add(destructionNegativeCondition1);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/20/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            // Same pattern as destructionGoalSwitch1, for the value 30.
            ScenarioSwitch destructionGoalSwitch2 = new ScenarioSwitch(new ItemDestructionEvent(30), false, null);
            destructionGoalSwitch2.SetParticularID(2);
            defeatConditionANDlist1.Add(destructionGoalSwitch2);
            ScenarioGoalAccomplishedTrigger destructionCondition2 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch2, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(destructionCondition2);
            ScenarioGoalAccomplishedTrigger destructionNegativeCondition2 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch2, true, true, false, null);
            destructionNegativeCondition2.SetParticularID(3);
            defeatConditionANDlist2.Add(destructionNegativeCondition2);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/21/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            // Same pattern for the value 11.
            ScenarioSwitch destructionGoalSwitch3 = new ScenarioSwitch(new ItemDestructionEvent(11), false, null);
            destructionGoalSwitch3.SetParticularID(2);
            defeatConditionANDlist1.Add(destructionGoalSwitch3);
            ScenarioGoalAccomplishedTrigger destructionCondition3 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch3, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(destructionCondition3);
            ScenarioGoalAccomplishedTrigger destructionNegativeCondition3 = new ScenarioGoalAccomplishedTrigger(destructionGoalSwitch3, true, true, false, null);
            destructionNegativeCondition3.SetParticularID(3);
            defeatConditionANDlist2.Add(destructionNegativeCondition3);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            // Dialog keys 19, 20 and 21 are reused here, so the recuperator goals for 35, 30 and
            // 11 play the same lines as the destruction goals for those values.
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/19/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            // Recuperator switch for currentHero on 35, with no dialog of its own. It follows the
            // same ID 2 and ID 3 pairing as the destruction switches.
            ImmuableItemRecuperatorSwitch get1 = new ImmuableItemRecuperatorSwitch(currentHero, CivilizationType.Grece, 35, false, null, false, null);
            get1.SetParticularID(2);
            defeatConditionANDlist1.Add(get1);
            ScenarioGoalAccomplishedTrigger negativeGet1 = new ScenarioGoalAccomplishedTrigger(get1, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(negativeGet1);
            ScenarioGoalAccomplishedTrigger negativeGet12 = new ScenarioGoalAccomplishedTrigger(get1, true, true, false, null);
            negativeGet12.SetParticularID(3);
            defeatConditionANDlist2.Add(negativeGet12);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/20/1", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, true));
            ImmuableItemRecuperatorSwitch get2 = new ImmuableItemRecuperatorSwitch(currentHero, CivilizationType.Grece, 30, false, null, false, null);
            get2.SetParticularID(2);
            defeatConditionANDlist1.Add(get2);
            ScenarioGoalAccomplishedTrigger negativeGet2 = new ScenarioGoalAccomplishedTrigger(get2, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(negativeGet2);
            ScenarioGoalAccomplishedTrigger negativeGet22 = new ScenarioGoalAccomplishedTrigger(get2, true, true, false, null);
            negativeGet22.SetParticularID(3);
            defeatConditionANDlist2.Add(negativeGet22);
            firstTimeVisDialogDefList = new List<DialogDefinition>();
            firstTimeVisDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/21/1", "Dialog/Grece/Porkous_hurry", VDLMGrece.NamePath, true));
            ImmuableItemRecuperatorSwitch get3 = new ImmuableItemRecuperatorSwitch(currentHero, CivilizationType.Grece, 11, false, null, false, null);
            get3.SetParticularID(2);
            defeatConditionANDlist1.Add(get3);
            ScenarioGoalAccomplishedTrigger negativeGet3 = new ScenarioGoalAccomplishedTrigger(get3, true, true, true, firstTimeVisDialogDefList);
            currentStep.AddSingleGoal(negativeGet3);
            ScenarioGoalAccomplishedTrigger negativeGet32 = new ScenarioGoalAccomplishedTrigger(get3, true, true, false, null);
            negativeGet32.SetParticularID(3);
            defeatConditionANDlist2.Add(negativeGet32);
            // The defeat lists are attached only after all their entries exist.
            currentStep.AddDefeatConditionORList(defeatConditionANDlist1);
            currentStep.AddDefeatConditionORList(defeatConditionANDlist2);
            // Four strategic events (2, 16, 23, 40) are restricted for this step. The third step
            // repeats the same four values with fresh restrictor objects, so a change to the set
            // has to be made in both places.
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            AddScenarioStep(currentStep);
            // Third step: hoodTrigger starts a five-turn count, while other goals check
            // currentHero's presence at region 7 and a second Assassin recruit meter. Losing all
            // of Grece is its only defeat condition.
            currentStep = new ScenarioStep();
            GameRunningTrigger hoodTrigger = null;
            hoodTrigger = new GameRunningTrigger(true, false, null);
            currentStep.AddSingleGoal(hoodTrigger);
            currentStep.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(hoodTrigger, 5, CivilizationType.Grece, true, false, null));
            currentStep.AddSingleGoal(new SubUnitPresenceAtTerritoryTrigger(currentHero, CivilizationType.Grece, 7, false, false, false, null));
            // Carries particular ID 1 like assniRecoverMeter, so executeCallbacks runs the same
            // annex-goal handling for it. That handling is skipped once that goal already reports
            // Accomplished.
            UnitTypeRecruitMeter hoodRecoverMeter = new UnitTypeRecruitMeter(1, typeof(Assassin), CivilizationType.Grece, true, true, null);
            hoodRecoverMeter.SetParticularID(1);
            currentStep.AddSingleGoal(hoodRecoverMeter);
            currentStep.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            currentStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
            AddScenarioStep(currentStep);
            // Fourth step: a ten-line alternating dialog carried by soloheroTrigger, and a trigger
            // on it with false as the fourth argument and particular ID 3. This step adds no
            // defeat condition and no restrictor.
            currentStep = new ScenarioStep();
            visDialogDefList = new List<DialogDefinition>();
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/1", "Dialog/Grece/Vival_standard", currentHero.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/2", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/3", "Dialog/Grece/Vival_sad", currentHero.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/4", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/5", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/6", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/7", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/8", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, false));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/9", "Dialog/Grece/Vival_interrogative", currentHero.NamePath, true));
            visDialogDefList.Add(new DialogDefinition("Scenarios/Dialog/Grece/2/27/10", "Dialog/Grece/Porkous_standard", VDLMGrece.NamePath, false));
            GameRunningTrigger soloheroTrigger = new GameRunningTrigger(true, false, visDialogDefList);
            currentStep.AddSingleGoal(soloheroTrigger);
            // ID 3 has no action in executeCallbacks; the ID is set here as it is on the negative
            // triggers of the second step.
            ScenarioGoalAccomplishedTrigger soloheroCondition1 = new ScenarioGoalAccomplishedTrigger(soloheroTrigger, true, true, false, null);
            soloheroCondition1.SetParticularID(3);
            currentStep.AddSingleGoal(soloheroCondition1);
            AddScenarioStep(currentStep);
        }
        /// <summary>
        /// Restore path: none of the board seeding, windows or steps from the other constructor
        /// runs here, so all state comes from base(currentNode).
        /// </summary>
        public ScenarioGrece2_2(XmlNode currentNode)
            : base(currentNode)
        {
        }
        /// <summary>
        /// Writes a "scenario" element whose type attribute is the literal "ScenarioGrece2_2". The
        /// attribute does not follow the class name automatically if the class is renamed.
        /// ScenarioXMLCreation fills the element before it is appended under upperNode.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode newNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
            XmlAttribute typee = baseDocument.CreateAttribute("type");
            typee.InnerText = "ScenarioGrece2_2";
            newNode.Attributes.Append(typee);
            ScenarioXMLCreation(baseDocument, newNode);
            upperNode.AppendChild(newNode);
        }
        /// <summary>
        /// Runs through every accomplished goal ID and acts on the IDs set with SetParticularID.
        /// For example, with IDs {1, 2}, the first annex goal is terminated unless it is already
        /// accomplished, and the failure message becomes "FailureMessage2". Duplicate IDs repeat
        /// the same action without further effect for case 2.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int goalID in _accomplishedGoalsIDs)
                switch (goalID)
                {
                    case 1:
                        // The Accomplished check prevents a second termination when both Assassin
                        // meters (ID 1, in the second and third steps) report in.
                        if (!_currentEnteringWindowDefinition.AnnexGoals[0].Accomplished)
                            markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 2:
                        // Any of the six ID 2 switches (three destruction, three recuperator)
                        // leads to this replacement; several of them only repeat the same
                        // assignment.
                        _currentEnteringWindowDefinition.MissionFailureDisplay = "Scenarios/Grece/2/FailureMessage2";
                        break;
                    // ID 3 (the negative triggers and soloheroCondition1) and any other ID take no
                    // action here.
                    case 3:
                        break;
                    default:
                        break;
                }
        }
    }
}
