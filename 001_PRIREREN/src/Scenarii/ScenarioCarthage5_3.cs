/*
 * Sets up and runs one Carthage campaign scenario. The first constructor builds a fresh board:
 * five players, region owners, cities, starting armies and generals for sale. It then wires one
 * ScenarioStep out of chained triggers, dialogs, defeat goals and restrictors. The XmlNode
 * constructor and StaticXMLConvert load and save the few fields this class keeps beyond the base
 * Scenario. Triggers given a particular ID drive the switch in executeCallbacks, which moves the
 * camera, clears or drops units, changes region owners, unhides or finishes annex goals and swaps
 * the failure text. _famfathal, _famfathalCavalerie, _carthagianCavalerie and _lockAtMassilia are
 * shared by the trigger wiring, the save code and the callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Scénario Carthage 5_3. Mission : Fin de la guerre
    /// </summary>
    public class ScenarioCarthage5_3 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// The slots hold object references, so the presence triggers built in the constructor and
        /// the movement-point pinning in callback 12 refer to the same sub-units. After a load
        /// through the XmlNode constructor the array is null. It stays null until callback 12
        /// rebuilds it from _carthagianCavalerieNumbersForLoad. StaticXMLConvert and callback 5
        /// both test for that null.
        /// </summary>
        private Cavalerie[] _carthagianCavalerie; // [0-3] are carthagian cavalerie, [4] is famfathal's cavalerie
        /// <summary>
        /// This cavalry is not part of any starting army. It reaches the board only inside the army
        /// that callback 5 drops at region 52. It is saved whole in the famfathalCavalerie node,
        /// besides its number through slot 4.
        /// </summary>
        private Cavalerie _famfathalCavalerie;
        /// <summary>
        /// Carthage's General3 is kept here instead of going into the Carthage VDLM's to-sell list.
        /// In the shown code, callback 5 is its only way onto the board. It is also a speaker in
        /// several dialogs and is saved whole in the famfathal node.
        /// </summary>
        private General3 _famfathal;
        /// <summary>
        /// One unique sub-unit number per cavalry slot, filled only by the XmlNode constructor. 0
        /// marks an empty slot: a missing cavalerieN node loads as 0, StaticXMLConvert skips zeros,
        /// and callback 12 skips zeros when looking slots up. In a fresh game it stays all zero,
        /// because the array itself is used.
        /// </summary>
        ulong[] _carthagianCavalerieNumbersForLoad = new ulong[5];
        /// <summary>
        /// True in a new game and restored from the lockAtMassilia attribute on load. While it is
        /// true, callback 12 sets movement points to 0 for tracked cavalries standing in region 12.
        /// Callback 13 is the only place that sets it to false, and after that case 12 does
        /// nothing.
        /// </summary>
        private bool _lockAtMassilia = true;

         /// <summary>
        /// Constructeur de scénario
        /// </summary>
        /// <param name="difficulty">Level de difficulté</param>
        /// <param name="boardRulesManager">Accès au plateau</param>
        public ScenarioCarthage5_3(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Carthage/3/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(1, 1);
            _scenarioID = 18;

            // These settings are the same on every run of this scenario. Because saving is
            // enabled, StaticXMLConvert and the XmlNode constructor below must stay in step with
            // each other.
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Carthage;

            _saveEnabled = true;

            // CONFIGURATION
            // Carthage
            Player g = new Player(0, false, CivilizationType.Carthage, "Carthage");
            // Carthage is the only Player created with false as its second argument. The four
            // others are created with true, and they are the civilizations whose regions, cities,
            // armies and VDLMs are set up below.
            boardRulesManager.BoardState.AddPlayer(g);

            // Players fillers
            Player player2 = new Player(0, true, CivilizationType.Rome, "Romain");
            // Each player gets 0 as its first argument and a display name string. Civilizations
            // are fixed per player and are used again below through player2.Civilization for
            // Rome's two armies.
            boardRulesManager.BoardState.AddPlayer(player2);

            Player player3 = new Player(0, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(player3);

            Player player4 = new Player(0, true, CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(player4);

            Player player5 = new Player(0, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(player5);

            // Region sous controle Carthage
            int[] carthageCivilizationRegions = { 51, 24 };
            // Each listed region is handed to Carthage and then cleared of any unit standing on it
            // at this point. Every region later used in regionToPlaceUnitsOn appears in one of the
            // five ownership lists, so each placement lands on a region emptied here. Example:
            // region 24 is owned and emptied in this loop, then receives carthagianArmy in the
            // placement loop. The same own-then-clear pattern repeats for Rome, Greece, Persia and
            // Egypt.
            for (int i = 0; i < carthageCivilizationRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(carthageCivilizationRegions[i], CivilizationType.Carthage);
                if (boardRulesManager.GetUnitForRegion(carthageCivilizationRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthageCivilizationRegions[i]));
                }
            }

            // Municipalités Carthage
            City carthage = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            // The capital is found through GetCapitalForCivilization rather than a fixed region
            // number. It gets Build plus two Upgrade calls, the same as Rome's city at region 18.
            // The Greek, Persian and Egyptian cities get one Upgrade each, and regions 15 and 31
            // get Build only.
            carthage.Build();
            carthage.Upgrade();
            carthage.Upgrade();

            // Region sous controle Rome
            int[] romeCivilizationRegions = { 18, 15, 23, 31, 47, 33, 25, 13, 8 };
            // Nine regions go to Rome, but only 18, 15 and 31 get cities below. 18 and 15 are also
            // the regions that receive Rome's two armies.
            for (int i = 0; i < romeCivilizationRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(romeCivilizationRegions[i], CivilizationType.Rome);
                if (boardRulesManager.GetUnitForRegion(romeCivilizationRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romeCivilizationRegions[i]));
                }
            }

            // Municipalités Rome
            City rome = boardRulesManager.BoardState.CityForRegion(18);
            rome.Build();
            rome.Upgrade();
            rome.Upgrade();

            // Regions 15 and 31 are built without any Upgrade call, unlike region 18, which is
            // upgraded twice.
            City massilia = boardRulesManager.BoardState.CityForRegion(15);
            massilia.Build();

            City capua = boardRulesManager.BoardState.CityForRegion(31);
            capua.Build();

            // Region sous controle Grece
            int[] greekCivilizationRegions = { 41 };
            // Greece, Persia and Egypt each hold a single region. Each region gets one city with
            // one Upgrade and, in the placement loop, one army made of that civilization's hero
            // only.
            for (int i = 0; i < greekCivilizationRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(greekCivilizationRegions[i], CivilizationType.Grece);
                if (boardRulesManager.GetUnitForRegion(greekCivilizationRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greekCivilizationRegions[i]));
                }
            }

            // Municipalités Grecque
            City greek = boardRulesManager.BoardState.CityForRegion(41);
            greek.Build();
            greek.Upgrade();

            // Region sous controle Perse
            int[] persianCivilizationRegions = { 56 };
            for (int i = 0; i < persianCivilizationRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(persianCivilizationRegions[i], CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(persianCivilizationRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persianCivilizationRegions[i]));
                }
            }

            // Municipalités Perse
            City persian = boardRulesManager.BoardState.CityForRegion(56);
            persian.Build();
            persian.Upgrade();

            // Region sous controle Egypte
            int[] egyptCivilizationRegions = { 70 };
            for (int i = 0; i < egyptCivilizationRegions.Length; i++)
            {
                boardRulesManager.BoardState.UpdateOwner(egyptCivilizationRegions[i], CivilizationType.Egypte);
                if (boardRulesManager.GetUnitForRegion(egyptCivilizationRegions[i]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptCivilizationRegions[i]));
                }
            }

            // Municipalités Egypte
            City egyptian = boardRulesManager.BoardState.CityForRegion(70);
            egyptian.Build();
            egyptian.Upgrade();

            // Autorise la faculté de couper les approches d'une ZOC.
            boardRulesManager.DisableFirstTurn();

            // Change le système de dynamic capitals
            boardRulesManager.SetDynamicCapitals(false);

            // Place les unités sur le plateau en utilisant un scheme similaire
            List<Unit> placementList = new List<Unit>();
            // Index i of this array is the region for placementList[i], so both must keep the same
            // order: 24 Carthage, 18 and 15 Rome, 41 Greece, 56 Persia, 70 Egypt. If a unit is
            // added to placementList without a matching region here, the loop below indexes past
            // the end of this array and throws IndexOutOfRangeException.
            int[] regionToPlaceUnitsOn = { 24, 18, 15, 41, 56, 70 };

            // populate the cavalerie array with units that we know indices of (those who are NOT famfathal's)
            _carthagianCavalerie = new PRIREREN.SubUnits.Cavalerie[5];
            PRIREREN.SubUnits.Hero carthaginianHero = new PRIREREN.SubUnits.Hero(CivilizationType.Carthage);
            _carthagianCavalerie[0] = new PRIREREN.SubUnits.Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[1] = new PRIREREN.SubUnits.Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[2] = new PRIREREN.SubUnits.Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[3] = new PRIREREN.SubUnits.Cavalerie(CivilizationType.Carthage);

            // The same object sits in _famfathalCavalerie and in slot 4, but it is not added to
            // carthagianArmy. Because of slot 4, every per-slot trigger tree below includes this
            // cavalry, although it only enters play through callback 5.
            _famfathalCavalerie = new PRIREREN.SubUnits.Cavalerie(CivilizationType.Carthage);
            _carthagianCavalerie[4] = _famfathalCavalerie;

            // The starting Carthage army holds the hero plus the cavalries of slots 0 to 3. It is
            // first in placementList, so it goes to region 24. carthaginianHero is also used as
            // the speaker NamePath in most Carthage dialogs.
            Army carthagianArmy = new Army(string.Empty, CivilizationType.Carthage);
            carthagianArmy.AddSubUnit(carthaginianHero);
            carthagianArmy.AddSubUnit(_carthagianCavalerie[0]);
            carthagianArmy.AddSubUnit(_carthagianCavalerie[1]);
            carthagianArmy.AddSubUnit(_carthagianCavalerie[2]);
            carthagianArmy.AddSubUnit(_carthagianCavalerie[3]);
            placementList.Add(carthagianArmy);  // Region 24

            PRIREREN.SubUnits.Hero romanHero = new PRIREREN.SubUnits.Hero(CivilizationType.Rome);
            // Rome gets two armies: hero plus one Eclaireur at region 18, and a lone Eclaireur at
            // region 15. romanHero is kept as a variable because its NamePath is the speaker of
            // step7Dialog.
            Army army1 = new Army(string.Empty, player2.Civilization);
            army1.AddSubUnit(romanHero);
            army1.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Rome));
            placementList.Add(army1); // Region 18

            Army army2 = new Army(string.Empty, player2.Civilization);
            army2.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Rome));
            placementList.Add(army2); // Region 15

            PRIREREN.SubUnits.Hero greekHero = new PRIREREN.SubUnits.Hero(CivilizationType.Grece);
            // Each of these three armies is named "Hero 0" and holds only its hero. Their hero
            // variables are not used as dialog speakers anywhere below.
            Army greeceArmy = new Army("Hero " + 0.ToString(), greekHero.Civilization);
            greeceArmy.AddSubUnit(greekHero);
            placementList.Add(greeceArmy); // Region 41

            PRIREREN.SubUnits.Hero persianHero = new PRIREREN.SubUnits.Hero(CivilizationType.Perse);
            Army persianArmy = new Army("Hero " + 0.ToString(), persianHero.Civilization);
            persianArmy.AddSubUnit(persianHero);
            placementList.Add(persianArmy); // Region 56

            PRIREREN.SubUnits.Hero egyptianHero = new PRIREREN.SubUnits.Hero(CivilizationType.Egypte);
            Army egyptianArmy = new Army("Hero " + 0.ToString(), egyptianHero.Civilization);
            egyptianArmy.AddSubUnit(egyptianHero);
            placementList.Add(egyptianArmy); // Region 70

            // Units go onto the board through BoardState.AddUnit, whereas executeCallbacks uses
            // CanDropUnitToRegion and DropUnit. ResetMovementPoints runs only for entries that are
            // Ship instances.
            for (int i = 0; i < placementList.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(placementList[i], regionToPlaceUnitsOn[i]);

                if (placementList[i] is Ship)
                {
                    (placementList[i] as Ship).ResetMovementPoints();
                }
            }

            // add the generals from every VDLM in their to-sold list
            VDLM greeceVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            // The Greek, Persian, Egyptian and Roman VDLMs each get General0 to General4 in their
            // to-sell list. Carthage's list is the only one that differs.
            greeceVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            greeceVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            greeceVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            greeceVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            greeceVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
            VDLM persianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
            VDLM egyptVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            egyptVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egyptVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egyptVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egyptVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egyptVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
            VDLM carthageVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            carthageVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            // Carthage's General3 is created into _famfathal instead of the to-sell list.
            // Carthage's list therefore holds General0, General1, General2 and General4 only.
            _famfathal = new General3(CivilizationType.Carthage);
            carthageVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
            VDLM romeVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            #region BUILD QUEST WINDOW

            List<VisualGoalContainer> accessoryGoals = new List<VisualGoalContainer>();
            // executeCallbacks addresses the annex goals by index 0 to 2, in this list's order.
            // Index 0 is built with false and is terminated by callback 6. Indices 1 and 2 are
            // built with true: callbacks 1 and 7 unhide them, and callbacks 5 and 11 terminate
            // them. Reordering this list changes which goal each callback touches.
            accessoryGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/1", false, 5000));
            accessoryGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/2", true, 4000));
            accessoryGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/DispensableObjective/3", true, 6000));
            
            List<VisualGoalContainer> mandatoryGoals = new List<VisualGoalContainer>();
            mandatoryGoals.Add(new VisualGoalContainer("Scenarios/Carthage/3/MainObjective", false, 0));
            // The entering window and the victory window share the same two goal lists.
            // FailureMessage1 given here remains the failure text until callback 15 assigns
            // FailureMessage2 to MissionFailureDisplay.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Carthage/3/Annex",
                "Windows/InGameCampaignWindows/Carthage/visual_3", mandatoryGoals, accessoryGoals, "Scenarios/Carthage/3/FailureMessage1");

            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Carthage/visual_3", "Scenarios/Dialog/Carthage/3/Victory", mandatoryGoals, accessoryGoals);

            #endregion

            #region GOALS

            // STEPS
            ScenarioStep conjonctionStep = new ScenarioStep();

            // STEP 1
            GameRunningTrigger throneRoom;
            // Every trigger registered with AddSingleGoal goes into this single step. Each
            // combining trigger is added after the triggers it is built on, an order kept
            // throughout the constructor. SetParticularID sets the number that the switch in
            // executeCallbacks matches. This oscillator carries 12, the case that pins tracked
            // cavalries in region 12 while _lockAtMassilia is true.
            OscillatorTrigger gTrigger = new OscillatorTrigger(false, true, null);
            gTrigger.SetParticularID(12);
            conjonctionStep.AddSingleGoal(gTrigger);

            // STEP 2
            List<DialogDefinition> goal2Dialog = new List<DialogDefinition>();
            goal2Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/1", "Dialog/Carthage/Abrial_interrogative", carthageVDLM.NamePath, true));
            goal2Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
            goal2Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/3", "Dialog/Carthage/Abrial_happy", carthageVDLM.NamePath, true));
            goal2Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/4/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            List<CivilizationType> visitorList = new List<CivilizationType>();
            visitorList.Add(CivilizationType.Carthage);
            // Ownership of region 72 by Carthage heads a two-link chain. step2Sentence1 (ID 4,
            // camera to region 52) is built on this trigger, and step2Sentence2 (ID 5, which
            // clears region 52 and drops the _famfathal army there) is built on step2Sentence1.
            // The camera move therefore sits one link before the drop.
            TerritoryOwnershipTrigger step2MassiliaOccupation = new TerritoryOwnershipTrigger(visitorList, false, 72, true, true, goal2Dialog); // "Go to Masilia"
            conjonctionStep.AddSingleGoal(step2MassiliaOccupation);

            ScenarioGoalAccomplishedTrigger step2Sentence1 = new ScenarioGoalAccomplishedTrigger(step2MassiliaOccupation, true, true, true);
            step2Sentence1.SetParticularID(4);
            conjonctionStep.AddSingleGoal(step2Sentence1);

            ScenarioGoalAccomplishedTrigger step2Sentence2 = new ScenarioGoalAccomplishedTrigger(step2Sentence1, true, true, true);
            step2Sentence2.SetParticularID(5);
            conjonctionStep.AddSingleGoal(step2Sentence2);

            // STEP 3
            SubUnitPresenceAtTerritoryTrigger goal3_FamfathalOnNotSeaReady = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Perse, 0, false, false, true);
            conjonctionStep.AddSingleGoal(goal3_FamfathalOnNotSeaReady);
            
            // pour les bonus d'xp
            ScenarioGoalAccomplishedTrigger goal3_FamfathalOnNotSeaReadyAccomplished = new ScenarioGoalAccomplishedTrigger(goal3_FamfathalOnNotSeaReady, true, true, true);
            conjonctionStep.AddSingleGoal(goal3_FamfathalOnNotSeaReadyAccomplished);

            // The accomplished trigger is paired with true and the raw presence trigger with
            // false. step5_Sentence2View and step6_Sentence1View use the same true/false pairing
            // when they combine a turn counter with this trigger.
            CombinativeAccomplishedGoalsTrigger step3_RideToMassalia = new CombinativeAccomplishedGoalsTrigger(goal3_FamfathalOnNotSeaReadyAccomplished, true, goal3_FamfathalOnNotSeaReady, false, false, true, true);
            conjonctionStep.AddSingleGoal(step3_RideToMassalia);
            
            // STEP4
            List<DialogDefinition> step4Dialog = new List<DialogDefinition>();
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/3", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/4", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/5", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/6", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            step4Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/1/7", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true));

            // throneRoom is declared before step 1 but constructed only here, with step4Dialog. C#
            // definite assignment requires this assignment before step5_Sentence1 and
            // step6_Sentence1 read it as the goal they count turns from.
            throneRoom = new GameRunningTrigger(true, false, step4Dialog);
            conjonctionStep.AddSingleGoal(throneRoom);

            // STEP 5
            List<DialogDefinition> step5Dialog = new List<DialogDefinition>();
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/2", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/4", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/5", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/6", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));
            step5Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/2/7", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));

            // Counts 1 Carthage turn after throneRoom. step6_Sentence1 counts 2 from the same
            // trigger; otherwise the step 5 and step 6 pairs differ only in their dialog lists and
            // in the ID set on step5_Sentence2View.
            TurnNumberAfterGoalSwitchTrigger step5_Sentence1 = new TurnNumberAfterGoalSwitchTrigger(throneRoom, 1, CivilizationType.Carthage, true, true); // Tanit lance le premier sentence
            conjonctionStep.AddSingleGoal(step5_Sentence1);

            CombinativeAccomplishedGoalsTrigger step5_Sentence2View = new CombinativeAccomplishedGoalsTrigger(step5_Sentence1, true, step3_RideToMassalia, false, false, true, true, step5Dialog);
            // ID 1 makes executeCallbacks unhide annex goal 1. Callback 5 later terminates that
            // goal, and unhides it first if it is still hidden.
            step5_Sentence2View.SetParticularID(1);
            conjonctionStep.AddSingleGoal(step5_Sentence2View);

            // STEP 6
            List<DialogDefinition> step6Dialog = new List<DialogDefinition>();
            step6Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step6Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/2", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));
            step6Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step6Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/4", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            step6Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/3/5", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));

            TurnNumberAfterGoalSwitchTrigger step6_Sentence1 = new TurnNumberAfterGoalSwitchTrigger(throneRoom, 2, CivilizationType.Carthage, true, true); // Tanit lance le premier sentence
            conjonctionStep.AddSingleGoal(step6_Sentence1);

            // Built like step5_Sentence2View but without an ID. Its effects come through the two
            // ScenarioGoalAccomplishedTrigger links chained on it below.
            CombinativeAccomplishedGoalsTrigger step6_Sentence1View = new CombinativeAccomplishedGoalsTrigger(step6_Sentence1, true, step3_RideToMassalia, false, false, true, true, step6Dialog);
            conjonctionStep.AddSingleGoal(step6_Sentence1View);

            // pour les objectifs xp
            ScenarioGoalAccomplishedTrigger step6_SentenceView1Accomplished = new ScenarioGoalAccomplishedTrigger(step6_Sentence1View, true, true, true);
            // IDs 2 and 3 form a chain after step6_Sentence1View. ID 2 centres the camera on
            // region 38. ID 3 then removes a non-Carthage unit from 38 and drops a Carthage ship
            // there if the region is left empty.
            step6_SentenceView1Accomplished.SetParticularID(2);
            conjonctionStep.AddSingleGoal(step6_SentenceView1Accomplished);

            ScenarioGoalAccomplishedTrigger step6_SentenceView2 = new ScenarioGoalAccomplishedTrigger(step6_SentenceView1Accomplished, true, true, true);
            step6_SentenceView2.SetParticularID(3);
            conjonctionStep.AddSingleGoal(step6_SentenceView2);

            // STEP 7
            List<DialogDefinition> step7Dialog = new List<DialogDefinition>();
            step7Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/13/1", "Dialog/Rome/Marcellus_interrogative", romanHero.NamePath, false));

            // STEP 8
            List<DialogDefinition> step8Dialog = new List<DialogDefinition>();
            step8Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step8Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/2", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", false));
            step8Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/14/3", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            
            // STEP 9
            List<DialogDefinition> step9Dialog = new List<DialogDefinition>();
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/1", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/2", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, false));
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/3", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/4", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, false));
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/5", "Dialog/Carthage/Special_standard", "Carthage/Special/Name", true));
            step9Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/15/6", "Dialog/Carthage/Cedelhabal_laugh", carthaginianHero.NamePath, false));

            // Defense de Carthage
            CivilizationWipedTrigger cityWipedTrigger = new CivilizationWipedTrigger(CivilizationType.Rome, true, true); // Carthage a bien défendu la ville
            conjonctionStep.AddSingleGoal(cityWipedTrigger);

            // Defence outcome at region 51. cityWipedTrigger watches Rome, and this trigger passes
            // 4. step8_DefenseComputing combines the two as (false, true) and plays step7Dialog.
            // The triggers passing 5 and 6 stand on their own, and only the one passing 6 gets an
            // ID.
            CityDefenseAtLevelTrigger step7_DefenseInferiorWithField = new CityDefenseAtLevelTrigger(51, 4, true, true); //  Carthage n'a PAS réussi à résister
            conjonctionStep.AddSingleGoal(step7_DefenseInferiorWithField);

            CombinativeAccomplishedGoalsTrigger step8_DefenseComputing = new CombinativeAccomplishedGoalsTrigger(cityWipedTrigger, false, step7_DefenseInferiorWithField, true, false, true, true, step7Dialog);
            conjonctionStep.AddSingleGoal(step8_DefenseComputing);

            // 5 --> Inferior
            CityDefenseAtLevelTrigger step8_DefenseInferior = new CityDefenseAtLevelTrigger(51, 5, true, true, step8Dialog); //  Carthage n'a pas réussi à résister
            conjonctionStep.AddSingleGoal(step8_DefenseInferior);

            // 6 --> Superior
            CityDefenseAtLevelTrigger step9_DefenseSuperior = new CityDefenseAtLevelTrigger(51, 6, true, true, step9Dialog); // Carthage a bien défendu la ville

            // pour les xp
            step9_DefenseSuperior.SetParticularID(6);
            // ID 6 makes executeCallbacks terminate annex goal 0, the only annex goal built
            // visible.
            conjonctionStep.AddSingleGoal(step9_DefenseSuperior);

            // STEP 10
            List<DialogDefinition> step10Dialog = new List<DialogDefinition>();
            step10Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/5/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step10Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/5/2", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));
            // Region 39 is used twice: once by this item trigger, and once as the destination of a
            // UnitDisplacementEvent of _famfathal from 0 to 39 for Carthage.
            // step10_FamfathalHasBeenFound combines both with (true, true) and plays step10Dialog.
            // None of the three carries an ID, so no callback runs for them.
            ItemDisponibilityAtSpecialLocationTrigger revealContentStep10 = new ItemDisponibilityAtSpecialLocationTrigger(39, false, true); // Famfathal has been found
            conjonctionStep.AddSingleGoal(revealContentStep10);

            ParticularSubUnitDisplacmentSwitch step10Trigger = new ParticularSubUnitDisplacmentSwitch(_famfathal, true, new UnitDisplacementEvent(0, 39, CivilizationType.Carthage), true);
            conjonctionStep.AddSingleGoal(step10Trigger);

            CombinativeAccomplishedGoalsTrigger step10_FamfathalHasBeenFound = new CombinativeAccomplishedGoalsTrigger(revealContentStep10, true, step10Trigger, true, true, true, true, step10Dialog); // Famfathal has been found
            conjonctionStep.AddSingleGoal(step10_FamfathalHasBeenFound);

            // STEP 11
            List<DialogDefinition> step11Dialog = new List<DialogDefinition>();
            step11Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/11/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
            step11Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/11/2", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));

            // Carthage is nuked
            CityAtLevelTrigger step11_TempleDestructed = new CityAtLevelTrigger(24, 1, false, true);

            // CityAtLevelTrigger on region 24 with 1, paired with Carthage still owning region 24.
            // Their combination step11_Sentence1 carries ID 7, which unhides annex goal 2.
            conjonctionStep.AddSingleGoal(step11_TempleDestructed);

            // Carthage still holds Carthage
            List<CivilizationType> lcc = new List<CivilizationType>();
            lcc.Add(CivilizationType.Carthage);
            TerritoryOwnershipTrigger step11_Carthage = new TerritoryOwnershipTrigger(lcc, false, 24, false, true); // Carthage Hold Carthage
            conjonctionStep.AddSingleGoal(step11_Carthage);

            CombinativeAccomplishedGoalsTrigger step11_Sentence1 = new CombinativeAccomplishedGoalsTrigger(step11_TempleDestructed, true, step11_Carthage, true, false, true, true, step11Dialog);
            step11_Sentence1.SetParticularID(7);
            conjonctionStep.AddSingleGoal(step11_Sentence1);

            // STEP 12
            List<DialogDefinition> step12Dialog = new List<DialogDefinition>();
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/1", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/3", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/5", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            step12Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/12/6", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));

            // pour la gestion du temple
            CityBuildingPresenceTrigger templeDestroyedTrigger = new CityBuildingPresenceTrigger(24, BuildingType.Temple, false, true);
            // Absence of a Temple at region 24, paired with a second ownership trigger for 24.
            // That trigger is a new list lc and a new trigger rather than a reuse of
            // step11_Carthage. Both feed step11_Sentence2, the head of the ID 8 to 11 chain.
            conjonctionStep.AddSingleGoal(templeDestroyedTrigger);

            List<CivilizationType> lc = new List<CivilizationType>();
            lc.Add(CivilizationType.Carthage);
            TerritoryOwnershipTrigger step11_Carthage2 = new TerritoryOwnershipTrigger(lc, false, 24, false, true); // Carthage Hold Carthage
            conjonctionStep.AddSingleGoal(step11_Carthage2);

            // pour la gestion des dialogues
            CombinativeAccomplishedGoalsTrigger step11_Sentence2 = new CombinativeAccomplishedGoalsTrigger(templeDestroyedTrigger, true, step11_Carthage2, true, false, true, true, step12Dialog);
            conjonctionStep.AddSingleGoal(step11_Sentence2);

            // pour les xp
            ScenarioGoalAccomplishedTrigger step11_Sentence2Accomplished = new ScenarioGoalAccomplishedTrigger(step11_Sentence2, true, true, true);
            // IDs 8, 9, 10 and 11 follow each other link by link. 8 centres on region 37. 9
            // removes a foreign unit from 37 and gives 37 to Carthage. 10 centres on region 33. 11
            // does the same for 33 and terminates annex goal 2. Each camera move sits one link
            // before the change it shows.
            step11_Sentence2Accomplished.SetParticularID(8);
            conjonctionStep.AddSingleGoal(step11_Sentence2Accomplished);

            ScenarioGoalAccomplishedTrigger step11_Sentence3 = new ScenarioGoalAccomplishedTrigger(step11_Sentence2Accomplished, true, true, true);
            step11_Sentence3.SetParticularID(9);
            conjonctionStep.AddSingleGoal(step11_Sentence3);

            ScenarioGoalAccomplishedTrigger step11_Sentence4 = new ScenarioGoalAccomplishedTrigger(step11_Sentence3, true, true, true);
            step11_Sentence4.SetParticularID(10);
            conjonctionStep.AddSingleGoal(step11_Sentence4);

            ScenarioGoalAccomplishedTrigger step11_Sentence5 = new ScenarioGoalAccomplishedTrigger(step11_Sentence4, true, true, true);
            step11_Sentence5.SetParticularID(11);
            conjonctionStep.AddSingleGoal(step11_Sentence5);

            // STEP 13
            List<DialogDefinition> step13Dialog = new List<DialogDefinition>();
            step13Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            step13Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/2", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true));
            step13Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/3", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            step13Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/4", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, true));
            step13Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/6/5", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));

            List<DialogDefinition> step13FollowUPDialog = new List<DialogDefinition>();
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/2", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/3", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/5", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/6", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            step13FollowUPDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/10/7", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));

            List<DialogDefinition> step7Dialog0 = new List<DialogDefinition>();
            step7Dialog0.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/7/1", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, false));
            step7Dialog0.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/7/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            List<DialogDefinition> step13Dialog1 = new List<DialogDefinition>();
            step13Dialog1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/8/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));
            step13Dialog1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/8/2", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            List<DialogDefinition> step13Dialog2 = new List<DialogDefinition>();
            step13Dialog2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/9/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", false));
            // Two presence triggers for _famfathal, at regions 12 and 24, combine in
            // step12_VerolaAtCarthage with step13FollowUPDialog.
            SubUnitPresenceAtTerritoryTrigger step13_VerolaAtPlacea = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 12, false, false, true); // Verola atteint Placea
            conjonctionStep.AddSingleGoal(step13_VerolaAtPlacea);

            SubUnitPresenceAtTerritoryTrigger step13_VerolaAtCarthage = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 24, false, false, true); // Verola atteint Carthage
            conjonctionStep.AddSingleGoal(step13_VerolaAtCarthage);

            PermutativeAccomplishedGoalsTrigger step12_VerolaAtCarthage = new PermutativeAccomplishedGoalsTrigger(step13_VerolaAtPlacea, step13_VerolaAtCarthage, true, false, true, true, step13FollowUPDialog);
            conjonctionStep.AddSingleGoal(step12_VerolaAtCarthage);

            // Combines step12_VerolaAtCarthage with step3_RideToMassalia. Its ID 13 makes callback
            // 13 set _lockAtMassilia to false, which ends the pinning done by callback 12.
            PermutativeAccomplishedGoalsTrigger goal13_DisplayTurnNumberS1S = new PermutativeAccomplishedGoalsTrigger(step12_VerolaAtCarthage, step3_RideToMassalia, true, false, true, true);
            goal13_DisplayTurnNumberS1S.SetParticularID(13);
            conjonctionStep.AddSingleGoal(goal13_DisplayTurnNumberS1S);
            
            // One presence trigger per cavalry slot at region 12, slots 0 to 4. The trees below
            // are built from these exact object references. After a load they are rebuilt by the
            // base class from XML, not from the array.
            SubUnitPresenceAtTerritoryTrigger passingThroughPlacea0 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 12, false, false, true);
            conjonctionStep.AddSingleGoal(passingThroughPlacea0);

            SubUnitPresenceAtTerritoryTrigger passingThroughPlacea1 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 12, false, false, true);
            conjonctionStep.AddSingleGoal(passingThroughPlacea1);

            SubUnitPresenceAtTerritoryTrigger passingThroughPlacea2 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 12, false, false, true);
            conjonctionStep.AddSingleGoal(passingThroughPlacea2);

            SubUnitPresenceAtTerritoryTrigger passingThroughPlacea3 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 12, false, false, true);
            conjonctionStep.AddSingleGoal(passingThroughPlacea3);

            SubUnitPresenceAtTerritoryTrigger passingThroughPlacea4 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 12, false, false, true);
            conjonctionStep.AddSingleGoal(passingThroughPlacea4);

            // Pairwise tree: (0,1) and (2,3) give 0123, which is then joined with slot 4. The
            // intermediate nodes pass false as their fifth argument and the root passes true. The
            // region 18 tree below has the same shape, and its root differs only in the sixth
            // argument.
            PermutativeAccomplishedGoalsTrigger passingThroughPlacea01 = new PermutativeAccomplishedGoalsTrigger(passingThroughPlacea0, passingThroughPlacea1, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(passingThroughPlacea01);

            PermutativeAccomplishedGoalsTrigger passingThroughPlacea23 = new PermutativeAccomplishedGoalsTrigger(passingThroughPlacea2, passingThroughPlacea3, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(passingThroughPlacea23);

            PermutativeAccomplishedGoalsTrigger passingThroughPlacea0123 = new PermutativeAccomplishedGoalsTrigger(passingThroughPlacea01, passingThroughPlacea23, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(passingThroughPlacea0123);

            PermutativeAccomplishedGoalsTrigger passingThroughPlacea01234 = new PermutativeAccomplishedGoalsTrigger(passingThroughPlacea0123, passingThroughPlacea4, true, false, true, true); // This is an AND
            conjonctionStep.AddSingleGoal(passingThroughPlacea01234);

            // Joins the region 12 tree (true) with goal13_DisplayTurnNumberS1S (false) and plays
            // step13Dialog. It is the reference for the three turn counters below and, through
            // step13_MontageView, leads to ID 14.
            CombinativeAccomplishedGoalsTrigger goal13_Montage = new CombinativeAccomplishedGoalsTrigger(passingThroughPlacea01234, true, goal13_DisplayTurnNumberS1S, false, false, false, true, step13Dialog);
            conjonctionStep.AddSingleGoal(goal13_Montage);

            ScenarioGoalAccomplishedTrigger step13_MontageView = new ScenarioGoalAccomplishedTrigger(goal13_Montage, true, true, true);
            step13_MontageView.SetParticularID(14);
            conjonctionStep.AddSingleGoal(step13_MontageView);

            // STEP 13 NUMEROTATION
            TurnNumberAfterGoalSwitchTrigger is_1Turn = new TurnNumberAfterGoalSwitchTrigger(goal13_Montage, 1, CivilizationType.Carthage, true, true, step7Dialog0);
            is_1Turn.SetParticularID(14);// pour les objectifs accessoires
            conjonctionStep.AddSingleGoal(is_1Turn);

            TurnNumberAfterGoalSwitchTrigger is_2Turn = new TurnNumberAfterGoalSwitchTrigger(goal13_Montage, 2, CivilizationType.Carthage, true, true, step13Dialog1);
            is_2Turn.SetParticularID(14);// pour les objectifs accessoires
            conjonctionStep.AddSingleGoal(is_2Turn);

            TurnNumberAfterGoalSwitchTrigger is_3Turn = new TurnNumberAfterGoalSwitchTrigger(goal13_Montage, 3, CivilizationType.Carthage, false, true, step13Dialog2);
            is_3Turn.SetParticularID(14);// pour les objectifs accessoires
            conjonctionStep.AddSingleGoal(is_3Turn);

            // STEP 15
            List<DialogDefinition> step14Dialog = new List<DialogDefinition>();
            step14Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step14Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/2", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            step14Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/3", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step14Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/4", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            step14Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/16/5", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true));
            // Another _famfathal presence trigger at region 12. It differs from
            // step13_VerolaAtPlacea by passing true as its fifth argument and carrying
            // step14Dialog. No other trigger is built on it.
            SubUnitPresenceAtTerritoryTrigger newPartner = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 12, false, true, true, step14Dialog); // Verola atteint Placea
            conjonctionStep.AddSingleGoal(newPartner);

            // STEP 16
            List<DialogDefinition> step15Dialog = new List<DialogDefinition>();
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/2", "Dialog/Carthage/Famfathal_happy", _famfathal.NamePath, false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/3", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, true));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/4", "Dialog/Carthage/Famfathal_interrogative", _famfathal.NamePath, false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/5", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/6", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/7", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/8", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/9", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/10", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/11", "Dialog/Carthage/Famfathal_standard", _famfathal.NamePath, false));
            step15Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/17/12", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true));
            // Same form as newPartner, for region 13 and with the long step15Dialog. It has no ID
            // and nothing combines it.
            SubUnitPresenceAtTerritoryTrigger login = new SubUnitPresenceAtTerritoryTrigger(_famfathal, CivilizationType.Carthage, 13, false, true, true, step15Dialog);
            conjonctionStep.AddSingleGoal(login);

            // SEA JUMP

            // STEP 17
            SubUnitPresenceAtTerritoryTrigger step16_passingThroughSelinonte0 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 18, false, false, true);
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte0);

            SubUnitPresenceAtTerritoryTrigger step16_passingThroughSelinonte1 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 18, false, false, true);
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte1);

            SubUnitPresenceAtTerritoryTrigger step16_passingThroughSelinonte2 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 18, false, false, true);
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte2);

            SubUnitPresenceAtTerritoryTrigger step16_passingThroughSelinonte3 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 18, false, false, true);
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte3);

            SubUnitPresenceAtTerritoryTrigger step16_passingThroughSelinonte4 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 18, false, false, true);
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte4);

            PermutativeAccomplishedGoalsTrigger step16_passingThroughSelinonte01 = new PermutativeAccomplishedGoalsTrigger(step16_passingThroughSelinonte0, step16_passingThroughSelinonte1, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte01);

            PermutativeAccomplishedGoalsTrigger step16_passingThroughSelinonte23 = new PermutativeAccomplishedGoalsTrigger(step16_passingThroughSelinonte2, step16_passingThroughSelinonte3, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte23);

            PermutativeAccomplishedGoalsTrigger step16_passingThroughSelinonte0123 = new PermutativeAccomplishedGoalsTrigger(step16_passingThroughSelinonte01, step16_passingThroughSelinonte23, true, false, false, true); // This is an AND
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte0123);

            PermutativeAccomplishedGoalsTrigger step16_passingThroughSelinonte01234 = new PermutativeAccomplishedGoalsTrigger(step16_passingThroughSelinonte0123, step16_passingThroughSelinonte4, true, false, true, false); // This is an OR
            conjonctionStep.AddSingleGoal(step16_passingThroughSelinonte01234);

            // TEST DEFAITE
            List<ScenarioGoal> defeatConditionGoals = new List<ScenarioGoal>();
            // This defeat goal watches Carthage with (true, false), whereas cityWipedTrigger above
            // watches Rome with (true, true). It goes only into defeatConditionGoals and is never
            // passed to AddSingleGoal.
            defeatConditionGoals.Add((ScenarioGoal)new CivilizationWipedTrigger(CivilizationType.Carthage, true, false)); // Carthage has lost all it cities

            // Famfathal has disappeared from the game
            SubUnitPresenceAtTerritoryTrigger step16_FamfathalAtTheStreet0 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[0], CivilizationType.Carthage, 0, false, false, true);
            conjonctionStep.AddSingleGoal(step16_FamfathalAtTheStreet0);

            SubUnitPresenceAtTerritoryTrigger step16_FamfathalAtTheStreet1 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[1], CivilizationType.Carthage, 0, false, false, true);
            conjonctionStep.AddSingleGoal(step16_FamfathalAtTheStreet1);

            SubUnitPresenceAtTerritoryTrigger step16_FamfathalAtTheStreet2 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[2], CivilizationType.Carthage, 0, false, false, true);
            conjonctionStep.AddSingleGoal(step16_FamfathalAtTheStreet2);

            SubUnitPresenceAtTerritoryTrigger step16_FamfathalAtTheStreet3 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[3], CivilizationType.Carthage, 0, false, false, true);
            conjonctionStep.AddSingleGoal(step16_FamfathalAtTheStreet3);

            SubUnitPresenceAtTerritoryTrigger step16_FamfathalAtTheStreet4 = new SubUnitPresenceAtTerritoryTrigger(_carthagianCavalerie[4], CivilizationType.Carthage, 0, false, false, true);
            conjonctionStep.AddSingleGoal(step16_FamfathalAtTheStreet4);

            // Murdered0 pairs slot 4 at region 0 with goal3_FamfathalOnNotSeaReadyAccomplished.
            // Murdered1 pairs slots 0 and 1, and Murdered2 pairs slots 2 and 3. Murdered3 joins 1
            // and 2, and Murdered4 joins 3 with 0. The leaf pairs pass false for both operands,
            // while Murdered0, Murdered3 and Murdered4 pass true for at least one.
            CombinativeAccomplishedGoalsTrigger step16_VerolaHasNotBeenMurdered0 = new CombinativeAccomplishedGoalsTrigger(step16_FamfathalAtTheStreet4, false, goal3_FamfathalOnNotSeaReadyAccomplished, true, false, true, true);
            conjonctionStep.AddSingleGoal(step16_VerolaHasNotBeenMurdered0);

            CombinativeAccomplishedGoalsTrigger step16_VerolaHasNotBeenMurdered1 = new CombinativeAccomplishedGoalsTrigger(step16_FamfathalAtTheStreet0, false, step16_FamfathalAtTheStreet1, false, false, false, true);
            conjonctionStep.AddSingleGoal(step16_VerolaHasNotBeenMurdered1);

            // JUST IN CASE
            CombinativeAccomplishedGoalsTrigger step16_VerolaHasNotBeenMurdered2 = new CombinativeAccomplishedGoalsTrigger(step16_FamfathalAtTheStreet2, false, step16_FamfathalAtTheStreet3, false, false, false, true);
            conjonctionStep.AddSingleGoal(step16_VerolaHasNotBeenMurdered2);

            // JUST IN CASE
            CombinativeAccomplishedGoalsTrigger step16_VerolaHasNotBeenMurdered3 = new CombinativeAccomplishedGoalsTrigger(step16_VerolaHasNotBeenMurdered1, true, step16_VerolaHasNotBeenMurdered2, true, false, false, true);
            conjonctionStep.AddSingleGoal(step16_VerolaHasNotBeenMurdered3);

            CombinativeAccomplishedGoalsTrigger step16_VerolaHasNotBeenMurdered4 = new CombinativeAccomplishedGoalsTrigger(step16_VerolaHasNotBeenMurdered3, true, step16_VerolaHasNotBeenMurdered0, true, false, false, true);
            step16_VerolaHasNotBeenMurdered4.SetParticularID(15);
            conjonctionStep.AddSingleGoal(step16_VerolaHasNotBeenMurdered4);

            // Built on Murdered4 with false as its last argument, whereas every other
            // ScenarioGoalAccomplishedTrigger here passes true. It is put only into the defeat
            // list, not added with AddSingleGoal.
            ScenarioGoalAccomplishedTrigger whatever = new ScenarioGoalAccomplishedTrigger(step16_VerolaHasNotBeenMurdered4, true, true, false);

            // AND SET FAILURE CONDITION
            defeatConditionGoals.Add((ScenarioGoal)whatever);
            // Both defeat goals are handed over together as one list. ID 15 on Murdered4 sits on
            // the same path as whatever, and its callback changes the failure text key to
            // FailureMessage2.
            conjonctionStep.AddDefeatConditionORList(defeatConditionGoals);


            // STEP 14
            List<DialogDefinition> step18Dialog = new List<DialogDefinition>();
            step18Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/18/1", "Dialog/Carthage/Elephant_standard", "Scenarios/AdditionnalCharacters/Elephant", true));
            step18Dialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/3/18/2", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false));
            // Joins step3_RideToMassalia (true) with Murdered4 (false) and plays step18Dialog. It
            // has no ID, so no callback is tied to it.
            CombinativeAccomplishedGoalsTrigger step14_LastTurn = new CombinativeAccomplishedGoalsTrigger(step3_RideToMassalia, true, step16_VerolaHasNotBeenMurdered4, false, false, true, true, step18Dialog);
            conjonctionStep.AddSingleGoal(step14_LastTurn);

            // Gestion des restrictions
            conjonctionStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            conjonctionStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            conjonctionStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            conjonctionStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // The step is registered only after all goals, the defeat list and the restrictors
            // have been attached. The constructor registers no other step.
            AddScenarioStep(conjonctionStep);

            #endregion
        }

        /// <summary>
        /// Only used by the static constructor
        /// </summary>
        /// <param name="currentNode">Node pointed by this xml document where to retreive information</param>
        public ScenarioCarthage5_3(XmlNode currentNode)
            : base(currentNode)
        {
            

            // fetching additionnal fields
            XmlNode additionnalFields = currentNode.SelectSingleNode("additionnalFields");
            // Only the exact text "1" gives true; "0" or any other text gives false.
            // StaticXMLConvert writes 1 or 0, so a save followed by a load keeps the value.
            // GetNamedItem returns null for a missing attribute, so a node without lockAtMassilia
            // throws NullReferenceException here.
            _lockAtMassilia = additionnalFields.Attributes.GetNamedItem("lockAtMassilia").InnerText.CompareTo("1") == 0;

            // famfathal construciton itself
            _famfathal = new General3(additionnalFields.SelectSingleNode("famfathal").FirstChild);

            // retreiving data to build famfathal's cavalerie
            _famfathalCavalerie = Unit.CreateSubUnitFromXmlForType(additionnalFields.SelectSingleNode("famfathalCavalerie").FirstChild) as Cavalerie;
            // The array is left null and only numbers are kept. StaticXMLConvert writes those
            // numbers back while it is null, and callback 12 looks them up on the board the first
            // time it runs with the lock set. _famfathalCavalerie, by contrast, is built from its
            // own node rather than looked up by number.
            _carthagianCavalerie = null;

            // retreiving data to retreive possible Cavaleries
            XmlNode cavaleries = additionnalFields.SelectSingleNode("cavaleries");
            // Reads cavalerie0 to cavalerie4 from the cavaleries node, which must exist. A missing
            // child becomes 0, matching StaticXMLConvert, which omits empty slots.
            // Convert.ToUInt64 throws FormatException on text that is not an unsigned number.
            // Example: a save with cavalerie0=7, cavalerie1=9 and cavalerie4=12 loads as [7, 9, 0,
            // 0, 12].
            for (int i = 0; i < 5; i++)
            {
                XmlNode currentCavalerie = cavaleries.SelectSingleNode("cavalerie" + i.ToString());
                if (currentCavalerie != null)
                {
                    _carthagianCavalerieNumbersForLoad[i] = Convert.ToUInt64(currentCavalerie.InnerText);
                }
                else
                {
                    _carthagianCavalerieNumbersForLoad[i] = 0;
                }
            }
        }

        /// <summary>
        /// Save base document for this static scenario part for this dynamic type
        /// </summary>
        /// <param name="baseDocument">Local document that will represent the base type of the element pointed to by "upperNode"</param>
        /// <param name="upperNode">Node pointed by this xml document where to write information</param>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // defining the base node as scenario and adding generic fields fro every scenario
            XmlNode scenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
            // The scenario element is tagged with the literal string "ScenarioCarthage5_3", not a
            // name taken from the type. Renaming the class does not change what is written here.
            XmlAttribute typeDescriptionField = baseDocument.CreateAttribute("type"); // setting that this is a scenario static building
            typeDescriptionField.InnerText = "ScenarioCarthage5_3";
            scenarioNode.Attributes.Append(typeDescriptionField);
            // ScenarioXMLCreation writes the fields shared by all scenarios before the additional
            // ones. On load, the XmlNode constructor passes currentNode to the base constructor
            // for those fields and itself reads only additionnalFields.
            ScenarioXMLCreation(baseDocument, scenarioNode);

            // additionnal fields for this scenario
            XmlNode additionnalFields = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);
            XmlAttribute firstAdditionnaludAttribute = baseDocument.CreateAttribute("lockAtMassilia");
            firstAdditionnaludAttribute.InnerText = _lockAtMassilia ? "1" : "0";
            additionnalFields.Attributes.Append(firstAdditionnaludAttribute);

            // famfathal
            XmlNode famfathalNode = baseDocument.CreateNode(XmlNodeType.Element, "famfathal", string.Empty);
            // _famfathal writes itself inside the famfathal node. On load, only that node's
            // FirstChild is passed to the General3 constructor, so the first child General3's
            // StaticXMLConvert appends is what is read back.
            _famfathal.StaticXMLConvert(baseDocument, famfathalNode);
            additionnalFields.AppendChild(famfathalNode);

            // cavaleries
            XmlNode cavaleries = baseDocument.CreateNode(XmlNodeType.Element, "cavaleries", string.Empty);
            for (int i = 0; i < 5; ++i)
            {
                // Each number comes from one of two sources. If the array exists (a new game, or a
                // loaded game after callback 12), a slot is written when it holds a cavalry, using
                // SubUnitCurrentUniqueNumber. If the array is null (a loaded game not yet
                // rebuilt), a slot is written when its stored number is non-zero. Example: numbers
                // [7, 9, 0, 0, 12] with a null array write cavalerie0=7, cavalerie1=9 and
                // cavalerie4=12.
                if (_carthagianCavalerie == null ? _carthagianCavalerieNumbersForLoad[i] != 0 : _carthagianCavalerie[i] != null)
                {
                    XmlElement cavalerie = baseDocument.CreateElement("cavalerie" + i.ToString());
                    cavalerie.InnerText = _carthagianCavalerie == null ? _carthagianCavalerieNumbersForLoad[i].ToString() : _carthagianCavalerie[i].SubUnitCurrentUniqueNumber.ToString();
                    cavaleries.AppendChild(cavalerie);
                }
            }
            additionnalFields.AppendChild(cavaleries);

            // famfathalCavalerie
            XmlNode famfathalCavalerieNode = baseDocument.CreateNode(XmlNodeType.Element, "famfathalCavalerie", string.Empty);
            // Saved whole here, while slot 4 in cavaleries holds only its number. The XmlNode
            // constructor rebuilds it from this node's FirstChild through
            // Unit.CreateSubUnitFromXmlForType, and the as cast yields null if that result is not
            // a Cavalerie.
            _famfathalCavalerie.StaticXMLConvert(baseDocument, famfathalCavalerieNode);
            additionnalFields.AppendChild(famfathalCavalerieNode);

            // appending additionnal fielfds to the main scenario node
            scenarioNode.AppendChild(additionnalFields);
            upperNode.AppendChild(scenarioNode);
        }

        /// <summary>
        /// Execute callback while accomplishing goal
        /// </summary>
        /// <param name="boardRulesManager">Access to board states</param>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // Runs the effect of each accomplished goal ID in the order _accomplishedGoalsIDs
            // lists them. An ID matching no case does nothing, and an ID listed twice runs twice.
            // If 13 comes before 12 in the same list, _lockAtMassilia is already false when 12 is
            // reached and no cavalry is pinned.
            foreach (int i in _accomplishedGoalsIDs)
            {
                switch (i)
                {
                    case 1:
                        // Unhide misison: let's pass required
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    // Centres the view on region 38 with 1.5f. It sits one link before case 3,
                    // which acts on the same region.
                    case 2:
                        boardRulesManager.SendRegionCentringCommandToVisual(38, 1.5f); // Markus part Carthage pour une autre ville (anim : mouvements d’unités sur la carte)
                        break;
                    case 3:
                        // make sure there isnt an unit at marseille
                        if (boardRulesManager.GetUnitForRegion(38) != null && boardRulesManager.GetUnitForRegion(38).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(38));
                        }
                        // insert a ship at marseille to make sure Carthage can go
                        if (boardRulesManager.GetUnitForRegion(38) == null)
                        {
                            Ship ship = new Ship(string.Empty, CivilizationType.Carthage);
                            // The ship is created only when region 38 is empty after the removal
                            // above, so a Carthage unit already there means no ship is added. A
                            // refused drop throws, ending the loop over the remaining IDs for this
                            // call.
                            if (!boardRulesManager.CanDropUnitToRegion(ship, 38))
                            {
                                throw new Exception("[ScenarioCarthage5_3] unknow error while dropping ship at 38");
                            }
                            boardRulesManager.DropUnit(ship, 38);
                            boardRulesManager.SendSpecialDropNoiseToVisual(38);
                        }
                        break;
                    case 4:
                        // Centres on region 52 one link before case 5 drops the _famfathal army
                        // there.
                        boardRulesManager.SendRegionCentringCommandToVisual(52, 1.5f); // Fam Fathal est trouvé
                        break;
                    case 5:
                        // Region 52 is prepared before the drop. A non-Carthage unit is removed
                        // outright. A Carthage unit loses its personnage, which is teleported to
                        // the Carthage capital or removed if the teleport returns false, and is
                        // then cut down to three sub-units.
                        Unit unitEntranceOnMassilia = boardRulesManager.GetUnitForRegion(52);
                        
                        // deal with possible event owner
                        if (unitEntranceOnMassilia != null)
                        {
                            if (unitEntranceOnMassilia.Civilization != CivilizationType.Carthage)
                            {
                                boardRulesManager.BoardState.RemoveUnit(unitEntranceOnMassilia);
                            }
                            else
                            {
                                // Teleport off the personnage
                                if (unitEntranceOnMassilia.ContainsPersonnage())
                                {
                                    List<SubUnit> tpList = new List<SubUnit>();
                                    tpList.Add(unitEntranceOnMassilia.GetPersonnage());

                                    if (!boardRulesManager.TeleportSubUnits(unitEntranceOnMassilia, tpList, boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage)))
                                    {
                                        unitEntranceOnMassilia.RemoveSubUnit(unitEntranceOnMassilia.GetPersonnage());
                                    }
                                }

                                // eliminate extra subunits who came with the army
                                while (unitEntranceOnMassilia.SubUnits.Count > 3)
                                {
                                    // Removes from the front until three remain. Example:
                                    // sub-units A, B, C, D, E lose A and then B, leaving C, D and
                                    // E.
                                    unitEntranceOnMassilia.RemoveSubUnit(unitEntranceOnMassilia.SubUnits[0]);
                                }
                            }
                        }

                        // A new Carthage army holding _famfathal and _famfathalCavalerie. In the
                        // shown code this is the only place either one is put on the board.
                        Army famfathalArmy = new Army(string.Empty, CivilizationType.Carthage);
                        famfathalArmy.AddSubUnit(_famfathal);
                        famfathalArmy.AddSubUnit(_famfathalCavalerie);
                        // This slot is set again, so slot 4 follows Famfathal's cavalry even after
                        // a load, when the array was rebuilt from numbers. Until callback 12 has
                        // rebuilt it, the saved numbers stand for it.
                        if (_carthagianCavalerie != null)
                            _carthagianCavalerie[4] = _famfathalCavalerie;

                        // Same drop pattern as case 3: check with CanDropUnitToRegion, throw with
                        // a message naming region 52 if refused, then DropUnit followed by the
                        // drop sound for that region.
                        if (!boardRulesManager.CanDropUnitToRegion(famfathalArmy, 52))
                        {
                            throw new Exception("[ScenarioCarthage5_3] unknow error while dropping famfathal at 52");
                        }
                        boardRulesManager.DropUnit(famfathalArmy, 52);
                        boardRulesManager.SendSpecialDropNoiseToVisual(52);

                        // Just hacking in case there is an error
                        if (_currentEnteringWindowDefinition.AnnexGoals[1].Hidden)
                        {
                            // Case 1 normally unhides annex goal 1. This test covers case 5
                            // running while the goal is still hidden, so the goal is visible when
                            // it is marked terminated just below.
                            unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        }

                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 6:
                        // Reached from step9_DefenseSuperior (ID 6). It terminates annex goal 0,
                        // using the same true flag as cases 5 and 11.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 7:
                        // Reached from step11_Sentence1 (ID 7). It makes annex goal 2 visible;
                        // case 11, at the end of the ID 8 to 11 chain, terminates it.
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
                        break;
                    case 8:
                        boardRulesManager.SendRegionCentringCommandToVisual(37, 1.0f); // Legion romaine prend Ray
                        break;
                    case 9:
                        // The foreign unit is removed first. Ownership is then set only when
                        // region 37 has no owner or a non-Carthage owner, so an existing Carthage
                        // owner is left as it is. The camera then centres with 0.5f, where case 8
                        // used 1.0f.
                        if (boardRulesManager.GetUnitForRegion(37) != null && boardRulesManager.GetUnitForRegion(37).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(37));
                        }
                        if (boardRulesManager.BoardState.OwnerForRegion(37) == null || boardRulesManager.BoardState.OwnerForRegion(37).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.UpdateOwner(37, CivilizationType.Carthage);
                        }
                        boardRulesManager.SendRegionCentringCommandToVisual(37, 0.5f);
                        break;
                    case 10:
                        boardRulesManager.SendRegionCentringCommandToVisual(33, 1.0f); // Legion romaine prend Placea
                        break;
                    case 11:
                        // Same steps as case 9, applied to region 33, followed by terminating
                        // annex goal 2, which case 7 unhid.
                        if (boardRulesManager.GetUnitForRegion(33) != null && boardRulesManager.GetUnitForRegion(33).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(33));
                        }
                        if (boardRulesManager.BoardState.OwnerForRegion(33) == null || boardRulesManager.BoardState.OwnerForRegion(33).Civilization != CivilizationType.Carthage)
                        {
                            boardRulesManager.BoardState.UpdateOwner(33, CivilizationType.Carthage);
                        }
                        boardRulesManager.SendRegionCentringCommandToVisual(33, 0.5f);

                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 12:
                        // Does nothing once _lockAtMassilia is false. Otherwise it rebuilds the
                        // cavalry array from the saved numbers if a load left it null, then sets
                        // to 0 the movement points of every tracked cavalry inside the unit at
                        // region 12. The lock is not changed here, so this repeats each time ID 12
                        // is reported.
                        if (_lockAtMassilia)
                        {
                            if (_carthagianCavalerie == null)
                            {
                                // Rebuilds the array after a load. Slots whose number is 0 stay
                                // null, and a lookup result that is not a Cavalerie becomes null
                                // through the as cast. Once built, the array is kept, and neither
                                // this case nor StaticXMLConvert reads the numbers again.
                                _carthagianCavalerie = new Cavalerie[5];
                                for (int i2 = 0; i2 < 5; ++i2)
                                {
                                    if (_carthagianCavalerieNumbersForLoad[i2] != 0)
                                    {
                                        _carthagianCavalerie[i2] = boardRulesManager.GetSubUnitOnBoardFromID(_carthagianCavalerieNumbersForLoad[i2]) as Cavalerie;
                                    }
                                }
                            }

                            // Only the single unit in region 12 is checked. Example: if it holds
                            // the cavalries of slots 1 and 4 plus a hero, those two get 0 movement
                            // points, and slots 0, 2 and 3, wherever they are, are left as they
                            // are.
                            Unit placeaGarrison = boardRulesManager.GetUnitForRegion(12);
                         
                            if (placeaGarrison != null)
                            {
                                for (int i2 = 0; i2 < _carthagianCavalerie.Length; ++i2)
                                {
                                    if (placeaGarrison.SubUnits.Contains(_carthagianCavalerie[i2]))
                                    {
                                        _carthagianCavalerie[i2].MovementPoints = 0;
                                    }
                                }
                            }
                        }
                        break;
                    case 13:
                        // Reached from goal13_DisplayTurnNumberS1S. From then on case 12 does
                        // nothing, and StaticXMLConvert saves this value as "0" in lockAtMassilia.
                        _lockAtMassilia = false;
                        break;
                    case 14:
                        boardRulesManager.SendRegionCentringCommandToVisual(12, 1.5f); // Unit change owner at Placea
                        break;
                    case 15:
                        // Reached from step16_VerolaHasNotBeenMurdered4 (ID 15). From then on the
                        // failure text key is FailureMessage2 instead of the FailureMessage1 given
                        // in the constructor.
                        _currentEnteringWindowDefinition.MissionFailureDisplay = "Scenarios/Carthage/3/FailureMessage2";
                        break;
                }
            }
        }
    }
}
