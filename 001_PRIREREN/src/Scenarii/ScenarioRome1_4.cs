/*
 * Sets up one campaign mission. The first constructor fills the board with two players, their
 * capitals, barbarian armies and starting units, and changes some board rules. It then defines the
 * briefing, victory and restrictor dialogs and adds a starting step plus a main step of goals,
 * restrictors and a defeat condition. The XML constructor and StaticXMLConvert restore and save
 * the mission through the base Scenario, tagging the element with the class name. executeCallbacks
 * turns the IDs in _accomplishedGoalsIDs, which match the values passed to SetParticularID on four
 * triggers, into optional objectives marked as finished.
 */
using System.Collections.Generic;
using System.Linq;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

using System.Xml;

namespace PRIREREN.Scenarii
{
    public class ScenarioRome1_4 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// All setup writes to boardRulesManager.BoardState. Each capital is given its owner before
        /// its City is fetched from that region and upgraded.
        /// </summary>
        public ScenarioRome1_4(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Rome/4/Title")
        {
            //base construction
			_startupSoundtrack = new KeyValuePair<int, int>(1, 3);
            _scenarioID = 3;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Rome;
            _saveEnabled = true;

            //players
            Player player = new Player(5100, false, CivilizationType.Rome, "Romain");
            // Rome is the human player and Egypte the computer player. These are the only two
            // players added here, so the other civilizations appear only as barbarian armies.
            boardRulesManager.BoardState.AddPlayer(player);

            Player computer = new Player(100, true, CivilizationType.Egypte, "Egyptien");
            boardRulesManager.BoardState.AddPlayer(computer);

            //cities (dynamic capitals ar disabled)
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
            // Build followed by two Upgrade calls raises the Roman capital, and Caserne, Tir and
            // Ecurie are then set present. Egypt's capital below gets an identical setup.
            City playerCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			playerCapital.Build();
            playerCapital.Upgrade();
            playerCapital.Upgrade();
			playerCapital.SetBuildingPresence(BuildingType.Caserne, true);
			playerCapital.SetBuildingPresence(BuildingType.Tir, true);
			playerCapital.SetBuildingPresence(BuildingType.Ecurie, true);

			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
            City computerCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            computerCapital.Build();
            computerCapital.Upgrade();
            computerCapital.Upgrade();
			computerCapital.SetBuildingPresence(BuildingType.Caserne, true);
			computerCapital.SetBuildingPresence(BuildingType.Tir, true);
			computerCapital.SetBuildingPresence(BuildingType.Ecurie, true);

            //create barbarians
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            // Barbarian armies start at the capital regions of Perse, Carthage and Grece, which
            // have no player in this mission.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));

            //units
            List<Unit> unitsTMP = new List<Unit>();

            // Each position pairs with unitsTMP by index in the loop below. Index 0 takes land1, 1
            // takes navalUnit1 at region 22, 2 takes land2, and 3 takes navalUnit2 at region 62.
            // Adding a unit needs a position at the same index, or the loop runs past the end of
            // this array.
            int[] unitsPositions = {        boardRulesManager.GetCapitalForCivilization( CivilizationType.Rome),
                                            22,
                                            boardRulesManager.GetCapitalForCivilization( CivilizationType.Egypte),
                                            62 };

            //hero unit
            Hero romein = new Hero(CivilizationType.Rome);

            // Although named "Hero 0", this army holds only an Eclaireur. The Roman hero travels
            // in navalUnit1 with two Infanterie and two Tir.
            Army land1 = new Army("Hero " + (0), player.Civilization);
            land1.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Rome));
            unitsTMP.Add(land1);

            Ship navalUnit1 = new Ship("", CivilizationType.Rome);
            navalUnit1.AddSubUnit(romein);
            navalUnit1.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
            navalUnit1.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
            navalUnit1.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
            navalUnit1.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
            unitsTMP.Add(navalUnit1);

            navalUnit1.OnNextTurn();

            //cpu hero unit
            Hero cpuGenie = new Hero(CivilizationType.Egypte);

            // Egypt's hero leads a land army of two Infanterie and two Tir, and Egypt's ship
            // carries only an Eclaireur. This is the Roman setup with the land and sea roles
            // swapped.
            Army land2 = new Army("Hero " + (0), cpuGenie.Civilization);
            land2.AddSubUnit(cpuGenie);
            land2.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Egypte));
            land2.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Egypte));
            land2.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Egypte));
            land2.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Egypte));
            unitsTMP.Add(land2);

            Ship navalUnit2 = new Ship("", CivilizationType.Egypte);
            navalUnit2.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Egypte));
            unitsTMP.Add(navalUnit2);

            navalUnit2.OnNextTurn();
            for (int i = 0; i < unitsTMP.Count; ++i)
            {
                // i walks unitsTMP, so unitsPositions must have at least unitsTMP.Count entries.
                boardRulesManager.BoardState.AddUnit(unitsTMP[i], unitsPositions[i]);
            }

            //modify boardRulesManager
            boardRulesManager.DisableFirstTurn();
            // Random events from the manager are switched off for this mission, and dynamic
            // capitals are switched off right after.
            boardRulesManager.RandomEventsEnabled = false;
            boardRulesManager.SetDynamicCapitals(false);

            //restrictor dialog part
            VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(1);

            // Region 1's VDLM offers five Roman generals, General0 to General4. Its NamePath is
            // reused as the speaker name in every dialog of this mission.
            vdlm.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            vdlm.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            vdlm.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            vdlm.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            vdlm.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

            List<string> restrictorDialogList = new List<string>();
            restrictorDialogList.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
            restrictorDialogList.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
            restrictorDialogList.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
            restrictorDialogList.Add("Scenarios/Dialog/Rome/RestrictorWarning3");

            // The restrictor warning preface holds the four RestrictorWarning text keys, an empty
            // first argument, the Ploucus_standard image path and the VDLM speaker name.
            _restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty, restrictorDialogList, "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true);

            // The three optional objectives are handed, in this order, to both the entering window
            // and the victory window. Their numbers 3000, 6000 and 6000 are passed unchanged.
            List<VisualGoalContainer> dispensableGoalList = new List<VisualGoalContainer>();
            dispensableGoalList.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/1",
																	false,
																	3000));
            dispensableGoalList.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/2",
																	false,
																	6000));
            dispensableGoalList.Add(new VisualGoalContainer("Scenarios/Rome/4/DispensableObjective/3",
																	false,
																	6000));

            //beginning window definition
            List<VisualGoalContainer> mandatoryGoalList = new List<VisualGoalContainer>();
            // This is the single main objective. The same two list objects are given to both
            // windows, so each window refers to the same goal instances.
            mandatoryGoalList.Add(new VisualGoalContainer("Scenarios/Rome/4/MainObjective", false, 0));

            // The defeat description key is PlayerDefeat/<n>/Description, with n from
            // RandomGenerator.Instance.Next(5). It is chosen once, when the scenario is built, not
            // when the player loses.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Rome/4/Annex", "Windows/InGameCampaignWindows/Rome/visual_4", mandatoryGoalList, dispensableGoalList, "PlayerDefeat/" + RandomGenerator.Instance.Next(5) + "/Description");

            //victory window definition
            _victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_4", "Scenarios/Dialog/Rome/4/Victory", mandatoryGoalList, dispensableGoalList);

            //first step : board starting
            ScenarioStep begStep = new ScenarioStep();

            List<DialogDefinition> dislogList = new List<DialogDefinition>();
			dislogList.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/1/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			dislogList.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/1/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));

			// The first step holds only a GameRunningTrigger carrying the two opening dialogs. It
			// has no restrictor and no defeat condition.
			begStep.AddSingleGoal(new GameRunningTrigger(true,
															false,
															dislogList));

			AddScenarioStep(begStep);

            //2nd step : getting reinforcement objectives
            ScenarioStep midStep = new ScenarioStep();
            // All mission objectives, the restrictors and the defeat condition below sit in this
            // single main step.
            midStep.Label = "Scenarios/Goal/Rome/4/1";

            //the enemy must be defeated
            midStep.AddSingleGoal(new CivilizationWipedTrigger(CivilizationType.Egypte, false));

			List<DialogDefinition> dialogList2 = new List<DialogDefinition>();
			dialogList2.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/2/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			dialogList2.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/2/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));

            // This switch fires when Rome takes territory 51. The same instance is added to the
            // step and handed to the accomplished-goal trigger that plays dialogList2.
            ScenarioSwitch switch2 = new ScenarioSwitch(new TerritoryTakingEvent(CivilizationType.Rome, 51, null, null), true);
            midStep.AddSingleGoal(switch2);
            ScenarioGoalAccomplishedTrigger mandatoryGoalTrigger1 = new ScenarioGoalAccomplishedTrigger(switch2, true, true, true, dialogList2);
            midStep.AddSingleGoal(mandatoryGoalTrigger1);

			List<DialogDefinition> dialogList4 = new List<DialogDefinition>();
			dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/4/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/4/2", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, false));

			// Watches region 51, the same region taken above, with a level argument of 4.
			midStep.AddSingleGoal(new CityAtLevelTrigger(51, 4, true, true, dialogList4));

			List<DialogDefinition> dialogList6 = new List<DialogDefinition>();
			dialogList6.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/6/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			dialogList6.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/6/2", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, false));

			// Follows the same switch-plus-trigger pattern, built on a TurnEndingEvent with 4 and
			// Egypte; the trigger plays dialogList6.
			ScenarioSwitch switch4 = new ScenarioSwitch(new TurnEndingEvent(4, CivilizationType.Egypte), true);
			midStep.AddSingleGoal(switch4);
			ScenarioGoalAccomplishedTrigger mandatoryGoalTrigger2 = new ScenarioGoalAccomplishedTrigger(switch4, true, true, true, dialogList6);
			midStep.AddSingleGoal(mandatoryGoalTrigger2);

			List<DialogDefinition> dialogList12 = new List<DialogDefinition>();
			dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/13/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));

			List<CivilizationType> civList = new List<CivilizationType>();

			civList.Add(CivilizationType.Rome);
			// Territories 66 and 68 each get their own trigger, each with its own one-entry
			// civilization list holding Rome.
			midStep.AddSingleGoal(new TerritoryOwnershipTrigger(civList, false, 66, true, true, dialogList12));

			List<DialogDefinition> dialogList13 = new List<DialogDefinition>();
			dialogList13.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/14/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));

			List<CivilizationType> civList2 = new List<CivilizationType>();

			civList2.Add(CivilizationType.Rome);
			midStep.AddSingleGoal(new TerritoryOwnershipTrigger(civList2, false, 68, true, true, dialogList13));

			List<DialogDefinition> dialogList15 = new List<DialogDefinition>();
			dialogList15.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/12/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));

			// ID 3 ties this trigger to case 3 in executeCallbacks, which marks the third optional
			// objective with true.
			ItemPossessionTrigger itp = new ItemPossessionTrigger(15, null, CivilizationType.Rome, true, true, true, dialogList15);
			itp.SetParticularID(3);

			midStep.AddSingleGoal(itp);

			ItemDisponibilityAtSpecialLocationTrigger iptt = new ItemDisponibilityAtSpecialLocationTrigger(77, false, true);

			midStep.AddSingleGoal(iptt);

			// caat combines itp and iptt, the same instances already added to the step, and
			// carries ID 4. Case 4 marks that same third objective with false instead of true.
			CombinativeAccomplishedGoalsTrigger caat = new CombinativeAccomplishedGoalsTrigger(itp, false, iptt, false, false, true, true);
			caat.SetParticularID(4);

			midStep.AddSingleGoal(caat);

			List<DialogDefinition> dialogList8 = new List<DialogDefinition>();
			dialogList8.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/7/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
            // This switch fires when a Mythique sub-unit is bought, matched by type name through
            // CityUnitShoppingEvent, and it plays dialogList8.
            midStep.AddSingleGoal(new ScenarioSwitch(new CityUnitShoppingEvent(typeof(Mythique).Name), true, dialogList8));

			List<DialogDefinition> dialogList9 = new List<DialogDefinition>();
			dialogList9.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/8/1", "Dialog/Rome/Ploucus_angry", vdlm.NamePath, true));
			// ID 2 makes case 2 in executeCallbacks mark the second optional objective with true.
			UnitTypeRecruitMeter utrm = new UnitTypeRecruitMeter(3, typeof(Mythique), CivilizationType.Rome, false, true, dialogList9);
			utrm.SetParticularID(2);

			midStep.AddSingleGoal(utrm);

			List<DialogDefinition> dialogList10 = new List<DialogDefinition>();
			dialogList10.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/9/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			midStep.AddSingleGoal(new ShipsRecruitedMeter(1, PRIREREN.Enums.CivilizationType.Rome, false, true, dialogList10));

			List<DialogDefinition> dialogList11 = new List<DialogDefinition>();
			dialogList11.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/10/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));
			// ID 1 makes case 1 mark the first optional objective with true. This trigger counts 3
			// of type Ship, while unob2 below counts 5 of type Army and gets no ID, so unob2
			// reaches no callback.
			UnitsNumberOnBoardTrigger unob = new UnitsNumberOnBoardTrigger(3, false, typeof(Ship), CivilizationType.Rome, true, true, dialogList11);
			unob.SetParticularID(1);

			midStep.AddSingleGoal(unob);

			List<DialogDefinition> dialogList14 = new List<DialogDefinition>();
			dialogList14.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/5/1", "Dialog/Rome/Ploucus_happy", vdlm.NamePath, true));

			UnitsNumberOnBoardTrigger unob2 = new UnitsNumberOnBoardTrigger(5, false, typeof(Army), CivilizationType.Rome, true, true, dialogList14);

			midStep.AddSingleGoal(unob2);

			List<DialogDefinition> dialogList16 = new List<DialogDefinition>();
			dialogList16.Add(new DialogDefinition("Scenarios/Dialog/Rome/4/11/1", "Dialog/Rome/Ploucus_standard", vdlm.NamePath, true));
			// This switch fires on a Roman UnitDisplacementEvent with the values 0 and 57. The
			// restrictors below cover Egyptian events over the same pair of values.
			midStep.AddSingleGoal(new ScenarioSwitch(new UnitDisplacementEvent(0, 57, CivilizationType.Rome), true, dialogList16));

			//the restrictors

			midStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(57, 0, CivilizationType.Egypte)));
			// All five restrictors are for Egypte and involve 0 and 57. Displacement and split are
			// restricted in both orders, but recruitment only in the 0, 57 order.
			midStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 57, CivilizationType.Egypte)));
			midStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0, 57, null, CivilizationType.Egypte)));
			midStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(57, 0, null, CivilizationType.Egypte)));
			midStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 57, null, CivilizationType.Egypte)));

            // The mission is lost when Rome is wiped out, while Egypt being wiped out is a goal
            // added earlier in this step.
            midStep.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Rome, false));

			AddScenarioStep(midStep);
		}
		/// <summary>
		/// Rebuilds a saved mission only through the base Scenario XML constructor. None of the
		/// first constructor's board setup runs, so units, players and rule changes are not applied
		/// again.
		/// </summary>
		public ScenarioRome1_4(XmlNode currentNode)
            : base(currentNode)
        {
        }

        /// <summary>
        /// Writes a scenario element whose type attribute is "ScenarioRome1_4" and fills it through
        /// ScenarioXMLCreation. The element is appended to upperNode only after it is filled.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "ScenarioRome1_4";
            thisNode.Attributes.Append(importantAttribute);

            ScenarioXMLCreation(baseDocument, thisNode);

            upperNode.AppendChild(thisNode);
        }
        /// <summary>
        /// Checks each ID in _accomplishedGoalsIDs. IDs 1, 2 and 3 mark AnnexGoals entries 0, 1 and
        /// 2 with true, ID 4 marks entry 2 with false, and any other ID is ignored. Example: IDs
        /// {1, 4} mark entry 0 true and entry 2 false.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            foreach (int goalNb in _accomplishedGoalsIDs)
            {
                switch (goalNb)
                {
                    case 1:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case 2:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 3:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 4:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
                        break;
                }
            }
        }
    }
}
