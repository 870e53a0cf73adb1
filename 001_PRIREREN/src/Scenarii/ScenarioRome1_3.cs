/*
 * Sets up a scripted tutorial campaign mission between a human Rome player and an AI Greek player.
 * The constructor first fills the board: it registers both players, gives each side a capital and
 * outlying regions, places armies, barbarian camps and a wounded monster, and turns off random
 * events. It then chains ScenarioStep objects; each step pairs goals with restrictors and ends in
 * a step_done delegate that moves guidance arrows through the "GUIManager" object. Goals tagged
 * with SetParticularID feed executeCallbacks, which turns each accomplished ID into the next
 * region of interest or into a finished optional objective. StaticXMLConvert writes the scenario
 * under a typed "scenario" node, and the XmlNode constructor rebuilds it through the base class.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;


using UnityEngine;

using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN.Scenarii{		
	/// <summary>
	/// Scenario whose whole layout and step script are built in code, so the order of the calls in
	/// the constructor is the order the player meets the steps.
	/// </summary>
	public class ScenarioRome1_3:Scenario,ISerializationViaXML{
	    //------------------------------------------------------------------------------------------
		//  CONSTRUCTORS
		//------------------------------------------------------------------------------------------
		public ScenarioRome1_3(Difficulty difficulty,BoardRulesManager boardRulesManager):base(difficulty,"Scenarios/Rome/3/Title"){
			 
			// The pair is stored as given; its two numbers are not interpreted here.
			_startupSoundtrack = new KeyValuePair<int,int>(1,5);
			 
			_scenarioID = 2;
			
			_isFreeMode = false;
			
			_humanCivilization = CivilizationType.Rome;
			
			_saveEnabled = true;
			
			// Human player for Rome; the AI flag is false here and true for the Greek player
			// below, and both must be registered before any region ownership is assigned to their
			// civilizations.
			Player curHumanPlayer = new Player(1500, false, CivilizationType.Rome,"Romain");
			boardRulesManager.BoardState.AddPlayer(curHumanPlayer);
			
			Player curAiPlayer = new Player(500, true, CivilizationType.Grece,"Grec");
			boardRulesManager.BoardState.AddPlayer(curAiPlayer);
			
			
			// The capital region is looked up from the civilization, made Roman, and only then
			// fetched as a City, so the city's owner is already set when it is built and upgraded.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),CivilizationType.Rome);
			City curCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			// Build comes before the two Upgrade calls and before any building flags are set, so
			// each later call works on a city that already exists.
			curCapital.Build();
			curCapital.Upgrade();
			curCapital.Upgrade();
			curCapital.SetBuildingPresence(BuildingType.Caserne,true);
			curCapital.SetBuildingPresence(BuildingType.Tir,true);
			curCapital.SetBuildingPresence(BuildingType.Ecurie,true);
			
			// Any unit already standing on region 15 is removed before Rome takes the region.
			// Without this, a pre-existing unit would share the region with the army placed there
			// later. The same check, remove and assign pattern repeats for every region handed out
			// below.
			if(boardRulesManager.BoardState.UnitForRegion(15) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(15));
			boardRulesManager.BoardState.UpdateOwner(15,CivilizationType.Rome);
			City newCity1 = boardRulesManager.BoardState.CityForRegion(15);
			newCity1.Build();
			
			if(boardRulesManager.BoardState.UnitForRegion(12) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(12));
			boardRulesManager.BoardState.UpdateOwner(12,CivilizationType.Rome);
			City newCity2 = boardRulesManager.BoardState.CityForRegion(12);
			newCity2.Build();
			
			// Regions 13 and 23 change owner without a city being built, unlike 15 and 12 just
			// above.
			if(boardRulesManager.BoardState.UnitForRegion(13) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(13));
			boardRulesManager.BoardState.UpdateOwner(13,CivilizationType.Rome);
			
			if(boardRulesManager.BoardState.UnitForRegion(23) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(23));
			boardRulesManager.BoardState.UpdateOwner(23,CivilizationType.Rome);
			
			
			// The Greek side gets the same capital setup as Rome: owner first, then build, two
			// upgrades and the same three buildings.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece),CivilizationType.Grece);
			City curCapital1 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			curCapital1.Build();
			curCapital1.Upgrade();
			curCapital1.Upgrade();
			curCapital1.SetBuildingPresence(BuildingType.Caserne,true);
			curCapital1.SetBuildingPresence(BuildingType.Tir,true);
			curCapital1.SetBuildingPresence(BuildingType.Ecurie,true);
			
			// Greek regions 32 and 10 are only assigned, while 26 and 11 also get cities, built
			// further down after all four ownership changes are done.
			if(boardRulesManager.BoardState.UnitForRegion(32) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(32));
			boardRulesManager.BoardState.UpdateOwner(32,CivilizationType.Grece);
	
			if(boardRulesManager.BoardState.UnitForRegion(26) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(26));
			boardRulesManager.BoardState.UpdateOwner(26,CivilizationType.Grece);
			
			if(boardRulesManager.BoardState.UnitForRegion(11) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(11));
			boardRulesManager.BoardState.UpdateOwner(11,CivilizationType.Grece);
			
			if(boardRulesManager.BoardState.UnitForRegion(10) != null)boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(10));
			boardRulesManager.BoardState.UpdateOwner(10,CivilizationType.Grece);
			
			City newCityCE = boardRulesManager.BoardState.CityForRegion(26);
			newCityCE.Build();
	
			City newCityCG = boardRulesManager.BoardState.CityForRegion(11);
			newCityCG.Build();
			
			
			
			// Barbarian armies go on the capitals of three civilizations that have no player in
			// this mission.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));

			
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));

			
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

			// Armies are collected in order and placed by the loop below, which pairs units[i]
			// with ids[i], so both lists must keep the same length and the same order.
			List<Unit> units = new List<Unit>();
			// Placement targets by index: 0 Roman capital, 1 region 15, 2 region 12, 3 Greek
			// capital, 4 region 11, 5 region 26. For example, units[4] is the Greek army with one
			// Eclaireur, so it ends up on region 11.
			int[] ids = new int[]{
				boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome),15,12,
				boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece),11,26
			};
			
			// First Roman army: a hero plus one infantry and one ranged sub-unit, placed on the
			// Roman capital.
			Hero curHero1 = new Hero(CivilizationType.Rome);
			Army curArmy1 = new Army("Hero "+0,curHumanPlayer.Civilization);
			curArmy1.AddSubUnit(curHero1);
			curArmy1.AddSubUnit(new PRIREREN.SubUnits.Infanterie(curHumanPlayer.Civilization));
			curArmy1.AddSubUnit(new PRIREREN.SubUnits.Tir(curHumanPlayer.Civilization));
			units.Add((Unit)curArmy1);
			
			// Armies with an empty name carry no hero; this one has two infantry and two ranged
			// sub-units and goes to region 15.
			Army curArmy2 = new Army(String.Empty,CivilizationType.Rome);
			curArmy2.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
			curArmy2.AddSubUnit(new PRIREREN.SubUnits.Infanterie(CivilizationType.Rome));
			curArmy2.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
			curArmy2.AddSubUnit(new PRIREREN.SubUnits.Tir(CivilizationType.Rome));
			units.Add((Unit)curArmy2);
			
			Army curArmy22 = new Army(String.Empty,CivilizationType.Rome);
			curArmy22.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Rome));
			units.Add((Unit)curArmy22);

			
			Hero curHero2 = new Hero(CivilizationType.Grece);
			Army curArmy3 = new Army("Hero "+0,curAiPlayer.Civilization);
			curArmy3.AddSubUnit(curHero2);
			units.Add((Unit)curArmy3);
			
			Army curArmy4 = new Army(String.Empty,CivilizationType.Grece);
			curArmy4.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Grece));
			units.Add((Unit)curArmy4);
			
			Army curArmy5 = new Army(String.Empty,CivilizationType.Grece);
			curArmy5.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Grece));
			units.Add((Unit)curArmy5);
			
			// Adds each army at the region id with the same index; if an army were appended to
			// units without a matching id, ids[i] would throw an IndexOutOfRangeException.
			for(int i = 0;i < units.Count;i++){
				boardRulesManager.BoardState.AddUnit(units[i],ids[i]);
			}
			
			// The object fetched from region 1 is reused for its NamePath in every dialog and
			// restrictor warning below. The General3 added to its GeneralToSoldList is what step 5
			// later expects the player to recruit.
			VDLM curVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(1);
			SubUnits.General curGeneral = new SubUnits.General3(CivilizationType.Rome);
			curVDLM.GeneralToSoldList.Add(curGeneral);

            // The first-turn handling, random events and dynamic capitals are all turned off, so
            // the scripted steps run on a board that does not change outside the script.
            boardRulesManager.DisableFirstTurn();

            boardRulesManager.RandomEventsEnabled = false;
			boardRulesManager.SetDynamicCapitals(false);
			
			// Search locations 13 and 32 start as already visited.
			boardRulesManager.BoardState.VisitSearchLocation(13);			
			boardRulesManager.BoardState.VisitSearchLocation(32);
			
			// The monster is the first sub-unit of the unit on region 2; if that sub-unit is not a
			// Monster, the as cast yields null and the next line throws NullReferenceException.
			Monster curMonsterMirmillon = boardRulesManager.GetUnitForRegion(2).SubUnits[0] as Monster;
			// Hit points are cut to a quarter. The multiplication comes first, so with whole
			// numbers a maximum of 90 gives 2250 / 100 = 22, where 90 / 100 * 25 would give 0.
			curMonsterMirmillon.HitPoints = curMonsterMirmillon.MaxHitPoints * 25 / 100;
			// The inventory must hold at least three items. The item in slot 1 is removed, and the
			// item in slot 2 is read before its own removal so it can still be written back into
			// slot 1 afterwards.
			curMonsterMirmillon.RemoveItemFromInventory(curMonsterMirmillon.ItemInventory[1],false);
			Item curItem = curMonsterMirmillon.ItemInventory[2];
			curMonsterMirmillon.RemoveItemFromInventory(curMonsterMirmillon.ItemInventory[2],false);
			curMonsterMirmillon.ItemInventory[1] = curItem;
			
			// Four warning texts are grouped into one restrictor dialog, stored as the scenario's
			// preface for restricted actions.
			List<String> restrictorWarningRubrics = new List<string>();
			restrictorWarningRubrics.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
			restrictorWarningRubrics.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
			restrictorWarningRubrics.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
			restrictorWarningRubrics.Add("Scenarios/Dialog/Rome/RestrictorWarning3");
			_restrictorWarningPreface = new RestrictorDialogDefinition(string.Empty,restrictorWarningRubrics,"Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true);

			// visualGoals1 holds the two optional objectives with their numbers, and visualGoals2
			// holds the single main objective with 0. Both lists are shared by the entering window
			// and the victory window.
			List<VisualGoalContainer> visualGoals1 = new List<VisualGoalContainer>();
			visualGoals1.Add(new VisualGoalContainer("Scenarios/Rome/3/DispensableObjective/1",false,3000));
			visualGoals1.Add(new VisualGoalContainer("Scenarios/Rome/3/DispensableObjective/2",false,5000));
			List<VisualGoalContainer> visualGoals2 = new List<VisualGoalContainer>();
			visualGoals2.Add(new VisualGoalContainer("Scenarios/Rome/3/MainObjective",false,0));
			// The defeat description path embeds a number drawn from RandomGenerator once here, so
			// the same text is used for the whole session built by this constructor.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,"Scenarios/Rome/3/Annex","Windows/InGameCampaignWindows/Rome/visual_3",visualGoals2,visualGoals1,"PlayerDefeat/"+RandomGenerator.Instance.Next(5)+"/Description");
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_3","Scenarios/Dialog/Rome/3/Victory",visualGoals2,visualGoals1);

			// Step 1 waits on a running-game trigger with one opening dialog, and then points the
			// follow arrow at region 15, where the first movable Roman army was placed.
			ScenarioStep step1 = new ScenarioStep();
			List<DialogDefinition> goal1DialogDefinitions = new List<DialogDefinition>();
			goal1DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/1/1","Dialog/Rome/Ploucus_angry",curVDLM.NamePath,true));
			// Particular ID 3 makes executeCallbacks set the region of interest to 8, the
			// destination of the next step.
			ScenarioGoal goal1 = new GameRunningTrigger(true,false,goal1DialogDefinitions);
			goal1.SetParticularID(3);
			step1.AddSingleGoal(goal1);
			// GameObject.Find returns null when no "GUIManager" exists, and SendMessage on null
			// would then throw. The object array carries the on flag and the target region.
			step1.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{true,15});
				return true;
			};
			AddScenarioStep(step1);
			
			// Step 2 teaches movement: it finishes when a Roman unit moves from region 15 to 8,
			// and ID 4 then moves the region of interest to 1.
			ScenarioStep step2 = new ScenarioStep();
			// In white-list mode, the step lists the events it authorizes, and each later step
			// repeats its own list of window names in full.
			step2.UseWhiteRestrictionList();
			step2.Label = "Scenarios/Goal/Rome/3/1";
			List<DialogDefinition> goal2DialogDefinitions = new List<DialogDefinition>();
			goal2DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/2/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			goal2DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/2/2","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,false));
			ScenarioGoal goal2 = new ScenarioSwitch(new UnitDisplacementEvent(15,8,CivilizationType.Rome),false,goal2DialogDefinitions);
			goal2.SetParticularID(4);
			step2.AddSingleGoal(goal2);
			// Window names are plain strings, so a misspelled entry simply fails to match its
			// window.
			List<string> restrictedWindows1 = new List<string>();
			restrictedWindows1.Add("DialogWindow");
			restrictedWindows1.Add("UserMenuWindow");
			restrictedWindows1.Add("StandardInfoPopUp");
			restrictedWindows1.Add("StandardYesNoPopUp");
			restrictedWindows1.Add("ParametersWindow");
			restrictedWindows1.Add("SaveLoadWindow");
			restrictedWindows1.Add("HeroWindow");
			restrictedWindows1.Add("GeneralWindow");
			restrictedWindows1.Add("SubUnitWindow");
			restrictedWindows1.Add("QuestWindow");
			restrictedWindows1.Add("RegionWindow");
			restrictedWindows1.Add("TrophyUnlockedWindow");
			restrictedWindows1.Add("DispensableGoalsNotificationWindow");
			// The same window list is authorized twice, once with each value of the flag, so both
			// event variants are covered.
			step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows1,false)));
			step2.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows1,true)));
			// Only unit selection on region 15 and the exact move 15 to 8 are authorized, which
			// are the actions the goal above waits for.
			step2.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(15)));
			step2.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(15,8,CivilizationType.Rome)));
			// Turns the arrow off before pointing it at region 12; the order keeps a single follow
			// arrow active.
			step2.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{false});
				guiManager.SendMessage("followObjectArrow",new object[]{true,12});
				return true;
			};
			AddScenarioStep(step2);
			
			// Step 3 repeats the pattern for the army on region 12 moving to region 1. ID 5 then
			// sets the region of interest to 12, where the next move starts.
			ScenarioStep step3 = new ScenarioStep();
			step3.UseWhiteRestrictionList();
			step3.Label = "Scenarios/Goal/Rome/3/2";
			List<DialogDefinition> goal3DialogDefinitions = new List<DialogDefinition>();
			goal3DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/1","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			goal3DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/2","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,false));
			goal3DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/3/3","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			ScenarioGoal goal3 = new ScenarioSwitch(new UnitDisplacementEvent(12,1,CivilizationType.Rome),false,goal3DialogDefinitions);
			goal3.SetParticularID(5);
			step3.AddSingleGoal(goal3);
			List<string> restrictedWindows2 = new List<string>();
			restrictedWindows2.Add("DialogWindow");
			restrictedWindows2.Add("UserMenuWindow");
			restrictedWindows2.Add("StandardInfoPopUp");
			restrictedWindows2.Add("StandardYesNoPopUp");
			restrictedWindows2.Add("ParametersWindow");
			restrictedWindows2.Add("SaveLoadWindow");
			restrictedWindows2.Add("HeroWindow");
			restrictedWindows2.Add("SubUnitWindow");
			restrictedWindows2.Add("QuestWindow");
			restrictedWindows2.Add("RegionWindow");
			restrictedWindows2.Add("GeneralWindow");
			restrictedWindows2.Add("TrophyUnlockedWindow");
			restrictedWindows2.Add("DispensableGoalsNotificationWindow");
			step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows2,false)));
			step3.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows2,true)));
			step3.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(12)));
			step3.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(12,1,CivilizationType.Rome)));
			// The follow arrow is replaced by a different arrow message that targets region 1.
			step3.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{false});
				guiManager.SendMessage("activateVDLMArrow",new object[]{true,1});
				return true;
			};
			AddScenarioStep(step3);
			
			// Step 4 finishes when a VDLMWindow event occurs, and its step_done turns that arrow
			// off.
			ScenarioStep step4 = new ScenarioStep();
			step4.UseWhiteRestrictionList();
			step4.Label = "Scenarios/Goal/Rome/3/2";
			List<DialogDefinition> goal4DialogDefinitions = new List<DialogDefinition>();
			goal4DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/4/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			List<string> restrictedWindows3 = new List<string>();
			restrictedWindows3.Add("VDLMWindow");
			ScenarioGoal goal4 = new ScenarioSwitch(new WindowRelatedEvent(restrictedWindows3,false),false);
			// ID 88 has no case in executeCallbacks, so it leaves the region of interest
			// unchanged.
			goal4.SetParticularID(88); 
			step4.AddSingleGoal(goal4);
			List<string> restrictedWindows4 = new List<string>();
			restrictedWindows4.Add("DialogWindow");
			restrictedWindows4.Add("UserMenuWindow");
			restrictedWindows4.Add("StandardInfoPopUp");
			restrictedWindows4.Add("StandardYesNoPopUp");
			restrictedWindows4.Add("ParametersWindow");
			restrictedWindows4.Add("SaveLoadWindow");
			restrictedWindows4.Add("HeroWindow");
			restrictedWindows4.Add("SubUnitWindow");
			restrictedWindows4.Add("QuestWindow");
			restrictedWindows4.Add("RegionWindow");
			restrictedWindows4.Add("VDLMWindow");
			restrictedWindows4.Add("GeneralWindow");
			restrictedWindows4.Add("TrophyUnlockedWindow");
			restrictedWindows4.Add("DispensableGoalsNotificationWindow");
			step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows4,false)));
			step4.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows4,true)));
			step4.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateVDLMArrow",new object[]{false});
				return true;
			};
			AddScenarioStep(step4);
			
			
			// Step 5 expects the player to recruit a general and authorizes the recruit event
			// along with the window list, which here includes VDLMWindow.
			ScenarioStep step5 = new ScenarioStep();
			step5.UseWhiteRestrictionList();
			
			List<string> restrictedWindows7 = new List<string>();
			restrictedWindows7.Add("DialogWindow");
			restrictedWindows7.Add("UserMenuWindow");
			restrictedWindows7.Add("StandardInfoPopUp");
			restrictedWindows7.Add("StandardYesNoPopUp");
			restrictedWindows7.Add("ParametersWindow");
			restrictedWindows7.Add("SaveLoadWindow");
			restrictedWindows7.Add("HeroWindow");
			restrictedWindows7.Add("SubUnitWindow");
			restrictedWindows7.Add("QuestWindow");
			restrictedWindows7.Add("RegionWindow");
			restrictedWindows7.Add("VDLMWindow");
			restrictedWindows7.Add("GeneralWindow");
			restrictedWindows7.Add("TrophyUnlockedWindow");
			restrictedWindows7.Add("DispensableGoalsNotificationWindow");
			step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows7,false)));
			step5.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows7,true)));
			
			List<DialogDefinition> goal5DialogDefinitions = new List<DialogDefinition>();
			goal5DialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/4/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			// curArmyGeneral is never placed on the board. It only describes the expected recruit,
			// as a General3 army, for the event that matches it and for the one that authorizes
			// it.
			Army curArmyGeneral = new Army(String.Empty,CivilizationType.Rome);
			curArmyGeneral.AddSubUnit(new PRIREREN.SubUnits.General3(CivilizationType.Rome));
			// The goal and the authorization below use recruit events built with the same
			// arguments. ID 2 both completes the first optional objective and sets the region of
			// interest to 13.
			ScenarioGoal goal5 = new ScenarioSwitch(new UnitRecruitEvent(1,12,curArmyGeneral.SubUnits,CivilizationType.Rome,curArmyGeneral),false,goal5DialogDefinitions);
			goal5.SetParticularID(2);
			step5.AddSingleGoal(goal5);
			step5.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(1,12,curArmyGeneral.SubUnits,CivilizationType.Rome,curArmyGeneral)));
			
			step5.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				return true;
			};
			AddScenarioStep(step5);
			
			// Step 6 has no restrictions; it only waits for the running-game trigger and then
			// points the arrow at region 12.
			ScenarioStep step6 = new ScenarioStep();
			ScenarioGoal goal6 = new GameRunningTrigger(true,false);
			step6.AddSingleGoal(goal6);
			step6.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{true,12});
				return true;
			};
			AddScenarioStep(step6);
			
			// Step 7 authorizes selection on region 12 and the move 12 to 13. It reuses ID 3, so
			// its callback again sets the region of interest to 8, as goal 1 did.
			ScenarioStep step7 = new ScenarioStep();
			step7.UseWhiteRestrictionList();
			step7.Label = "Scenarios/Goal/Rome/3/3";
			ScenarioGoal goal7 = new ScenarioSwitch(new UnitDisplacementEvent(12,13,CivilizationType.Rome),false);
			goal7.SetParticularID(3);
			step7.AddSingleGoal(goal7);
			List<string> restrictedWindows5 = new List<string>();
			restrictedWindows5.Add("DialogWindow");
			restrictedWindows5.Add("UserMenuWindow");
			restrictedWindows5.Add("StandardInfoPopUp");
			restrictedWindows5.Add("StandardYesNoPopUp");
			restrictedWindows5.Add("ParametersWindow");
			restrictedWindows5.Add("SaveLoadWindow");
			restrictedWindows5.Add("HeroWindow");
			restrictedWindows5.Add("SubUnitWindow");
			restrictedWindows5.Add("QuestWindow");
			restrictedWindows5.Add("RegionWindow");
			restrictedWindows5.Add("GeneralWindow");
			restrictedWindows5.Add("TrophyUnlockedWindow");
			restrictedWindows5.Add("DispensableGoalsNotificationWindow");
			step7.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows5,false)));
			step7.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows5,true)));
			step7.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(12)));
			step7.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(12,13,CivilizationType.Rome)));
			step7.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{false});
				return true;
			};
			AddScenarioStep(step7);
			
			// Step 8 is the same kind of bridge as step 6 and points the arrow at region 13 for
			// the next move.
			ScenarioStep step8 = new ScenarioStep();
			ScenarioGoal goal8 = new GameRunningTrigger(true,false);
			step8.AddSingleGoal(goal8);
			step8.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{true,13});
				return true;
			};
			AddScenarioStep(step8);
			
			// Step 9 finishes on the move 13 to 8. ID -1 clears the region of interest, and
			// step_done swaps the follow arrow for the next-turn button arrow.
			ScenarioStep step9 = new ScenarioStep();
			step9.UseWhiteRestrictionList();
			step9.Label = "Scenarios/Goal/Rome/3/3";
			List<DialogDefinition> goal9DialogDefinition = new List<DialogDefinition>();
			goal9DialogDefinition.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/5/1","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			ScenarioGoal goal9 = new ScenarioSwitch(new UnitDisplacementEvent(13,8,CivilizationType.Rome),false,goal9DialogDefinition);
			goal9.SetParticularID(-1);
			step9.AddSingleGoal(goal9);
			List<string> restrictedWindows6 = new List<string>();
			restrictedWindows6.Add("DialogWindow");
			restrictedWindows6.Add("UserMenuWindow");
			restrictedWindows6.Add("StandardInfoPopUp");
			restrictedWindows6.Add("StandardYesNoPopUp");
			restrictedWindows6.Add("ParametersWindow");
			restrictedWindows6.Add("SaveLoadWindow");
			restrictedWindows6.Add("HeroWindow");
			restrictedWindows6.Add("SubUnitWindow");
			restrictedWindows6.Add("QuestWindow");
			restrictedWindows6.Add("RegionWindow");
			restrictedWindows6.Add("GeneralWindow");
			restrictedWindows6.Add("TrophyUnlockedWindow");
			restrictedWindows6.Add("DispensableGoalsNotificationWindow");
			step9.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows6,false)));
			step9.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows6,true)));
			step9.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(13)));
			step9.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13,8,CivilizationType.Rome)));
			step9.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{false});
				// Unlike the follow arrow, this message takes a bare bool rather than an object
				// array.
				guiManager.SendMessage("activateNextTurnButtonArrow",true);
				return true;
			};
			AddScenarioStep(step9);

			// Step 10 finishes when Rome ends its turn, and the same Roman turn-ending event is
			// the only action authorized beyond the window list.
			ScenarioStep step10 = new ScenarioStep();
			// This label path is the same one step 13 uses.
			step10.Label = "Scenarios/Goal/Rome/1/6";
			step10.UseWhiteRestrictionList();
			List<string> restrictedWindows8 = new List<string>();
			restrictedWindows8.Add("DialogWindow");
			restrictedWindows8.Add("UserMenuWindow");
			restrictedWindows8.Add("StandardInfoPopUp");
			restrictedWindows8.Add("StandardYesNoPopUp");
			restrictedWindows8.Add("ParametersWindow");
			restrictedWindows8.Add("SaveLoadWindow");
			restrictedWindows8.Add("HeroWindow");
			restrictedWindows8.Add("SubUnitWindow");
			restrictedWindows8.Add("QuestWindow");
			restrictedWindows8.Add("RegionWindow");
			restrictedWindows8.Add("GeneralWindow");
			restrictedWindows8.Add("TrophyUnlockedWindow");
			restrictedWindows8.Add("DispensableGoalsNotificationWindow");
			step10.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows8,false)));
			step10.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows8,true)));
			ScenarioGoal goal10 = new ScenarioSwitch(new TurnEndingEvent(0,CivilizationType.Rome),false);
			step10.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0,CivilizationType.Rome)));
			step10.AddSingleGoal(goal10);
			step10.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateNextTurnButtonArrow",false);
				return true;
			};
			AddScenarioStep(step10);
			
			// Step 11 runs during the Greek turn without a white list. It adds restrictors on
			// Greek moves and splits between regions 0, 41 and 11, and on Greek city and recruit
			// actions, and finishes when Greece ends its turn.
			ScenarioStep step11 = new ScenarioStep();
			ScenarioGoal goal11 = new ScenarioSwitch(new TurnEndingEvent(0,CivilizationType.Grece),false);
			goal11.SetParticularID(6);
			step11.AddSingleGoal(goal11);
			
			step11.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0,41,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(41,0,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,41,null,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(41,0,null,CivilizationType.Grece)));
			
			step11.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(11,0,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0,11,CivilizationType.Grece)));	
			step11.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(11,0,null,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,11,null,CivilizationType.Grece)));	
			
			// City upgrades, defense construction and recruiting by Greece get restrictors as
			// well.
			step11.AddRestrictor(new ScenarioRestrictor(new CityUpgradeEvent(0,CivilizationType.Grece)));
			step11.AddRestrictor(new ScenarioRestrictor(new CityDefenseConstructionEvent(0,CivilizationType.Grece,0)));
			step11.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0,0,null,CivilizationType.Grece,null)));
			
			// ID 6 sets the region of interest to 11, while the arrow points at region 8, where
			// the Roman army stands after step 9.
			step11.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{true,8});
				return true;
			};
			AddScenarioStep(step11);
			
			// Step 12 has the player take region 11: the ownership trigger for Rome on region 11
			// carries the follow-up dialogs, and the running-game trigger shows the opening
			// dialog.
			ScenarioStep step12 = new ScenarioStep();
			step12.UseWhiteRestrictionList();
			step12.Label = "Scenarios/Goal/Rome/3/4";
			List<DialogDefinition> goal12DialogDefinitions1 = new List<DialogDefinition>();
			goal12DialogDefinitions1.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/6/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			List<DialogDefinition> goal12DialogDefinitions2 = new List<DialogDefinition>();
			goal12DialogDefinitions2.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/7/1","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			goal12DialogDefinitions2.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/7/2","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,false));
			List<CivilizationType> goal12List = new List<CivilizationType>();
			goal12List.Add(CivilizationType.Rome);
			ScenarioGoal goal12 = new TerritoryOwnershipTrigger(goal12List,false,11,false,false,goal12DialogDefinitions2);
			goal12.SetParticularID(-1);
			step12.AddSingleGoal(goal12);
			step12.AddSingleGoal(new GameRunningTrigger(true,true,goal12DialogDefinitions1));
			List<string> restrictedWindows9 = new List<string>();
			restrictedWindows9.Add("DialogWindow");
			restrictedWindows9.Add("UserMenuWindow");
			restrictedWindows9.Add("StandardInfoPopUp");
			restrictedWindows9.Add("StandardYesNoPopUp");
			restrictedWindows9.Add("ParametersWindow");
			restrictedWindows9.Add("SaveLoadWindow");
			restrictedWindows9.Add("HeroWindow");
			restrictedWindows9.Add("SubUnitWindow");
			restrictedWindows9.Add("QuestWindow");
			restrictedWindows9.Add("RegionWindow");
			// The fight and begin-turn windows are added here because region 11 holds the Greek
			// army placed at setup, so moving 8 to 11 starts a battle.
			restrictedWindows9.Add("BeforeFightingWindow");
			restrictedWindows9.Add("FightingResultWindow");
			restrictedWindows9.Add("BeginTurnWindow");
			restrictedWindows9.Add("GeneralWindow");
			restrictedWindows9.Add("TrophyUnlockedWindow");
			restrictedWindows9.Add("DispensableGoalsNotificationWindow");
			step12.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows9,false)));
			step12.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows9,true)));
			step12.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(8)));
			step12.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(8,11,CivilizationType.Rome)));
			// The fight auto-resolver is authorized so the battle from that move can be resolved
			// within the white list.
			step12.AddAuthorization(new ScenarioRestrictor(new FightingAutoResolverEvent()));
			step12.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("followObjectArrow",new object[]{false});
				guiManager.SendMessage("activateNextTurnButtonArrow",true);
				return true;
			};
			AddScenarioStep(step12);
			
			// Step 13 authorizes both civilizations' turn-ending events and finishes on the Greek
			// one, which lets the AI turn pass.
			ScenarioStep step13 = new ScenarioStep();
			step13.Label = "Scenarios/Goal/Rome/1/6";
			step13.UseWhiteRestrictionList();
			ScenarioGoal goal13 = new ScenarioSwitch(new TurnEndingEvent(0,CivilizationType.Grece),false);
			step13.AddSingleGoal(goal13);
			List<string> restrictedWindows10 = new List<string>();
			restrictedWindows10.Add("DialogWindow");
			restrictedWindows10.Add("UserMenuWindow");
			restrictedWindows10.Add("StandardInfoPopUp");
			restrictedWindows10.Add("StandardYesNoPopUp");
			restrictedWindows10.Add("ParametersWindow");
			restrictedWindows10.Add("SaveLoadWindow");
			restrictedWindows10.Add("HeroWindow");
			restrictedWindows10.Add("SubUnitWindow");
			restrictedWindows10.Add("QuestWindow");
			restrictedWindows10.Add("RegionWindow");
			restrictedWindows10.Add("GeneralWindow");
			restrictedWindows10.Add("TrophyUnlockedWindow");
			restrictedWindows10.Add("DispensableGoalsNotificationWindow");
			step13.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows10,false)));
			step13.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(restrictedWindows10,true)));
			step13.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0,CivilizationType.Rome)));
			step13.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0,CivilizationType.Grece)));
			step13.step_done = delegate{
				GameObject guiManager = GameObject.Find("GUIManager");
				guiManager.SendMessage("activateNextTurnButtonArrow",false);
				return true;
			};
			AddScenarioStep(step13);
			
			// Adds the region-0 selection authorization to every step added so far, steps 1 to 13.
			// Step 14 is created after this loop, so moving its AddScenarioStep above the loop
			// would change its authorizations.
			foreach(ScenarioStep step in getSteps()){
				step.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
			}
			
			// Step 14 is the open play phase. It has no white list, several goals at once, Greek
			// restrictors and a defeat condition.
			ScenarioStep step14 = new ScenarioStep();
			step14.Label = "Scenarios/Goal/Rome/3/5";
			List<DialogDefinition> goal14StepDialogEnd = new List<DialogDefinition>();
			goal14StepDialogEnd.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			goal14StepDialogEnd.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/2","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,false));
			goal14StepDialogEnd.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/8/3","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			// Goals with true as the second argument can be compared with 558 and 568; the opening
			// dialog here runs through a running-game trigger.
			step14.AddSingleGoal(new GameRunningTrigger(true,true,goal14StepDialogEnd));
			// goal15 is kept in a variable because the trigger on the next lines watches it by
			// reference.
			ScenarioSwitch goal15 = new ScenarioSwitch(new TerritoryTakingEvent(CivilizationType.Rome,41),true); 
			step14.AddSingleGoal(goal15);
			step14.AddSingleGoal(new ScenarioGoalAccomplishedTrigger(goal15,true,true,false));
			
			List<DialogDefinition> goal16DialogDefinition = new List<DialogDefinition>();
			goal16DialogDefinition.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/11/1","Dialog/Rome/Ploucus_standard",curVDLM.NamePath,true));
			// Meeting a hostile unit on region 41 shows its own dialog without an ID callback.
			step14.AddSingleGoal(new ScenarioSwitch(new HostileEncounteringAtRegionEvent(41),false,goal16DialogDefinition));
			
			List<DialogDefinition> goal17GoalDialog = new List<DialogDefinition>();
			goal17GoalDialog.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/9/1","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			// The item recovery at location 25 takes a null item; its completion is reported
			// through goal17_2, whose ID 1 finishes the second optional objective.
			ScenarioSwitch goal17 = new ScenarioSwitch(new SpecialLocationItemRecuperationEvent(25,null,CivilizationType.Rome),true);
			step14.AddSingleGoal(goal17);
			ScenarioGoalAccomplishedTrigger goal17_2 = new ScenarioGoalAccomplishedTrigger(goal17,true,true,true,goal17GoalDialog);
			goal17_2.SetParticularID(1);
			step14.AddSingleGoal(goal17_2);
	
			List<DialogDefinition> goal18DialogDefinition = new List<DialogDefinition>();
			goal18DialogDefinition.Add(new DialogDefinition("Scenarios/Dialog/Rome/3/10/1","Dialog/Rome/Ploucus_happy",curVDLM.NamePath,true));
			// The trading goal at location 25 shows its own dialog when it completes.
			step14.AddSingleGoal(new ScenarioSwitch(new ItemTradingEvent(25,true),true,goal18DialogDefinition));
			
			// Step 14 keeps the same Greek movement, split, recruit, upgrade and defense
			// restrictors as step 11, but drops the ones for region 11.
			step14.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(41,0,CivilizationType.Grece)));
			step14.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0,41,CivilizationType.Grece)));
			step14.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(41,0,null,CivilizationType.Grece)));
			step14.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,41,null,CivilizationType.Grece)));		
			
			step14.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0,0,null,CivilizationType.Grece,null)));
			step14.AddRestrictor(new ScenarioRestrictor(new CityUpgradeEvent(0,CivilizationType.Grece)));
			step14.AddRestrictor(new ScenarioRestrictor(new CityDefenseConstructionEvent(0,CivilizationType.Grece,0)));
			
			// The step's defeat condition is a CivilizationWipedTrigger for Rome.
			step14.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Rome,false,false));
			
			AddScenarioStep(step14);
			
		}
		
		/// <summary>
		/// Loading from XML is left entirely to the base constructor.
		/// </summary>
		public ScenarioRome1_3(XmlNode currentNode):base(currentNode){}
		
		/// <summary>
		/// Creates a "scenario" element whose type attribute is the class name, lets
		/// ScenarioXMLCreation fill it, and appends it to upperNode only once it is complete.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument,XmlNode upperNode){
			XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element,"scenario",string.Empty);
			XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
			typeAttribute.InnerText = "ScenarioRome1_3";
			currentNode.Attributes.Append(typeAttribute);
			ScenarioXMLCreation(baseDocument,currentNode);
			upperNode.AppendChild(currentNode);
		}
		
		/// <summary>
		/// Handles the IDs of accomplished goals in list order. Each case overwrites
		/// _regionsOfInterest, so the last ID wins. For example, IDs 2 then 3 leave {8}, not {13}.
		/// IDs without a case are ignored.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager){
			foreach(int goalID in _accomplishedGoalsIDs){
				switch(goalID){
					// ID -1 clears the region of interest; it is used by the step 9 move and by
					// the step 12 ownership goal.
					case -1:
						_regionsOfInterest = null;
						break;
					// ID 1 comes from the item recovery trigger in step 14. AnnexGoals must hold
					// at least two entries, or the index throws.
					case 1:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1],true,boardRulesManager);
						break;
					// ID 2 comes from the general recruit in step 5: it finishes annex goal 0 and
					// points at region 13, the destination of step 7.
					case 2:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],true,boardRulesManager);
						_regionsOfInterest = new int[]{13};
						break;
					case 3:
						_regionsOfInterest = new int[]{8};
						break;
					case 4:
						_regionsOfInterest = new int[]{1};
						break;
					case 5:
						_regionsOfInterest = new int[]{12};
						break;
					// ID 6 comes from the end of the Greek turn in step 11 and points at region
					// 11, the target of step 12.
					case 6:
						_regionsOfInterest = new int[]{11};
						break;
				}
			}
		}
	}
}
