/*
 * Sets up and runs one campaign scenario. The first constructor gives an Egyptian human player and
 * a Persian player their regions, cities, armies and generals, adds barbarian armies, and then
 * builds a single ScenarioStep of dialog triggers, side objectives, victory conditions, defeat
 * conditions and restrictors. Several triggers get a numeric ID through SetParticularID, and
 * executeCallbacks maps each ID found in _accomplishedGoalsIDs to a board effect: money, revealing
 * or closing an annex goal, dropping a ship, recentring the view, or taking and granting items.
 * The General1 held in poquemon is shared by the kill goal, several dialogs and callback 3. It is
 * the one extra field that StaticXMLConvert writes and the XmlNode constructor reads back, on top
 * of the common scenario data.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// On top of the data written by the base ScenarioXMLCreation, the class serializes one field
    /// of its own, poquemon, through the overridden StaticXMLConvert.
    /// </summary>
    public class ScenarioEgypte4_4 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// Created here for a new game and replaced by the XmlNode constructor on load. The same
        /// instance is the subject of killGoal (ID 4), speaks in several dialogs through its
        /// NamePath, and is put aboard the ship that callback 3 drops. The goals hold this object,
        /// so assigning a new one after they are built would leave them pointing at the old
        /// instance.
        /// </summary>
        private General poquemon = new General1(CivilizationType.Egypte);

        /// <summary>
        /// Builds a new game in a fixed order: players, region ownership, cities, barbarians,
        /// stacks, generals, goal windows, then the single step. Every board change goes through
        /// boardRulesManager. The step is registered by AddScenarioStep only after all its goals,
        /// defeat conditions and restrictors are attached.
        /// </summary>
        public ScenarioEgypte4_4(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Egypte/4/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(2, 3);

            _scenarioID = 15;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Egypte;
            _saveEnabled = true;

            // Egypte is added first, then Perse. The callbacks later look up the Egyptian player
            // with GetPlayerForCivilization and expect it to be on the board.
            Player player = new Player(1000, false, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(player);

            Player perse = new Player(0, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(perse);

            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            // Each listed region goes to Egypte and loses any unit it already held, so the
            // starting units there are only those this constructor places. When GetUnitForRegion
            // returns null the region is left untouched.
            int[] regions = { 70, 76, 79, 68 };
            foreach (int region in regions)
            {
                boardRulesManager.BoardState.UpdateOwner(region, CivilizationType.Egypte);
                if (boardRulesManager.GetUnitForRegion(region) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(region));
            }

            // The Egyptian capital is built and upgraded twice. The cities in regions 76 and 68
            // are only built, so the capital ends up two levels above them.
            City city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            city.Build();
            city.Upgrade();
            city.Upgrade();

            City city2 = boardRulesManager.BoardState.CityForRegion(76);
            city2.Build();

            City city3 = boardRulesManager.BoardState.CityForRegion(68);
            city3.Build();

            // Same handling as for Egypte: these seven regions become Persian and are emptied of
            // their existing units.
            int[] regions2 = { 56, 42, 63, 71, 67, 54, 34 };
            foreach (int region in regions2)
            {
                boardRulesManager.BoardState.UpdateOwner(region, CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(region) != null)
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(region));
            }

            // Same pattern as Egypte: the Persian capital is built and upgraded twice, and regions
            // 63 and 42 are only built.
            City city4 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            city4.Build();
            city4.Upgrade();
            city4.Upgrade();

            City city5 = boardRulesManager.BoardState.CityForRegion(63);
            city5.Build();

            City city6 = boardRulesManager.BoardState.CityForRegion(42);
            city6.Build();

            // The three capitals belong to civilizations that get no player in this constructor,
            // and each receives a barbarian army.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));

            List<Unit> stackList = new List<Unit>();
            // Matched to stackList by index: stack0 goes to 70, stack1 to 56, stack2 to 71 and
            // stack3 to 63. The placement loop runs to stackList.Count, so adding a stack without
            // a region here throws IndexOutOfRangeException.
            int[] stackRegions = { 70, 56, 71, 63 };

            // the list that store all the stack to place
            Hero hero0 = new Hero(CivilizationType.Egypte);
            // stack0 holds the Egyptian hero and two Eclaireur. hero0 stays in a local because its
            // NamePath labels many speaker lines in the dialogs below.
            Army stack0 = new Army("Hero " + 0, hero0.Civilization);
            stack0.AddSubUnit(hero0);
            stack0.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            stack0.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
            stackList.Add(stack0);

            // hero1 leads stack1. stack2 and stack3 take hero1.Civilization, so all three Persian
            // stacks belong to Perse even though only stack1 holds the hero.
            Hero hero1 = new Hero(CivilizationType.Perse);
            Army stack1 = new Army("Hero " + 0, hero1.Civilization);
            stack1.AddSubUnit(hero1);
            stack1.AddSubUnit(new Infanterie(CivilizationType.Perse));
            stack1.AddSubUnit(new Tir(CivilizationType.Perse));
            stackList.Add(stack1);

            Army stack2 = new Army("Hero " + 0, hero1.Civilization);
            stack2.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            stack2.AddSubUnit(new Infanterie(CivilizationType.Perse));
            stack2.AddSubUnit(new Tir(CivilizationType.Perse));
            stackList.Add(stack2);

            Army stack3 = new Army("Hero " + 0, hero1.Civilization);
            stack3.AddSubUnit(new Eclaireur(CivilizationType.Perse));
            stack3.AddSubUnit(new Infanterie(CivilizationType.Perse));
            stack3.AddSubUnit(new Tir(CivilizationType.Perse));
            stackList.Add(stack3);

            // stack adding
            for (int i = 0; i < stackList.Count; i++)
            {
                // With four stacks and four regions, i runs from 0 to 3 and AddUnit places each
                // stack in the region at the same index.
                boardRulesManager.BoardState.AddUnit(stackList[i], stackRegions[i]);
            }

            // Each civilization's VDLM is found through the region MapInfo gives for that
            // civilization. Perse's GeneralToSoldList receives General0 through General4.
            VDLM vdlmPerse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            vdlmPerse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            // Egypte's list receives General0, General2, General3 and General4 but no General1.
            // The class's Egyptian General1 is the poquemon field, which reaches the board only
            // through callback 3.
            VDLM vdlmEgypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));

            // Kept in a local because its NamePath is used again as a speaker in
            // dialogDefinition3.
            General petosiris = new General2(CivilizationType.Egypte);
            vdlmEgypte.GeneralToSoldList.Add(petosiris);

            vdlmEgypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            vdlmEgypte.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
            
            // goal creation

            List<VisualGoalContainer> hiddenGoalsList = new List<VisualGoalContainer>()
            {
                new VisualGoalContainer("Scenarios/Egypte/4/DispensableObjective/1", true, 6000),
                new VisualGoalContainer("Scenarios/Egypte/4/DispensableObjective/2", true, 6000)
            };
            // The hidden list holds two dispensable objectives, each created with true and 6000.
            // The callbacks reach them as AnnexGoals[0] and AnnexGoals[1], so the window needs at
            // least two annex goals.
            List<VisualGoalContainer> mainGoalsList = new List<VisualGoalContainer>()
            {
                new VisualGoalContainer("Scenarios/Egypte/4/MainObjective", false, 0)
            };

            // The entering window and the victory window are given the same mainGoalsList and
            // hiddenGoalsList instances.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(
                MissionTitleLocalizationID,
                "Scenarios/Egypte/4/Annex",
                "Windows/InGameCampaignWindows/Egypte/visual_4",
                mainGoalsList,
                hiddenGoalsList,
                "Scenarios/Egypte/4/FailureMessage");

            // Uses the same visual path as the entering window, with its own victory dialog key.
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Egypte/visual_4", "Scenarios/Dialog/Egypte/4/Victory", mainGoalsList, hiddenGoalsList);

            // Every goal, defeat condition and restrictor of this scenario goes into this one
            // step.
            ScenarioStep scenarioStep0 = new ScenarioStep();

            List<DialogDefinition> dialogDefinition1 = new List<DialogDefinition>();
            dialogDefinition1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/1", "Dialog/Perse/Schizo_angry", hero1.NamePath, true));
            dialogDefinition1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/3", "Dialog/Perse/Assassin_standard", "Perse/Assassin/Name", true));
            dialogDefinition1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/4", "Dialog/Perse/Schizo_angry", hero1.NamePath, false));
            dialogDefinition1.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/1/5", "Dialog/Egypte/Dhan_happy", hero0.NamePath, true));
            // goal1 is the reference passed to every TurnNumberAfterGoalSwitchTrigger below,
            // including the victory condition.
            GameRunningTrigger goal1 = new GameRunningTrigger(true, false, dialogDefinition1);
            // AddSingleGoal attaches each trigger to the step one at a time; the two victory
            // conditions are grouped instead with AddGoalORList.
            scenarioStep0.AddSingleGoal(goal1);

            List<DialogDefinition> dialogDefinition2 = new List<DialogDefinition>();
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/3", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/4", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/5", "Dialog/Egypte/Sue_happy", "Scenarios/AdditionnalCharacters/Sue", true));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/6", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, false));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/7", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/8", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, false));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/9", "Dialog/Egypte/Dhan_standard", hero0.NamePath, true));
            dialogDefinition2.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/2/10", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true));
            // Count 1 after goal1. The counts used by the triggers that follow are, in order, 1,
            // 2, 9, 11, 14, 16, 17, 18, and 19 for victory.
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger1 = new TurnNumberAfterGoalSwitchTrigger(goal1, 1, CivilizationType.Egypte, true, true, dialogDefinition2);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger1);

            // Wraps the count-1 trigger and carries ID 1, so when it is accomplished
            // executeCallbacks pays Egypte 5000 through EarnMoneyFromEvent.
            ScenarioGoalAccomplishedTrigger accomplishedTrigger1 = new ScenarioGoalAccomplishedTrigger(turnAccomplishedTrigger1, true, true, true, null);
            accomplishedTrigger1.SetParticularID(1);
            scenarioStep0.AddSingleGoal(accomplishedTrigger1);

            List<DialogDefinition> dialogDefinition3 = new List<DialogDefinition>();
            dialogDefinition3.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/3/1", "Dialog/Egypte/Steph_standard", petosiris.NamePath, true));
            dialogDefinition3.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/3/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));

            // Count 2. It has no particular ID, so its only effect is playing dialogDefinition3.
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger2 = new TurnNumberAfterGoalSwitchTrigger(goal1, 2, CivilizationType.Egypte, true, true, dialogDefinition3);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger2);

            List<DialogDefinition> dialogDefinition4 = new List<DialogDefinition>();
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/1", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/4", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/5", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/6", "Dialog/Egypte/Dhan_shy", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/7", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/8", "Dialog/Egypte/Dhan_shy", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/9", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/10", "Dialog/Egypte/Dhan_interrogative", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/11", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/12", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition4.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/5/13", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            // Count 9. Its ID 2 makes executeCallbacks reveal AnnexGoals[0].
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger3 = new TurnNumberAfterGoalSwitchTrigger(goal1, 9, CivilizationType.Egypte, true, true, dialogDefinition4);
            turnAccomplishedTrigger3.SetParticularID(2);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger3);

            // the 4th goal : kill poquemon
            List<DialogDefinition> dialogDefinition5 = new List<DialogDefinition>();
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/1", "Dialog/Egypte/Poquemon_angry", poquemon.NamePath, true));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/2", "Dialog/Egypte/Dhan_happy", hero0.NamePath, false));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/3", "Dialog/Egypte/Poquemon_standard", poquemon.NamePath, true));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/4", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/5", "Dialog/Egypte/poquemon_standard", poquemon.NamePath, true));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/6", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/7", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/8", "Dialog/Egypte/Dhan_shy", hero0.NamePath, false));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/9", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/10", "Dialog/Egypte/Dhan_shy", hero0.NamePath, false));
            dialogDefinition5.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/6/11", "Dialog/Egypte/Dhan_standard", hero0.NamePath, true));
            // Count 11 with a null dialog list. Its ID 3 clears region 38 and drops the ship
            // carrying poquemon there. dialogDefinition5 is not used here; accomplishedTrigger4
            // plays it.
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger4 = new TurnNumberAfterGoalSwitchTrigger(goal1, 11, CivilizationType.Egypte, true, true, null);
            turnAccomplishedTrigger4.SetParticularID(3);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger4);

            // Tracks the poquemon instance for Egypte. Its ID 4 recentres the view on region 38,
            // where callback 3 dropped the ship.
            SubUnitPresenceAtTerritoryTrigger killGoal = new SubUnitPresenceAtTerritoryTrigger(poquemon, CivilizationType.Egypte, 0, false, true, true, null);
            killGoal.SetParticularID(4);
            scenarioStep0.AddSingleGoal(killGoal);

            // Follows killGoal and plays dialogDefinition5. Its ID 6 reveals AnnexGoals[1].
            ScenarioGoalAccomplishedTrigger accomplishedTrigger4 = new ScenarioGoalAccomplishedTrigger(killGoal, true, true, true, dialogDefinition5);
            accomplishedTrigger4.SetParticularID(6);
            scenarioStep0.AddSingleGoal(accomplishedTrigger4);

            List<DialogDefinition> dialogDefinition6 = new List<DialogDefinition>();
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/1", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/3", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/4", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/5", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/6", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/7", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", true));
            dialogDefinition6.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/10/8", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            // The triggers at counts 14, 16, 17 and 18 only play dialogs. None of them has an ID,
            // so executeCallbacks never reacts to them.
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger5 = new TurnNumberAfterGoalSwitchTrigger(goal1, 14, CivilizationType.Egypte, true, true, dialogDefinition6);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger5);

            List<DialogDefinition> dialogDefinition7 = new List<DialogDefinition>();
            dialogDefinition7.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/1", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));
            dialogDefinition7.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/2", "Dialog/Egypte/Dhan_interrogative", hero0.NamePath, false));
            dialogDefinition7.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/11/3", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger6 = new TurnNumberAfterGoalSwitchTrigger(goal1, 16, CivilizationType.Egypte, true, true, dialogDefinition7);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger6);

            List<DialogDefinition> dialogDefinition8 = new List<DialogDefinition>();
            dialogDefinition8.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/12/1", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition8.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/12/2", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger7 = new TurnNumberAfterGoalSwitchTrigger(goal1, 17, CivilizationType.Egypte, true, true, dialogDefinition8);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger7);

            List<DialogDefinition> dialogDefinition9 = new List<DialogDefinition>();
            dialogDefinition9.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/1", "Dialog/Egypte/Sue_sulky", "Scenarios/AdditionnalCharacters/Sue", true));
            dialogDefinition9.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/2", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, false));
            dialogDefinition9.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/13/3", "Dialog/Egypte/Sue_standard", "Scenarios/AdditionnalCharacters/Sue", true));
            TurnNumberAfterGoalSwitchTrigger turnAccomplishedTrigger8 = new TurnNumberAfterGoalSwitchTrigger(goal1, 18, CivilizationType.Egypte, true, true, dialogDefinition9);
            scenarioStep0.AddSingleGoal(turnAccomplishedTrigger8);

            List<DialogDefinition> dialogDefinition10 = new List<DialogDefinition>();
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/1", "Dialog/Egypte/Dhan_panic", hero0.NamePath, true));
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/2", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/3", "Dialog/Egypte/Dhan_standard", hero0.NamePath, true));
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/4", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/5", "Dialog/Egypte/Dhan_standard", hero0.NamePath, true));
            dialogDefinition10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/14/6", "Dialog/Egypte/Pharaon_tired", "Scenarios/AdditionnalCharacters/Pharaon", false));
            List<CivilizationType> persianCivilization = new List<CivilizationType>() { CivilizationType.Perse };
            // Fires on Persian ownership of region 66 and plays dialogDefinition10. It has no ID.
            TerritoryOwnershipTrigger persianTakingTelesTrigger = new TerritoryOwnershipTrigger(persianCivilization, false, 66, true, true, dialogDefinition10);
            scenarioStep0.AddSingleGoal(persianTakingTelesTrigger);

            List<DialogDefinition> dialogDefinition11 = new List<DialogDefinition>();
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/1", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/3", "Dialog/Egypte/Petosiris_thinking", vdlmEgypte.NamePath, true));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/4", "Dialog/Egypte/Dhan_happy", hero0.NamePath, false));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/5", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/6", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/4/7", "Dialog/Egypte/Petosiris_standard", vdlmEgypte.NamePath, true));
            List<CivilizationType> egyptianCivilization = new List<CivilizationType>() { CivilizationType.Egypte };
            // Watches the same region 66, this time for Egyptian ownership.
            TerritoryOwnershipTrigger egyptianTakingTelesTrigger = new TerritoryOwnershipTrigger(egyptianCivilization, false, 66, true, true, dialogDefinition11);
            scenarioStep0.AddSingleGoal(egyptianTakingTelesTrigger);

            // Wraps the Egyptian ownership trigger under ID 5 and is attached through
            // AddSingleDefeatCondition, not AddSingleGoal. Whenever ID 5 is among the accomplished
            // IDs, executeCallbacks pays Egypte 5000.
            ScenarioGoalAccomplishedTrigger accomplishedTrigger5 = new ScenarioGoalAccomplishedTrigger(egyptianTakingTelesTrigger, true, true, true, null);
            accomplishedTrigger5.SetParticularID(5);
            scenarioStep0.AddSingleDefeatCondition(accomplishedTrigger5);

            // the 6th goal : find teucros bow
            List<DialogDefinition> dialogDefinition12 = new List<DialogDefinition>();
            // dialogDefinition12 is played by accomplishedTrigger6, and dialogDefinition13 by
            // fullAccomplishedTeucros.
            dialogDefinition12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/7/1", "Dialog/Egypte/Dhan_standard", hero0.NamePath, true));
            dialogDefinition12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/7/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            List<DialogDefinition> dialogDefinition13 = new List<DialogDefinition>();
            dialogDefinition13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/15/1", "Dialog/Egypte/Osiris_angry", "Scenarios/AdditionnalCharacters/Osiris", true));
            // Built around item ID 29, with a SpecialLocationItemRecuperationEvent for the same
            // ID. The callbacks for IDs 7 and 8 also depend on item 29, so these values must
            // change together.
            ImmuableItemRecuperatorSwitch teucrosBowRecuperatorTrigger = new ImmuableItemRecuperatorSwitch(null, CivilizationType.Egypte, 29, true, new SpecialLocationItemRecuperationEvent(29, null, CivilizationType.Egypte), true, null);
            scenarioStep0.AddSingleGoal(teucrosBowRecuperatorTrigger);

            // ID 7 marks AnnexGoals[0] terminated with true, removes item 29 from its owner and
            // grants item 44 to the Egyptian hero.
            ScenarioGoalAccomplishedTrigger accomplishedTrigger6 = new ScenarioGoalAccomplishedTrigger(teucrosBowRecuperatorTrigger, true, true, true, dialogDefinition12);
            accomplishedTrigger6.SetParticularID(7);
            scenarioStep0.AddSingleGoal(accomplishedTrigger6);

            // the 6bis goal : the teucros bhow need to be dispo to activate this goal
            ItemDisponibilityAtSpecialLocationTrigger itemDispoTeucrosBow = new ItemDisponibilityAtSpecialLocationTrigger(33, false, true, null);
            // Takes the value 33. It feeds fullAccomplishedTeucros together with
            // accomplishedTrigger6.
            scenarioStep0.AddSingleGoal(itemDispoTeucrosBow);

            // all the goal combined
            CombinativeAccomplishedGoalsTrigger fullAccomplishedTeucros = new CombinativeAccomplishedGoalsTrigger(itemDispoTeucrosBow, false, accomplishedTrigger6, false, false, true, true, dialogDefinition13);
            // ID 8 marks AnnexGoals[0] terminated with false, the opposite flag to ID 7 for the
            // same goal.
            fullAccomplishedTeucros.SetParticularID(8);
            scenarioStep0.AddSingleGoal(fullAccomplishedTeucros);


            // the 7th goal : find eryx glove
            List<DialogDefinition> dialogDefinition14 = new List<DialogDefinition>();
            // dialogDefinition14 is played by accomplishedTrigger7, and dialogDefinition15 by
            // fullAccomplishedEryx.
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/1", "Dialog/Egypte/Poquemon_happy", poquemon.NamePath, true));
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/2", "Dialog/Egypte/Dhan_standard", hero0.NamePath, false));
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/3", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/4", "Dialog/Egypte/Dhan_interrogative", hero0.NamePath, false));
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/5", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", true));
            dialogDefinition14.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/8/6", "Dialog/Egypte/Dhan_interrogative", hero0.NamePath, false));

            List<DialogDefinition> dialogDefinition15 = new List<DialogDefinition>();
            dialogDefinition15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/1", "Dialog/Egypte/Poquemon_panic", poquemon.NamePath, true));
            dialogDefinition15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/2", "Dialog/Egypte/Osiris_standard", "Scenarios/AdditionnalCharacters/Osiris", false));
            dialogDefinition15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/4/9/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            // Same pattern as the item 29 trigger, built with item ID 26. Callbacks 9 and 10
            // depend on item 26 and AnnexGoals[1].
            ImmuableItemRecuperatorSwitch eryxGloveRecuperatorTrigger = new ImmuableItemRecuperatorSwitch(null, CivilizationType.Egypte, 26, true, new SpecialLocationItemRecuperationEvent(26, null, CivilizationType.Egypte), true, null);
            scenarioStep0.AddSingleGoal(eryxGloveRecuperatorTrigger);

            ScenarioGoalAccomplishedTrigger accomplishedTrigger7 = new ScenarioGoalAccomplishedTrigger(eryxGloveRecuperatorTrigger, true, true, true, dialogDefinition14);
            // ID 9 marks AnnexGoals[1] terminated with true and removes item 26. Unlike ID 7, it
            // grants no replacement item.
            accomplishedTrigger7.SetParticularID(9);
            scenarioStep0.AddSingleGoal(accomplishedTrigger7);

            // the 5bis goal : the eryx glove need to be dispo at a special location to activate it
            ItemDisponibilityAtSpecialLocationTrigger itemDispoEryxGlove = new ItemDisponibilityAtSpecialLocationTrigger(47, false, true, null);
            // Takes the value 47. It is combined with accomplishedTrigger7 below.
            scenarioStep0.AddSingleGoal(itemDispoEryxGlove);

            // the 5ter goal : combinaison
            CombinativeAccomplishedGoalsTrigger fullAccomplishedEryx = new CombinativeAccomplishedGoalsTrigger(itemDispoEryxGlove, false, accomplishedTrigger7, false, false, true, true, dialogDefinition15);
            // ID 10 marks AnnexGoals[1] terminated with false.
            fullAccomplishedEryx.SetParticularID(10);
            scenarioStep0.AddSingleGoal(fullAccomplishedEryx);

            // the 8th goal : victory
            List<ScenarioGoal> victoryGoalList = new List<ScenarioGoal>();

            // condition 1 : 19 turns elapsed
            victoryGoalList.Add(new TurnNumberAfterGoalSwitchTrigger(goal1, 19, CivilizationType.Egypte, true, false, null));

            // condition 2 : persian civilization wiped
            victoryGoalList.Add(new CivilizationWipedTrigger(CivilizationType.Perse, true, false, null));

            // The two victory conditions are grouped in one OR list: count 19 after goal1, or
            // Perse wiped. Both pass false as their fourth argument and carry no dialog.
            scenarioStep0.AddGoalORList(victoryGoalList);

            // egyptian civilization wiped leads to defeat
            scenarioStep0.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Egypte, true, false, null));

            // Four restrictors are attached, each wrapping a StrategicEventPullingEvent with the
            // ID 2, 16, 23 or 40.
            scenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));

            scenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));

            scenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));

            scenarioStep0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            AddScenarioStep(scenarioStep0);
        }

        //Additionnal unserialization constructor
        public ScenarioEgypte4_4(XmlNode currentNode)
            : base(currentNode)
        {
            // The base constructor reads the common scenario data, and this reads the one extra
            // field. C# runs the field initializer first, so an unused General1 is created and
            // then replaced here. If additionnalFields is absent, SelectSingleNode returns null
            // and the next call throws NullReferenceException.
            XmlNode additionnalFieldsNode = currentNode.SelectSingleNode("additionnalFields");
            // The poquemon element is a wrapper, and its FirstChild is handed to the General1
            // constructor. This matches StaticXMLConvert, which lets the general write into that
            // wrapper.
            poquemon = new General1(additionnalFieldsNode.SelectSingleNode("poquemon").FirstChild);
        }

        #region ISerializationViaXML Members
        /// <summary>
        /// Writes a scenario element tagged with this type, then the common fields through
        /// ScenarioXMLCreation, then additionnalFields/poquemon. The element names here must match
        /// the names the XmlNode constructor reads.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode globalNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", String.Empty);

            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            // The literal repeats the class name, and renaming the class does not update it.
            typeAttribute.InnerText = "ScenarioEgypte4_4";
            globalNode.Attributes.Append(typeAttribute);

            // default part of node
            ScenarioXMLCreation(baseDocument, globalNode);

            // additionnal part of nodes
            XmlNode additionnalFieldsNode = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", String.Empty);

            XmlNode poquemonNode = baseDocument.CreateNode(XmlNodeType.Element, "poquemon", String.Empty);
            // The general writes its own data inside poquemonNode, and the reader opens that data
            // with FirstChild.
            poquemon.StaticXMLConvert(baseDocument, poquemonNode);
            additionnalFieldsNode.AppendChild(poquemonNode);

            globalNode.AppendChild(additionnalFieldsNode);

            // globalNode is appended to upperNode only after all its children have been added.
            upperNode.AppendChild(globalNode);
        }

        #endregion

        /// <summary>
        /// On each call, walks every ID in _accomplishedGoalsIDs and applies that ID's effect. IDs
        /// without a case fall to default and do nothing. Nothing in this method removes an ID from
        /// the collection.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // we don't check that the callbacks are executed once each time.. We don't care : they should be only once executed at once per game

            foreach (int idGoal in _accomplishedGoalsIDs)
            {
                switch (idGoal)
                {
                    case 1:
                        // ID 1 adds 5000 to the Egyptian player's Finances.
                        boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(5000);
                        break;

                    case 2:
                        // ID 2 reveals the first annex goal, which IDs 7 and 8 later close.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        break;

                    case 3:
                        // Region 38 is emptied before the drop so that an existing unit does not
                        // block it. The ship then carries poquemon, three Cavalerie and one
                        // Special.
                        if (boardRulesManager.GetUnitForRegion(38) != null)
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(38));

                        Ship shipPoquemon = new Ship(String.Empty, CivilizationType.Egypte);
                        shipPoquemon.AddSubUnit(poquemon);
                        shipPoquemon.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        shipPoquemon.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        shipPoquemon.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        shipPoquemon.AddSubUnit(new Special(CivilizationType.Egypte));
                        // If the rules still refuse the drop, the callback throws rather than
                        // leaving poquemon off the board.
                        if (!boardRulesManager.CanDropUnitToRegion(shipPoquemon, 38))
                            throw new Exception("[ScenarioEgypte4_4] unknow error while dropping poquemon ship");

                        boardRulesManager.DropUnit(shipPoquemon, 38);
                        // The drop noise is sent only after DropUnit has placed the ship.
                        boardRulesManager.SendSpecialDropNoiseToVisual(38);
                        break;

                    case 4:
                        // ID 4 recentres the view on region 38 with the value 1.5f.
                        boardRulesManager.SendRegionCentringCommandToVisual(38, 1.5f);
                        break;

                    case 5:
                        // ID 5 adds another 5000 to Egypte.
                        boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(5000);
                        break;

                    case 6:
                        // ID 6 reveals the second annex goal, which IDs 9 and 10 later close.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;

                    case 7:
                        // A goal that is still hidden is revealed before it is marked, so it is
                        // never terminated while hidden. ID 7 passes true for this goal, and ID 8
                        // passes false.
                        if (_currentEnteringWindowDefinition.AnnexGoals[0].Hidden)
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);

                        // Looks up the owner by item ID. A missing owner, or an owner that does
                        // not hold item 29, aborts with an exception before any change is made.
                        Personnage ownerOfTeucrosBow = boardRulesManager.GetOwnerForItemID(29);
                        if (ownerOfTeucrosBow == null)
                            throw new Exception("[ScenarioEgypte4_4] no owner for teucros bow!");

                        if (!ownerOfTeucrosBow.HasItemID(29))
                            throw new Exception("[ScenarioEgypte4_4] unknow error during teucros bow removing");

                        // Scans the whole inventory, skipping null slots, and removes every slot
                        // that holds item 29, so duplicates are removed too.
                        for (int i = 0; i < ownerOfTeucrosBow.ItemInventory.Length; i++)
                        {
                            if (ownerOfTeucrosBow.ItemInventory[i] != null && ownerOfTeucrosBow.ItemInventory[i].ItemID == 29)
                                ownerOfTeucrosBow.RemoveItemFromInventory(ownerOfTeucrosBow.ItemInventory[i], true);
                        }

                        // The Egyptian player's hero receives item 44 only if its inventory has
                        // room. With a full inventory nothing is given and no error is raised.
                        Hero hero0 = boardRulesManager.GetHeroForPlayer(boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte));
                        if (!hero0.IsInventoryFull())
                            hero0.InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(44));

                        break;

                    case 8:
                        // ID 8 uses the same reveal-then-mark step as ID 7 but passes false, and
                        // it does not touch any inventory.
                        if (_currentEnteringWindowDefinition.AnnexGoals[0].Hidden)
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;

                    case 9:
                        // ID 9 mirrors ID 7 for AnnexGoals[1] and item 26, with the same
                        // exceptions, but grants no item afterwards.
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);

                        Personnage ownerOfEryxGlove = boardRulesManager.GetOwnerForItemID(26);
                        if (ownerOfEryxGlove == null)
                            throw new Exception("[ScenarioEgypte4_4] no owner for eryx glove!");

                        if (!ownerOfEryxGlove.HasItemID(26))
                            throw new Exception("[ScenarioEgypte4_4] unknow error during eryx glove removing");

                        for (int i = 0; i < ownerOfEryxGlove.ItemInventory.Length; i++)
                        {
                            if (ownerOfEryxGlove.ItemInventory[i] != null && ownerOfEryxGlove.ItemInventory[i].ItemID == 26)
                                ownerOfEryxGlove.RemoveItemFromInventory(ownerOfEryxGlove.ItemInventory[i], true);
                        }

                        break;

                    case 10:
                        // ID 10 mirrors ID 8 for AnnexGoals[1].
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
                        break;

                    // Covers goals that have no particular ID and any ID without its own case.
                    default:
                        break;
                }
            }
        }        
    }
}
