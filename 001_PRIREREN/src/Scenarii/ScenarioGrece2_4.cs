/*
 * Builds the fourth Greek campaign scenario, in which the human plays Greece against computer-run
 * Egypt and Carthage. The board-building constructor runs once against a live BoardRulesManager:
 * it registers the three players, hands each a capital plus five more regions, builds and upgrades
 * their cities, places twelve armies and ships, stocks each side's VDLM with five generals, and
 * then wires the goal graph. That graph is split into an opening dialog step and a main step
 * holding timed triggers, territory goals, defeat conditions and restrictors. Five triggers carry
 * particular IDs (1 to 5), and executeCallbacks turns those IDs, once accomplished, into mythical
 * unit drops or annex-goal results. The XmlNode constructor and StaticXMLConvert restore and
 * persist the scenario through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using System.Xml;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// The ScenarioGrece2_4 name is written as a literal in StaticXMLConvert, so a rename of the
    /// class has to be repeated there by hand.
    /// </summary>
    public class ScenarioGrece2_4 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// Every setup call goes straight to the BoardState that was passed in, so the board must
        /// be empty of scenario content but fully created before this runs. The steps are
        /// registered with AddScenarioStep in the order they are built: step 1, then step 2.
        /// </summary>
        public ScenarioGrece2_4(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Grece/4/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>(1, 6);
            _scenarioID = 7;
            _isFreeMode = false;

            // Greece is the human civilization here, and it is also the only player created below
            // with false as the second constructor argument; the other two get true.
            _humanCivilization = CivilizationType.Grece;
            _saveEnabled = true;

            #region Parametres d'initialisation

            //***************************************************************************REGIONS
            Player player;

            //Creation des joueurs
            player = new Player(0, false, CivilizationType.Grece, "Grec");
            // Players are added in the order Greece, Egypt, Carthage, each with 0 as the first
            // argument. The names passed as the fourth argument are plain strings, not
            // localization paths.
            boardRulesManager.BoardState.AddPlayer(player);

            player = new Player(0, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(player);

            player = new Player(0, true, CivilizationType.Carthage, "Carthage");
            boardRulesManager.BoardState.AddPlayer(player);

            //Grece
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
            // Each region handed to a civilization follows the same pair of steps: any unit
            // standing on it is removed, and then the owner is set. The capital takes its owner
            // without this unit check. Greece receives regions 26, 46, 7, 27 and 11.
            if (boardRulesManager.GetUnitForRegion(26) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));
            }
            // Region 26 and region 46 also receive Greek armies later, from the unitRegionId
            // table, after their previous occupants have been cleared here.
            boardRulesManager.BoardState.UpdateOwner(26, CivilizationType.Grece);
            if (boardRulesManager.GetUnitForRegion(46) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(46));
            }
            boardRulesManager.BoardState.UpdateOwner(46, CivilizationType.Grece);
            if (boardRulesManager.GetUnitForRegion(7) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(7));
            }
            boardRulesManager.BoardState.UpdateOwner(7, CivilizationType.Grece);
            if (boardRulesManager.GetUnitForRegion(27) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(27));
            }
            boardRulesManager.BoardState.UpdateOwner(27, CivilizationType.Grece);
            if (boardRulesManager.GetUnitForRegion(11) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(11));
            }
            boardRulesManager.BoardState.UpdateOwner(11, CivilizationType.Grece);

            // The city variable is reused for every city in all three civilizations. Each lookup
            // goes through CityForRegion after the owner has been updated, so the city it returns
            // sits in a region that already belongs to the civilization being set up.
            City city;
            // Only the capitals are given the Caserne, Tir and Ecurie buildings on top of Build
            // and Upgrade. The other listed regions only get Build followed by Upgrade.
            city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            city.Build();
            city.Upgrade();
            city.SetBuildingPresence(BuildingType.Caserne, true);
            city.SetBuildingPresence(BuildingType.Tir, true);
            city.SetBuildingPresence(BuildingType.Ecurie, true);
            
            city = boardRulesManager.BoardState.CityForRegion(46);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(26);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(27);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(11);
            city.Build();
            city.Upgrade();

            //Egypte
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
            // Egypt takes regions 68, 76, 79, 66 and 63. The city steps below run on 68, 76, 66
            // and 63, as well as on the capital.
            if (boardRulesManager.GetUnitForRegion(68) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
            }
            boardRulesManager.BoardState.UpdateOwner(68, CivilizationType.Egypte);
            if (boardRulesManager.GetUnitForRegion(76) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
            }
            boardRulesManager.BoardState.UpdateOwner(76, CivilizationType.Egypte);
            if (boardRulesManager.GetUnitForRegion(79) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(79));
            }
            boardRulesManager.BoardState.UpdateOwner(79, CivilizationType.Egypte);
            if (boardRulesManager.GetUnitForRegion(66) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(66));
            }
            boardRulesManager.BoardState.UpdateOwner(66, CivilizationType.Egypte);
            if (boardRulesManager.GetUnitForRegion(63) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(63));
            }
            boardRulesManager.BoardState.UpdateOwner(63, CivilizationType.Egypte);

            // This follows the Greek capital pattern: build, upgrade, then the three buildings.
            city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            city.Build();
            city.Upgrade();
            city.SetBuildingPresence(BuildingType.Caserne, true);
            city.SetBuildingPresence(BuildingType.Tir, true);
            city.SetBuildingPresence(BuildingType.Ecurie, true);

            city = boardRulesManager.BoardState.CityForRegion(68);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(76);
            city.Build();
            city.Upgrade();
                       
            city = boardRulesManager.BoardState.CityForRegion(66);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(63);
            city.Build();
            city.Upgrade();

            //Carthage
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage), CivilizationType.Carthage);
            // Carthage takes regions 60, 58, 65, 72 and 25. Cities are then built on 60, 58, 65,
            // 25 and the capital. Regions 58, 65 and 25 come back later as Greek
            // territory-ownership goals in step 2.
            if (boardRulesManager.GetUnitForRegion(60) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(60));
            }
            boardRulesManager.BoardState.UpdateOwner(60, CivilizationType.Carthage);
            if (boardRulesManager.GetUnitForRegion(58) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(58));
            }
            boardRulesManager.BoardState.UpdateOwner(58, CivilizationType.Carthage);
            if (boardRulesManager.GetUnitForRegion(65) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(65));
            }
            boardRulesManager.BoardState.UpdateOwner(65, CivilizationType.Carthage);
            if (boardRulesManager.GetUnitForRegion(72) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(72));
            }
            boardRulesManager.BoardState.UpdateOwner(72, CivilizationType.Carthage);
            if (boardRulesManager.GetUnitForRegion(25) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(25));
            }
            boardRulesManager.BoardState.UpdateOwner(25, CivilizationType.Carthage);

            city = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            city.Build();
            city.Upgrade();
            city.SetBuildingPresence(BuildingType.Caserne, true);
            city.SetBuildingPresence(BuildingType.Tir, true);
            city.SetBuildingPresence(BuildingType.Ecurie, true);

            city = boardRulesManager.BoardState.CityForRegion(60);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(58);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(65);
            city.Build();
            city.Upgrade();

            city = boardRulesManager.BoardState.CityForRegion(25);
            city.Build();
            city.Upgrade();

            //Barbarians
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));

            // Both settings go to the rules manager rather than to BoardState, and they are
            // applied after all ownership and city changes.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);

            //***************************************************************************UNITES
            List<Unit> unitsToBeDropped = new List<Unit>();
            // The table has twelve entries, one for each unit appended below. From index 0 the
            // pairs are: Greek hero army 41, army 46, army 26, ship 49; Egyptian hero army 70,
            // army 68, army 76, ship 57; Carthaginian hero army 51, army 60, army 58, ship 44. If
            // a unit is added without a matching entry, the placement loop indexes past the end of
            // the array.
            int[] unitRegionId = new int[] { 41, 46, 26, 49, 70, 68, 76, 57, 51, 60, 58, 44 };

            // Each civilization's first army holds its Hero object. The same instance is used
            // again later, for its NamePath in dialogs and, for Greece, in the item-recuperation
            // event. It has to stay the object that is actually placed on the board.
            Hero heroGrece1 = new Hero(CivilizationType.Grece);
            // All twelve units get the same name string, "Hero " + 0, and each one takes its
            // civilization from the hero object rather than from a literal.
            Army armyGrece1 = new PRIREREN.Army("Hero " + 0, heroGrece1.Civilization);
            armyGrece1.AddSubUnit(heroGrece1);
            armyGrece1.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
            armyGrece1.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
            unitsToBeDropped.Add(armyGrece1);

            // The second and third armies swap the hero for an Eclaireur, so each army still holds
            // three sub-units.
            Army armyGrece2 = new PRIREREN.Army("Hero " + 0, heroGrece1.Civilization);
            armyGrece2.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
            armyGrece2.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
            armyGrece2.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
            unitsToBeDropped.Add(armyGrece2);

            Army armyGrece3 = new PRIREREN.Army("Hero " + 0, heroGrece1.Civilization);
            armyGrece3.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
            armyGrece3.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Grece));
            armyGrece3.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Grece));
            unitsToBeDropped.Add(armyGrece3);

            // Each civilization gets one Ship holding only one Eclaireur.
            Ship shipGrece1 = new PRIREREN.Ship("Hero " + 0, heroGrece1.Civilization);
            shipGrece1.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Grece));
            unitsToBeDropped.Add(shipGrece1);

            // The Egyptian block mirrors the Greek one, unit for unit, and fills list positions 4
            // to 7.
            Hero heroEgypte1 = new Hero(CivilizationType.Egypte);
            Army armyEgypte1 = new PRIREREN.Army("Hero " + 0, heroEgypte1.Civilization);
            armyEgypte1.AddSubUnit(heroEgypte1);
            armyEgypte1.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
            armyEgypte1.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
            unitsToBeDropped.Add(armyEgypte1);

            Army armyEgypte2 = new PRIREREN.Army("Hero " + 0, heroEgypte1.Civilization);
            armyEgypte2.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
            armyEgypte2.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
            armyEgypte2.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
            unitsToBeDropped.Add(armyEgypte2);

            Army armyEgypte3 = new PRIREREN.Army("Hero " + 0, heroEgypte1.Civilization);
            armyEgypte3.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
            armyEgypte3.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Egypte));
            armyEgypte3.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Egypte));
            unitsToBeDropped.Add(armyEgypte3);

            Ship shipEgypte1 = new PRIREREN.Ship("Hero " + 0, heroEgypte1.Civilization);
            shipEgypte1.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Egypte));
            unitsToBeDropped.Add(shipEgypte1);

            // The Carthaginian block fills positions 8 to 11.
            Hero heroCarthage1 = new Hero(CivilizationType.Carthage);
            Army armyCarthage1 = new PRIREREN.Army("Hero " + 0, heroCarthage1.Civilization);
            armyCarthage1.AddSubUnit(heroCarthage1);
            armyCarthage1.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armyCarthage1.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
            unitsToBeDropped.Add(armyCarthage1);

            Army armyCarthage2 = new PRIREREN.Army("Hero " + 0, heroCarthage1.Civilization);
            armyCarthage2.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
            armyCarthage2.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armyCarthage2.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
            unitsToBeDropped.Add(armyCarthage2);

            Army armyCarthage3 = new PRIREREN.Army("Hero " + 0, heroCarthage1.Civilization);
            armyCarthage3.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
            armyCarthage3.AddSubUnit(new Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armyCarthage3.AddSubUnit(new Tir(PRIREREN.Enums.CivilizationType.Carthage));
            unitsToBeDropped.Add(armyCarthage3);

            Ship shipCarthage1 = new PRIREREN.Ship("Hero " + 0, heroCarthage1.Civilization);
            shipCarthage1.AddSubUnit(new Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
            unitsToBeDropped.Add(shipCarthage1);

            // The loop is bounded by the list's count, not by the array's length. For example, i =
            // 4 places armyEgypte1 in region 70.
            for (int i = 0; i < unitsToBeDropped.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(unitsToBeDropped[i], unitRegionId[i]);
            }

            // Greece's VDLM is kept in its own variable because its NamePath is the speaker name
            // in many step 2 dialog lines. The Egyptian and Carthaginian ones share the reused
            // vdlm variable.
            VDLM vdlmGrece;
            vdlmGrece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            // Each side's GeneralToSoldList gets General0 through General4, created for that
            // civilization, in the same order.
            vdlmGrece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            vdlmGrece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            VDLM vdlm;
            vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            vdlm.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            vdlm.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            vdlm.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            vdlm.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            vdlm.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
            vdlm.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
            vdlm.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
            vdlm.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
            vdlm.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
            vdlm.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
            #endregion

            #region Goals
            // There are two dispensable objectives and one essential goal, all created with false.
            // The two numbers given to the dispensable objectives are passed on unchanged.
            List<VisualGoalContainer> dispensableObjectives = new List<VisualGoalContainer>();
            dispensableObjectives.Add(new VisualGoalContainer("Scenarios/Grece/4/DispensableObjective/1", false, 7000));
            dispensableObjectives.Add(new VisualGoalContainer("Scenarios/Grece/4/DispensableObjective/2", false, 5000));

            List<VisualGoalContainer> essentialGoals = new List<VisualGoalContainer>();
            essentialGoals.Add(new VisualGoalContainer("Scenarios/Grece/4/MainObjective", false, 0));

            // Both window definitions share the same goal lists. Callbacks 3, 4 and 5 later read
            // annex goals at index 0 and 1 from this entering-window definition, so those indexes
            // depend on at least two annex goals being present.
            this._currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Grece/4/Annex", "Windows/InGameCampaignWindows/Grece/visual_4", essentialGoals, dispensableObjectives, "Scenarios/Grece/4/FailureMessage");
            this._victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Grece/visual_4", "Scenarios/Dialog/Grece/4/Victory", essentialGoals, dispensableObjectives);
            #endregion

            #region ScenarioStep 1
            // Step 1 holds a single GameRunningTrigger whose only job is to play the opening
            // exchange between the Egyptian and Carthaginian heroes.
            ScenarioStep scenarioStep1 = new ScenarioStep();
            List<DialogDefinition> dialogGoal1 = new List<DialogDefinition>();
            // The final boolean alternates with the speaker: true for each Egyptian line and false
            // for each Carthaginian line in this list.
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/1", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/2", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthage1.NamePath, false));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/3", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/4", "Dialog/Carthage/Cedelhabal_interrogative", heroCarthage1.NamePath, false));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/5", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/6", "Dialog/Carthage/Cedelhabal_standard", heroCarthage1.NamePath, false));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/7", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal1.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/1/8", "Dialog/Carthage/Cedelhabal_happy", heroCarthage1.NamePath, false));
            scenarioStep1.AddSingleGoal(new GameRunningTrigger(true, false, dialogGoal1));
            this.AddScenarioStep(scenarioStep1);
            #endregion

            #region ScenarioStep 2
            // Step 2 holds every objective of the mission, plus the defeat condition and the
            // restrictors.
            ScenarioStep scenarioStep2 = new ScenarioStep();
            // grt carries no dialog. It acts as the reference goal that every
            // TurnNumberAfterGoalSwitchTrigger in this step is built against.
            GameRunningTrigger grt = new GameRunningTrigger(true, false, null);
            scenarioStep2.AddSingleGoal(grt);

            List<DialogDefinition> dialogGoal2 = new List<DialogDefinition>();
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/2", "Dialog/Grece/Vival_angry", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/3", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/4", "Dialog/Grece/Vival_standard", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/5", "Dialog/Grece/Porkous_interrogative", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/6", "Dialog/Grece/Vival_standard", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/7", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/8", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/9", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/10", "Dialog/Grece/Vival_laugh", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/11", "Dialog/Grece/Porkous_hurry", vdlmGrece.NamePath, true));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/12", "Dialog/Grece/Vival_standard", heroGrece1.NamePath, false));
            dialogGoal2.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/14/13", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));

            // This is the first trigger keyed to grt, with 2 and Greece as its arguments. It plays
            // the long exchange between Greece's VDLM and the Greek hero.
            TurnNumberAfterGoalSwitchTrigger tnc = new TurnNumberAfterGoalSwitchTrigger(grt, 2, CivilizationType.Grece, true, true, dialogGoal2);
            scenarioStep2.AddSingleGoal(tnc);

            List<DialogDefinition> dialogGoal3 = new List<DialogDefinition>();
            dialogGoal3.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/2/1", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            // The two triggers keyed to grt with 4 (Egypt) and 6 (Carthage) carry particular IDs 1
            // and 2. In executeCallbacks these drop up to two Mythique armies into the lands of
            // that civilization.
            TurnNumberAfterGoalSwitchTrigger ttt = new TurnNumberAfterGoalSwitchTrigger(grt, 4, CivilizationType.Egypte, true, true, dialogGoal3);
            ttt.SetParticularID(1);
            scenarioStep2.AddSingleGoal(ttt);

            List<DialogDefinition> dialogGoal4 = new List<DialogDefinition>();
            dialogGoal4.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/3/1", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            dialogGoal4.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/3/2", "Dialog/Carthage/Cedelhabal_angry", heroCarthage1.NamePath, false));
            dialogGoal4.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/3/3", "Dialog/Carthage/Pretre_standard", "Carthage/Pretre/Name", true));
            TurnNumberAfterGoalSwitchTrigger rrr = new TurnNumberAfterGoalSwitchTrigger(grt, 6, CivilizationType.Carthage, true, true, dialogGoal4);
            rrr.SetParticularID(2);
            scenarioStep2.AddSingleGoal(rrr);

            // ttme1 wraps an item-recuperation event built with 50 and the Greek hero. It is the
            // shared first operand of cagtPerm4 to cagtPerm7.
            ScenarioEvent teme1 = new SpecialLocationItemRecuperationEvent(50, heroGrece1, heroGrece1.Civilization);
            ScenarioSwitch ttme1 = new ScenarioSwitch(teme1, true);
            scenarioStep2.AddSingleGoal(ttme1);
            // These three triggers keyed to grt (5, 7 and 14, all Greece) have no dialog. They
            // only serve as second operands for cagtPerm4, cagtPerm5 and cagtPerm6.
            TurnNumberAfterGoalSwitchTrigger ttme3 = new TurnNumberAfterGoalSwitchTrigger(grt, 5, CivilizationType.Grece, true, true);
            scenarioStep2.AddSingleGoal(ttme3);
            TurnNumberAfterGoalSwitchTrigger ttme4 = new TurnNumberAfterGoalSwitchTrigger(grt, 7, CivilizationType.Grece, true, true);
            scenarioStep2.AddSingleGoal(ttme4);
            TurnNumberAfterGoalSwitchTrigger ttme5 = new TurnNumberAfterGoalSwitchTrigger(grt, 14, CivilizationType.Grece, true, true);
            scenarioStep2.AddSingleGoal(ttme5);


            List<DialogDefinition> dialogGoalPerm4 = new List<DialogDefinition>();
            dialogGoalPerm4.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/4/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoalPerm4.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/4/2", "Dialog/Grece/Vival_angry", heroGrece1.NamePath, true));
            // cagtPerm4, cagtPerm5 and cagtPerm6 share the same shape. Each pairs ttme1 flagged
            // false with one of ttme3, ttme4 or ttme5 flagged true, and each plays its own dialog.
            CombinativeAccomplishedGoalsTrigger cagtPerm4 = new CombinativeAccomplishedGoalsTrigger(ttme1, false, ttme3, true, false, true, true, dialogGoalPerm4);
            scenarioStep2.AddSingleGoal(cagtPerm4);

            List<DialogDefinition> dialogGoalPerm5 = new List<DialogDefinition>();
            dialogGoalPerm5.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/5/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoalPerm5.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/5/2", "Dialog/Grece/Vival_standard", heroGrece1.NamePath, false));
            CombinativeAccomplishedGoalsTrigger cagtPerm5 = new CombinativeAccomplishedGoalsTrigger(ttme1, false, ttme4, true, false, true, true, dialogGoalPerm5);
            scenarioStep2.AddSingleGoal(cagtPerm5);

            List<DialogDefinition> dialogGoalPerm6 = new List<DialogDefinition>();
            dialogGoalPerm6.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/6/1", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));
            dialogGoalPerm6.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/6/2", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));
            dialogGoalPerm6.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/6/3", "Dialog/Grece/Porkous_interrogative", vdlmGrece.NamePath, true));
            CombinativeAccomplishedGoalsTrigger cagtPerm6 = new CombinativeAccomplishedGoalsTrigger(ttme1, false, ttme5, true, false, true, true, dialogGoalPerm6);
            // cagtPerm6 is the combination built on the trigger keyed to 14. Its ID 5 makes
            // executeCallbacks mark annex goal 0 as failed.
            cagtPerm6.SetParticularID(5);
            scenarioStep2.AddSingleGoal(cagtPerm6);

            List<DialogDefinition> dialogGoalPerm7 = new List<DialogDefinition>();
            dialogGoalPerm7.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/7/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, true));

            // cagtPerm7 reverses the flags: ttme1 is true and cagtPerm6 is false. It plays one
            // line from Greece's VDLM and has no callback ID.
            CombinativeAccomplishedGoalsTrigger cagtPerm7 = new CombinativeAccomplishedGoalsTrigger(ttme1, true, cagtPerm6, false, false, true, true, dialogGoalPerm7);
            scenarioStep2.AddSingleGoal(cagtPerm7);

            List<DialogDefinition> dialogGoalPerm8 = new List<DialogDefinition>();
            dialogGoalPerm8.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/8/1", "Dialog/Grece/Porkous_happy", vdlmGrece.NamePath, true));
            dialogGoalPerm8.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/8/2", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));
            dialogGoalPerm8.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/8/3", "Dialog/Grece/Porkous_standard", vdlmGrece.NamePath, true));

            // ttme wraps an ItemTradingEvent built with 50 and true. It is added to the step
            // before cagtPerm8, which depends on it.
            ScenarioEvent teme = new ItemTradingEvent(50, true);
            ScenarioSwitch ttme = new ScenarioSwitch(teme, true);
            scenarioStep2.AddSingleGoal(ttme);

            // cagtPerm8 pairs ttme (true) with cagtPerm6 (false) and carries ID 3, which marks
            // annex goal 0 as accomplished. Together with ID 5 on cagtPerm6, this gives annex goal
            // 0 both a success path and a failure path.
            CombinativeAccomplishedGoalsTrigger cagtPerm8 = new CombinativeAccomplishedGoalsTrigger(ttme, true, cagtPerm6, false, false, true, true, dialogGoalPerm8);
            cagtPerm8.SetParticularID(3);
            scenarioStep2.AddSingleGoal(cagtPerm8);

            List<DialogDefinition> dialogGoal15 = new List<DialogDefinition>();
            dialogGoal15.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/9/1", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true));
            dialogGoal15.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/9/2", "Dialog/Grece/Vival_standard", heroGrece1.NamePath, false));
            dialogGoal15.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/9/3", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true));
            dialogGoal15.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/9/4", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));
            dialogGoal15.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/9/5", "Dialog/Grece/Infanterie_standard", "Grece/Infanterie/Name", true));
            List<CivilizationType> objective15 = new List<CivilizationType>();
            objective15.Add(CivilizationType.Grece);
            // This ownership goal is on region 25, one of the regions given to Carthage during
            // setup, with only Greece in the target list. Its ID 4 marks annex goal 1 as
            // accomplished.
            TerritoryOwnershipTrigger scenarioGoal15 = new TerritoryOwnershipTrigger(objective15, false, 25, true, true, dialogGoal15);
            scenarioGoal15.SetParticularID(4);
            scenarioStep2.AddSingleGoal(scenarioGoal15);

            // dialogGoal16 is built here but only attached further down, to cagt19.
            List<DialogDefinition> dialogGoal16 = new List<DialogDefinition>();
            dialogGoal16.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/10/1", "Dialog/Carthage/Cedelhabal_angry", heroCarthage1.NamePath, true));
            dialogGoal16.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/10/2", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));

            List<CivilizationType> objective16 = new List<CivilizationType>();
            objective16.Add(CivilizationType.Grece);
            // Regions 58 and 65 both began as Carthaginian cities. Both goals share objective16,
            // so they also share the Greece-only target list.
            TerritoryOwnershipTrigger scenarioGoal16 = new TerritoryOwnershipTrigger(objective16, false, 58, true, true);
            scenarioStep2.AddSingleGoal(scenarioGoal16);
            TerritoryOwnershipTrigger scenarioGoal17 = new TerritoryOwnershipTrigger(objective16, false, 65, true, true);
            scenarioStep2.AddSingleGoal(scenarioGoal17);
            // cagt16 and cagt17 are mirror images: the true flag sits on region 58 in one and on
            // region 65 in the other. cagt18 combines the two through
            // PermutativeAccomplishedGoalsTrigger.
            CombinativeAccomplishedGoalsTrigger cagt16 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal16, true, scenarioGoal17, false, false, true, true);
            scenarioStep2.AddSingleGoal(cagt16);
            CombinativeAccomplishedGoalsTrigger cagt17 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal16, false, scenarioGoal17, true, false, true, true);
            scenarioStep2.AddSingleGoal(cagt17);
            PermutativeAccomplishedGoalsTrigger cagt18 = new PermutativeAccomplishedGoalsTrigger(cagt16, cagt17, true, false, true, true);
            scenarioStep2.AddSingleGoal(cagt18);
            // Carthage being wiped out is one operand of cagt19, where it is flagged false against
            // cagt18 flagged true. The Carthaginian hero's dialog is attached to cagt19, not to
            // this trigger.
            CivilizationWipedTrigger scenarioGoal19 = new CivilizationWipedTrigger(CivilizationType.Carthage, true, true);
            scenarioStep2.AddSingleGoal(scenarioGoal19);

            CombinativeAccomplishedGoalsTrigger cagt19 = new CombinativeAccomplishedGoalsTrigger(cagt18, true, scenarioGoal19, false, false, true, true, dialogGoal16);
            scenarioStep2.AddSingleGoal(cagt19);

            List<DialogDefinition> dialogGoal17 = new List<DialogDefinition>();
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/1", "Dialog/Egypte/Dhan_angry", heroEgypte1.NamePath, true));
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/2", "Dialog/Grece/Vival_interrogative", heroGrece1.NamePath, false));
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/3", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/4", "Dialog/Grece/Vival_sad", heroGrece1.NamePath, false));
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/5", "Dialog/Egypte/Dhan_standard", heroEgypte1.NamePath, true));
            dialogGoal17.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/11/6", "Dialog/Grece/Vival_sad", heroGrece1.NamePath, false));

            List<CivilizationType> objective17 = new List<CivilizationType>();
            objective17.Add(CivilizationType.Grece);
            // The Egyptian branch repeats the Carthaginian structure. An ownership goal on region
            // 68, which began as an Egyptian city, is mirrored against a unit-displacement switch.
            TerritoryOwnershipTrigger scenarioGoal20 = new TerritoryOwnershipTrigger(objective17, false, 68, true, true);
            scenarioStep2.AddSingleGoal(scenarioGoal20);

            // UnitDisplacementEvent is built with 0, 64 and Greece. It takes the place that the
            // second ownership goal held in the Carthaginian branch.
            ScenarioEvent scenarioEvent18 = new UnitDisplacementEvent(0, 64, CivilizationType.Grece);
            ScenarioSwitch ttme8 = new ScenarioSwitch(scenarioEvent18, true);
            scenarioStep2.AddSingleGoal(ttme8);

            // cagt20 and cagt21 flip the true flag between scenarioGoal20 and ttme8, and cagt22
            // combines them the same way cagt18 does.
            CombinativeAccomplishedGoalsTrigger cagt20 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal20, true, ttme8, false, false, true, true);
            scenarioStep2.AddSingleGoal(cagt20);
            CombinativeAccomplishedGoalsTrigger cagt21 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal20, false, ttme8, true, false, true, true);
            scenarioStep2.AddSingleGoal(cagt21);
            PermutativeAccomplishedGoalsTrigger cagt22 = new PermutativeAccomplishedGoalsTrigger(cagt20, cagt21, true, false, true, true);
            scenarioStep2.AddSingleGoal(cagt22);

            CivilizationWipedTrigger scenarioGoal21 = new CivilizationWipedTrigger(CivilizationType.Egypte, true, true);
            scenarioStep2.AddSingleGoal(scenarioGoal21);

            // cagt23 pairs cagt22 (true) with Egypt wiped out (false) and plays the Egyptian
            // hero's six-line exchange.
            CombinativeAccomplishedGoalsTrigger cagt23 = new CombinativeAccomplishedGoalsTrigger(cagt22, true, scenarioGoal21, false, false, true, true, dialogGoal17);
            scenarioStep2.AddSingleGoal(cagt23);

            List<DialogDefinition> dialogGoalPerm9 = new List<DialogDefinition>();
            dialogGoalPerm9.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/12/1", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true));
            dialogGoalPerm9.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/12/2", "Dialog/Grece/Vival_angry", heroGrece1.NamePath, false));
            dialogGoalPerm9.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/12/3", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true));

            List<DialogDefinition> dialogGoalPerm10 = new List<DialogDefinition>();
            dialogGoalPerm10.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/13/1", "Dialog/Grece/Pretre_standard", "Grece/Pretre/Name", true));
            dialogGoalPerm10.Add(new DialogDefinition("Scenarios/Dialog/Grece/4/13/2", "Dialog/Grece/Vival_sad", heroGrece1.NamePath, false));

            List<CivilizationType> objective18 = new List<CivilizationType>();
            objective18.Add(CivilizationType.Grece);
            // Regions 70 and 51 are where the Egyptian and Carthaginian hero armies start. These
            // two ownership goals pass false as their last argument, while every other ownership
            // goal in this step passes true.
            TerritoryOwnershipTrigger scenarioGoal22 = new TerritoryOwnershipTrigger(objective18, false, 70, true, false);
            scenarioStep2.AddSingleGoal(scenarioGoal22);
            TerritoryOwnershipTrigger scenarioGoal23 = new TerritoryOwnershipTrigger(objective18, false, 51, true, false);
            scenarioStep2.AddSingleGoal(scenarioGoal23);
            // cagt24 and cagt25 split on which of the two regions is flagged true. They also
            // differ in their sixth argument, false for cagt24 and true for cagt25, and each plays
            // a different priest dialog.
            CombinativeAccomplishedGoalsTrigger cagt24 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal22, true, scenarioGoal23, false, false, false, true, dialogGoalPerm9);
            scenarioStep2.AddSingleGoal(cagt24);
            CombinativeAccomplishedGoalsTrigger cagt25 = new CombinativeAccomplishedGoalsTrigger(scenarioGoal22, false, scenarioGoal23, true, false, true, true, dialogGoalPerm10);
            scenarioStep2.AddSingleGoal(cagt25);

            // The only defeat condition in step 2 is Greece being wiped out, built with true,
            // false where the victory-side wipe triggers use true, true.
            scenarioStep2.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Grece, true, false));

            // Four restrictors are added, each wrapping a StrategicEventPullingEvent with a
            // different number. The numbers are passed through unchanged.
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // Step 2 is registered after step 1 and is the last step of the scenario.
            this.AddScenarioStep(scenarioStep2);

            #endregion
        }

        /// <summary>
        /// Loads the base scenario from the XML node
        /// </summary>
        /// <param name="currentNode">The XML node</param>
        public ScenarioGrece2_4(XmlNode currentNode)
            : base(currentNode)
        {
        }

        #region ISerializationViaXML Membres

        /// <summary>
        /// Sets up an XML node containing all the unchanged variables for this scenario
        /// </summary>
        /// <param name="baseDocument">The base document of the scenario</param>
        /// <param name="upperNode">The place where the node should be attached</param>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // The element name "scenario" and the type attribute are written first, and the base
            // ScenarioXMLCreation then fills the same node.
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
            XmlAttribute xa = baseDocument.CreateAttribute("type");
            // This literal is the class name, so it stays correct only as long as the class keeps
            // that name.
            xa.InnerText = "ScenarioGrece2_4";
            currentNode.Attributes.Append(xa);

            ScenarioXMLCreation(baseDocument, currentNode);

            // The node is attached to upperNode only after it has been filled completely.
            upperNode.AppendChild(currentNode);
        }

        #endregion

        #region Callbacks management
        /// <summary>
        /// Executes callbacks summoned by goals and events
        /// </summary>
        /// <param name="boardRulesManager">The instance of the board rules manager</param>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // Each accomplished ID runs its case once for every time it appears in
            // _accomplishedGoalsIDs. IDs outside 1 to 5 match no case and do nothing.
            foreach (int goalID in _accomplishedGoalsIDs)
            {
                switch (goalID)
                {
                    //Adds mythical units to Egypte
                    case 1:
                        // The drop is tried twice. On each pass the candidate regions are rebuilt,
                        // so the second pass sees the board as it stands after the first drop.
                        for (int i = 0; i < 2; i++)
                        {
                            List<int> regions = new List<int>();
                            //Searching the regions to drop a special unit
                            for (int j = 1; j <= MapInfo.Instance.RegionCount; j++)
                            {
                                // The owner is checked for null before its Civilization is read,
                                // because unowned regions return no owner.
                                if (boardRulesManager.BoardState.OwnerForRegion(j) != null
                                    && boardRulesManager.BoardState.OwnerForRegion(j).Civilization == CivilizationType.Egypte)
                                {
                                    Unit unit = boardRulesManager.GetUnitForRegion(j);
                                    // A region qualifies if it has no unit or if its unit holds
                                    // fewer than 5 sub-units. For example, with Egypt holding 63
                                    // (empty), 66 (3 sub-units) and 68 (5 sub-units), the
                                    // candidates are [63, 66].
                                    if (unit == null || (unit != null && unit.SubUnits.Count < 5))
                                    {
                                        regions.Add(j);
                                    }
                                }
                            }
                            //If there is at least one region where the special unit can be dropped
                            if (regions.Count > 0)
                            {
                                // Each pass creates a new single-sub-unit Egyptian army with an
                                // empty name, holding one Mythique.
                                Army hoplite = new Army(string.Empty, CivilizationType.Egypte);
                                hoplite.AddSubUnit(new Mythique(CivilizationType.Egypte));
                                //Selecting the region
                                int regionForGoal2 = regions[RandomGenerator.Instance.Next(regions.Count)];
                                // The drop goes through the rules manager rather than
                                // BoardState.AddUnit, which the constructor used. The sound cue
                                // and the centring command are then sent for the same region.
                                boardRulesManager.DropUnit(hoplite, regionForGoal2);
                                boardRulesManager.SendSpecialDropNoiseToVisual(regionForGoal2);
                                //Send a message to the user to make him realize what is happening
                                boardRulesManager.SendRegionCentringCommandToVisual(regionForGoal2, 1f);
                            }
                        }
                        // If Egypt owns no qualifying region on a pass, that pass does nothing and
                        // no error is raised.
                        break;
                    //Adds mythical units to Carthage
                    case 2:
                        // This case is identical to case 1, except that it tests for Carthage
                        // ownership and drops a Carthaginian Mythique army.
                        for (int i = 0; i < 2; i++)
                        {
                            List<int> regions = new List<int>();
                            //Searching the regions to drop a special unit
                            for (int j = 1; j <= MapInfo.Instance.RegionCount; j++)
                            {
                                if (boardRulesManager.BoardState.OwnerForRegion(j) != null
                                    && boardRulesManager.BoardState.OwnerForRegion(j).Civilization == CivilizationType.Carthage)
                                {
                                    Unit unit = boardRulesManager.GetUnitForRegion(j);
                                    if (unit == null || (unit != null && unit.SubUnits.Count < 5))
                                    {
                                        regions.Add(j);
                                    }
                                }
                            }
                            //If there is at least one region where the special unit can be dropped
                            if (regions.Count > 0)
                            {
                                Army collossus = new Army(string.Empty, CivilizationType.Carthage);
                                collossus.AddSubUnit(new Mythique(CivilizationType.Carthage));
                                //Selecting the region
                                int regionForGoal2 = regions[RandomGenerator.Instance.Next(regions.Count)];
                                boardRulesManager.DropUnit(collossus, regionForGoal2);
                                boardRulesManager.SendSpecialDropNoiseToVisual(regionForGoal2);
                                //Send a message to the user to make him realize what is happening
                                boardRulesManager.SendRegionCentringCommandToVisual(regionForGoal2, 1f);
                            }
                        }
                        break;
                    //Accomplishes annex goal 1
                    case 3:
                        // true passes annex goal 0 as accomplished. Case 5 sends the same goal
                        // with false, so whichever of IDs 3 and 5 comes later in the collection is
                        // the last to mark it.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    //Accomplishes annex goal 2
                    case 4:
                        // Annex goal 1 is driven only by the Greek ownership of region 25 (ID 4),
                        // and nothing in this file marks it as failed.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    //Fails annex goal 1
                    case 5:
                        // ID 5 comes from cagtPerm6, the combination built on the trigger keyed to
                        // 14.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                }
            }
        }
        #endregion

    }
}
