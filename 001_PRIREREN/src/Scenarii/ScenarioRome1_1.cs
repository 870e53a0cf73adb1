/*
 * Builds the first Rome tutorial scenario: the constructor sets up the starting board (Roman
 * capital, hero army, barbarian armies) and then registers 25 ScenarioSteps, step0 to step24, in
 * the order the player must clear them. Each step pairs goals that advance it with optional dialog
 * lists and, when UseWhiteRestrictionList is called, an authorization list of windows and game
 * events. Its step_done delegate switches GUIManager arrows, and each arrow switched on in one
 * step_done is switched off by a later one. Goals tagged through SetParticularID are handled in
 * executeCallbacks, which moves _regionsOfInterest as the tutorial goes through regions 13, 15, 8
 * and 31. The XmlNode constructor and StaticXMLConvert round-trip a saved game under the type name
 * ScenarioRome1_1, and both constructors set the same puzzle seed, which onScenarioFinished
 * replaces.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using PRIREREN.Enums;
using PRIREREN.SubUnits;

using GameObject = UnityEngine.GameObject;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Declares no fields of its own. All of its state lives in the Scenario base fields set below
	/// (_scenarioID, the window definitions, _restrictorWarningPreface, _regionsOfInterest) and in
	/// the steps handed to AddScenarioStep, whose call order is the order the player goes through
	/// them.
	/// </summary>
	public class ScenarioRome1_1 : Scenario, ISerializationViaXML
	{
		/// <summary>
		/// Indices of the steps that the city window guides with arrows (the order of
		/// AddScenarioStep below).
		/// </summary>
		public enum TutorialObjectives { BUY_INFANTERIE = 22, BUY_ESCLAIREUR = 24 }

		/// <summary>
		/// Works directly on boardRulesManager.BoardState: it adds the player, changes owners,
		/// creates and removes units, and fills a VDLM list. The steps it registers name fixed
		/// region IDs (1, 8, 13, 15, 18, 31), so they must match the board that this manager holds.
		/// </summary>
		public ScenarioRome1_1(Difficulty difficulty, BoardRulesManager boardRulesManager)
			: base(difficulty, "Scenarios/Rome/1/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 0);

			// _isFreeMode is false while _saveEnabled is true, so saving stays possible. A saved
			// game comes back through the XmlNode constructor below, not through this one, so none
			// of the board setup here runs on load.
			_scenarioID = 0;
			_isFreeMode = false;
			_humanCivilization = CivilizationType.Rome;
			_puzzleTokenMoveActivation = true;
			_saveEnabled = true;

			// humanPlayer.Civilization feeds the hero army below, so the player's civilization
			// must stay the CivilizationType.Rome that every step's events and owner lists name.
			Player humanPlayer = new Player(1000, false, CivilizationType.Rome, "Romain");

			boardRulesManager.BoardState.AddPlayer(humanPlayer);
			// Ownership of the Roman capital region is set before its City is fetched. The city is
			// then built and upgraded twice, and Caserne, Tir and Ecurie are present from the
			// start.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);
			City capital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			capital.Build();
			capital.Upgrade();
			capital.Upgrade();
			capital.SetBuildingPresence(BuildingType.Caserne, true);
			capital.SetBuildingPresence(BuildingType.Tir, true);
			capital.SetBuildingPresence(BuildingType.Ecurie, true);
			// One barbarian army goes on the capital of each of the four other civilizations,
			// Grece, Perse, Carthage and Egypte.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

			// unityList and unityRegionList are read in parallel by index, so unit i is added at
			// region unityRegionList[i]. With one unit and one region, hero5 lands on the Roman
			// capital. Adding a unit without adding a matching region would make
			// unityRegionList[i] throw IndexOutOfRangeException.
			List<Unit> unityList = new List<Unit>();
			int[] unityRegionList = new int[1] { boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome) };
			Hero hero5Template = new Hero(CivilizationType.Rome);
			// The army's name comes out as "Hero 0". It carries the Hero sub-unit and two
			// Eclaireur sub-units. Steps 8 and 11 move it from 18 to 13 and then to 15, and steps
			// 19 and 20 split an Eclaireur off from region 15.
			Unit hero5 = new Army("Hero " + 0, humanPlayer.Civilization);
			hero5.AddSubUnit(hero5Template);
			hero5.AddSubUnit(new Eclaireur(humanPlayer.Civilization));
			hero5.AddSubUnit(new Eclaireur(humanPlayer.Civilization));
			unityList.Add(hero5);
			for (int i = 0; i < unityList.Count; ++i)
			{
				boardRulesManager.BoardState.AddUnit(unityList[i], unityRegionList[i]);
			}

			// The VDLM from region 1 is used in two ways. Its GeneralToSoldList receives five
			// Roman generals, and its NamePath goes into every DialogDefinition in the steps and
			// into the restrictor warning.
			VDLM currentVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(1);

			currentVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			currentVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			currentVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			currentVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			currentVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Rome));

			// Both switches are set before any step is registered. TurnEndingEvent checks later
			// name Rome's turns 2 and 3.
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.RandomEventsEnabled = false;

			// Clean barbarians defense units
			do
			{
				// The do-while runs its body before it tests the count. The unit at region 15 must
				// therefore exist and hold at least one sub-unit here, or GetUnitForRegion(15) or
				// SubUnits[0] fails. The loop always removes index 0 until the list is empty.
				boardRulesManager.GetUnitForRegion(15).RemoveSubUnit(boardRulesManager.GetUnitForRegion(15).SubUnits[0]);
			} while (boardRulesManager.GetUnitForRegion(15).SubUnits.Count > 0);
			// Once emptied, the barbarian unit at region 15 gets a single Pretre. That is the
			// defender the player's army meets when step11 moves it from 13 to 15 and step12 waits
			// for the Fight puzzle.
			boardRulesManager.GetUnitForRegion(15).AddSubUnit(new Pretre(CivilizationType.Barbare));


			// The four warning keys are kept in this order and wrapped in one
			// RestrictorDialogDefinition, with an empty first argument, the standard portrait and
			// the VDLM name.
			List<string> restrictorDialogs = new List<string>();
			restrictorDialogs.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
			restrictorDialogs.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
			restrictorDialogs.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
			restrictorDialogs.Add("Scenarios/Dialog/Rome/RestrictorWarning3");

			this._restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty, restrictorDialogs, "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true);

			List<VisualGoalContainer> additionalVisualGoals;
			List<VisualGoalContainer> visualGoals;

			//Préparation des variables pour la fenêtre avant de rentrer dans le jeu
			additionalVisualGoals = new List<VisualGoalContainer>();
			additionalVisualGoals.Add(new VisualGoalContainer("Scenarios/Rome/1/DispensableObjective/1", false, 2000));

			// visualGoals and additionalVisualGoals are the same list instances passed to both the
			// entering window and the victory window, so the two windows show the same main
			// objective and the same dispensable objective.
			visualGoals = new List<VisualGoalContainer>();
			visualGoals.Add(new VisualGoalContainer("Scenarios/Rome/1/MainObjective", false, 0));

			// The last argument picks a defeat description key from
			// RandomGenerator.Instance.Next(5), for example "PlayerDefeat/3/Description" when it
			// returns 3. The pick is made once, at construction.
			this._currentEnteringWindowDefinition = new QuestWindowDefinition(base.MissionTitleLocalizationID, "Scenarios/Rome/1/Annex", "Windows/InGameCampaignWindows/Rome/visual_1", visualGoals, additionalVisualGoals, "PlayerDefeat/" + RandomGenerator.Instance.Next(5) + "/Description");
			this._victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_1", "Scenarios/Dialog/Rome/1/Victory", visualGoals, additionalVisualGoals);


			// Region 31 is emptied because step24 recruits an Eclaireur from 18 into 31 and waits
			// for Rome to own 31. The null check keeps this a no-op when the region is already
			// free.
			if (boardRulesManager.BoardState.UnitForRegion(31) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(31));
			}

			#region step0 - Intro
			// step0 advances on a GameRunningTrigger that plays three dialog lines. The
			// TurnEndingEvent restrictor on Rome's turn 2 is the same event that step9 later sets
			// as its goal.
			ScenarioStep step0 = new ScenarioStep();

			List<DialogDefinition> dialog0 = new List<DialogDefinition>();
			dialog0.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));
			dialog0.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/2", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, false));
			dialog0.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/3", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			step0.AddSingleGoal(new GameRunningTrigger(true, false, dialog0));

			step0.AddRestrictor(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));

			AddScenarioStep(step0);
			#endregion

			#region step1
			// step1 plays one more dialog line. Its step_done turns on the top panel arrows, which
			// step2's step_done turns off again.
			ScenarioStep step1 = new ScenarioStep();

			List<DialogDefinition> dialog1 = new List<DialogDefinition>();
			dialog1.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/4", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			step1.AddSingleGoal(new GameRunningTrigger(true, false, dialog1));

			Func<bool> function1 = delegate()
			{
				// On active les fléches qui indiquent l'objectif du tour
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateTopPanelArrows", true);
				return true;
			};
			step1.step_done = function1;

			AddScenarioStep(step1);
			#endregion

			#region step2
			// step2 is the first step with a white list. Only the window events and the events
			// added through AddAuthorization pass while it is current.
			ScenarioStep step2 = new ScenarioStep();

			List<DialogDefinition> dialog2 = new List<DialogDefinition>();
			dialog2.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/1/5", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));

			step2.UseWhiteRestrictionList();

			List<string> notAuthorizedWindows2 = new List<string>();
			notAuthorizedWindows2.Add("UserMenuWindow");
			notAuthorizedWindows2.Add("ParametersWindow");
			notAuthorizedWindows2.Add("SaveLoadWindow");

			// The goal watches UserMenuWindow, ParametersWindow and SaveLoadWindow with the flag
			// set to true. Despite the list's name, these three windows also appear in
			// authorizedWindows2 below, so the event that completes the step is allowed to pass.
			step2.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(notAuthorizedWindows2, true), false, dialog2));

			List<string> authorizedWindows2 = new List<string>();
			authorizedWindows2.Add("DialogWindow");
			authorizedWindows2.Add("UserMenuWindow");
			authorizedWindows2.Add("ParametersWindow");
			authorizedWindows2.Add("SaveLoadWindow");
			authorizedWindows2.Add("StandardInfoPopUp");
			authorizedWindows2.Add("StandardYesNoPopUp");
			authorizedWindows2.Add("TrophyUnlockedWindow");
			authorizedWindows2.Add("DispensableGoalsNotificationWindow");

			// Each white-listed step adds its window list twice, once with false and once with
			// true, so WindowRelatedEvent in either form passes for these windows. A window
			// missing from the list is not authorized while the step is current.
			step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows2, false)));
			step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows2, true)));

			// Swaps arrows in a fixed hand-off: the top panel arrows go off and the follow arrow
			// goes on with 18, the region that step3 expects the player to select. GameObject.Find
			// returns null when no object is named GUIManager, so each step_done needs that object
			// in the scene.
			step2.step_done = delegate()
			{
				// On desactive les fléches qui indiquent l'objectif du tour
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateTopPanelArrows", false);
				// On active les fléches qui pointent la capitale du romain
				guiManager.SendMessage("followObjectArrow", new object[] { true, 18 });
				return true;
			};

			AddScenarioStep(step2);
			#endregion

			#region step3
			ScenarioStep step3 = new ScenarioStep();
			step3.Label = "Scenarios/Goal/Rome/1/1";

			step3.UseWhiteRestrictionList();

			List<DialogDefinition> dialog3 = new List<DialogDefinition>();
			dialog3.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/2/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));
			// step3 completes when a unit on region 18 is selected. No other game event is
			// authorized, so only the listed windows and that selection pass.
			step3.AddSingleGoal(new ScenarioSwitch(new UnitSelectionOnRegionEvent(18), false, dialog3));

			List<string> authorizedWindows3 = new List<string>();
			authorizedWindows3.Add("DialogWindow");
			authorizedWindows3.Add("UserMenuWindow");
			authorizedWindows3.Add("ParametersWindow");
			authorizedWindows3.Add("SaveLoadWindow");
			authorizedWindows3.Add("StandardInfoPopUp");
			authorizedWindows3.Add("StandardYesNoPopUp");
			authorizedWindows3.Add("TrophyUnlockedWindow");
			authorizedWindows3.Add("DispensableGoalsNotificationWindow");

			step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows3, false)));
			step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows3, true)));

			// Ends the follow arrow to 18 that step2 started and turns on the speculator arrow
			// that step4 ends.
			step3.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				// On desactive les fléches qui pointent la capitale du romain
				guiManager.SendMessage("followObjectArrow", new object[] { false });
				guiManager.SendMessage("activateSpeculatorArrow", true);
				return true;
			};
			AddScenarioStep(step3);
			#endregion

			#region step4
			// step4 has two goals on the same SubUnitWindow list, one with false and one with
			// true, each with its own dialog. dialog4b plays three lines and ends on the angry
			// portrait.
			ScenarioStep step4 = new ScenarioStep();

			step4.UseWhiteRestrictionList();

			List<DialogDefinition> dialog4 = new List<DialogDefinition>();
			dialog4.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));

			List<DialogDefinition> dialog4b = new List<DialogDefinition>();
			dialog4b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/2", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			dialog4b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/3", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, false));
			dialog4b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/3/4", "Dialog/Rome/Ploucus_angry", currentVDLM.NamePath, true));

			step4.Label = "Scenarios/Goal/Rome/1/2";

			List<string> notAuthorizedWindows4 = new List<string>();
			notAuthorizedWindows4.Add("SubUnitWindow");

			step4.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(notAuthorizedWindows4, false), false, dialog4));
			step4.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(notAuthorizedWindows4, true), false, dialog4b));

			List<string> authorizedWindows4 = new List<string>();
			authorizedWindows4.Add("DialogWindow");
			authorizedWindows4.Add("UserMenuWindow");
			authorizedWindows4.Add("StandardInfoPopUp");
			authorizedWindows4.Add("StandardYesNoPopUp");
			authorizedWindows4.Add("ParametersWindow");
			authorizedWindows4.Add("SaveLoadWindow");
			authorizedWindows4.Add("SubUnitWindow");
			authorizedWindows4.Add("TrophyUnlockedWindow");
			authorizedWindows4.Add("DispensableGoalsNotificationWindow");

			step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows4, false)));
			step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows4, true)));
			// Selecting the unit on 18 stays authorized here and in step5, so the player can
			// reselect the army while these windows are taught.
			step4.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));

			// Ends the speculator arrow from step3 and turns on the hero arrow, which step5's
			// step_done turns off.
			step4.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateSpeculatorArrow", false);
				// On active les fléches qui pointent le héro
				guiManager.SendMessage("activateHeroArrow", true);

				return true;
			};

			AddScenarioStep(step4);
			#endregion

			#region step5
			ScenarioStep step5 = new ScenarioStep();

			step5.UseWhiteRestrictionList();

			List<DialogDefinition> dialog5 = new List<DialogDefinition>();
			dialog5.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/4/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));

			step5.Label = "Scenarios/Goal/Rome/1/3";

			List<string> heroWindows5 = new List<string>();
			heroWindows5.Add("HeroWindow");

			// The goal carries particular ID 3. When it is accomplished, executeCallbacks sets
			// _regionsOfInterest to region 13, the destination of the move that step6 to step8
			// lead up to.
			ScenarioSwitch s_step5 = new ScenarioSwitch(new WindowRelatedEvent(heroWindows5, true), false, dialog5);
			s_step5.SetParticularID(3);
			step5.AddSingleGoal(s_step5);

			List<string> authorizedWindows5 = new List<string>();
			authorizedWindows5.Add("DialogWindow");
			authorizedWindows5.Add("UserMenuWindow");
			authorizedWindows5.Add("StandardInfoPopUp");
			authorizedWindows5.Add("StandardYesNoPopUp");
			authorizedWindows5.Add("ParametersWindow");
			authorizedWindows5.Add("SaveLoadWindow");
			authorizedWindows5.Add("HeroWindow");
			authorizedWindows5.Add("SubUnitWindow");
			authorizedWindows5.Add("QuestWindow");
			authorizedWindows5.Add("TrophyUnlockedWindow");
			authorizedWindows5.Add("DispensableGoalsNotificationWindow");

			step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows5, false)));
			step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows5, true)));
			step5.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));

			step5.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				// On desactive la fléche qui pointe le héro
				guiManager.SendMessage("activateHeroArrow", false);

				return true;
			};
			AddScenarioStep(step5);
			#endregion

			#region step6
			// step6 has no dialog. It completes on the selection of region 13, and that same
			// selection is the only game event it authorizes.
			ScenarioStep step6 = new ScenarioStep();

			step6.UseWhiteRestrictionList();

			step6.AddSingleGoal(new ScenarioSwitch(new RegionSelectionEvent(13), false, null));

			// step6 and step7 share the label Scenarios/Goal/Rome/1/4, so the goals panel text
			// does not change between them.
			step6.Label = "Scenarios/Goal/Rome/1/4";

			List<string> authorizedWindows6 = new List<string>();
			authorizedWindows6.Add("DialogWindow");
			authorizedWindows6.Add("UserMenuWindow");
			authorizedWindows6.Add("StandardInfoPopUp");
			authorizedWindows6.Add("StandardYesNoPopUp");
			authorizedWindows6.Add("ParametersWindow");
			authorizedWindows6.Add("SaveLoadWindow");
			authorizedWindows6.Add("HeroWindow");
			authorizedWindows6.Add("SubUnitWindow");
			authorizedWindows6.Add("QuestWindow");
			authorizedWindows6.Add("RegionWindow");
			authorizedWindows6.Add("SpecialLocationWindow");
			authorizedWindows6.Add("TrophyUnlockedWindow");
			authorizedWindows6.Add("DispensableGoalsNotificationWindow");

			step6.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows6, false)));
			step6.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows6, true)));
			step6.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(13)));

			AddScenarioStep(step6);
			#endregion

			#region step7
			// step7 has no white list, so nothing is filtered while it waits for RegionWindow with
			// the flag true. Its step_done turns the follow arrow to region 18 on again for the
			// move in step8.
			ScenarioStep step7 = new ScenarioStep();
			step7.Label = "Scenarios/Goal/Rome/1/4";

			List<string> regionWindows7 = new List<string>();
			regionWindows7.Add("RegionWindow");

			List<DialogDefinition> dialog7 = new List<DialogDefinition>();
			dialog7.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/5/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			step7.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(regionWindows7, true), false, dialog7));

			step7.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				// On active les fléches qui pointent la capitale du romain
				guiManager.SendMessage("followObjectArrow", new object[] { true, 18 });
				return true;
			};

			AddScenarioStep(step7);
			#endregion

			#region step8
			ScenarioStep step8 = new ScenarioStep();

			step8.UseWhiteRestrictionList();

			List<DialogDefinition> dialog8 = new List<DialogDefinition>();
			dialog8.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/6/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));

			step8.Label = "Scenarios/Goal/Rome/1/5";

			// The goal is a displacement of a Rome unit from 18 to 13, tagged -1 so
			// executeCallbacks clears _regionsOfInterest. The same displacement is authorized
			// below; without that authorization the white list would block the event that ends the
			// step.
			ScenarioSwitch s_step8 = new ScenarioSwitch(new UnitDisplacementEvent(18, 13, CivilizationType.Rome, null), false, dialog8);
			s_step8.SetParticularID(-1);
			step8.AddSingleGoal(s_step8);

			List<string> authorizedWindows8 = new List<string>();
			authorizedWindows8.Add("DialogWindow");
			authorizedWindows8.Add("UserMenuWindow");
			authorizedWindows8.Add("StandardInfoPopUp");
			authorizedWindows8.Add("StandardYesNoPopUp");
			authorizedWindows8.Add("ParametersWindow");
			authorizedWindows8.Add("SaveLoadWindow");
			authorizedWindows8.Add("HeroWindow");
			authorizedWindows8.Add("SubUnitWindow");
			authorizedWindows8.Add("QuestWindow");
			authorizedWindows8.Add("RegionWindow");
			authorizedWindows8.Add("SpecialLocationWindow");
			authorizedWindows8.Add("TrophyUnlockedWindow");
			authorizedWindows8.Add("DispensableGoalsNotificationWindow");

			step8.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows8, false)));
			step8.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows8, true)));
			step8.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
			step8.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18, 13, CivilizationType.Rome, null)));
			step8.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			// Ends the follow arrow to 18 and starts the next-turn button arrow, which step9's
			// step_done ends.
			step8.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				// On desactive les fléches qui pointent la capitale du romain
				guiManager.SendMessage("followObjectArrow", new object[] { false });
				// On active les fléches qui pointent le bouton de fin de tour
				guiManager.SendMessage("activateNextTurnButtonArrow", true);
				return true;
			};

			AddScenarioStep(step8);
			#endregion

			#region step9
			ScenarioStep step9 = new ScenarioStep();

			step9.UseWhiteRestrictionList();
			step9.Label = "Scenarios/Goal/Rome/1/6";
			// Ending Rome's turn 2 both completes this step and is authorized below. Selecting the
			// unit now on region 13 stays allowed while the player waits.
			step9.AddSingleGoal(new ScenarioSwitch(new TurnEndingEvent(2, CivilizationType.Rome), false, null));

			List<string> authorizedWindows9 = new List<string>();
			authorizedWindows9.Add("DialogWindow");
			authorizedWindows9.Add("UserMenuWindow");
			authorizedWindows9.Add("StandardInfoPopUp");
			authorizedWindows9.Add("StandardYesNoPopUp");
			authorizedWindows9.Add("ParametersWindow");
			authorizedWindows9.Add("SaveLoadWindow");
			authorizedWindows9.Add("HeroWindow");
			authorizedWindows9.Add("SubUnitWindow");
			authorizedWindows9.Add("QuestWindow");
			authorizedWindows9.Add("RegionWindow");
			authorizedWindows9.Add("SpecialLocationWindow");
			authorizedWindows9.Add("TrophyUnlockedWindow");
			authorizedWindows9.Add("DispensableGoalsNotificationWindow");

			step9.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows9, false)));
			step9.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows9, true)));

			step9.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));

			step9.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(2, CivilizationType.Rome)));
			step9.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			// Moves the guidance from the end-turn button to region 13, where the army now stands.
			// step11's step_done clears that follow arrow.
			step9.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				// On desactive les fléches qui pointent le bouton de fin de tour
				guiManager.SendMessage("activateNextTurnButtonArrow", false);

				guiManager.SendMessage("followObjectArrow", new object[] { true, 13 });
				return true;
			};

			AddScenarioStep(step9);
			#endregion

			#region step10
			// step10 has an empty label and no white list. It has two goals on BeginTurnWindow,
			// one with false and one with true. The second carries ID 4, so its completion sets
			// _regionsOfInterest to region 15.
			ScenarioStep step10 = new ScenarioStep();
			step10.Label = string.Empty;

			List<string> beginTurnWindows10 = new List<string>();
			beginTurnWindows10.Add("BeginTurnWindow");

			List<DialogDefinition> dialog10 = new List<DialogDefinition>();
			dialog10.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/7/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			ScenarioSwitch s_step10 = new ScenarioSwitch(new WindowRelatedEvent(beginTurnWindows10, false), false, dialog10);
			step10.AddSingleGoal(s_step10);

			List<DialogDefinition> dialog10b = new List<DialogDefinition>();
			dialog10b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/8/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			ScenarioSwitch s2_step10 = new ScenarioSwitch(new WindowRelatedEvent(beginTurnWindows10, true), false, dialog10b);
			s2_step10.SetParticularID(4);
			step10.AddSingleGoal(s2_step10);

			AddScenarioStep(step10);
			#endregion

			#region step11
			ScenarioStep step11 = new ScenarioStep();

			step11.UseWhiteRestrictionList();

			List<DialogDefinition> dialog11 = new List<DialogDefinition>();
			dialog11.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			dialog11.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/2", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, false));
			dialog11.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/9/3", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));

			step11.Label = "Scenarios/Goal/Rome/1/7";
			// The move from 13 to 15, where the barbarian Pretre stands, completes the step and
			// clears _regionsOfInterest through ID -1. BeforeFightingWindow first appears in this
			// step's authorized windows, since this move leads into the fight.
			ScenarioSwitch s_step11 = new ScenarioSwitch(new UnitDisplacementEvent(13, 15, CivilizationType.Rome, null), false, dialog11);
			s_step11.SetParticularID(-1);
			step11.AddSingleGoal(s_step11);

			List<string> authorizedWindows11 = new List<string>();
			authorizedWindows11.Add("DialogWindow");
			authorizedWindows11.Add("UserMenuWindow");
			authorizedWindows11.Add("StandardInfoPopUp");
			authorizedWindows11.Add("StandardYesNoPopUp");
			authorizedWindows11.Add("ParametersWindow");
			authorizedWindows11.Add("SaveLoadWindow");
			authorizedWindows11.Add("HeroWindow");
			authorizedWindows11.Add("SubUnitWindow");
			authorizedWindows11.Add("QuestWindow");
			authorizedWindows11.Add("BeforeFightingWindow");
			authorizedWindows11.Add("RegionWindow");
			authorizedWindows11.Add("SpecialLocationWindow");
			authorizedWindows11.Add("TrophyUnlockedWindow");
			authorizedWindows11.Add("DispensableGoalsNotificationWindow");

			step11.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows11, false)));
			step11.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows11, true)));
			step11.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));
			step11.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13, 15, CivilizationType.Rome, null)));
			step11.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			step11.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow", new object[] { false });
				return true;
			};

			AddScenarioStep(step11);
			#endregion

			#region step12
			// step12 waits for the puzzle named "Fight" to start. The FightingAutoResolverEvent
			// and FightingRetreatEvent restrictors are repeated on steps 12, 13 and 14, so they
			// cover the whole fight sequence.
			ScenarioStep step12 = new ScenarioStep();
			step12.Label = string.Empty;

			List<DialogDefinition> dialog12 = new List<DialogDefinition>();
			dialog12.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/10/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			dialog12.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/10/2", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, false));
			step12.AddSingleGoal(new ScenarioSwitch(new PuzzleStartingEvent("Fight"), false, dialog12));

			step12.AddRestrictor(new ScenarioRestrictor(new FightingAutoResolverEvent()));
			step12.AddRestrictor(new ScenarioRestrictor(new FightingRetreatEvent()));

			AddScenarioStep(step12);
			#endregion

			#region step13
			// Each of step13's four triggers is paired with a ScenarioGoalAccomplishedTrigger that
			// points at that trigger and carries the dialog, so each dialog plays once its own
			// trigger has been met.
			ScenarioStep step13 = new ScenarioStep();
			step13.Label = "Scenarios/Goal/Rome/1/8";

			List<DialogDefinition> dialog13 = new List<DialogDefinition>();
			dialog13.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/13/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			CanStrikePuzzleTrigger canStrike_step13 = new CanStrikePuzzleTrigger(CivilizationType.Rome, true, false, null);
			step13.AddSingleGoal(canStrike_step13);
			step13.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(canStrike_step13, true, true, false, dialog13));

			List<DialogDefinition> dialog13b = new List<DialogDefinition>();
			dialog13b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/12/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			// The three token switches cover a Rome Personnage token, a Rome Rapide token and a
			// Barbare Rapide token, with a different flag on the Barbare one. Each has its own
			// follow-up dialog.
			ScenarioSwitch s_step13 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Personnage, false, CivilizationType.Rome), true, null);
			step13.AddSingleGoal(s_step13);
			step13.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(s_step13, true, true, true, dialog13b));

			List<DialogDefinition> dialog13c = new List<DialogDefinition>();
			dialog13c.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/11/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			ScenarioSwitch s2_step13 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Rapide, false, CivilizationType.Rome), true, null);
			step13.AddSingleGoal(s2_step13);
			step13.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(s2_step13, true, true, true, dialog13c));

			List<DialogDefinition> dialog13d = new List<DialogDefinition>();
			dialog13d.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/11/2", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			ScenarioSwitch s3_step13 = new ScenarioSwitch(new TokenMovingEvent(TokenType.Rapide, true, CivilizationType.Barbare), true, null);
			step13.AddSingleGoal(s3_step13);
			step13.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(s3_step13, true, true, true, dialog13d));

			step13.AddRestrictor(new ScenarioRestrictor(new FightingAutoResolverEvent()));
			step13.AddRestrictor(new ScenarioRestrictor(new FightingRetreatEvent()));
			AddScenarioStep(step13);
			#endregion

			#region step14
			// step14 completes on a FightingResultWindow event with the flag false and keeps the
			// two fighting restrictors until then.
			ScenarioStep step14 = new ScenarioStep();
			step14.Label = "Scenarios/Goal/Rome/1/9";

			List<string> fightResultWindows14 = new List<string>();
			fightResultWindows14.Add("FightingResultWindow");

			List<DialogDefinition> dialog14 = new List<DialogDefinition>();
			dialog14.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/14/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));
			step14.AddSingleGoal(new ScenarioSwitch(new WindowRelatedEvent(fightResultWindows14, false), false, dialog14));

			step14.AddRestrictor(new ScenarioRestrictor(new FightingAutoResolverEvent()));
			step14.AddRestrictor(new ScenarioRestrictor(new FightingRetreatEvent()));
			AddScenarioStep(step14);
			#endregion

			#region step15
			// step15 only plays a dialog, with an empty label. Its step_done turns on the
			// next-turn button arrow that step16's step_done turns off.
			ScenarioStep step15 = new ScenarioStep();
			step15.Label = string.Empty;

			List<DialogDefinition> dialog15 = new List<DialogDefinition>();
			dialog15.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/15/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));
			step15.AddSingleGoal(new GameRunningTrigger(true, false, dialog15));

			Func<bool> function15 = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateNextTurnButtonArrow", true);
				return true;
			};
			step15.step_done = function15;

			AddScenarioStep(step15);
			#endregion

			#region step16
			ScenarioStep step16 = new ScenarioStep();
			step16.UseWhiteRestrictionList();
			step16.Label = "Scenarios/Goal/Rome/1/10";
			// The goal is the end of Rome's turn 3, one turn after step9's, and it carries ID 4,
			// which keeps _regionsOfInterest on region 15.
			ScenarioSwitch s_step16 = new ScenarioSwitch(new TurnEndingEvent(3, CivilizationType.Rome), false, null);
			s_step16.SetParticularID(4);
			step16.AddSingleGoal(s_step16);

			List<string> authorizedWindows16 = new List<string>();
			authorizedWindows16.Add("DialogWindow");
			authorizedWindows16.Add("HeroWindow");
			authorizedWindows16.Add("UserMenuWindow");
			authorizedWindows16.Add("StandardInfoPopUp");
			authorizedWindows16.Add("StandardYesNoPopUp");
			authorizedWindows16.Add("ParametersWindow");
			authorizedWindows16.Add("SaveLoadWindow");
			authorizedWindows16.Add("SubUnitWindow");
			authorizedWindows16.Add("QuestWindow");
			authorizedWindows16.Add("RegionWindow");
			authorizedWindows16.Add("SpecialLocationWindow");
			authorizedWindows16.Add("TrophyUnlockedWindow");
			authorizedWindows16.Add("DispensableGoalsNotificationWindow");

			step16.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows16, false)));
			step16.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows16, true)));
			step16.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(3, CivilizationType.Rome)));
			step16.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			step16.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateNextTurnButtonArrow", false);
				return true;
			};

			AddScenarioStep(step16);
			#endregion

			#region step17
			ScenarioStep step17 = new ScenarioStep();

			step17.UseWhiteRestrictionList();

			List<DialogDefinition> dialog17 = new List<DialogDefinition>();
			dialog17.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/16/1", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, true));
			dialog17.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/16/2", "Dialog/Rome/Ploucus_happy", currentVDLM.NamePath, false));
			// step17 sets a second GameRunningTrigger flag to true, unlike steps 0, 1 and 15,
			// before its construction goal on region 15.
			step17.AddSingleGoal(new GameRunningTrigger(true, true, dialog17));

			List<DialogDefinition> dialog17b = new List<DialogDefinition>();
			dialog17b.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/17/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));

			step17.Label = "Scenarios/Goal/Rome/1/11";
			// Building a city on region 15 completes the step and is authorized below. ID 5 moves
			// _regionsOfInterest to region 8, the target of the split in steps 19 and 20.
			ScenarioSwitch s_step17 = new ScenarioSwitch(new CityConstructionEvent(15), false, dialog17b);
			s_step17.SetParticularID(5);
			step17.AddSingleGoal(s_step17);

			List<string> authorizedWindows17 = new List<string>();
			authorizedWindows17.Add("DialogWindow");
			authorizedWindows17.Add("HeroWindow");
			authorizedWindows17.Add("UserMenuWindow");
			authorizedWindows17.Add("StandardInfoPopUp");
			authorizedWindows17.Add("StandardYesNoPopUp");
			authorizedWindows17.Add("ParametersWindow");
			authorizedWindows17.Add("SaveLoadWindow");
			authorizedWindows17.Add("SubUnitWindow");
			authorizedWindows17.Add("BeginTurnWindow");
			authorizedWindows17.Add("RegionWindow");
			authorizedWindows17.Add("SpecialLocationWindow");
			authorizedWindows17.Add("QuestWindow");
			authorizedWindows17.Add("TrophyUnlockedWindow");
			authorizedWindows17.Add("DispensableGoalsNotificationWindow");

			step17.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows17, false)));
			step17.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows17, true)));
			step17.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel
			step17.AddAuthorization(new ScenarioRestrictor(new CityConstructionEvent(15)));

			// Starts a follow arrow to region 15 for step18's unit selection. step18's step_done
			// ends it.
			step17.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow", new object[] { true, 15 });
				return true;
			};

			AddScenarioStep(step17);
			#endregion

			#region step18
			// step18 shares label Scenarios/Goal/Rome/1/12 with step20. It authorizes no game
			// events, only windows, and completes when the unit on 15 is selected.
			ScenarioStep step18 = new ScenarioStep();
			step18.Label = "Scenarios/Goal/Rome/1/12";
			step18.UseWhiteRestrictionList();
			step18.AddSingleGoal(new ScenarioSwitch(new UnitSelectionOnRegionEvent(15), false, null));

			List<string> authorizedWindows18 = new List<string>();
			authorizedWindows18.Add("DialogWindow");
			authorizedWindows18.Add("UserMenuWindow");
			authorizedWindows18.Add("ParametersWindow");
			authorizedWindows18.Add("SaveLoadWindow");
			authorizedWindows18.Add("StandardInfoPopUp");
			authorizedWindows18.Add("StandardYesNoPopUp");
			authorizedWindows18.Add("TrophyUnlockedWindow");
			authorizedWindows18.Add("DispensableGoalsNotificationWindow");

			step18.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows18, false)));
			step18.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows18, true)));

			step18.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow", new object[] { false });
				return true;
			};

			AddScenarioStep(step18);
			#endregion

			#region step19
			ScenarioStep step19 = new ScenarioStep();
			step19.UseWhiteRestrictionList();

			// The split is described by a new Eclaireur used as a template: one Eclaireur from
			// region 15 to region 8 for Rome. step20 builds its own separate list with the same
			// content.
			List<SubUnit> eclaireurToSplit19 = new List<SubUnit>();
			eclaireurToSplit19.Add(new Eclaireur(CivilizationType.Rome));
			step19.AddSingleGoal(new ScenarioSwitch(new UnitSplitEvent(15, 8, eclaireurToSplit19, CivilizationType.Rome), true, null));

			List<string> authorizedWindows19 = new List<string>();
			authorizedWindows19.Add("DialogWindow");
			authorizedWindows19.Add("UserMenuWindow");
			authorizedWindows19.Add("ParametersWindow");
			authorizedWindows19.Add("SaveLoadWindow");
			authorizedWindows19.Add("StandardInfoPopUp");
			authorizedWindows19.Add("StandardYesNoPopUp");
			authorizedWindows19.Add("TrophyUnlockedWindow");
			authorizedWindows19.Add("DispensableGoalsNotificationWindow");

			step19.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows19, false)));
			step19.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows19, true)));

			// Turns on the speculator arrow that step20's step_done turns off.
			step19.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateSpeculatorArrow", true);
				return true;
			};

			AddScenarioStep(step19);
			#endregion

			#region step20
			ScenarioStep step20 = new ScenarioStep();
			step20.UseWhiteRestrictionList();

			List<DialogDefinition> dialog20 = new List<DialogDefinition>();
			dialog20.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/18/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));

			step20.Label = "Scenarios/Goal/Rome/1/12";

			List<SubUnit> eclaireurToSplit20 = new List<SubUnit>();
			eclaireurToSplit20.Add(new Eclaireur(CivilizationType.Rome));

			List<CivilizationType> owners20 = new List<CivilizationType>();
			owners20.Add(CivilizationType.Rome);

			// The ownership goal on region 8 plays dialog20 and carries ID 1. In executeCallbacks
			// that ID marks the first annex goal of the entering window as terminated and clears
			// _regionsOfInterest.
			TerritoryOwnershipTrigger ownership_step20 = new TerritoryOwnershipTrigger(owners20, false, 8, true, false, dialog20);
			ownership_step20.SetParticularID(1);
			step20.AddSingleGoal(ownership_step20);

			// A second trigger watches ownership_step20 and carries ID 2, which executeCallbacks
			// handles without any change.
			ScenarioGoalAccomplishedTrigger accomplished_step20 = new ScenarioGoalAccomplishedTrigger(ownership_step20, true, true, false, null);
			accomplished_step20.SetParticularID(2);
			step20.AddSingleGoal(accomplished_step20);

			List<string> authorizedWindows20 = new List<string>();
			authorizedWindows20.Add("DialogWindow");
			authorizedWindows20.Add("HeroWindow");
			authorizedWindows20.Add("UserMenuWindow");
			authorizedWindows20.Add("StandardInfoPopUp");
			authorizedWindows20.Add("StandardYesNoPopUp");
			authorizedWindows20.Add("ParametersWindow");
			authorizedWindows20.Add("SaveLoadWindow");
			authorizedWindows20.Add("SubUnitWindow");
			authorizedWindows20.Add("QuestWindow");
			authorizedWindows20.Add("RegionWindow");
			authorizedWindows20.Add("SpecialLocationWindow");
			authorizedWindows20.Add("TrophyUnlockedWindow");
			authorizedWindows20.Add("DispensableGoalsNotificationWindow");

			step20.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows20, false)));
			step20.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows20, true)));
			// Both the split itself and SplitRequestingEvent are authorized, so the player can ask
			// for a split and then carry it out.
			step20.AddAuthorization(new ScenarioRestrictor(new UnitSplitEvent(15, 8, eclaireurToSplit20, CivilizationType.Rome)));
			step20.AddAuthorization(new ScenarioRestrictor(new SplitRequestingEvent()));
			step20.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			// Ends the speculator arrow and points the city arrow at 18. The city arrow stays on
			// through step21 and is switched again in step22.
			step20.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateSpeculatorArrow", false);
				guiManager.SendMessage("activateCityArrow", new object[] { true, 18 });
				return true;
			};

			AddScenarioStep(step20);
			#endregion

			#region step21
			ScenarioStep step21 = new ScenarioStep();
			step21.Label = "Scenarios/Goal/Rome/1/13";

			List<DialogDefinition> dialog21 = new List<DialogDefinition>();
			dialog21.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/19/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));
			dialog21.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/19/2", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, false));

			List<string> cityWindows21 = new List<string>();
			cityWindows21.Add("CityWindow");

			// Opening the CityWindow with the flag false completes the step, and ID 4 keeps
			// _regionsOfInterest on 15, the destination of the recruit in step22.
			ScenarioSwitch s_step21 = new ScenarioSwitch(new WindowRelatedEvent(cityWindows21, false), false, dialog21);
			s_step21.SetParticularID(4);
			step21.AddSingleGoal(s_step21);

			List<string> authorizedWindows21 = new List<string>();
			authorizedWindows21.Add("DialogWindow");
			authorizedWindows21.Add("HeroWindow");
			authorizedWindows21.Add("UserMenuWindow");
			authorizedWindows21.Add("StandardInfoPopUp");
			authorizedWindows21.Add("StandardYesNoPopUp");
			authorizedWindows21.Add("ParametersWindow");
			authorizedWindows21.Add("SaveLoadWindow");
			authorizedWindows21.Add("SubUnitWindow");
			authorizedWindows21.Add("CityWindow");
			authorizedWindows21.Add("QuestWindow");
			authorizedWindows21.Add("RegionWindow");
			authorizedWindows21.Add("SpecialLocationWindow");
			authorizedWindows21.Add("TrophyUnlockedWindow");
			authorizedWindows21.Add("DispensableGoalsNotificationWindow");

			step21.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows21, false)));
			step21.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows21, true)));

			// Turns off the city arrow and follows region 15 instead. step22 reverses both, so
			// during the recruit the follow arrow to 15 is showing.
			step21.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateCityArrow", new object[] { false });
				guiManager.SendMessage("followObjectArrow", new object[] { true, 15 });
				return true;
			};

			AddScenarioStep(step21);
			#endregion

			#region step22
			ScenarioStep step22 = new ScenarioStep();

			List<DialogDefinition> dialog22 = new List<DialogDefinition>();
			dialog22.Add(new DialogDefinition("Scenarios/Dialog/Rome/1/20/1", "Dialog/Rome/Ploucus_standard", currentVDLM.NamePath, true));

			// aptUnitToRecruit is only a template army holding one Infanterie. The goal and both
			// recruit authorizations share its SubUnits list and the army itself, so they all
			// describe the same recruit from city 18 into region 15.
			Army aptUnitToRecruit = new Army(string.Empty, CivilizationType.Rome);
			aptUnitToRecruit.AddSubUnit(new Infanterie(CivilizationType.Rome));

			// ID 6 moves _regionsOfInterest to region 31 once the recruit is done, ahead of
			// step24's recruit into 31.
			ScenarioSwitch s_step22 = new ScenarioSwitch(new UnitRecruitEvent(18, 15, aptUnitToRecruit.SubUnits, CivilizationType.Rome, aptUnitToRecruit), false, dialog22);
			s_step22.SetParticularID(6);
			step22.AddSingleGoal(s_step22);

			List<string> authorizedWindows22 = new List<string>();
			authorizedWindows22.Add("DialogWindow");
			authorizedWindows22.Add("HeroWindow");
			authorizedWindows22.Add("UserMenuWindow");
			authorizedWindows22.Add("StandardInfoPopUp");
			authorizedWindows22.Add("StandardYesNoPopUp");
			authorizedWindows22.Add("ParametersWindow");
			authorizedWindows22.Add("SaveLoadWindow");
			authorizedWindows22.Add("SubUnitWindow");
			authorizedWindows22.Add("CityWindow");
			authorizedWindows22.Add("QuestWindow");
			authorizedWindows22.Add("RegionWindow");
			authorizedWindows22.Add("SpecialLocationWindow");
			authorizedWindows22.Add("TrophyUnlockedWindow");
			authorizedWindows22.Add("DispensableGoalsNotificationWindow");

			step22.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows22, false)));
			step22.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows22, true)));

			step22.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 15, aptUnitToRecruit.SubUnits, CivilizationType.Rome, aptUnitToRecruit)));
			step22.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, aptUnitToRecruit.SubUnits, CivilizationType.Rome, aptUnitToRecruit)));
			// Shopping is limited to the Infanterie type name, and only city 18 can be selected.
			// Any other purchase or city is left off the white list while the step is current.
			step22.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(PRIREREN.SubUnits.Infanterie).Name)));
			step22.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
			step22.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			// Replaces the follow arrow to 15 with the city arrow to 18, which step24's step_done
			// turns off.
			step22.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow", new object[] { false });
				guiManager.SendMessage("activateCityArrow", new object[] { true, 18 });
				return true;
			};
			AddScenarioStep(step22);
			#endregion

			#region step23
			// step23 has no white list, no label and no dialog. It only waits for a CityWindow
			// event with the flag true before step24 starts.
			ScenarioStep step23 = new ScenarioStep();

			List<string> cityWindows23 = new List<string>();
			cityWindows23.Add("CityWindow");

			ScenarioSwitch s_step23 = new ScenarioSwitch(new WindowRelatedEvent(cityWindows23, true), false, null);
			step23.AddSingleGoal(s_step23);

			AddScenarioStep(step23);
			#endregion

			#region step24
			ScenarioStep step24 = new ScenarioStep();
			step24.Label = "Scenarios/Goal/Rome/1/14";
			step24.UseWhiteRestrictionList();

			// aptUnitToRecruit2 is the template for step24: one Eclaireur recruited from city 18
			// into region 31, which was emptied at setup.
			Army aptUnitToRecruit2 = new Army(string.Empty, CivilizationType.Rome);
			aptUnitToRecruit2.AddSubUnit(new Eclaireur(CivilizationType.Rome));

			List<CivilizationType> owners24 = new List<CivilizationType>();
			owners24.Add(CivilizationType.Rome);

			// The goal is Rome owning region 31, tagged -1 so executeCallbacks clears
			// _regionsOfInterest. The recruit that leads to it is authorized below but is not
			// itself a goal.
			TerritoryOwnershipTrigger ownership_step24 = new TerritoryOwnershipTrigger(owners24, false, 31, true, true, null);
			ownership_step24.SetParticularID(-1);
			step24.AddSingleGoal(ownership_step24);

			ScenarioGoalAccomplishedTrigger accomplished_step24 = new ScenarioGoalAccomplishedTrigger(ownership_step24, true, true, false, null);
			accomplished_step24.SetParticularID(2);
			step24.AddSingleGoal(accomplished_step24);

			List<string> authorizedWindows24 = new List<string>();
			authorizedWindows24.Add("DialogWindow");
			authorizedWindows24.Add("HeroWindow");
			authorizedWindows24.Add("SubUnitWindow");
			authorizedWindows24.Add("UserMenuWindow");
			authorizedWindows24.Add("StandardInfoPopUp");
			authorizedWindows24.Add("StandardYesNoPopUp");
			authorizedWindows24.Add("ParametersWindow");
			authorizedWindows24.Add("SaveLoadWindow");
			authorizedWindows24.Add("CityWindow");
			authorizedWindows24.Add("QuestWindow");
			authorizedWindows24.Add("RegionWindow");
			authorizedWindows24.Add("SpecialLocationWindow");
			authorizedWindows24.Add("TrophyUnlockedWindow");
			authorizedWindows24.Add("DispensableGoalsNotificationWindow");

			step24.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows24, false)));
			step24.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(authorizedWindows24, true)));

			step24.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18, 31, aptUnitToRecruit2.SubUnits, CivilizationType.Rome, aptUnitToRecruit2)));
			step24.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18, aptUnitToRecruit2.SubUnits, CivilizationType.Rome, aptUnitToRecruit2)));
			// Shopping here is limited to the Eclaireur type name, where step22 allowed only
			// Infanterie.
			step24.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(PRIREREN.SubUnits.Eclaireur).Name)));
			step24.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
			step24.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0))); // Fixed flickering bug in goals panel

			step24.step_done = delegate()
			{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateCityArrow", new object[] { false });

				return true;
			};
			AddScenarioStep(step24);
			#endregion

			// Set after all steps are built. The XmlNode constructor sets the same seed, so a new
			// game and a loaded one start puzzles from the same PuzzleState seed.
			RandomGenerator.Instance.SetRandomSeed(RandomSeedType.PuzzleState, 4);
		}

		#region static XML constructors
		/// <summary>
		/// Restores a saved scenario through the base XML constructor. It runs none of the board
		/// setup or step building above, and only the seed is set here.
		/// </summary>
		public ScenarioRome1_1(System.Xml.XmlNode currentNode)
			: base(currentNode)
		{
			RandomGenerator.Instance.SetRandomSeed(RandomSeedType.PuzzleState, 4);
		}

		/// <summary>
		/// Writes a scenario element whose type attribute is the class name. ScenarioXMLCreation
		/// fills the node before it is appended to upperNode.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode baseNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
			XmlAttribute typeAtt = baseDocument.CreateAttribute("type");
			// This string must stay "ScenarioRome1_1", since it is the only place the type
			// attribute gets its value.
			typeAtt.InnerText = "ScenarioRome1_1";
			baseNode.Attributes.Append(typeAtt);
			this.ScenarioXMLCreation(baseDocument, baseNode);
			upperNode.AppendChild(baseNode);
		}
		#endregion



		/// <summary>
		/// Runs over the particular IDs of goals that have been accomplished. Each known ID either
		/// marks the annex goal or changes _regionsOfInterest. IDs with no case, such as an
		/// untagged goal, fall through the switch with no effect.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			// Iterates over a copy from ToArray, so the loop is not disturbed if
			// _accomplishedGoalsIDs changes while the cases run. When several IDs are present, the
			// later one wins for _regionsOfInterest. For example, {1, 4} marks the annex goal and
			// sets null, then sets {15}.
			int[] goalIDs = _accomplishedGoalsIDs.ToArray();
			foreach (int goalID in goalIDs)
			{
				switch (goalID)
				{
					// ID 1 comes from step20's ownership trigger on region 8. It terminates the
					// first entry of AnnexGoals on the entering window and clears the highlighted
					// region.
					case 1:
						// Validation de l'OA Optionnel
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
						_regionsOfInterest = null;
						break;

					// ID 2 comes from the accomplished triggers of steps 20 and 24, and
					// _regionsOfInterest keeps whatever value an earlier case gave it.
					case 2:
						break;

					// ID 3 comes from step5's HeroWindow goal and points at region 13, where step8
					// moves the army.
					case 3:
						_regionsOfInterest = new int[1] { 13 };
						break;

					// ID 4 is shared by steps 10, 16 and 21, and each of them points at region 15.
					case 4:
						_regionsOfInterest = new int[1] { 15 };
						break;

					// ID 5 comes from step17's city construction and points at region 8, the split
					// target.
					case 5:
						_regionsOfInterest = new int[1] { 8 };
						break;

					// ID 6 comes from step22's recruit and points at region 31, the target of
					// step24.
					case 6:
						_regionsOfInterest = new int[1] { 31 };
						break;
					// ID -1 comes from steps 8, 11 and 24 and clears the highlighted region.
					case -1:
						_regionsOfInterest = null;
						break;
				}
			}
		}
		/// <summary>
		/// Logs the end of the scenario and resets the PuzzleState seed that both constructors set
		/// to 4.
		/// </summary>
		protected override void onScenarioFinished()
		{
			Logger.Log("onScenarioFinished");
			RandomGenerator.Instance.SetRandomSeed(RandomSeedType.PuzzleState, int.MinValue);
		}
	}
}
