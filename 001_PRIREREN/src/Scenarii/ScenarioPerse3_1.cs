/*
 * Sets up a Persian campaign mission and its scripted goals. The first constructor builds the
 * starting board through one BoardRulesManager: three players, region owners, upgraded cities,
 * barbarians, starting units and generals for sale. It then defines the entry and victory windows
 * and two ScenarioSteps. In those steps, triggers are chained into other triggers and tagged with
 * particular IDs. executeCallbacks maps those IDs onto updates of the window's annex goals. The
 * second constructor and StaticXMLConvert restore and write the scenario as an XML "scenario"
 * element.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Scenario subclass with two entry points: a constructor that builds a new game on a live
	/// board, and one that rebuilds the scenario from a saved XML node.
	/// </summary>
	public class ScenarioPerse3_1 : Scenario,ISerializationViaXML
	{
        /// <summary>
        /// Every setup call writes straight into boardRulesManager and its BoardState, in this
        /// order: players, turn and capital rules, region owners, cities, barbarians, units,
        /// generals, windows, then steps. Later sections read capitals that earlier calls set.
        /// </summary>
        public ScenarioPerse3_1(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Perse/1/Title")
        {
            // These values go unchanged into base-class fields; the soundtrack pair and scenario
            // ID are kept as given.
            _startupSoundtrack = new KeyValuePair<int, int>(2, 5);
            _scenarioID = 8;
            _isFreeMode = false;
            // Perse is the human civilization here, and it is the only player below built with
            // false as its second argument.
            _humanCivilization = CivilizationType.Perse;
            _saveEnabled = true;

            //PLAYERS
            Player playerPerse = new Player(0,false,CivilizationType.Perse,"Perse");
            // Players are added in the order Perse, Egypt, Greece. Only Greece gets 1500 as its
            // first argument; the other two get 0.
            boardRulesManager.BoardState.AddPlayer(playerPerse);
            Player playerEgypt = new Player(0, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(playerEgypt);
            Player playerGreece = new Player(1500, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(playerGreece);

            // These rule switches run before any ownership change, so the region updates below
            // happen under dynamic capitals.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(true);

            // Greece's capital must be set to region 46 here, before the Greece section reads it
            // back through GetCapitalForCivilization. Goal77 and several restrictors also refer to
            // region 46 directly.
            boardRulesManager.SetCapitalForCivilization(CivilizationType.Grece, 46);
			
			//PERSE           
			
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse), CivilizationType.Perse);
			
			// Each listed region follows the same two steps: remove whatever unit stands there,
			// then give the region to the civilization. GetUnitForRegion is called twice, once for
			// the null check and once for the removal. The Persian capital above only changes
			// owner; no unit is removed there.
			if(boardRulesManager.GetUnitForRegion(42) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(42));
			}
			boardRulesManager.BoardState.UpdateOwner(42, CivilizationType.Perse);
			
			if(boardRulesManager.GetUnitForRegion(63) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(63));
			}
			boardRulesManager.BoardState.UpdateOwner(63, CivilizationType.Perse);
			
			if(boardRulesManager.GetUnitForRegion(34) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(34));
			}
			boardRulesManager.BoardState.UpdateOwner(34, CivilizationType.Perse);
			
			if(boardRulesManager.GetUnitForRegion(54) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(54));
			}
			boardRulesManager.BoardState.UpdateOwner(54, CivilizationType.Perse);
			
			// Build runs before the Upgrade calls, and the capital gets three upgrades. If
			// CityForRegion returns null for the capital region, the Build call throws a
			// NullReferenceException.
			PRIREREN.City perseCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			perseCapital.Build();
			perseCapital.Upgrade();
			perseCapital.Upgrade();
			perseCapital.Upgrade();
			
			//EGYPT          
			
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte), CivilizationType.Egypte);
			
			// Egypt gets regions 68, 76, 73 and 78 by the same clear-then-own pattern.
			if(boardRulesManager.GetUnitForRegion(68) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(68));
			}
			boardRulesManager.BoardState.UpdateOwner(68, CivilizationType.Egypte);
			
			if(boardRulesManager.GetUnitForRegion(76) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(76));
			}
			boardRulesManager.BoardState.UpdateOwner(76, CivilizationType.Egypte);
			
			if(boardRulesManager.GetUnitForRegion(73) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(73));
			}
			boardRulesManager.BoardState.UpdateOwner(73, CivilizationType.Egypte);
			
			if(boardRulesManager.GetUnitForRegion(78) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(78));
			}
			boardRulesManager.BoardState.UpdateOwner(78, CivilizationType.Egypte);
			
			// The Egyptian capital is set up the same way as the Persian one: built, then upgraded
			// three times.
			PRIREREN.City egyptCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			egyptCapital.Build();
			egyptCapital.Upgrade();
			egyptCapital.Upgrade();
			egyptCapital.Upgrade();
			
			//GREECE
			
			if(boardRulesManager.GetUnitForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece)) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece)));
			}
			// The Greek capital, region 46 as set above, is cleared and given to Greece. Both
			// calls depend on SetCapitalForCivilization having run first.
			boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece), CivilizationType.Grece);
			
			// Regions 41, 26, 32 and 59 are handed to Egypt by the same clear-then-own steps, even
			// though they sit under the Greece heading. Greek armies are placed on all four later
			// in the unit loop.
			if(boardRulesManager.GetUnitForRegion(41) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(41));
			}
			boardRulesManager.BoardState.UpdateOwner(41, CivilizationType.Egypte);
			
			if(boardRulesManager.GetUnitForRegion(26) != null)
			{
				boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(26));
			}
			boardRulesManager.BoardState.UpdateOwner(26, CivilizationType.Egypte);

            if (boardRulesManager.GetUnitForRegion(32) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(32));
            }
            boardRulesManager.BoardState.UpdateOwner(32, CivilizationType.Egypte);

            if (boardRulesManager.GetUnitForRegion(59) != null)
            {
                boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(59));
            }
            boardRulesManager.BoardState.UpdateOwner(59, CivilizationType.Egypte);

			// The Greek capital gets two upgrades plus UpgradeDefense(6), where the Persian and
			// Egyptian capitals get three upgrades.
			PRIREREN.City greeceCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			greeceCapital.Build();
			greeceCapital.Upgrade();
			greeceCapital.Upgrade();
			greeceCapital.UpgradeDefense(6);
			
			// The city on region 41 gets three upgrades. Step2 has a trigger for Persian ownership
			// of this region.
			PRIREREN.City maskhanizCity = boardRulesManager.BoardState.CityForRegion(41);
			maskhanizCity.Build();
			maskhanizCity.Upgrade();
			maskhanizCity.Upgrade();
			maskhanizCity.Upgrade();
			
			// The city on region 26 gets the same two-upgrades-plus-defense setup as the Greek
			// capital. Step2 also has a trigger for Persian ownership of region 26.
			PRIREREN.City centerEgyptianCity = boardRulesManager.BoardState.CityForRegion(26);
			centerEgyptianCity.Build();
			centerEgyptianCity.Upgrade();
			centerEgyptianCity.Upgrade();
			centerEgyptianCity.UpgradeDefense(6);
			
			//BARBARIANS
			
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			// Barbarian armies appear on the capital regions of Carthage and Rome. Neither
			// civilization is added as a player in this scenario.
			boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			
			//UNITS
			
			List<Unit> unitList = new List<Unit>();
			// Entries pair with unitList by index: 56 Persian hero army, 53 Persian ship, 70
			// Egyptian hero army, 41 Greek hero army, 26 greekArmy, 46 greekArmy0, 32 greekArmy1,
			// 59 greekArmy2, 49 Greek ship. If a unit is added without a matching location, the
			// loop throws an IndexOutOfRangeException.
			int[] locationsList = {56,53,70,41,26,46,32,59,49};
			
			Hero persianHero = new Hero(CivilizationType.Perse);
			// "Hero " + 0 yields the name "Hero 0", which all three hero armies share. The
			// persianHero reference is kept because several later triggers watch this exact
			// sub-unit.
			Army heroPerseArmy = new Army("Hero " + 0, persianHero.Civilization);
			heroPerseArmy.AddSubUnit(persianHero);
			heroPerseArmy.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			unitList.Add((Unit)heroPerseArmy);

            // The Persian ship starts with no sub-units on board.
            Ship persianShip = new Ship(String.Empty, CivilizationType.Perse);
            unitList.Add((Unit)persianShip);
			
			Hero egyptHero = new Hero(CivilizationType.Egypte);
			Army heroEgyptArmy = new Army("Hero " + 0, egyptHero.Civilization);
			heroEgyptArmy.AddSubUnit(egyptHero);
			heroEgyptArmy.AddSubUnit(new Eclaireur(CivilizationType.Egypte));
			unitList.Add((Unit)heroEgyptArmy);
			
			Hero vivalHero = new Hero(CivilizationType.Grece);
			// Unlike the Persian and Egyptian hero armies, the Greek hero army holds only its
			// hero, with no Eclaireur.
			Army heroGreeceArmy = new Army(("Hero " + 0),vivalHero.Civilization);
			heroGreeceArmy.AddSubUnit(vivalHero);
			unitList.Add((Unit)heroGreeceArmy);
			
			// The Greek armies take their civilization from vivalHero.Civilization, which is
			// Grece. They start on the Greek capital and on the regions handed to Egypt above.
			Army greekArmy = new Army(string.Empty,vivalHero.Civilization);
			greekArmy.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            greekArmy.AddSubUnit(new Artillerie(CivilizationType.Grece));
			greekArmy.AddSubUnit(new Mythique(CivilizationType.Grece));
			greekArmy.AddSubUnit(new Pretre(CivilizationType.Grece));
			greekArmy.AddSubUnit(new Assassin(CivilizationType.Grece));
			unitList.Add((Unit)greekArmy);
			
			Army greekArmy0 = new Army(string.Empty,vivalHero.Civilization);
			greekArmy0.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			greekArmy0.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			greekArmy0.AddSubUnit(new Artillerie(CivilizationType.Grece));
			greekArmy0.AddSubUnit(new Pretre(CivilizationType.Grece));
			unitList.Add((Unit)greekArmy0);
			
			Army greekArmy1 = new Army(string.Empty,vivalHero.Civilization);
			greekArmy1.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			unitList.Add((Unit)greekArmy1);
			
			Army greekArmy2 = new Army(string.Empty,vivalHero.Civilization);
			greekArmy2.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			unitList.Add((Unit)greekArmy2);
			
			// The only Greek ship, placed on region 49 with one cavalry aboard. Goal57, goal60 and
			// goal64 are built around Greek ships.
			Ship greekShip = new Ship(string.Empty,CivilizationType.Grece);
			greekShip.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			unitList.Add((Unit)greekShip);

			// The loop runs over unitList.Count, so locationsList must be at least as long as the
			// unit list.
			for(int i = 0;i < unitList.Count;i++)
			{
				boardRulesManager.BoardState.AddUnit(unitList[i],locationsList[i]);
			}
			
			// The VDLM for each civilization is found through the region that MapInfo.Instance
			// gives for it. General0 to General4 are then added to that VDLM's sale list, the same
			// five for Greece, Perse and Egypt.
			VDLM greekVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greekVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

            // persianVDLM is kept past this setup because its NamePath is used as a speaker name
            // in several step2 dialogs.
            VDLM persianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
            persianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

            VDLM egyptianVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            egyptianVDLM.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
			
			//SCENARIO WINDOWS
			
			List<VisualGoalContainer> secondaryObjectiveList = new List<VisualGoalContainer>();
			
			// Three secondary objectives are added. executeCallbacks reads AnnexGoals at indexes
			// 0, 1 and 2, so changing the count or order here must be checked against those
			// callback cases.
			secondaryObjectiveList.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/1",false,6000));
            secondaryObjectiveList.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/2", true, 4000));
			secondaryObjectiveList.Add(new VisualGoalContainer("Scenarios/Perse/1/DispensableObjective/3",true,7000));

			List<VisualGoalContainer> mainObjectiveList = new List<VisualGoalContainer>();
			// One main objective, created with false and 0 where the secondary entries carry costs
			// such as 6000.
			mainObjectiveList.Add(new VisualGoalContainer("Scenarios/Perse/1/MainObjective",false,0));
			
			// MissionTitleLocalizationID comes from the title key passed to the base constructor.
			// The same two objective lists go into the entering window and the victory window.
			this._currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,
                "Scenarios/Perse/1/Annex",
                "Windows/InGameCampaignWindows/Perse/visual_1",
				mainObjectiveList,
				secondaryObjectiveList,
                "Scenarios/Perse/1/FailureMessage");
			
			// The victory window gets the same list objects, not copies, so both windows refer to
			// the same VisualGoalContainer instances.
			this._victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Perse/visual_1",
                "Scenarios/Dialog/Perse/1/Victory",
				mainObjectiveList,
				secondaryObjectiveList);
			
			//STEP 1
			ScenarioStep step1 = new ScenarioStep();

            // Each DialogDefinition takes a text key, a portrait key, a speaker-name key and a
            // flag. Along every list in this file the flag alternates true and false from one line
            // to the next.
            List<DialogDefinition> dialogList = new List<DialogDefinition>();
            dialogList.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/1", "Dialog/Perse/Schizo_standard", persianHero.NamePath, true));
            dialogList.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/2", "Dialog/Perse/General4_standard", "Perse/General4/Name", false));
            dialogList.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/3", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, true));
            dialogList.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/4", "Dialog/Perse/General4_humiliated", "Perse/General4/Name", false));
            dialogList.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/1/5", "Dialog/Perse/Schizo_standard", persianHero.NamePath, true));

            // Step1 has a single goal: a GameRunningTrigger that carries the opening dialog.
            step1.AddSingleGoal(new GameRunningTrigger(true, false, dialogList));

			// Step1 is registered before step2, so it comes first in the scenario's step order.
			this.AddScenarioStep(step1);

            //STEP 2
            ScenarioStep step2 = new ScenarioStep();
			// Goal21 is kept in a variable because goal29 counts turns from it.
			GameRunningTrigger goal21 = new GameRunningTrigger(true);
			step2.AddSingleGoal(goal21);

            List<DialogDefinition> dialogList1 = new List<DialogDefinition>();
            dialogList1.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/1", "Dialog/Egypte/Dhan_standard", egyptHero.NamePath, true));
            dialogList1.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/2", "Dialog/Egypte/Kellops_standard", "Egypte/General4/Name", false));
            dialogList1.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/2/3", "Dialog/Egypte/Dhan_happy", egyptHero.NamePath, true));

            // Two Egypt-ownership triggers, one for region 66 and one for region 63, each with its
            // own dialog. Region 63 was given to Perse during setup.
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Egypte }, false, 66, true, true, dialogList1));
			
            List<DialogDefinition> dialogList2 = new List<DialogDefinition>();
            dialogList2.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/3/1", "Dialog/Egypte/Dhan_standard", egyptHero.NamePath, true));
            dialogList2.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/3/2", "Dialog/Perse/Schizo_angry", persianHero.NamePath, false));
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Egypte }, false, 63, true, true, dialogList2));

            List<DialogDefinition> dialogList3 = new List<DialogDefinition>();
            dialogList3.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/1", "Dialog/Perse/Schizo_standard", persianHero.NamePath, true));
            dialogList3.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/2", "Dialog/Perse/General4_humiliated", "Perse/General4/Name", false));
            dialogList3.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/3", "Dialog/Grece/Vival_angry", vivalHero.NamePath, true));
            dialogList3.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/4", "Dialog/Perse/Schizo_happy", persianHero.NamePath, false));
            dialogList3.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/4/5", "Dialog/Grece/Vival_angry", vivalHero.NamePath, true));
            // The Persian-ownership triggers for regions 26, 41 and 59 each play their own dialog.
            // All three regions were owned by Egypt at setup.
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Perse }, false, 26, true, true, dialogList3));

            List<DialogDefinition> dialogList4 = new List<DialogDefinition>();
            dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/1", "Dialog/Perse/Schizo_happy", persianHero.NamePath, true));
            dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/2", "Dialog/Grece/Vival_angry", vivalHero.NamePath, false));
            dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/3", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, true));
            dialogList4.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/5/4", "Dialog/Grece/Vival_sad", vivalHero.NamePath, false));
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Perse }, false, 41,true,true, dialogList4));

            List<DialogDefinition> dialogList5 = new List<DialogDefinition>();
            dialogList5.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/6/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            dialogList5.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/6/2", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, false));
            step2.AddSingleGoal(new TerritoryOwnershipTrigger(new List<CivilizationType>() { CivilizationType.Perse }, false, 59, true, true, dialogList5));
			
            List<DialogDefinition> dialogList6 = new List<DialogDefinition>();
            dialogList6.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/11/1", "Dialog/Perse/Azar_happy", persianVDLM.NamePath, true));
            // Start of the chain for item 7 and special location 5. Goal25 watches whether
            // persianHero holds item 7 and is tagged with particular ID 2, which executeCallbacks
            // turns into marking AnnexGoals[1] as terminated with true.
            ItemPossessionTrigger goal25 = new ItemPossessionTrigger(7, persianHero, CivilizationType.Perse, true, true, true, dialogList6);
			goal25.SetParticularID(2);
			step2.AddSingleGoal(goal25);
			
			// Goal26 watches item availability at special location 5. It has no dialog and only
			// feeds combined triggers.
			ItemDisponibilityAtSpecialLocationTrigger goal26 = new ItemDisponibilityAtSpecialLocationTrigger(5,false,true);
			step2.AddSingleGoal(goal26);
						
			// Goal28 watches the same item and hero as goal25 but with different flags and no
			// dialog; goal33 uses it.
			ItemPossessionTrigger goal28 = new ItemPossessionTrigger(7, persianHero, CivilizationType.Perse, false, false, true);
			step2.AddSingleGoal(goal28);

			// Goal29 counts two turns from goal21 for Perse and feeds goal30.
			TurnNumberAfterGoalSwitchTrigger goal29 = new TurnNumberAfterGoalSwitchTrigger(goal21, 2, CivilizationType.Perse);
			step2.AddSingleGoal(goal29);

            List<DialogDefinition> dialogList7 = new List<DialogDefinition>();
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/1", "Dialog/Perse/Azar_happy", persianVDLM.NamePath, true));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/2", "Dialog/Perse/Schizo_standard", persianHero.NamePath, false));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/3", "Dialog/Perse/Azar_interrogative", persianVDLM.NamePath, true));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/4", "Dialog/Perse/Schizo_standard", persianHero.NamePath, false));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/5", "Dialog/Perse/Azar_happy", persianVDLM.NamePath, true));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/6", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, false));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/7", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, true));
            dialogList7.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/7/8", "Dialog/Perse/Schizo_angry", persianHero.NamePath, false));
			// Goal30 combines goal29 and goal26, both passed with true, plays dialogList7 and is
			// tagged with ID 1. That ID makes executeCallbacks unhide AnnexGoals[1]. Goal34,
			// goal37 and goal40 all take goal30 as input.
			CombinativeAccomplishedGoalsTrigger goal30 = new CombinativeAccomplishedGoalsTrigger(goal29,true,goal26,true,false,true,true,dialogList7);
			goal30.SetParticularID(1);
			step2.AddSingleGoal(goal30);

            // dialogList8 is built here but passed to goal35; goal33 and goal34 carry no dialog.
            List<DialogDefinition> dialogList8 = new List<DialogDefinition>();
            dialogList8.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/10/1", "Dialog/Perse/Azar_interrogative", persianVDLM.NamePath, true));
			// Goal33 pairs goal28 with true and goal26 with false, using the four-argument form.
			CombinativeAccomplishedGoalsTrigger goal33 = new CombinativeAccomplishedGoalsTrigger(goal28,true,goal26,false);
			step2.AddSingleGoal(goal33);
			
			CombinativeAccomplishedGoalsTrigger goal34 = new CombinativeAccomplishedGoalsTrigger(goal30,true,goal33,true,false);
			step2.AddSingleGoal(goal34);
			
			// Goal35 pairs goal34 with true and goal25 with false, plays dialogList8 and is tagged
			// with ID 6. That ID makes executeCallbacks mark AnnexGoals[1] as terminated with
			// false.
			CombinativeAccomplishedGoalsTrigger goal35 = new CombinativeAccomplishedGoalsTrigger(goal34,true,goal25,false,false,true,true,dialogList8);
			goal35.SetParticularID(6);
			step2.AddSingleGoal(goal35);

            List<DialogDefinition> dialogList9 = new List<DialogDefinition>();
            dialogList9.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/8/1", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, true));
			// Goal36 is built with a null sub-unit, civilization Perse and region 19. Goal38
			// combines it with goal37.
			SubUnitPresenceAtTerritoryTrigger goal36 = new SubUnitPresenceAtTerritoryTrigger(null,CivilizationType.Perse,19,false);
			step2.AddSingleGoal(goal36);
			
			// Goal37 and goal40 take the same arguments but are separate objects. Goal37 feeds
			// goal38 and goal40 feeds goal41, so each combination has its own input instance.
			CombinativeAccomplishedGoalsTrigger goal37 = new CombinativeAccomplishedGoalsTrigger(goal30,true,goal25,false,false,false);
			step2.AddSingleGoal(goal37);
			
			CombinativeAccomplishedGoalsTrigger goal38 = new CombinativeAccomplishedGoalsTrigger(goal37,true,goal36,true,false,true,true,dialogList9);
			step2.AddSingleGoal(goal38);

            List<DialogDefinition> dialogList10 = new List<DialogDefinition>();
            dialogList10.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/9/1", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, true));
			// Goal39 watches persianHero reaching special location 5, the same location number
			// goal26 uses for item 7.
			SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal39 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(persianHero,CivilizationType.Perse,false,5);
			step2.AddSingleGoal(goal39);
			
			CombinativeAccomplishedGoalsTrigger goal40 = new CombinativeAccomplishedGoalsTrigger(goal30,true,goal25,false,false,false);
			step2.AddSingleGoal(goal40);
			
			// Goal41 is the only combination in the item-7 chain whose fifth argument is true.
			CombinativeAccomplishedGoalsTrigger goal41 = new CombinativeAccomplishedGoalsTrigger(goal40,true,goal39,true,true,true,true,dialogList10);
			step2.AddSingleGoal(goal41);

            List<DialogDefinition> dialogList11 = new List<DialogDefinition>();
            dialogList11.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/15/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
			// Start of the parallel chain for item 31 and special location 80. Goal43 is tagged
			// with ID 3, which makes executeCallbacks unhide AnnexGoals[2] and mark it as
			// terminated with true.
			ItemPossessionTrigger goal43 = new ItemPossessionTrigger(31,persianHero, CivilizationType.Perse,true,true,true,dialogList11);
			goal43.SetParticularID(3);
			step2.AddSingleGoal(goal43);
			
			ItemDisponibilityAtSpecialLocationTrigger goal44 = new ItemDisponibilityAtSpecialLocationTrigger(80,false,true);
			step2.AddSingleGoal(goal44);
			
			ItemPossessionTrigger goal45 = new ItemPossessionTrigger(31, persianHero, CivilizationType.Perse, false, false, true);
			step2.AddSingleGoal(goal45);

            List<CivilizationType> firingCondition = new List<CivilizationType>();
            firingCondition.Add(CivilizationType.Perse);
			// Goal46 fires on Persian ownership of region 66, the same region the earlier Egypt
			// trigger in this step watches.
			TerritoryOwnershipTrigger goal46 = new TerritoryOwnershipTrigger(firingCondition,false,66);
			step2.AddSingleGoal(goal46);

            List<DialogDefinition> dialogList12 = new List<DialogDefinition>();
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/2", "Dialog/Perse/Schizo_standard", persianHero.NamePath, false));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/3", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/4", "Dialog/Perse/Schizo_angry", persianHero.NamePath, false));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/5", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/6", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, false));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/7", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
            dialogList12.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/12/8", "Dialog/Perse/Schizo_traitor", persianHero.NamePath, false));

			// Goal47 combines goal44 at location 80 with goal46 and plays dialogList12. It is
			// tagged with ID 4, which makes executeCallbacks unhide AnnexGoals[2].
			CombinativeAccomplishedGoalsTrigger goal47 = new CombinativeAccomplishedGoalsTrigger(goal44,true,goal46,true,false,true,true,dialogList12);
			goal47.SetParticularID(4);
			step2.AddSingleGoal(goal47);

            List<DialogDefinition> dialogList13 = new List<DialogDefinition>();
            dialogList13.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/13/1", "Dialog/Perse/Infanterie_panic", "Perse/Infanterie/Name", true));
            dialogList13.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/13/2", "Dialog/Perse/Schizo_standard", persianHero.NamePath, false));
			// Goal49 watches persianHero reaching special location 80. Goal51 combines it with
			// goal50.
			SpecialLocationReachingWithSpecificSubUnitSwitchTrigger goal49 = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(persianHero,CivilizationType.Perse,false,80);
			step2.AddSingleGoal(goal49);
			
			CombinativeAccomplishedGoalsTrigger goal50 = new CombinativeAccomplishedGoalsTrigger(goal47,true,goal43,false,false,false);
			step2.AddSingleGoal(goal50);
			
			CombinativeAccomplishedGoalsTrigger goal51 = new CombinativeAccomplishedGoalsTrigger(goal50,true,goal49,true,true,true,true,dialogList13);
			step2.AddSingleGoal(goal51);
			
            List<DialogDefinition> dialogList14 = new List<DialogDefinition>();
            dialogList14.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/14/1", "Dialog/Perse/Infanterie_standard", "Perse/Infanterie/Name", true));
			// Goal53 and goal54 use the three-argument form with no second flag. Goal55 chains on
			// top of them.
			CombinativeAccomplishedGoalsTrigger goal53 = new CombinativeAccomplishedGoalsTrigger(goal44,false,goal45);
			step2.AddSingleGoal(goal53);
			
			CombinativeAccomplishedGoalsTrigger goal54 = new CombinativeAccomplishedGoalsTrigger(goal53,true,goal47);
			step2.AddSingleGoal(goal54);
			
			// Goal55 pairs goal54 with true and goal43 with false and is tagged with ID 7. That ID
			// makes executeCallbacks mark AnnexGoals[2] as terminated with false.
			CombinativeAccomplishedGoalsTrigger goal55 = new CombinativeAccomplishedGoalsTrigger(goal54,true,goal43,false,false,true,true,dialogList14);
			goal55.SetParticularID(7);
			step2.AddSingleGoal(goal55);

            List<DialogDefinition> dialogList15 = new List<DialogDefinition>();
            dialogList15.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/19/1", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, true));
            // Goal57 is built with a count of 0, typeof(Ship) and civilization Grece, and is
            // tagged with ID 5. That ID makes executeCallbacks mark AnnexGoals[0] as terminated
            // with true.
            UnitsNumberOnBoardTrigger goal57 = new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Grece, true, true, dialogList15);
			goal57.SetParticularID(5);
			step2.AddSingleGoal(goal57);

            List<DialogDefinition> dialogList16 = new List<DialogDefinition>();
            dialogList16.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            dialogList16.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/2", "Dialog/Perse/Schizo_happy", persianHero.NamePath, false));
            dialogList16.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/16/3", "Dialog/Perse/General4_happy", "Perse/General4/Name", true));
			// Goal60 and goal64 are ShipDestructionMeters for Perse against Greece, built with 1
			// and 2. Goal61 wraps goal60 only to play dialogList16.
			ShipDestructionMeter goal60 = new ShipDestructionMeter(1,CivilizationType.Perse,CivilizationType.Grece);
			step2.AddSingleGoal(goal60);
			
			ScenarioGoalAccomplishedTrigger goal61 = new ScenarioGoalAccomplishedTrigger(goal60,true,true,true,dialogList16);
			step2.AddSingleGoal(goal61);
			
			// Goal63 checks item 7 on persianHero again. Goal65 and goal67 both pair it with
			// goal64 but flip goal63's flag, so each case gets its own dialog, list 18 or list 17.
			ItemPossessionTrigger goal63 = new ItemPossessionTrigger(7, persianHero, CivilizationType.Perse, true,false);
			step2.AddSingleGoal(goal63);
			
			ShipDestructionMeter goal64 = new ShipDestructionMeter(2,CivilizationType.Perse,CivilizationType.Grece);
            step2.AddSingleGoal(goal64);

            List<DialogDefinition> dialogList17 = new List<DialogDefinition>();
            dialogList17.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/18/1", "Dialog/Perse/Schizo_standard", persianHero.NamePath, true));
            dialogList17.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/18/2", "Dialog/Perse/Azar_standard", persianVDLM.NamePath, false));
			CombinativeAccomplishedGoalsTrigger goal65 = new CombinativeAccomplishedGoalsTrigger(goal63,true,goal64,true,false,true,true,dialogList17);
			step2.AddSingleGoal(goal65);

            List<DialogDefinition> dialogList18 = new List<DialogDefinition>();
            dialogList18.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/17/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            dialogList18.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/17/2", "Dialog/Perse/Schizo_angry", persianHero.NamePath, false));
			CombinativeAccomplishedGoalsTrigger goal67 = new CombinativeAccomplishedGoalsTrigger(goal63,false,goal64,true,false,true,true,dialogList18);
			step2.AddSingleGoal(goal67);
			
			// Goal68 and goal69 are switches on Persian unit displacement involving regions 50 and
			// 62. Goal70 and goal71 take them with their flags swapped and share dialogList19.
			ScenarioSwitch goal68 = new ScenarioSwitch(new UnitDisplacementEvent(0,50,CivilizationType.Perse,null));
			step2.AddSingleGoal(goal68);
			
			ScenarioSwitch goal69 = new ScenarioSwitch(new UnitDisplacementEvent(0,62,CivilizationType.Perse,null));
			step2.AddSingleGoal(goal69);

            List<DialogDefinition> dialogList19 = new List<DialogDefinition>();
            dialogList19.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/1", "Dialog/Perse/General4_standard", "Perse/General4/Name", true));
            dialogList19.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/2", "Dialog/Grece/Vival_angry", vivalHero.NamePath, false));
            dialogList19.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/20/3", "Dialog/Perse/Schizo_happy", persianHero.NamePath, true));
			CombinativeAccomplishedGoalsTrigger goal70 = new CombinativeAccomplishedGoalsTrigger(goal68,true,goal69,false,false,true,true,dialogList19);
			step2.AddSingleGoal(goal70);
			
			CombinativeAccomplishedGoalsTrigger goal71 = new CombinativeAccomplishedGoalsTrigger(goal68,false,goal69,true,false,true,true,dialogList19);
			step2.AddSingleGoal(goal71);
			
			// The same swapped-flag pattern is repeated for regions 49 and 35, with goal74 and
			// goal75 sharing dialogList20.
			ScenarioSwitch goal72 = new ScenarioSwitch(new UnitDisplacementEvent(0,49,CivilizationType.Perse,null));
			step2.AddSingleGoal(goal72);
			
			ScenarioSwitch goal73 = new ScenarioSwitch(new UnitDisplacementEvent(0,35,CivilizationType.Perse,null));
			step2.AddSingleGoal(goal73);

            List<DialogDefinition> dialogList20 = new List<DialogDefinition>();
            dialogList20.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/1", "Dialog/Grece/Vival_angry", vivalHero.NamePath, true));
            dialogList20.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/2", "Dialog/Perse/Schizo_happy", persianHero.NamePath, false));
            dialogList20.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/3", "Dialog/Grece/Vival_angry", vivalHero.NamePath, true));
            dialogList20.Add(new DialogDefinition("Scenarios/Dialog/Perse/1/21/4", "Dialog/Perse/Schizo_interrogative", persianHero.NamePath, false));
			CombinativeAccomplishedGoalsTrigger goal74 = new CombinativeAccomplishedGoalsTrigger(goal72,true,goal73,false,false,true,true,dialogList20);
			step2.AddSingleGoal(goal74);
			
			CombinativeAccomplishedGoalsTrigger goal75 = new CombinativeAccomplishedGoalsTrigger(goal72,false,goal73,true,false,true,true,dialogList20);
			step2.AddSingleGoal(goal75);
			
            List<CivilizationType> firingCondition2 = new List<CivilizationType>();
            firingCondition2.Add(CivilizationType.Perse);
			// Goal77 fires on Persian ownership of region 46, which is the Greek capital set
			// earlier.
			TerritoryOwnershipTrigger goal77 = new TerritoryOwnershipTrigger(firingCondition2,false,46,true,false);
			step2.AddSingleGoal(goal77);

            List<CivilizationType> firingCondition3 = new List<CivilizationType>();
            firingCondition3.Add(CivilizationType.Grece);
            firingCondition3.Add(CivilizationType.Egypte);
            // The only defeat condition in this file: Greece or Egypt owning region 56, where the
            // Persian hero army starts. The variable name shares a number with goal55 but is a
            // separate trigger.
            TerritoryOwnershipTrigger goal55defeat = new TerritoryOwnershipTrigger(firingCondition3, true, 56, true, false);
            step2.AddSingleDefeatCondition(goal55defeat);
			
			// The restrictors are attached to step2 only. The first four describe Greek unit moves
			// and splits that involve region 46, the Greek capital, or region 64.
			ScenarioRestrictor restrictor1 = new ScenarioRestrictor(new UnitDisplacementEvent(46,0,CivilizationType.Grece));
			step2.AddRestrictor(restrictor1);
			
			ScenarioRestrictor restrictor2 = new ScenarioRestrictor(new UnitDisplacementEvent(0,64,CivilizationType.Grece));
			step2.AddRestrictor(restrictor2);
			
			ScenarioRestrictor restrictor3 = new ScenarioRestrictor(new UnitSplitEvent(46,0,null,CivilizationType.Grece));
			step2.AddRestrictor(restrictor3);
			
			ScenarioRestrictor restrictor4 = new ScenarioRestrictor(new UnitSplitEvent(0,46,null,CivilizationType.Grece));
			step2.AddRestrictor(restrictor4);
			
			// Restrictor5 wraps a Greek UnitRecruitEvent built with zeros and a null argument.
			ScenarioRestrictor restrictor5 = new ScenarioRestrictor(new UnitRecruitEvent(0,0,null,CivilizationType.Grece));
			step2.AddRestrictor(restrictor5);
			
			// Four restrictors on strategic events, numbered 2, 16, 23 and 40, passed as given.
			ScenarioRestrictor restrictor6 = new ScenarioRestrictor(new StrategicEventPullingEvent(2));
			step2.AddRestrictor(restrictor6);

			ScenarioRestrictor restrictor7 = new ScenarioRestrictor(new StrategicEventPullingEvent(16));
			step2.AddRestrictor(restrictor7);
			
			ScenarioRestrictor restrictor8 = new ScenarioRestrictor(new StrategicEventPullingEvent(23));
			step2.AddRestrictor(restrictor8);
			
			ScenarioRestrictor restrictor9 = new ScenarioRestrictor(new StrategicEventPullingEvent(40));
            step2.AddRestrictor(restrictor9);

            // Step2 is registered only after all its goals, its defeat condition and its
            // restrictors have been added.
            this.AddScenarioStep(step2);
        }

        /// <summary>
        /// The constructor body is empty, so none of the board setup above runs; all state comes
        /// from base(currentNode).
        /// </summary>
        public ScenarioPerse3_1(XmlNode currentNode)
            : base(currentNode)
        {
        }

        #region ISerializationViaXML Members

        /// <summary>
        /// Builds one "scenario" element, tags it with its type, lets the base class write its
        /// contents, then attaches it under upperNode.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode subNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

            XmlAttribute currentTypeAttribute = baseDocument.CreateAttribute("type");
            // The type is written as a literal string, so renaming the class does not change the
            // value stored here.
            currentTypeAttribute.InnerText = "ScenarioPerse3_1";
            subNode.Attributes.Append(currentTypeAttribute);

            // ScenarioXMLCreation fills subNode before subNode is appended, so the whole element
            // is complete when it joins the document.
            this.ScenarioXMLCreation(baseDocument, subNode);
            upperNode.AppendChild(subNode);
        }

        /// <summary>
        /// Turns each accomplished particular ID into an update of the entering window's annex
        /// goals, using the IDs set with SetParticularID in the constructor.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // Every ID in _accomplishedGoalsIDs is handled on each call, in list order. IDs with
            // no case, such as those of untagged goals, are ignored.
            foreach (int goalID in _accomplishedGoalsIDs)
            {
                switch (goalID)
                {
                    // Annex goal 1 follows the item-7 chain: ID 1 (goal30) unhides it, ID 2
                    // (goal25) unhides it and marks it terminated with true, and ID 6 (goal35)
                    // marks it terminated with false.
                    case 1: unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]); break;
                    case 2:
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    // Annex goal 2 follows the item-31 chain: ID 4 (goal47) unhides it, ID 3
                    // (goal43) unhides it and marks it terminated with true, and ID 7 (goal55)
                    // marks it terminated with false.
                    case 3:
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;
                    case 4: unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]); break;
                    // Annex goal 0 changes only through ID 5 (goal57, the Greek ship count), which
                    // marks it terminated with true without an unhide call.
                    case 5: markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager); break;
                    case 6: markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager); break;
                    case 7: markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager); break;
                }
            }
        }
        #endregion

    }
}
