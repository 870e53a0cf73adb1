/*
 * Sets up a scripted campaign mission in which a Greek player faces Egyptian and Roman AI players
 * plus two barbarian armies. The board-manager constructor builds a new game: players, capitals,
 * starting armies and generals for sale, then the quest and victory windows, then two scenario
 * steps of triggers with dialogs. The XmlNode constructor restores a saved game instead, and reads
 * back only the two unique numbers this class adds, which StaticXMLConvert writes under an
 * "additionnalFields" element. executeCallbacks uses those numbers to find the Greek player and
 * the recruited General2 on the board. It runs the reward for each goal whose particular ID (1 to
 * 4) appears in the inherited accomplished-goal list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Scenario subclass that can also be written to and rebuilt from XML, so both constructors
	/// must leave General2Number and GreekPlayerNumber set for executeCallbacks.
	/// </summary>
	public class ScenarioGrece2_3 : Scenario, ISerializationViaXML
	{
		/// <summary>
		/// Unique number of the Greek General2 offered for sale at the Greek VDLM. Cases 2 and 4 of
		/// executeCallbacks look the general up by this number rather than by object reference, so
		/// the lookup also works after a reload.
		/// </summary>
		ulong General2Number;
        /// <summary>
        /// Unique number of the Greek player, read in case 3 of executeCallbacks to pay the money
        /// reward.
        /// </summary>
        ulong GreekPlayerNumber;

		/// <summary>
		/// New-game constructor. It mutates boardRulesManager directly, so the same manager must be
		/// the one the game then runs on.
		/// </summary>
		public ScenarioGrece2_3(Difficulty difficulty, BoardRulesManager boardRulesManager) : base (difficulty, "Scenarios/Grece/3/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 1);
			_scenarioID = 6;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Grece;
			_saveEnabled = true;

			
			// Only the Greek player is created with the flag false, while Egypt and Rome pass
			// true. This matches _humanCivilization being set to Grece above.
			Player currentPlayer = new Player(500, false, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(currentPlayer);
            // Read right after AddPlayer and kept so the player can be found again by number.
            GreekPlayerNumber = currentPlayer.PlayerCurrentUniqueNumber;

			Player player1 = new Player(500, true, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(player1);

			Player player3 = new Player(500, true, CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer(player3);

			//city building
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
			// The Greek capital gets Build, two Upgrade calls and three buildings. The Egyptian
			// and Roman capitals below only get Build.
			City d1 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			d1.Build();
			d1.Upgrade();
			d1.Upgrade();
			d1.SetBuildingPresence(BuildingType.Caserne, true);
			d1.SetBuildingPresence(BuildingType.Tir, true);
			d1.SetBuildingPresence(BuildingType.Ecurie, true);

			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
			City d2 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			d2.Build();

			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
			City d3 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			d3.Build();

			// Persia and Carthage have no Player here; their capitals only receive barbarian
			// armies.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            
			boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(true);

			List<Unit> unitsList = new List<Unit>();
			// Indices must line up with the order units are added to unitsList below: 0 Greek, 1
			// Egypt, 2 Rome. The loop pairs them by index, so a fourth unit without a fourth
			// region would throw IndexOutOfRangeException.
			int[] startingRegions = {
				boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece),
				boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte),
				boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),
			};
			// Each starting army holds the civilization's hero plus one Eclaireur. hero0 and hero3
			// are kept in locals because their NamePath labels the dialog speakers.
			Hero hero0 = new Hero(CivilizationType.Grece);
			Army unit0 = new Army("Hero " + 0, hero0.Civilization);
			unit0.AddSubUnit(hero0);
			unit0.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			unitsList.Add(unit0);
			Hero hero1 = new Hero(CivilizationType.Egypte);
			Army unit1 = new Army("Hero " + 0, hero1.Civilization);
			unit1.AddSubUnit(hero1);
			unit1.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
			unitsList.Add(unit1);
			Hero hero3 = new Hero(CivilizationType.Rome);
			Army unit3 = new Army("Hero " + 0, player3.Civilization);
			unit3.AddSubUnit(hero3);
			unit3.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			unitsList.Add(unit3);

			// Places each army on its civilization's capital, using the index pairing described
			// above.
			for (int i = 0; i < unitsList.Count; ++i)
			{
				boardRulesManager.BoardState.AddUnit(unitsList[i], startingRegions[i]);
			}

			//adding generals 
			VDLM greeceVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			// General2 is kept in a local rather than created inline. Its unique number is saved,
			// it speaks in dialogs, and it is the subject of the presence trigger in the second
			// step.
			General2 general2 = new General2(CivilizationType.Grece);
            // Captured before the general is put into the sale list; this value is what gets
            // persisted to XML.
            General2Number = general2.SubUnitCurrentUniqueNumber;
			greeceVDLM.GeneralToSoldList.Add(general2);
			greeceVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

			// Egypt and Rome get the same five generals for sale, but none of them is tracked by
			// number.
			VDLM egyptVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

			VDLM romeVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
            
			////////////////////
			//window conf part//
			////////////////////

			List<VisualGoalContainer> swordGoals = new List<VisualGoalContainer>();
			// Two dispensable ("sword") goals for the quest window, each with a numeric third
			// argument (4000 and 5000). Both start with the flag false.
			swordGoals.Add( new VisualGoalContainer("Scenarios/Grece/3/DispensableObjective/1", false, 4000));
			swordGoals.Add( new VisualGoalContainer("Scenarios/Grece/3/DispensableObjective/2", false, 5000));
			
			List<VisualGoalContainer> crownGoals = new List<VisualGoalContainer>();
			// The single main ("crown") objective.
			crownGoals.Add( new VisualGoalContainer("Scenarios/Grece/3/MainObjective", false, 0));
			

			// The entering window and the victory window below receive the same crownGoals and
			// swordGoals list objects, so both windows see the same goal entries.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(
							MissionTitleLocalizationID,
							"Scenarios/Grece/3/Annex",
							"Windows/InGameCampaignWindows/Grece/visual_3",
							crownGoals,
							swordGoals,
							"Scenarios/Grece/3/FailureMessage"
						);
			_victoryWindowDefinition = new MissionClearedWindowDefinition(
							"Windows/InGameCampaignWindows/Grece/visual_3",
							"Scenarios/Dialog/Grece/3/Victory",
							crownGoals,
							swordGoals
						);

			// First step: one GameRunningTrigger that plays the three-line intro dialog between
			// the hero and General2.
			ScenarioStep firstStep = new ScenarioStep();
			List<DialogDefinition> dlistEvent1 = new List<DialogDefinition>();
			dlistEvent1.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/1/1", "Dialog/Grece/Vival_sad", hero0.NamePath, true));
			dlistEvent1.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/1/2", "Dialog/Grece/General2_standard", general2.NamePath, false));
			dlistEvent1.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/1/3", "Dialog/Grece/Vival_standard", hero0.NamePath, true));
			GameRunningTrigger t1_1 = new GameRunningTrigger(true, false, dlistEvent1);
			firstStep.AddSingleGoal(t1_1);
			AddScenarioStep(firstStep);


			// Second step holds the rest of the mission: timed dialogs, objectives, rewards,
			// defeat conditions and restrictors.
			ScenarioStep secondStep = new ScenarioStep();
			// Dialog-less anchor goal. Every TurnNumberAfterGoalSwitchTrigger in this step counts
			// Greek turns from it: 1, 3, 5, 9, 13, 15, 17, 18, and 19 for defeat.
			GameRunningTrigger gameStartTrigger = new GameRunningTrigger(true, false, null);
			secondStep.AddSingleGoal(gameStartTrigger);
			List<DialogDefinition> dlistEvent2 = new List<DialogDefinition>();
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/1", "Dialog/Grece/Vival_standard", hero0.NamePath, true));
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/2", "Dialog/Rome/Marcellus_standard", hero3.NamePath, false));
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/3", "Dialog/Grece/Vival_angry", hero0.NamePath, true));
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/4", "Dialog/Rome/Marcellus_standard", hero3.NamePath, false));
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/5", "Dialog/Grece/Vival_interrogative", hero0.NamePath, true));
			dlistEvent2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/2/6", "Dialog/Rome/Marcellus_standard", hero3.NamePath, false));
			// Plays the first hero/Marcellus exchange one Greek turn after gameStartTrigger.
			TurnNumberAfterGoalSwitchTrigger t2_1 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 1, CivilizationType.Grece, true, true, dlistEvent2);
			secondStep.AddSingleGoal(t2_1);

			List<DialogDefinition> dlistEvent3 = new List<DialogDefinition>();
			dlistEvent3.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/3/1", "Dialog/Grece/Porkous_hurry", greeceVDLM.NamePath, true));
			// Three and then five turns after the start, the Greek VDLM character (using
			// greeceVDLM.NamePath) presses the player with short dialogs.
			TurnNumberAfterGoalSwitchTrigger t2_2 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 3, CivilizationType.Grece, true, true, dlistEvent3);
			secondStep.AddSingleGoal(t2_2);

			List<DialogDefinition> dlistEvent4 = new List<DialogDefinition>();
			dlistEvent4.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/4/1", "Dialog/Grece/Porkous_hurry", greeceVDLM.NamePath, true));
			dlistEvent4.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/4/2", "Dialog/Grece/Vival_laugh", hero0.NamePath, false));
			dlistEvent4.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/4/3", "Dialog/Grece/Porkous_interrogative", greeceVDLM.NamePath, true));
			TurnNumberAfterGoalSwitchTrigger t2_4 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 5, CivilizationType.Grece, true, true, dlistEvent4);
			secondStep.AddSingleGoal(t2_4);

			List<DialogDefinition> dlistEvent5 = new List<DialogDefinition>();
			dlistEvent5.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/6/1", "Dialog/Grece/Porkous_hurry", greeceVDLM.NamePath, true));
			// Dialogs at turns 13, 15, 17 and 18 after the start. The 17 and 18 ones give General2
			// the opening line.
			TurnNumberAfterGoalSwitchTrigger t2_5 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 13, CivilizationType.Grece, true, true, dlistEvent5);
			secondStep.AddSingleGoal(t2_5);

			List<DialogDefinition> dlistEvent6 = new List<DialogDefinition>();
			dlistEvent6.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/7/1", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			dlistEvent6.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/7/2", "Dialog/Grece/Vival_standard", hero0.NamePath, false));
			dlistEvent6.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/7/3", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			TurnNumberAfterGoalSwitchTrigger t2_6 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 15, CivilizationType.Grece, true, true, dlistEvent6);
			secondStep.AddSingleGoal(t2_6);
						
			List<DialogDefinition> dlistEvent7 = new List<DialogDefinition>();
			dlistEvent7.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/8/1", "Dialog/Grece/General2_standard", general2.NamePath, true));
			dlistEvent7.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/8/2", "Dialog/Grece/Vival_angry", hero0.NamePath, false));
			TurnNumberAfterGoalSwitchTrigger t2_7 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 17, CivilizationType.Grece, true, true, dlistEvent7);
			secondStep.AddSingleGoal(t2_7);

			List<DialogDefinition> dlistEvent8 = new List<DialogDefinition>();
			dlistEvent8.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/9/1", "Dialog/Grece/General2_standard", general2.NamePath, true));
			dlistEvent8.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/9/2", "Dialog/Grece/Vival_angry", hero0.NamePath, false));
			dlistEvent8.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/9/3", "Dialog/Grece/General2_standard", general2.NamePath, true));
			dlistEvent8.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/9/4", "Dialog/Grece/Vival_laugh", hero0.NamePath, false));
			TurnNumberAfterGoalSwitchTrigger t2_8 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 18, CivilizationType.Grece, true, true, dlistEvent8);
			secondStep.AddSingleGoal(t2_8);
			

			// Goal for Rome being wiped out. It has no dialog and no particular ID, so
			// executeCallbacks does nothing for it.
			CivilizationWipedTrigger t2_9 = new CivilizationWipedTrigger(CivilizationType.Rome, false, false, null);
			secondStep.AddSingleGoal(t2_9);

			List<DialogDefinition> dlistEvent9 = new List<DialogDefinition>();
			dlistEvent9.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/10/1", "Dialog/Grece/Porkous_standard", greeceVDLM.NamePath, true));
			dlistEvent9.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/10/2", "Dialog/Grece/Vival_standard", hero0.NamePath, false));
			dlistEvent9.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/10/3", "Dialog/Grece/Porkous_standard", greeceVDLM.NamePath, true));
			dlistEvent9.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/10/4", "Dialog/Grece/Vival_interrogative", hero0.NamePath, false));
			List<CivilizationType> civTypesList9 = new List<CivilizationType>();
			civTypesList9.Add(CivilizationType.Grece);
			// Greek territory goal with count 1 and particular ID 1. When accomplished,
			// executeCallbacks case 1 marks AnnexGoals[0] of the entering window as terminated.
			TerritoryOwnershipTrigger t2_10 = new TerritoryOwnershipTrigger(civTypesList9, false, 1, true, true, dlistEvent9);
			t2_10.SetParticularID(1);
			secondStep.AddSingleGoal(t2_10);

			List<DialogDefinition> dlistEvent10 = new List<DialogDefinition>();
			dlistEvent10.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/11/1", "Dialog/Grece/Vival_standard", hero0.NamePath, true));
			// Goal on General2 being present at a territory for Greece. It plays a short hero line
			// and is the root of the chain below.
			SubUnitPresenceAtTerritoryTrigger t2_11_1 = new SubUnitPresenceAtTerritoryTrigger(general2, CivilizationType.Grece, 0, false, true, true, dlistEvent10);
			secondStep.AddSingleGoal(t2_11_1);
			// Chained goals. t2_11 (ID 4) depends on the presence goal and makes case 4 centre the
			// view on General2. t2_12 (ID 2) depends on t2_11 and makes case 2 mark AnnexGoals[1]
			// and drop artillery next to General2.
			ScenarioGoalAccomplishedTrigger t2_11 = new ScenarioGoalAccomplishedTrigger(t2_11_1, true, true, true, null);
			t2_11.SetParticularID(4);
			secondStep.AddSingleGoal(t2_11);
			
			ScenarioGoalAccomplishedTrigger t2_12 = new ScenarioGoalAccomplishedTrigger(t2_11, true, true, true, null);
			t2_12.SetParticularID(2);
            secondStep.AddSingleGoal(t2_12);


			// Dialog keys "3/5/..." are played nine turns after the start through t2_13, not in
			// key order with the other timed dialogs.
			List<DialogDefinition> dlistEvent11 = new List<DialogDefinition>();
			dlistEvent11.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/1", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			dlistEvent11.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/2", "Dialog/Grece/Vival_interrogative", hero0.NamePath, false));
			dlistEvent11.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/3", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			dlistEvent11.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/4", "Dialog/Grece/Vival_standard", hero0.NamePath, false));
			dlistEvent11.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/5", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			List<DialogDefinition> dlistEvent11_2 = new List<DialogDefinition>();
			dlistEvent11_2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/6", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			dlistEvent11_2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/7", "Dialog/Grece/Vival_standard", hero0.NamePath, false));
			dlistEvent11_2.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/5/8", "Dialog/Grece/Bacchus_standard", "Scenarios/AdditionnalCharacters/Bacchus", true));
			TurnNumberAfterGoalSwitchTrigger t2_13 = new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 9, CivilizationType.Grece, true, true, dlistEvent11);
			secondStep.AddSingleGoal(t2_13);
			// Plays the follow-up dialog. It is built from the General2 presence goal paired with
			// false and the turn-9 goal paired with true.
			CombinativeAccomplishedGoalsTrigger t2_15 = new CombinativeAccomplishedGoalsTrigger(t2_11_1, false, t2_13, true, false, true, true, dlistEvent11_2);
			secondStep.AddSingleGoal(t2_15);
			
			List<DialogDefinition> dlistEvent12 = new List<DialogDefinition>();
			dlistEvent12.Add(new DialogDefinition("Scenarios/Dialog/Grece/3/12/1", "Dialog/Grece/Porkous_happy", greeceVDLM.NamePath, true));
			List<CivilizationType> civTypesList12 = new List<CivilizationType>();
			civTypesList12.Add(CivilizationType.Grece);
			// Greek territory goal with count 15 and particular ID 3. executeCallbacks case 3 pays
			// the Greek player 5000.
			TerritoryOwnershipTrigger t2_16 = new TerritoryOwnershipTrigger(civTypesList12, false, 15, true, true, dlistEvent12);
			t2_16.SetParticularID(3);
			secondStep.AddSingleGoal(t2_16);
			
			// OR-list of defeat conditions: either 19 Greek turns after the start pass, or Greece
			// is wiped out.
			List<ScenarioGoal> losingDependenceEventList = new List<ScenarioGoal>();
			losingDependenceEventList.Add(new TurnNumberAfterGoalSwitchTrigger(gameStartTrigger, 19, CivilizationType.Grece, true, false, null));
			losingDependenceEventList.Add(new CivilizationWipedTrigger(CivilizationType.Grece, false, false, null));
			secondStep.AddDefeatConditionORList(losingDependenceEventList);

			//restrictors
			secondStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			// Four restrictors are added to this step, each wrapping a StrategicEventPullingEvent
			// with its own number (2, 16, 23, 40).
			secondStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			secondStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			secondStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			

			// The step is added only after all its goals, defeat conditions and restrictors are
			// attached.
			AddScenarioStep(secondStep);
		}

		/// <summary>
		/// Load constructor: base(currentNode) restores the shared scenario state. A missing
		/// additionnalFields node or attribute causes a NullReferenceException, and non-numeric
		/// text makes Convert.ToUInt64 throw FormatException.
		/// </summary>
		public ScenarioGrece2_3(XmlNode currentNode) : base(currentNode)
		{
			XmlNode additionnalFieldsNode = currentNode.SelectSingleNode("additionnalFields");
            General2Number = Convert.ToUInt64(additionnalFieldsNode.Attributes.GetNamedItem("general2Number").InnerText);
            GreekPlayerNumber = Convert.ToUInt64(additionnalFieldsNode.Attributes.GetNamedItem("greekPlayerNumber").InnerText);
        }


		/// <summary>
		/// Writes a "scenario" element whose type attribute holds this class name. The base
		/// ScenarioXMLCreation content comes first, then additionnalFields with the two numbers the
		/// load constructor reads back.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
			XmlAttribute nodeType = baseDocument.CreateAttribute("type");
			nodeType.InnerText = "ScenarioGrece2_3";
			currentNode.Attributes.Append(nodeType);

			ScenarioXMLCreation(baseDocument, currentNode);

			XmlNode additionnalFieldsNode = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);
			XmlAttribute general2NumberNode = baseDocument.CreateAttribute("general2Number");
			general2NumberNode.InnerText = General2Number.ToString();
			additionnalFieldsNode.Attributes.Append(general2NumberNode);
            XmlAttribute greekPlayerNumberNode = baseDocument.CreateAttribute("greekPlayerNumber");
            greekPlayerNumberNode.InnerText = GreekPlayerNumber.ToString();
            additionnalFieldsNode.Attributes.Append(greekPlayerNumberNode);
            // The additional node is appended after ScenarioXMLCreation has run, so it follows the
            // base content inside the element.
            currentNode.AppendChild(additionnalFieldsNode);

			
			// The element is attached to the caller's node only once it is complete.
			upperNode.AppendChild(currentNode);
		}

		/// <summary>
		/// Dispatches rewards by particular ID for each entry in the inherited accomplished-goal
		/// list. IDs not listed here, such as goals never given one, are ignored.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int id in _accomplishedGoalsIDs)
			{
				switch(id)
				{
					case 1:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
						break;
					case 2:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        // Resolves General2's sub-unit from its saved number, then the Unit
                        // containing it; a null unit aborts with an exception.
                        Unit general2Unit = boardRulesManager.GetSubUnitUnit(boardRulesManager.GetSubUnitOnBoardFromID(General2Number));
                        if (general2Unit == null)
                        {
                            throw new Exception("[scenarioGrece2_3] general2 does not exist just after recruiting?");
                        }
                        // Tops the general's army up toward 5 sub-units, adding at most 3
                        // artillery. For example, 2 sub-units give 5-2=3 and three Artillerie; 4
                        // give 1; 1 gives 4, capped to 3; 5 or more give zero iterations.
                        int unitsToAdd = 5 - general2Unit.SubUnits.Count;
                        Army replacementUnits = new Army(String.Empty, CivilizationType.Grece);
                        for (int i = 0; i < Math.Min(unitsToAdd, 3); ++i)
                        {
                            replacementUnits.AddSubUnit(new Artillerie(CivilizationType.Grece));
                        }
                        // The reinforcements land in the general's current region, which also
                        // receives the drop sound and the camera centring with 0.5f.
                        boardRulesManager.DropUnit(replacementUnits, boardRulesManager.GetRegionForUnit(general2Unit));
                        boardRulesManager.SendSpecialDropNoiseToVisual(boardRulesManager.GetRegionForUnit(general2Unit));
						boardRulesManager.SendRegionCentringCommandToVisual(boardRulesManager.GetRegionForUnit(general2Unit), 0.5f);
						break;
					case 3:
                        // Looks the Greek player up by the saved number and credits 5000 through
                        // the event income path.
                        boardRulesManager.GetPlayerFromID(GreekPlayerNumber).Finances.EarnMoneyFromEvent(5000);
						break;
					case 4:
						// Same lookup chain as case 2 but without its null check, then centres the
						// view on General2's region with 1.5f.
						boardRulesManager.SendRegionCentringCommandToVisual(boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(boardRulesManager.GetSubUnitOnBoardFromID(General2Number))), 1.5f);
						break;
				}
			}
		}
	}
}
