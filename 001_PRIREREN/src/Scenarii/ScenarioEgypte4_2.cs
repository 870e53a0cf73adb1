/*
 * Sets up and runs one campaign mission in which Egypt, the human side, shares the board with
 * Rome, Greece and Persia. The first constructor builds a fresh game: it hands out territories,
 * builds cities, places hero armies, fills each VDLM general list and wires one ScenarioStep out
 * of triggers. Most of those triggers wrap an earlier trigger, so goals fire in sequence. Several
 * triggers carry a number through SetParticularID, and the same numbers appear as case labels in
 * executeCallbacks, which turns accomplished goal IDs into board changes such as army drops, money
 * or closed annex goals. The second constructor and StaticXMLConvert carry the two Egyptian
 * generals held in fields through a saved game, using matching element names.
 */
namespace PRIREREN.Scenarii
{
	using System;
	using System.Xml;
	using System.Collections.Generic;
	using PRIREREN.Enums;
	using PRIREREN.SubUnits;

	/// <summary>
	/// Scenario subclass that also implements ISerializationViaXML. Its only own state is the two
	/// generals below; everything else the constructor writes goes into inherited
	/// underscore-prefixed fields.
	/// </summary>
	public class ScenarioEgypte4_2 : Scenario, ISerializationViaXML
	{
		/// <summary>
		/// Egyptian General1 kept out of Egypt's VDLM list. It is named in dialogs, watched by
		/// several triggers, and placed on the board only when goal ID 1 reaches executeCallbacks.
		/// </summary>
		private General1 poquemon;
		/// <summary>
		/// Egyptian General4 handled like poquemon, but dropped on region 76 by goal ID 2 and
		/// watched as it moves toward region 66.
		/// </summary>
		private General4 kellops;

		/// <summary>
		/// Builds a new game of this mission directly into boardRulesManager's board state. It
		/// relies on the board already knowing its regions, cities and capitals. Order matters:
		/// players are added first, then territories change hands, then cities and units are
		/// placed, and the step is registered last, after every goal is attached.
		/// </summary>
		public ScenarioEgypte4_2(Difficulty difficulty, BoardRulesManager boardRulesManager) :
				base(difficulty, "Scenarios/Egypte/2/Title")
		{
			_startupSoundtrack = new KeyValuePair<int,int>(2, 2);
			_scenarioID = 13;
			_isFreeMode = false;

			// Egypt is the human civilization here. Among the four players created below, only the
			// Egyptian one gets false as its second constructor argument; the other three get
			// true, and all four get 200 as the first.
			_humanCivilization = CivilizationType.Egypte;
			_saveEnabled = true;

			//-------------------------------------
			// SETUPPING OF THE SCENARIO

			// players
			Player player = new Player(200, false, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer(player);

			Player player2 = new Player(200, true, CivilizationType.Rome, "Rome");
			boardRulesManager.BoardState.AddPlayer(player2);
			
			Player player3 = new Player(200, true, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(player3);
			
			Player player4 = new Player(200, true, CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(player4);

			// special rules
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);

			// empire extension
			int[] egypteExtending = new int[]{70, 76};
			// Each listed region passes to Egypt, and any unit standing there is removed, so the
			// region is empty before this constructor places its own units. Region 70 is emptied
			// here and then receives the Egyptian hero army. Region 76 is emptied, later gets a
			// city and, on goal ID 2, the Kellops army.
			for (int i = 0; i < egypteExtending.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(egypteExtending[i], CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(egypteExtending[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egypteExtending[i]));
			}
			// The capital is looked up through GetCapitalForCivilization rather than a fixed
			// number, then built and upgraded twice. Every other capital below gets the same Build
			// plus two Upgrade calls.
			City bangui = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			bangui.Build();
			bangui.Upgrade();
			bangui.Upgrade();
			// The second Egyptian city stands on region 76, one of the two regions just handed to
			// Egypt; it is built but not upgraded.
			City batar = boardRulesManager.BoardState.CityForRegion(76);
			batar.Build();

			// Same pattern for Rome over five regions. Regions 12, 13, 2 and 1 are the ones the
			// human-defeat triggers later watch for Egyptian ownership, and region 18 receives the
			// Roman hero army.
			int[] romanExtending = new int[]{18, 13, 12, 1, 2};
			for (int i = 0; i < romanExtending.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(romanExtending[i], CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(romanExtending[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanExtending[i]));
			}
			// Rome gets only its capital built and upgraded; unlike Egypt, Greece and Persia, it
			// gets no second city.
			City latium = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			latium.Build();
			latium.Upgrade();
			latium.Upgrade();

			int[] greekExtending = new int[]{41, 46};
			for (int i = 0; i < greekExtending.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(greekExtending[i], CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(greekExtending[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greekExtending[i]));
			}
			City hellada = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			hellada.Build();
			hellada.Upgrade();
			hellada.Upgrade();
			// Region 46 comes from the Greek list above, so the second Greek city stands on land
			// just made Greek.
			City athenes = boardRulesManager.BoardState.CityForRegion(46);
			athenes.Build();

			int[] persianExtending = new int[]{56, 42};
			for (int i = 0; i < persianExtending.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(persianExtending[i], CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(persianExtending[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persianExtending[i]));
			}
			City ectabane = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			ectabane.Build();
			ectabane.Upgrade();
			ectabane.Upgrade();
			// Region 42 likewise comes from the Persian list above.
			City susse = boardRulesManager.BoardState.CityForRegion(42);
			susse.Build();

			// barbarian setting
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));

			// universal forces initialization
			List<Unit> heroes = new List<Unit>();
			// Parallel to the heroes list: the army at index i is placed on heroesRegions[i], so
			// 70 gets Egypt, 18 Rome, 41 Greece and 56 Persia. Each is the first region of that
			// civilization's extension list, already cleared of units. Adding or reordering heroes
			// needs the same change here, or the loop below reads past the array.
			int[] heroesRegions = new int[]{70, 18, 41, 56};

			// Every hero army has the same make-up: the Hero plus one Infanterie and one Tir of
			// the same civilization. heroEgypte stays in scope because its NamePath labels most
			// dialog lines below.
			Hero heroEgypte = new Hero(CivilizationType.Egypte);
			Army armyHeroEgypte = new Army("Hero " + 0, heroEgypte.Civilization);
			armyHeroEgypte.AddSubUnit(heroEgypte);
			armyHeroEgypte.AddSubUnit(new Infanterie(CivilizationType.Egypte));
			armyHeroEgypte.AddSubUnit(new Tir(CivilizationType.Egypte));
			heroes.Add(armyHeroEgypte);

			Hero heroRome = new Hero(CivilizationType.Rome);
			Army armyHeroRome = new Army("Hero " + 0, heroRome.Civilization);
			armyHeroRome.AddSubUnit(heroRome);
			armyHeroRome.AddSubUnit(new Infanterie(CivilizationType.Rome));
			armyHeroRome.AddSubUnit(new Tir(CivilizationType.Rome));
			heroes.Add(armyHeroRome);

			Hero heroGrece = new Hero(CivilizationType.Grece);
			Army armyHeroGrece = new Army("Hero " + 0, heroGrece.Civilization);
			armyHeroGrece.AddSubUnit(heroGrece);
			armyHeroGrece.AddSubUnit(new Infanterie(CivilizationType.Grece));
			armyHeroGrece.AddSubUnit(new Tir(CivilizationType.Grece));
			heroes.Add(armyHeroGrece);

			Hero heroPerse = new Hero(CivilizationType.Perse);
			Army armyHeroPerse = new Army("Hero " + 0, heroPerse.Civilization);
			armyHeroPerse.AddSubUnit(heroPerse);
			armyHeroPerse.AddSubUnit(new Infanterie(CivilizationType.Perse));
			armyHeroPerse.AddSubUnit(new Tir(CivilizationType.Perse));
			heroes.Add(armyHeroPerse);

			// Places the hero armies with AddUnit on the board state directly, not through the
			// CanDropUnitToRegion and DropUnit pair that executeCallbacks uses.
			for (int i = 0; i < heroes.Count; ++i)
				boardRulesManager.BoardState.AddUnit(heroes[i], heroesRegions[i]);

			// licences init
			VDLM greeceVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
				MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			// Greece, Persia and Rome each get General0 through General4 in their VDLM list,
			// fetched through the region MapInfo reports for that civilization.
			greeceVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greeceVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

			VDLM persiaVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
				MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			persiaVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			persiaVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			persiaVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			persiaVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
			persiaVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

			VDLM egyptVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
				MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			// Egypt's list receives only General0, General2 and General3; the General1 and
			// General4 instances go into the poquemon and kellops fields instead. Those fields
			// must be set here, before the dialog lists below read their NamePath.
			egyptVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			poquemon = new General1(CivilizationType.Egypte);
			egyptVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			egyptVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			kellops = new General4(CivilizationType.Egypte);

			VDLM romeVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
				MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			romeVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

			//-------------------------------
			// goals of the scenarios
			//-------------------------------
			List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();
			// The order of this list is relied on, because executeCallbacks reaches these goals as
			// AnnexGoals[0], [1] and [2]. Objective 1 is opened by ID 1 and closed by IDs 7 or 8,
			// objective 2 by IDs 2, 10 and 11, and objective 3 by IDs 3, 5 and 9. Reordering these
			// lines makes each callback act on a different objective.
			annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/1", true, 6000));
			annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/2", true, 6000));
			annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/DispensableObjective/3", true, 5000));

			List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
			mainGoals.Add(new VisualGoalContainer("Scenarios/Egypte/2/MainObjective", false));
		
			// Both window definitions receive the same mainGoals and annexGoals list objects. The
			// entering definition is the one executeCallbacks reads its annex goals from.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Egypte/2/Annex", "Windows/InGameCampaignWindows/Egypte/visual_2",
				mainGoals, annexGoals, "Scenarios/Egypte/2/FailureMessage");

			_victoryWindowDefinition = new MissionClearedWindowDefinition(
				"Windows/InGameCampaignWindows/Egypte/visual_2", "Scenarios/Dialog/Egypte/2/Victory", mainGoals, annexGoals);

			// Every trigger, switch, defeat condition and restrictor in this constructor is
			// attached to this one step. AddSingleGoal is called once per object, including
			// objects that only serve as inputs to other triggers.
			ScenarioStep startingStep = new ScenarioStep();

			// initiators of the mission
			List<DialogDefinition> initialization = new List<DialogDefinition>();
			// Each dialog entry pairs a text key with a portrait key, a speaker name path and a
			// flag.
			initialization.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/1", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			initialization.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/2", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, false));
			initialization.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));

			List<DialogDefinition> initializationLastDialog = new List<DialogDefinition>();
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/4", "Dialog/Egypte/Kellops_panic",
				kellops.NamePath, false));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/5", "Dialog/Egypte/Dhan_seductive",
				heroEgypte.NamePath, true));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/6", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, false));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/7", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/8", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, false));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/9", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			initializationLastDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/10", "Dialog/Egypte/Kellops_happy",
				kellops.NamePath, false));

			List<DialogDefinition> initializationRomanDefeatDialog = new List<DialogDefinition>();
			// The Mythique speaker has no unit object in scope, so its name path is given as a
			// literal string instead of a NamePath property.
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/11", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/12", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, false));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/13", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/14", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/15", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/16", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/17", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/18", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/19", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			initializationRomanDefeatDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/1/20", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));

			// Root of the main chain; the initialization dialog is attached to it.
			GameRunningTrigger gameRunning = new GameRunningTrigger(true, false, initialization);
			startingStep.AddSingleGoal(gameRunning);

			// From here, each ScenarioGoalAccomplishedTrigger takes the previous trigger as its
			// first argument. That gives the chain gameRunning, 13, 1, 12, last dialog, 14, 2, 12,
			// Roman-defeat dialog, 3, then firstGoalAccomplishedGoal. Inserting a link means
			// passing it to the next trigger as well as adding it to the step.
			ScenarioGoalAccomplishedTrigger getCookedGoal = new ScenarioGoalAccomplishedTrigger(gameRunning);
			// ID 13 only centres the view on region 68 in executeCallbacks; the next link, ID 1,
			// drops the Poquemon army on that same region.
			getCookedGoal.SetParticularID(13);
			startingStep.AddSingleGoal(getCookedGoal);

			ScenarioGoalAccomplishedTrigger recuperateHeroEgyptGoal = new ScenarioGoalAccomplishedTrigger(getCookedGoal);
			recuperateHeroEgyptGoal.SetParticularID(1);
			startingStep.AddSingleGoal(recuperateHeroEgyptGoal);

			ScenarioGoalAccomplishedTrigger returnHolyGrailGoal = new ScenarioGoalAccomplishedTrigger(recuperateHeroEgyptGoal);
			returnHolyGrailGoal.SetParticularID(12);
			startingStep.AddSingleGoal(returnHolyGrailGoal);

			// This link has no particular ID. It carries initializationLastDialog between the ID
			// 12 and ID 14 links of the chain.
			ScenarioGoalAccomplishedTrigger recuperateLastParamsGoal = 
				new ScenarioGoalAccomplishedTrigger(returnHolyGrailGoal, true, true, true, initializationLastDialog);
			startingStep.AddSingleGoal(recuperateLastParamsGoal);

			// ID 14 centres the view on region 76, just before ID 2 drops the Kellops army there.
			ScenarioGoalAccomplishedTrigger recuperateHeroRomeGoal = new ScenarioGoalAccomplishedTrigger(recuperateLastParamsGoal);
			recuperateHeroRomeGoal.SetParticularID(14);
			startingStep.AddSingleGoal(recuperateHeroRomeGoal);

			ScenarioGoalAccomplishedTrigger romainCapitalSafeGoal = new ScenarioGoalAccomplishedTrigger(recuperateHeroRomeGoal);
			romainCapitalSafeGoal.SetParticularID(2);
			startingStep.AddSingleGoal(romainCapitalSafeGoal);

			// A second trigger with ID 12; case 12 in executeCallbacks does nothing, so this link
			// only orders the chain.
			ScenarioGoalAccomplishedTrigger rerturnSanctumGoal = new ScenarioGoalAccomplishedTrigger(romainCapitalSafeGoal);
			rerturnSanctumGoal.SetParticularID(12);
			startingStep.AddSingleGoal(rerturnSanctumGoal);

			ScenarioGoalAccomplishedTrigger iLkTheRomans =
				new ScenarioGoalAccomplishedTrigger(rerturnSanctumGoal, true, true, true, initializationRomanDefeatDialog);
			startingStep.AddSingleGoal(iLkTheRomans);

			ScenarioGoalAccomplishedTrigger recuperateHeroGreekGoal = new ScenarioGoalAccomplishedTrigger(iLkTheRomans);
			recuperateHeroGreekGoal.SetParticularID(3);
			startingStep.AddSingleGoal(recuperateHeroGreekGoal);

			// priority order branching
			ScenarioGoalAccomplishedTrigger firstGoalAccomplishedGoal = new ScenarioGoalAccomplishedTrigger(recuperateHeroGreekGoal);
			startingStep.AddSingleGoal(firstGoalAccomplishedGoal);

			// TREASURE HUNTING //
			List<DialogDefinition> treasurePoquemonDialog = new List<DialogDefinition>();
			treasurePoquemonDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/1", "Dialog/Egypte/Mythique_standard",
				"Egypte/Mythique/Name", true));
			treasurePoquemonDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/2", "Dialog/Egypte/poquemon_panic",
				poquemon.NamePath, false));
			treasurePoquemonDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/4/3", "Dialog/Egypte/Dhan_happy",
				heroEgypte.NamePath, true));

			List<DialogDefinition> annexGoalsDialog = new List<DialogDefinition>();
			annexGoalsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/1", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			annexGoalsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/2", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, false));
			annexGoalsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/5/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			
			// Watches the poquemon sub-unit for Egypt; this trigger and firstGoalAccomplishedGoal
			// feed treasureRecoveredGoal.
			SubUnitPresenceAtTerritoryTrigger poquemonFoundGoal = new SubUnitPresenceAtTerritoryTrigger(poquemon,
				CivilizationType.Egypte, 0);
			startingStep.AddSingleGoal(poquemonFoundGoal);

			CombinativeAccomplishedGoalsTrigger treasureRecoveredGoal =
				new CombinativeAccomplishedGoalsTrigger(poquemonFoundGoal, false, firstGoalAccomplishedGoal, true, false, true, true);
			startingStep.AddSingleGoal(treasureRecoveredGoal);

			// ID 5 follows item 34 with poquemon for Egypt and plays treasurePoquemonDialog. Its
			// callback closes annex objective 3 as won and drops the Mythique armies.
			ItemPossessionTrigger firstTreasureItemGoal = 
				new ItemPossessionTrigger(34, poquemon, CivilizationType.Egypte, true, true, true, treasurePoquemonDialog);
			firstTreasureItemGoal.SetParticularID(5);
			startingStep.AddSingleGoal(firstTreasureItemGoal);

			// TREASURE WAIT //
			ItemDisponibilityAtSpecialLocationTrigger treasureWaitGoal = 
				new ItemDisponibilityAtSpecialLocationTrigger(52, false);
			// Region 52 here is also the first region case 5 fills when dropping Mythique armies.
			startingStep.AddSingleGoal(treasureWaitGoal);

			// Switch tied to a Fort being built in the city on region 51. It is combined with
			// treasureRecoveredGoal twice below, with different flags.
			ScenarioSwitch transfertBackSwitch = new ScenarioSwitch(new CityBuildingConstructionEvent(51, BuildingType.Fort));
			startingStep.AddSingleGoal(transfertBackSwitch);

			// ID 7 closes annex objective 1 as won and plays annexGoalsDialog. ID 8 below combines
			// the same two inputs with other flags and closes the objective as failed.
			CombinativeAccomplishedGoalsTrigger treasureTransportGoal = 
				new CombinativeAccomplishedGoalsTrigger(treasureRecoveredGoal, false, transfertBackSwitch, true, true, true, true, annexGoalsDialog);
			treasureTransportGoal.SetParticularID(7);
			startingStep.AddSingleGoal(treasureTransportGoal);
			
			CombinativeAccomplishedGoalsTrigger treasureFirstStepGoal = 
				new CombinativeAccomplishedGoalsTrigger(treasureRecoveredGoal, true, transfertBackSwitch, false);
			treasureFirstStepGoal.SetParticularID(8);
			startingStep.AddSingleGoal(treasureFirstStepGoal);

			// Both this trigger and treasureDefeatGoal carry ID 9, so either one reaching the
			// callback closes annex objective 3 as failed.
			CombinativeAccomplishedGoalsTrigger treasureSecondStepGoal = 
				new CombinativeAccomplishedGoalsTrigger(treasureRecoveredGoal, true, firstTreasureItemGoal, false);
			treasureSecondStepGoal.SetParticularID(9);
			startingStep.AddSingleGoal(treasureSecondStepGoal);

			CombinativeAccomplishedGoalsTrigger treasureDefeatGoal = 
				new CombinativeAccomplishedGoalsTrigger(treasureWaitGoal, false, firstTreasureItemGoal, false);
			treasureDefeatGoal.SetParticularID(9);
			startingStep.AddSingleGoal(treasureDefeatGoal);


			// EPEE RECUPERATION //
			List<DialogDefinition> epeeKellopsDialog = new List<DialogDefinition>();
			epeeKellopsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/1", "Dialog/Egypte/Dhan_happy",
				heroEgypte.NamePath, true));
			epeeKellopsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/2", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, false));
			epeeKellopsDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/2/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));

			// This switch follows poquemon and a UnitDisplacementEvent toward region 51. The
			// dialog is attached by the trigger that wraps it.
			ParticularSubUnitDisplacmentSwitch particularKellopsSwitch = new ParticularSubUnitDisplacmentSwitch(
				poquemon, true, new UnitDisplacementEvent(0, 51, CivilizationType.Egypte), true);
			startingStep.AddSingleGoal(particularKellopsSwitch);

			ScenarioGoalAccomplishedTrigger particularKellopsSwitchGoal = 
				new ScenarioGoalAccomplishedTrigger(particularKellopsSwitch, true, true, true, epeeKellopsDialog);
			startingStep.AddSingleGoal(particularKellopsSwitchGoal);

			// Kellops counterpart of poquemonFoundGoal, also combined with
			// firstGoalAccomplishedGoal just below.
			SubUnitPresenceAtTerritoryTrigger kellopsFoundGoal = new SubUnitPresenceAtTerritoryTrigger(kellops,
				CivilizationType.Egypte, 0);
			startingStep.AddSingleGoal(kellopsFoundGoal);

			CombinativeAccomplishedGoalsTrigger kellopsRecoveredGoal =
				new CombinativeAccomplishedGoalsTrigger(kellopsFoundGoal, false, firstGoalAccomplishedGoal, true, false, true, true);
			startingStep.AddSingleGoal(kellopsRecoveredGoal);

			// BERCAIL A PROTEGER //
			List<DialogDefinition> kellopsCaptureDialog = new List<DialogDefinition>();
			kellopsCaptureDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/1", "Dialog/Egypte/Dhan_happy",
				heroEgypte.NamePath, true));
			kellopsCaptureDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/2", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, false));
			kellopsCaptureDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/6/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));

			// Follows kellops and a displacement toward region 66, the region whose city defence
			// the three round checks below measure.
			ParticularSubUnitDisplacmentSwitch particularKellopsCaptureSwitch = new ParticularSubUnitDisplacmentSwitch(
				kellops, true, new UnitDisplacementEvent(0, 66, CivilizationType.Egypte), true);
			startingStep.AddSingleGoal(particularKellopsCaptureSwitch);

			ScenarioGoalAccomplishedTrigger kellopsCaptureTrigger = 
				new ScenarioGoalAccomplishedTrigger(particularKellopsCaptureSwitch, true, true, true, kellopsCaptureDialog);
			startingStep.AddSingleGoal(kellopsCaptureTrigger);

			// RESIST 1 TOUR //
			List<DialogDefinition> firstRoundDialog = new List<DialogDefinition>();
			firstRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/1", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, true));
			firstRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/2", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, false));
			firstRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/7/3", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, true));

			// The round checks at region 66 use levels 1, 5 and 6. Each level has an Ok trigger
			// pairing it with Egyptian ownership of 66, and a Ko trigger pairing
			// kellopsRecoveredGoal with it plus a dialog. Only the level-6 Ko trigger carries an
			// ID.
			CityDefenseAtLevelTrigger firstRoundGoal = new CityDefenseAtLevelTrigger(66, 1);
			startingStep.AddSingleGoal(firstRoundGoal);

			List<CivilizationType> targetOwner = new List<CivilizationType>();
			targetOwner.Add(CivilizationType.Egypte);
			// The first argument is the list of accepted owners, here only Egypt; each round
			// builds its own one-entry list.
			TerritoryOwnershipTrigger firstRoundOwningGoal = new TerritoryOwnershipTrigger(targetOwner, false, 66);
			startingStep.AddSingleGoal(firstRoundOwningGoal);

			CombinativeAccomplishedGoalsTrigger firstRoundOkGoal =
				new CombinativeAccomplishedGoalsTrigger(firstRoundGoal, true, firstRoundOwningGoal);
			startingStep.AddSingleGoal(firstRoundOkGoal);
			
			CombinativeAccomplishedGoalsTrigger firstRoundKoGoal = 
				new CombinativeAccomplishedGoalsTrigger(kellopsRecoveredGoal, false, firstRoundGoal, true, false, true, true, firstRoundDialog);
			startingStep.AddSingleGoal(firstRoundKoGoal);

			// RESIST 5 TOURS //
			List<DialogDefinition> fifthRoundDialog = new List<DialogDefinition>();
			fifthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/1", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, true));
			fifthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/2", "Dialog/Egypte/Dhan_panic",
				heroEgypte.NamePath, false));
			fifthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/3", "Dialog/Egypte/kellops_interrogative",
				kellops.NamePath, true));
			fifthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/4", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			fifthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/8/5", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, true));

			CityDefenseAtLevelTrigger fifthRoundGoal = new CityDefenseAtLevelTrigger(66, 5);
			startingStep.AddSingleGoal(fifthRoundGoal);

			List<CivilizationType> fifthRoundOwner = new List<CivilizationType>();
			fifthRoundOwner.Add(CivilizationType.Egypte);
			TerritoryOwnershipTrigger fifthRoundOwningGoal = new TerritoryOwnershipTrigger(fifthRoundOwner, false, 66);
			startingStep.AddSingleGoal(fifthRoundOwningGoal);

			CombinativeAccomplishedGoalsTrigger fifthRoundOkGoal =
				new CombinativeAccomplishedGoalsTrigger(fifthRoundGoal, true, fifthRoundOwningGoal);
			startingStep.AddSingleGoal(fifthRoundOkGoal);
			
			CombinativeAccomplishedGoalsTrigger fifthRoundKoGoal = 
				new CombinativeAccomplishedGoalsTrigger(kellopsRecoveredGoal, false, fifthRoundGoal, true, false, true, true, fifthRoundDialog);
			startingStep.AddSingleGoal(fifthRoundKoGoal);


			// RESIST 6 TOURS //
			List<DialogDefinition> sixthRoundDialog = new List<DialogDefinition>();
			sixthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/1", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			sixthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/2", "Dialog/Egypte/kellops_panic",
				kellops.NamePath, false));
			sixthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			sixthRoundDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/9/4", "Dialog/Egypte/Kellops_standard",
				kellops.NamePath, false));

			CityDefenseAtLevelTrigger sixthRoundGoal = new CityDefenseAtLevelTrigger(66, 6);
			startingStep.AddSingleGoal(sixthRoundGoal);

			List<CivilizationType> sixthRoundOwner = new List<CivilizationType>();
			sixthRoundOwner.Add(CivilizationType.Egypte);
			TerritoryOwnershipTrigger sixthRoundOwningGoal = new TerritoryOwnershipTrigger(sixthRoundOwner, false, 66);
			startingStep.AddSingleGoal(sixthRoundOwningGoal);

			CombinativeAccomplishedGoalsTrigger sixthRoundOkGoal =
				new CombinativeAccomplishedGoalsTrigger(sixthRoundGoal, true, sixthRoundOwningGoal);
			startingStep.AddSingleGoal(sixthRoundOkGoal);
			
			CombinativeAccomplishedGoalsTrigger sixthRoundKoGoal = 
				new CombinativeAccomplishedGoalsTrigger(kellopsRecoveredGoal, false, sixthRoundGoal, true, false, true, true, sixthRoundDialog);
			// ID 10 closes annex objective 2 as won and drops two Cavalerie armies on or near
			// region 66.
			sixthRoundKoGoal.SetParticularID(10);
			startingStep.AddSingleGoal(sixthRoundKoGoal);

			// ID 11 combines sixthRoundKoGoal and kellopsRecoveredGoal and closes annex objective
			// 2 as failed.
			CombinativeAccomplishedGoalsTrigger kellopsFailedGoal = 
				new CombinativeAccomplishedGoalsTrigger(sixthRoundKoGoal, false, kellopsRecoveredGoal);
			kellopsFailedGoal.SetParticularID(11);
			startingStep.AddSingleGoal(kellopsFailedGoal);


			// SAVE PHARAON //
			List<DialogDefinition> lastEpisodeDialog = new List<DialogDefinition>();
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/1", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/2", "Dialog/Egypte/Pharaon_tired",
				"Scenarios/AdditionnalCharacters/Pharaon", false));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/3", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/4", "Dialog/Egypte/Pharaon_tired",
				"Scenarios/AdditionnalCharacters/Pharaon", false));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/5", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/6", "Dialog/Egypte/Pharaon_tired",
				"Scenarios/AdditionnalCharacters/Pharaon", false));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/7", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));
			lastEpisodeDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/8", "Dialog/Egypte/Pharaon_tired",
				"Scenarios/AdditionnalCharacters/Pharaon", false));

			List<DialogDefinition> lastEpisodeDyingDialog = new List<DialogDefinition>();
			lastEpisodeDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/9", "Dialog/Egypte/Dhan_happy",
				heroEgypte.NamePath, true));
			lastEpisodeDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/3/10", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));

			// Region 51 is watched at city level 1 together with Egyptian ownership. The
			// combination plays lastEpisodeDialog, and pharaonSafeGoal then plays
			// lastEpisodeDyingDialog.
			CityAtLevelTrigger thebesCaptureGoal = new CityAtLevelTrigger(51, 1, false);
			startingStep.AddSingleGoal(thebesCaptureGoal);

			List<CivilizationType> targetOther = new List<CivilizationType>();
			targetOther.Add(CivilizationType.Egypte);
			TerritoryOwnershipTrigger thebesEgyptianHoldingGoal = new TerritoryOwnershipTrigger(targetOther, false, 51);
			startingStep.AddSingleGoal(thebesEgyptianHoldingGoal);

			CombinativeAccomplishedGoalsTrigger thebesGoal =
				new CombinativeAccomplishedGoalsTrigger(thebesCaptureGoal, true, thebesEgyptianHoldingGoal, true, false, true, true, lastEpisodeDialog);
			startingStep.AddSingleGoal(thebesGoal);

			// ID 4 pays 10000 to the Egyptian player through EarnMoneyFromEvent.
			ScenarioGoalAccomplishedTrigger pharaonSafeGoal =
				new ScenarioGoalAccomplishedTrigger(thebesGoal, true, true, true, lastEpisodeDyingDialog);
			pharaonSafeGoal.SetParticularID(4);
			startingStep.AddSingleGoal(pharaonSafeGoal);




			// HUMAN DEFEAT //
			List<DialogDefinition> goodPeopleWarnedDialog = new List<DialogDefinition>();
			goodPeopleWarnedDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/10/1", "Dialog/Egypte/Pharaon_tired",
				"Scenarios/AdditionnalCharacters/Pharaon", true));
			goodPeopleWarnedDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/10/2", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));

			List<DialogDefinition> romainCapitalContestationDialog = new List<DialogDefinition>();
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/1", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, true));
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/2", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, false));
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/3", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, true));
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/4", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/5", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, true));
			romainCapitalContestationDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/11/6", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));

			List<DialogDefinition> romainCapitalDyingDialog = new List<DialogDefinition>();
			romainCapitalDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/1", "Dialog/Egypte/Poquemon_happy",
				poquemon.NamePath, false));
			romainCapitalDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/2", "Dialog/Egypte/Dhan_happy",
				heroEgypte.NamePath, true));
			romainCapitalDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/3", "Dialog/Egypte/poquemon_standard",
				poquemon.NamePath, false));
			romainCapitalDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/12/4", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, true));

			List<DialogDefinition> sanctumDyingDialog = new List<DialogDefinition>();
			sanctumDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/1", "Dialog/Barbare/Barbare_standard",
				"Scenarios/AdditionnalCharacters/Barbare", true));
			sanctumDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/2", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, false));
			sanctumDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/3", "Dialog/Barbare/Barbare_standard",
				"Scenarios/AdditionnalCharacters/Barbare", true));
			sanctumDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/4", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			sanctumDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/13/5", "Dialog/Barbare/Barbare_standard",
				"Scenarios/AdditionnalCharacters/Barbare", true));

			List<DialogDefinition> holyGrailDyingDialog = new List<DialogDefinition>();
			holyGrailDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/1", "Dialog/Barbare/Barbare_standard",
				"Scenarios/AdditionnalCharacters/Barbare", true));
			holyGrailDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/2", "Dialog/Egypte/Dhan_interrogative",
				heroEgypte.NamePath, false));
			holyGrailDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/3", "Dialog/Barbare/Barbare_standard",
				"Scenarios/AdditionnalCharacters/Barbare", true));
			holyGrailDyingDialog.Add(new DialogDefinition("Scenarios/Dialog/Egypte/2/14/4", "Dialog/Egypte/Dhan_standard",
				heroEgypte.NamePath, false));
			
			// One list object is passed to all four ownership triggers below, so adding an owner
			// here changes all of them.
			List<CivilizationType> controlOwner = new List<CivilizationType>();
			controlOwner.Add(CivilizationType.Egypte);
			// The four triggers watch regions 12, 13, 2 and 1, all handed to Rome earlier, each
			// with the same trailing false, false arguments. Each is wrapped by a trigger that
			// plays its own dialog.
			TerritoryOwnershipTrigger thebesLostGoal = new TerritoryOwnershipTrigger(controlOwner, false, 12, false, false);
			startingStep.AddSingleGoal(thebesLostGoal);

			ScenarioGoalAccomplishedTrigger thebesLooserGoal = 
				new ScenarioGoalAccomplishedTrigger(thebesLostGoal, true, true, true, goodPeopleWarnedDialog);
			startingStep.AddSingleGoal(thebesLooserGoal);

			TerritoryOwnershipTrigger latiumLostGoal = new TerritoryOwnershipTrigger(controlOwner, false, 13, false, false);
			startingStep.AddSingleGoal(latiumLostGoal);

			ScenarioGoalAccomplishedTrigger latiumLooserGoal = 
				new ScenarioGoalAccomplishedTrigger(latiumLostGoal, true, true, true, romainCapitalContestationDialog);
			startingStep.AddSingleGoal(latiumLooserGoal);

			TerritoryOwnershipTrigger thyestesLostGoal = new TerritoryOwnershipTrigger(controlOwner, false, 2, false, false);
			startingStep.AddSingleGoal(thyestesLostGoal);

			ScenarioGoalAccomplishedTrigger thyestesLooserGoal = 
				new ScenarioGoalAccomplishedTrigger(thyestesLostGoal, true, true, true, romainCapitalDyingDialog);
			startingStep.AddSingleGoal(thyestesLooserGoal);

			// This trigger wraps thyestesLooserGoal rather than an ownership trigger, so
			// sanctumDyingDialog can only follow the romainCapitalDyingDialog trigger.
			ScenarioGoalAccomplishedTrigger sanctumLooserGoal = 
				new ScenarioGoalAccomplishedTrigger(thyestesLooserGoal, true, true, true, sanctumDyingDialog);
			startingStep.AddSingleGoal(sanctumLooserGoal);

			TerritoryOwnershipTrigger holyGrailLostGoal = new TerritoryOwnershipTrigger(controlOwner, false, 1, false, false);
			startingStep.AddSingleGoal(holyGrailLostGoal);

			ScenarioGoalAccomplishedTrigger holyGrailLooserGoal = 
				new ScenarioGoalAccomplishedTrigger(holyGrailLostGoal, true, true, true, holyGrailDyingDialog);
			startingStep.AddSingleGoal(holyGrailLooserGoal);

			// Pairs regions 12 and 13; the next trigger pairs regions 1 and 2.
			// lastHolderLooserGoal then combines the two pairs under ID 12, which has an empty
			// case in executeCallbacks.
			CombinativeAccomplishedGoalsTrigger lastHolderOvtLatiumGoal = 
				new CombinativeAccomplishedGoalsTrigger(thebesLostGoal, true, latiumLostGoal, true, false, false, false);
			startingStep.AddSingleGoal(lastHolderOvtLatiumGoal);

			CombinativeAccomplishedGoalsTrigger lastHolderOvtThyestesGoal = 
				new CombinativeAccomplishedGoalsTrigger(holyGrailLostGoal, true, thyestesLostGoal, true, false, false, false);
			startingStep.AddSingleGoal(lastHolderOvtThyestesGoal);

			CombinativeAccomplishedGoalsTrigger lastHolderLooserGoal = 
				new CombinativeAccomplishedGoalsTrigger(lastHolderOvtLatiumGoal, true, lastHolderOvtThyestesGoal, true, false, true, false);
			lastHolderLooserGoal.SetParticularID(12);
			startingStep.AddSingleGoal(lastHolderLooserGoal);


			// Egypt being wiped out is the one defeat condition added to this step.
			startingStep.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Egypte));

			// Each restrictor wraps one StrategicEventPullingEvent number, and all four are
			// attached to this step.
			startingStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));		// VAP
			startingStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));	// SP
			startingStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));	// Iphicrates
			startingStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));	// Epaminondas

			// The step is registered only after all its goals, defeat condition and restrictors
			// are attached.
			AddScenarioStep(startingStep);
		}

		/// <summary>
		/// Restores a saved game. The base constructor reads the common scenario data from
		/// currentNode, then the two generals are rebuilt from the additionnalFields element.
		/// Element names must match those written by StaticXMLConvert, including the spelling
		/// kellopps. If an element is missing, SelectSingleNode returns null and the following call
		/// throws NullReferenceException.
		/// </summary>
		public ScenarioEgypte4_2(XmlNode currentNode) : base(currentNode)
		{
			XmlNode specialExtensionNode = currentNode.SelectSingleNode("additionnalFields");
			// Each general is rebuilt from the first child of its wrapper element, which is
			// whatever that general's own StaticXMLConvert appended first.
			kellops = new General4(specialExtensionNode.SelectSingleNode("kellopps").FirstChild);
			poquemon = new General1(specialExtensionNode.SelectSingleNode("poquemon").FirstChild);
		}
		

		/// <summary>
		/// Writes a scenario element whose type attribute holds the class name, and lets
		/// ScenarioXMLCreation add the common fields. It then appends additionnalFields with one
		/// wrapper per general, and finally attaches the whole element under upperNode.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode scenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
			XmlAttribute typeScenario = baseDocument.CreateAttribute("type");
			// The type is written as a string literal, so it does not follow a rename of the
			// class.
			typeScenario.InnerText = "ScenarioEgypte4_2";
			scenarioNode.Attributes.Append(typeScenario);
			
			ScenarioXMLCreation(baseDocument, scenarioNode);

			XmlNode specialExtensionNode = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);
			XmlNode kellopsNode = baseDocument.CreateNode(XmlNodeType.Element, "kellopps", string.Empty);
			kellops.StaticXMLConvert(baseDocument, kellopsNode);
			specialExtensionNode.AppendChild(kellopsNode);
			XmlNode poquemonNode = baseDocument.CreateNode(XmlNodeType.Element, "poquemon", string.Empty);
			poquemon.StaticXMLConvert(baseDocument, poquemonNode);
			specialExtensionNode.AppendChild(poquemonNode);
			scenarioNode.AppendChild(specialExtensionNode);

			upperNode.AppendChild(scenarioNode);
		}

		/// <summary>
		/// Runs the board side of each accomplished goal ID in _accomplishedGoalsIDs, in list
		/// order; IDs without a case fall through the switch untouched. Army drops are followed by
		/// SendSpecialDropNoiseToVisual and SendRegionCentringCommandToVisual calls for the visual
		/// side.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int goalAccomplishedID in _accomplishedGoalsIDs)
			{
				switch(goalAccomplishedID)
				{
				// ID 1 opens annex objective 1 and clears region 68 of any unit, whatever its
				// owner. It then drops an Egyptian army of poquemon, two Infanterie, one
				// Artillerie and one Pretre.
				case 1:
					unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
					// drop POQUEMON'S HERO ARMY
					if (boardRulesManager.GetUnitForRegion(68) != null)
						boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
					Army armyPoquemon = new Army(string.Empty, CivilizationType.Egypte);
					armyPoquemon.AddSubUnit(poquemon);
					armyPoquemon.AddSubUnit(new Infanterie(CivilizationType.Egypte));
					armyPoquemon.AddSubUnit(new Infanterie(CivilizationType.Egypte));
					armyPoquemon.AddSubUnit(new Artillerie(CivilizationType.Egypte));
					armyPoquemon.AddSubUnit(new Pretre(CivilizationType.Egypte));
					// Region 68 was just emptied, so a refused drop throws here instead of
					// continuing without poquemon on the board.
					if (!boardRulesManager.CanDropUnitToRegion(armyPoquemon, 68))
						throw new Exception("[ScenarioEgypte4_2] unknow error while dropping poquemon army");
					boardRulesManager.DropUnit(armyPoquemon, 68);
					boardRulesManager.SendSpecialDropNoiseToVisual(68);
					// The view moves to the drop site after the noise; ID 13 already centred it
					// there, with 1 instead of 0.5.
					boardRulesManager.SendRegionCentringCommandToVisual(68, 0.5f);
					break;
				// ID 2 opens annex objective 2, clears region 76, and drops kellops with a Pretre
				// and an Assassin, checked the same way as the ID 1 drop.
				case 2:
					unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
					// drop KELLOPS HERO ARMY
					if (boardRulesManager.GetUnitForRegion(76) != null)
						boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
					Army armyKellops = new Army(string.Empty, CivilizationType.Egypte);
					armyKellops.AddSubUnit(kellops);
					armyKellops.AddSubUnit(new Pretre(CivilizationType.Egypte));
					armyKellops.AddSubUnit(new Assassin(CivilizationType.Egypte));
					if (!boardRulesManager.CanDropUnitToRegion(armyKellops, 76))
						throw new Exception("[ScenarioEgypte4_2] unknow error while dropping kellops army");
					boardRulesManager.DropUnit(armyKellops, 76);
					boardRulesManager.SendSpecialDropNoiseToVisual(76);
					boardRulesManager.SendRegionCentringCommandToVisual(76, 0.5f);
					break;
				// ID 3 only opens annex objective 3.
				case 3:
					unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
					break;
				case 4:
					boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte).Finances.EarnMoneyFromEvent(10000);
					break;
				// ID 5 closes annex objective 3 as won, then places up to four single-Mythique
				// armies, filling region 52 first, then 51, then 60.
				case 5:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
					// drop mythical units
					int vacantSpace52 = (boardRulesManager.GetUnitForRegion(52) != null &&
					                     boardRulesManager.GetUnitForRegion(52).Civilization != CivilizationType.Egypte) ? 0 :
						(boardRulesManager.GetUnitForRegion(52) == null) ? 5 :
						5 - boardRulesManager.GetUnitForRegion(52).SubUnits.Count;
					// Room per region is 0 when a non-Egyptian unit stands there, 5 when the
					// region is empty, and otherwise 5 minus that unit's sub-unit count. For
					// example, an Egyptian unit of 3 sub-units on 52 gives room 2, so two Mythique
					// armies go to 52 and the other two go to 51 if it has room.
					int vacantSpace51 = (boardRulesManager.GetUnitForRegion(51) != null &&
					                     boardRulesManager.GetUnitForRegion(51).Civilization != CivilizationType.Egypte) ? 0 :
						(boardRulesManager.GetUnitForRegion(51) == null) ? 5 :
						5 - boardRulesManager.GetUnitForRegion(51).SubUnits.Count;
					int vacantSpace60 = (boardRulesManager.GetUnitForRegion(60) != null &&
					                     boardRulesManager.GetUnitForRegion(60).Civilization != CivilizationType.Egypte) ? 0 :
						(boardRulesManager.GetUnitForRegion(60) == null) ? 5 :
						5 - boardRulesManager.GetUnitForRegion(60).SubUnits.Count;
					// Each pass creates a new one-Mythique army and drops it on the first region
					// with room left. Once all three counters reach 0, the remaining passes drop
					// nothing.
					for (int i = 0; i < 4; ++i)
					{
						Army mythiqueArmy = new Army(string.Empty, CivilizationType.Egypte);
						mythiqueArmy.AddSubUnit(new Mythique(CivilizationType.Egypte));
						if (vacantSpace52 > 0)
						{
							boardRulesManager.DropUnit(mythiqueArmy, 52);
							// Only drops on region 52 send the drop noise.
							boardRulesManager.SendSpecialDropNoiseToVisual(52);
							--vacantSpace52;
						}
						else if(vacantSpace51 > 0)
						{
							boardRulesManager.DropUnit(mythiqueArmy, 51);
							--vacantSpace51;
						}
						else if(vacantSpace60 > 0)
						{
							boardRulesManager.DropUnit(mythiqueArmy, 60);
							--vacantSpace60;
						}
					}
					break;
				case 6:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
					break;
				// ID 7 closes annex objective 1 as won, and ID 8 closes it as failed.
				case 7:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
					break;
				case 8:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
					break;
				// ID 9 can come from either treasureSecondStepGoal or treasureDefeatGoal; both
				// close annex objective 3 as failed.
				case 9:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
					break;
				// ID 10 closes annex objective 2 as won and drops two single-Cavalerie armies, on
				// region 66 while it has room, else on 71. Room at 66 counts only the sub-units
				// already there, whatever their owner, while 71 gets 0 if a non-Egyptian unit
				// holds it. For example, a 4-sub-unit unit on 66 leaves room 1, so one army lands
				// on 66 and one on 71.
				case 10:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
					// drop 2 Cataphracte at sanctum
					int vacantSpace66 = boardRulesManager.GetUnitForRegion(66) == null ? 5 :
						5 - boardRulesManager.GetUnitForRegion(66).SubUnits.Count;
					int vacantSpace71 = (boardRulesManager.GetUnitForRegion(71) != null &&
					                     boardRulesManager.GetUnitForRegion(71).Civilization != CivilizationType.Egypte) ? 0 :
						(boardRulesManager.GetUnitForRegion(71) == null) ? 5 :
						5 - boardRulesManager.GetUnitForRegion(71).SubUnits.Count;
					// If both counters are 0, a pass creates its army but drops it nowhere.
					for (int i = 0; i < 2; ++i)
					{
						Army cavalryArmy = new Army(string.Empty, CivilizationType.Egypte);
						cavalryArmy.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
						if (vacantSpace66 > 0)
						{
							boardRulesManager.DropUnit(cavalryArmy, 66);
							boardRulesManager.SendSpecialDropNoiseToVisual(66);
							--vacantSpace66;
						}
						else if(vacantSpace71 > 0)
						{
							boardRulesManager.DropUnit(cavalryArmy, 71);
							boardRulesManager.SendSpecialDropNoiseToVisual(71);
							--vacantSpace71;
						}
					}
					break;
				// ID 11 closes annex objective 2 as failed.
				case 11:
					markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
					break;
				// ID 12 is shared by returnHolyGrailGoal, rerturnSanctumGoal and
				// lastHolderLooserGoal and changes nothing on the board.
				case 12:
					break;
				// IDs 13 and 14 only move the view, to regions 68 and 76, where IDs 1 and 2 later
				// drop their armies.
				case 13:
					boardRulesManager.SendRegionCentringCommandToVisual(68, 1);
					break;
				case 14:
					boardRulesManager.SendRegionCentringCommandToVisual(76, 1);
					break;
				}
			}
		}
	}
}
