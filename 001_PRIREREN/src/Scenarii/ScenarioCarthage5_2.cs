/*
 * Builds and scripts one Carthage campaign mission. The first constructor sets up a five-player
 * board with owners, cities, units and generals, then fills a single ScenarioStep with goal
 * triggers, restrictors and one defeat condition. Triggers that get a particular ID report it
 * through the inherited _accomplishedGoalsIDs list. executeCallbacks turns each ID into a board
 * action: destroying a civilization, centring the camera, dropping reinforcements, executing a
 * Roman sub-unit or moving items to the hero. The Roman sub-unit array is the only field this
 * class adds; StaticXMLConvert writes it and the XmlNode constructor reads it back in the same
 * layout.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Items;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Relies on inherited members such as _accomplishedGoalsIDs, _currentEnteringWindowDefinition,
	/// markGoalAsTerminated and AddScenarioStep. It adds only _tmpRomanUnit, which links the setup
	/// code, the callbacks and XML saving.
	/// </summary>
	public class ScenarioCarthage5_2 : Scenario, ISerializationViaXML
	{
		#region field(s)
		/// <summary>
		/// Temporary list storing roman reinforcements in XML serialization process.
		/// </summary>
		private SubUnit[] _tmpRomanUnit;
		#endregion


		#region method(s)

		#region constructors
		
		/// <summary>
		/// Order matters here. Ownership loops first clear the regions that later receive starting
		/// units, and the Carthaginian capital is read back only after region 51 has been handed to
		/// Carthage. Units and generals come next, then goals and restrictors, and AddScenarioStep
		/// runs last.
		/// </summary>
		public ScenarioCarthage5_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
			: base(difficulty, "Scenarios/Carthage/2/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 5);
			_scenarioID = 17;
			_isFreeMode = false;
			
			//Gérer la civilisation jouée par l'humain
			_humanCivilization = CivilizationType.Carthage;
			
			// Dynamic capitals are on only while owners and cities are set up and are switched off
			// after DisableFirstTurn. Carthage's capital is never set explicitly; it is fetched
			// through GetCapitalForCivilization after region 51 becomes Carthaginian.
			boardRulesManager.SetDynamicCapitals(true);
			
			_saveEnabled = true;
			
			#region initialisation plateau

			// The second Player argument is false only for Carthage, the civilization assigned to
			// the human above. Every other player passes true.
			Player carthage = new Player(0,false,CivilizationType.Carthage,"Carthage");
			boardRulesManager.BoardState.AddPlayer(carthage);

			Player rome = new Player(0,true,CivilizationType.Rome,"Romain");
			boardRulesManager.BoardState.AddPlayer(rome);

			Player grece = new Player(0,true,CivilizationType.Grece,"Grec");
			boardRulesManager.BoardState.AddPlayer(grece);

			Player perse = new Player(0,true,CivilizationType.Perse,"Perse");
			boardRulesManager.BoardState.AddPlayer(perse);

			Player egypte = new Player(0,true,CivilizationType.Egypte,"Egypte");
			boardRulesManager.BoardState.AddPlayer(egypte);
			
			// Greece, Egypt and Persia get fixed capitals at 58, 60 and 65. Those same regions
			// come back as the watched regions of the ownership triggers with IDs 2, 1 and 3, and
			// in the restrictors around each capital at the end.
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Grece,58);
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Egypte,60);
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Perse,65);
			
			//Régions carthaginoises - leur propriété et l'ajoût d'un élément fort
			int[] cartageIds = new int[] {51};
			// Each listed region gets its new owner, and any unit already standing on it is
			// removed, so it starts empty. A region whose unit lookup returns null is left
			// untouched. The same loop shape repeats for Rome, Greece, Persia and Egypt below.
			for (int i = 0; i < cartageIds.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(cartageIds[i],CivilizationType.Carthage);
				if (boardRulesManager.GetUnitForRegion(cartageIds[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(cartageIds[i]));
			}
			// The number of Upgrade calls after Build differs per city. The Carthaginian capital
			// gets one, regions 18, 41, 56 and 70 get three, regions 15 and 31 get one, and 58, 65
			// and 60 are only built. Roman region 23 becomes owned, but no city is built there.
			City cartage = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			cartage.Build();
			cartage.Upgrade();

			//Régions romaines - leur propriété et l'ajoût d'un élément fort
			int[] romeIds = new int[] {18, 15, 23, 31};
			for (int i = 0; i < romeIds.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(romeIds[i],CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(romeIds[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romeIds[i]));
			}
			City sudalpes = boardRulesManager.BoardState.CityForRegion(18);
			sudalpes.Build();
			sudalpes.Upgrade();
			sudalpes.Upgrade();
			sudalpes.Upgrade();
			City corse = boardRulesManager.BoardState.CityForRegion(15);
			corse.Build();
			corse.Upgrade();
			City sicile = boardRulesManager.BoardState.CityForRegion(31);
			sicile.Build();
			sicile.Upgrade();
			
			//Régions grecques - leur propriété et l'ajoût d'un élément fort
			int[] greceIds = new int[] {41, 58};
			for (int i = 0; i < greceIds.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(greceIds[i],CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(greceIds[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greceIds[i]));
			}
			City limassol = boardRulesManager.BoardState.CityForRegion(41);
			limassol.Build();
			limassol.Upgrade();
			limassol.Upgrade();
			limassol.Upgrade();
			City ephese = boardRulesManager.BoardState.CityForRegion(58);
			ephese.Build();
			
			//Régions perses - leur propriété et l'ajoût d'un élément fort
			int[] persIds = new int[] {56, 65};
			for (int i = 0; i < persIds.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(persIds[i],CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(persIds[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persIds[i]));
			}
			City sudSyrie = boardRulesManager.BoardState.CityForRegion(56);
			sudSyrie.Build();
			sudSyrie.Upgrade();
			sudSyrie.Upgrade();
			sudSyrie.Upgrade();
			City damas = boardRulesManager.BoardState.CityForRegion(65);
			damas.Build();
			
			//Régions égyptiennes - leur propriété et l'ajoût d'un élément fort
			int[] egypteIds = new int[] {70, 60};
			for (int i = 0; i < egypteIds.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(egypteIds[i],CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(egypteIds[i]) != null)
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egypteIds[i]));
			}
			City basseEgypte = boardRulesManager.BoardState.CityForRegion(70);
			basseEgypte.Build();
			basseEgypte.Upgrade();
			basseEgypte.Upgrade();
			basseEgypte.Upgrade();
			City thèbes = boardRulesManager.BoardState.CityForRegion(60);
			thèbes.Build();

			// Runs only after every owner and city is in place, so dynamic capitals stay active
			// through the whole ownership setup.
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);

			List<Unit> unitsToAdd = new List<Unit>();
			// startRegions is read in step with unitsToAdd. The nine units are appended as: ship,
			// Roman hero army, second Roman army, then a hero army and a regular army for Greece,
			// Persia and Egypt in turn. So the ship goes to 44, the Roman hero army to 18, the
			// second Roman army to 15, the Greek regular army to 58 and the last Egyptian army to
			// 60. Both lists must change together; a longer unit list indexes past the end of
			// startRegions.
			int[] startRegions = new int[] {44,18,15,41,58,56,65,70,60};

			#region déclaration des unités	
			
			//Carthage
			Hero hero = new PRIREREN.SubUnits.Hero(CivilizationType.Carthage);
			// The Carthaginian side starts as one Ship carrying the hero and three Eclaireur
			// sub-units. hero is kept in a variable because its NamePath names the speaker of most
			// Carthaginian dialog lines below.
			Ship asFarés = new Ship(string.Empty, CivilizationType.Carthage);
			asFarés.AddSubUnit(hero);
			asFarés.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Carthage));
			asFarés.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Carthage));
			asFarés.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(CivilizationType.Carthage));
			unitsToAdd.Add(asFarés);
			
			//Romain
			SubUnit[] romanSu = new SubUnit[] {new PRIREREN.SubUnits.Assassin(CivilizationType.Rome), new PRIREREN.SubUnits.Mythique(CivilizationType.Rome),
			                                   new PRIREREN.SubUnits.Cavalerie(CivilizationType.Rome), new PRIREREN.SubUnits.Special(CivilizationType.Rome),
			                                   new PRIREREN.SubUnits.Artillerie(CivilizationType.Rome)};
			// These five Roman sub-units are not placed on the board here. Callback 10 drops them
			// together as one army at region 73, and callbacks 11 and 12 then centre on and
			// execute them one at a time. The array length also sets how many centring/execution
			// goal pairs the loop further down creates.
			_tmpRomanUnit = romanSu;
			
			// romanHero goes into the first Roman army, and its NamePath labels the Roman speaker
			// in the dialog lists below.
			Hero romanHero = new Hero(CivilizationType.Rome);
			Army romanHeroSu1 = new Army("Hero "+ 0,rome.Civilization);
			romanHeroSu1.AddSubUnit(romanHero);
			romanHeroSu1.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			unitsToAdd.Add(romanHeroSu1);
			
			Army romanHeroSu2 = new Army("Hero "+ 0,rome.Civilization);
			romanHeroSu2.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			unitsToAdd.Add(romanHeroSu2);

			//Grec
			Hero greekHero = new Hero(CivilizationType.Grece);
			// Greece, Persia and Egypt each get a hero-only army plus a second army of regular
			// sub-units. The Persian second army holds three sub-units, while the Greek and
			// Egyptian ones hold five.
			Army greekHeroSu1 = new Army("Hero "+ 0,greekHero.Civilization);
			greekHeroSu1.AddSubUnit(greekHero);
			unitsToAdd.Add(greekHeroSu1);

			Army greekHeroSu2 = new Army(string.Empty, greekHero.Civilization);
			greekHeroSu2.AddSubUnit(new Assassin(CivilizationType.Grece));
			greekHeroSu2.AddSubUnit(new Mythique(CivilizationType.Grece));
			greekHeroSu2.AddSubUnit(new Cavalerie(CivilizationType.Grece));
			greekHeroSu2.AddSubUnit(new Special(CivilizationType.Grece));
			greekHeroSu2.AddSubUnit(new Artillerie(CivilizationType.Grece));
			unitsToAdd.Add(greekHeroSu2);
				
			//Perse
			Hero persHero = new Hero(CivilizationType.Perse);
			Army persHeroSu1 = new Army("Hero "+ 0,persHero.Civilization);
			persHeroSu1.AddSubUnit(persHero);
			unitsToAdd.Add(persHeroSu1);

			Army persHeroSu2 = new Army(string.Empty, persHero.Civilization);
			persHeroSu2.AddSubUnit(new Assassin(CivilizationType.Perse));
			persHeroSu2.AddSubUnit(new Cavalerie(CivilizationType.Perse));
			persHeroSu2.AddSubUnit(new Artillerie(CivilizationType.Perse));
			unitsToAdd.Add(persHeroSu2);
			
			//Egypte
			Hero egypteHero = new Hero(CivilizationType.Egypte);
			Army egypteHeroSu1 = new Army("Hero "+ 0,egypteHero.Civilization);
			egypteHeroSu1.AddSubUnit(egypteHero);
			unitsToAdd.Add(egypteHeroSu1);

			Army egypteHeroSu2 = new Army(string.Empty, egypteHero.Civilization);
			egypteHeroSu2.AddSubUnit(new Assassin(CivilizationType.Egypte));
			egypteHeroSu2.AddSubUnit(new Mythique(CivilizationType.Egypte));
			egypteHeroSu2.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
			egypteHeroSu2.AddSubUnit(new Special(CivilizationType.Egypte));
			egypteHeroSu2.AddSubUnit(new Artillerie(CivilizationType.Egypte));
			unitsToAdd.Add(egypteHeroSu2);

			#endregion
			
			#region ajout d'unités sur les régions de départ
			
			// Adds each unit to the region at the same index. Only Ship units get
			// ResetMovementPoints after placement.
			for (int i = 0; i < unitsToAdd.Count; i++)
			{
				boardRulesManager.BoardState.AddUnit(unitsToAdd[i], startRegions[i]);
				if(unitsToAdd[i] is Ship)
				{
					(unitsToAdd[i] as Ship).ResetMovementPoints();
				}
			}
			
			#endregion

			#region ajout de généraux dans CDLM/VDLM des civilisations
			
			// Each civilization's VDLM is found through the region MapInfo gives for it, and
			// generals go into its GeneralToSoldList. Every list gets General0 to General4 except
			// Carthage's, which lacks General3. A Carthaginian General3 appears instead inside the
			// army that callback 8 drops at region 52.
			VDLM greeceVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greeceVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
			
			VDLM persVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			persVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			persVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			persVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			persVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
			persVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
			
			VDLM egypteVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			egypteVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			egypteVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
			egypteVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			egypteVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			egypteVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));
			
			VDLM cartageCdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
			cartageCdlm.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
			cartageCdlm.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
			// The Carthaginian General2 is held in hannibal so its NamePath can label the speaker
			// in hannibalDialog.
			General2 hannibal = new PRIREREN.SubUnits.General2(CivilizationType.Carthage);
			cartageCdlm.GeneralToSoldList.Add(hannibal);
			cartageCdlm.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));
			
			VDLM romeCdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			romeCdlm.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			romeCdlm.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			romeCdlm.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			romeCdlm.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			romeCdlm.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
			
			#endregion

			#endregion
			
			#region script

			#region Création des buts
			
			//Création des buts de la mission
			
			//buts principaux
			List<VisualGoalContainer> mainGoals = new List<VisualGoalContainer>();
			// The same mainGoals and dispensableGoals lists go to both the entering quest window
			// and the victory window. Callbacks 1, 2 and 3 later mark AnnexGoals entries 1, 0 and
			// 2 of the entering window as terminated.
			mainGoals.Add(new VisualGoalContainer("Scenarios/Carthage/2/MainObjective", false, 0));

			//buts secondaires
			List<VisualGoalContainer> dispensableGoals = new List<VisualGoalContainer>();
			dispensableGoals.Add(new VisualGoalContainer("Scenarios/Carthage/2/DispensableObjective/1", false, 6000));
			dispensableGoals.Add(new VisualGoalContainer("Scenarios/Carthage/2/DispensableObjective/2", false, 6000));
			dispensableGoals.Add(new VisualGoalContainer("Scenarios/Carthage/2/DispensableObjective/3", false, 6000));
			
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID,"Scenarios/Carthage/2/Annex","Windows/InGameCampaignWindows/Carthage/visual_2",mainGoals,dispensableGoals,"Scenarios/Carthage/2/FailureMessage");
			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Carthage/visual_2","Scenarios/Dialog/Carthage/2/Victory",mainGoals,dispensableGoals);

			//Etape - principale

			ScenarioStep mainStep  = new ScenarioStep();
			
			//détruire Rome
			CivilizationWipedTrigger destroyRome = new CivilizationWipedTrigger(CivilizationType.Rome, false, true, null);
			// destroyRome is the main goal. It is also the second operand of two combinative
			// triggers below, supernova and secondEraGoalsAchievement, where it is passed with
			// false in the slot that other combinations fill with true.
			mainStep.AddSingleGoal(destroyRome);
			
			//Historique campagne de Carthage
			List<DialogDefinition> stepOneDialogDefinitions = new List<DialogDefinition>();
			stepOneDialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/1/1","Dialog/Grece/Infanterie_standard","Grece/Infanterie/Name"));
			stepOneDialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/1/2","Dialog/Perse/Infanterie_standard","Perse/Infanterie/Name",false));
			stepOneDialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/1/3","Dialog/Egypte/Infanterie_standard","Egypte/Infanterie/Name"));
			stepOneDialogDefinitions.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/1/4","Dialog/Grece/Infanterie_standard","Grece/Infanterie/Name",false));
			// historyStep is the reference goal of every TurnNumberAfterGoalSwitchTrigger in this
			// step. Their turn counts are 1, 2, 4, 9, 11, 14, 17, 18 and 19, and each is tied to
			// Carthage.
			GameRunningTrigger historyStep = new GameRunningTrigger(true,false,stepOneDialogDefinitions);
			mainStep.AddSingleGoal(historyStep);

			//dialogue fait par hannibal
			List<DialogDefinition> hannibalDialog = new List<DialogDefinition>();
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/1","Dialog/Carthage/Jeud_standard",hannibal.NamePath));
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/2","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/3","Dialog/Carthage/Jeud_standard",hannibal.NamePath));
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/4","Dialog/Carthage/Cedelhabal_angry",hero.NamePath,false));
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/5","Dialog/Carthage/Jeud_standard",hannibal.NamePath));
			hannibalDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/2/6","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			// Carries hannibalDialog as its last argument, with turn count 1 after historyStep.
			TurnNumberAfterGoalSwitchTrigger hannibalDialogStep = new TurnNumberAfterGoalSwitchTrigger(historyStep,1,CivilizationType.Carthage, true, true, hannibalDialog);
			mainStep.AddSingleGoal(hannibalDialogStep);
			
			//dialogue fait par marcellus
			List<DialogDefinition> marcellusDialog = new List<DialogDefinition>();
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/1","Dialog/Rome/Marcellus_laugh",romanHero.NamePath,false));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/2","Dialog/NPC/Scenariste_standard",hero.NamePath,false));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/3","Dialog/Carthage/Cedelhabal_angry",hero.NamePath));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/4","Dialog/Rome/Marcellus_interrogative",romanHero.NamePath,false));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/5","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/6","Dialog/Rome/Marcellus_standard",romanHero.NamePath,false));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/7","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath));
			marcellusDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/3/8","Dialog/Rome/Marcellus_standard",romanHero.NamePath,false));
			// Unlike the neighbouring turn triggers, this one is built without a dialog list.
			// marcellusDialog is attached to supernova instead, which combines this trigger with
			// destroyRome.
			TurnNumberAfterGoalSwitchTrigger marcellusDialogStep = new TurnNumberAfterGoalSwitchTrigger(historyStep,2,CivilizationType.Carthage,true,true);
			mainStep.AddSingleGoal(marcellusDialogStep);

			CombinativeAccomplishedGoalsTrigger supernova = new CombinativeAccomplishedGoalsTrigger(marcellusDialogStep, true, destroyRome, false, false, true, true, marcellusDialog);
			mainStep.AddSingleGoal(supernova);
			
			//centrage puis renfort romain
			ScenarioGoalAccomplishedTrigger romanCentering = new ScenarioGoalAccomplishedTrigger(supernova, true, true, true);
			// ID 9 makes executeCallbacks centre the camera on region 73. romanReinforcement is
			// chained on this goal and carries ID 10, which drops the army built from
			// _tmpRomanUnit on that same region, so the view moves there before the drop.
			romanCentering.SetParticularID(9);
			mainStep.AddSingleGoal(romanCentering);
			
			ScenarioGoalAccomplishedTrigger romanReinforcement = new ScenarioGoalAccomplishedTrigger(romanCentering, true, true, true);
			romanReinforcement.SetParticularID(10);
			mainStep.AddSingleGoal(romanReinforcement);
			
			//deuxième partie
			TurnNumberAfterGoalSwitchTrigger lastCarthageReinforcement = new TurnNumberAfterGoalSwitchTrigger(historyStep,4,CivilizationType.Carthage,true,true);
			mainStep.AddSingleGoal(lastCarthageReinforcement);

			// Creates one goal pair per entry in _tmpRomanUnit, five with the array built above.
			// Each pair is a centring goal with ID 11 chained on lastCarthageReinforcement and an
			// execution goal with ID 12 chained on that centring goal. Each run of callback 12
			// executes at most one remaining Roman sub-unit, so five pairs can reach all five
			// units. All centring goals share the same reference goal and ID.
			for (int i = 0; i < _tmpRomanUnit.Length; i++)
			{
				//centrage puis exécution d'une unité romaine
				
				ScenarioGoalAccomplishedTrigger romanUnitCentering = new ScenarioGoalAccomplishedTrigger(lastCarthageReinforcement, true, true, true);
				romanUnitCentering.SetParticularID(11);
				mainStep.AddSingleGoal(romanUnitCentering);
				
				ScenarioGoalAccomplishedTrigger romanUnitExecution = new ScenarioGoalAccomplishedTrigger(romanUnitCentering, true, true, true);
				romanUnitExecution.SetParticularID(12);
				mainStep.AddSingleGoal(romanUnitExecution);
			}
			//event dialogue au debut de la deuxième partie
			List<DialogDefinition> beginingSecondEraDialog = new List<DialogDefinition>();
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/1","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/2","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/3","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/4","Dialog/Carthage/Cedelhabal_happy",hero.NamePath,false));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/5","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/6","Dialog/Carthage/Cedelhabal_happy",hero.NamePath,false));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/7","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			beginingSecondEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/8/8","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath,false));
			TurnNumberAfterGoalSwitchTrigger secondEraDialog = new TurnNumberAfterGoalSwitchTrigger(historyStep,9,CivilizationType.Carthage,true,true,beginingSecondEraDialog);
			mainStep.AddSingleGoal(secondEraDialog);
			
			//événement dialogue à l'arrivée des renfort carthaginois
			List<DialogDefinition> carthaginianSoldiersDialog = new List<DialogDefinition>();
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/1","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/2","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/3","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/4","Dialog/Carthage/Cedelhabal_angry",hero.NamePath,false));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/5","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/6","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/7","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/8","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath,false));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/9","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			carthaginianSoldiersDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/9/10","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			TurnNumberAfterGoalSwitchTrigger carthageSolderReiforcement = new TurnNumberAfterGoalSwitchTrigger(historyStep,11,CivilizationType.Carthage,true,true,carthaginianSoldiersDialog);
			mainStep.AddSingleGoal(carthageSolderReiforcement);

			//événement dialogue, objets transmis au héros
			List<DialogDefinition> belgradOccupationDialog = new List<DialogDefinition>();
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/1","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/2","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/3","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/4","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/5","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/6","Dialog/Carthage/Abrial_personne",cartageCdlm.NamePath));
			belgradOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/10/7","Dialog/Carthage/Cedelhabal_happy",hero.NamePath,false));
			TurnNumberAfterGoalSwitchTrigger belgradOccupation = new TurnNumberAfterGoalSwitchTrigger(historyStep,14,CivilizationType.Carthage,true,true,belgradOccupationDialog);
			// ID 13 makes callback 13 move items 41, 42 and 45 from the Carthaginian VDLM
			// inventory to the hero, alongside belgradOccupationDialog at turn count 14.
			belgradOccupation.SetParticularID(13);
			mainStep.AddSingleGoal(belgradOccupation);
			
			//événement dialogue
			List<DialogDefinition> boedeOccupationDialog = new List<DialogDefinition>();
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/1","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/2","Dialog/Carthage/Abrial_interrogative",cartageCdlm.NamePath,false));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/3","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/4","Dialog/Carthage/Abrial_interrogative",cartageCdlm.NamePath,false));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/5","Dialog/Carthage/Cedelhabal_laugh",hero.NamePath));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/6","Dialog/Carthage/Abrial_interrogative",cartageCdlm.NamePath,false));
			boedeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/11/7","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			TurnNumberAfterGoalSwitchTrigger boedeOccupation = new TurnNumberAfterGoalSwitchTrigger(historyStep,17,CivilizationType.Carthage,true,true,boedeOccupationDialog);
			mainStep.AddSingleGoal(boedeOccupation);

			//événement dialogue
			List<DialogDefinition> romeOccupationDialog = new List<DialogDefinition>();
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/1","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/2","Dialog/Carthage/Cedelhabal_happy",hero.NamePath,false));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/3","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/4","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath,false));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/5","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/6","Dialog/Carthage/Cedelhabal_angry",hero.NamePath,false));
			romeOccupationDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/12/7","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			TurnNumberAfterGoalSwitchTrigger romeOccupation = new TurnNumberAfterGoalSwitchTrigger(historyStep,18,CivilizationType.Carthage,true,true,romeOccupationDialog);
			mainStep.AddSingleGoal(romeOccupation);

			//Etape - première partie
			
			List<DialogDefinition> sicilyFirstEraDialog = new List<DialogDefinition>();
			sicilyFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/5/1","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name"));
			sicilyFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/5/2","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath,false));
			sicilyFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/5/3","Dialog/Carthage/Infanterie_laugh","Carthage/Infanterie/Name"));
			sicilyFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/5/4","Dialog/Carthage/Cedelhabal_laugh",hero.NamePath,false));
			
			List<CivilizationType> sicilianSelector1 = new List<CivilizationType>();
			sicilianSelector1.Add(CivilizationType.Carthage);
			sicilianSelector1.Add(CivilizationType.Rome);
			sicilianSelector1.Add(CivilizationType.Grece);
			sicilianSelector1.Add(CivilizationType.Perse);
			// ID 1 watches region 60, the Egyptian capital set above, with a selector of every
			// civilization except Egypt. Callback 1 then destroys Egypt and marks AnnexGoals[1].
			// The next two ownership triggers follow the same shape: ID 2 on region 58 without
			// Greece, and ID 3 on region 65 without Persia.
			TerritoryOwnershipTrigger sicilianOwnerFirstEra = new TerritoryOwnershipTrigger(sicilianSelector1, true, 60, true, true);
			sicilianOwnerFirstEra.SetParticularID(1);
			mainStep.AddSingleGoal(sicilianOwnerFirstEra);
			
			//suivant - première partie
			ScenarioGoalAccomplishedTrigger sicilyFirstActionTaken = new ScenarioGoalAccomplishedTrigger(sicilianOwnerFirstEra, true, true, true, sicilyFirstEraDialog);
			mainStep.AddSingleGoal(sicilyFirstActionTaken);
			
			//Etape - première partie
			List<DialogDefinition> neapolFirstEraDialog = new List<DialogDefinition>();
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/1","Dialog/Carthage/Cedelhabal_happy",hero.NamePath));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/2","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name",false));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/3","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/4","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name",false));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/5","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/6","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name",false));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/7","Dialog/Carthage/Cedelhabal_interrogative",cartageCdlm.NamePath));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/8","Dialog/Carthage/Infanterie_laugh","Carthage/Infanterie/Name",false));
			neapolFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/6/9","Dialog/Carthage/Cedelhabal_laugh",cartageCdlm.NamePath));
			
			List<CivilizationType> neapolSelector = new List<CivilizationType>();
			neapolSelector.Add(CivilizationType.Carthage);
			neapolSelector.Add(CivilizationType.Rome);
			neapolSelector.Add(CivilizationType.Egypte);
			neapolSelector.Add(CivilizationType.Perse);
			TerritoryOwnershipTrigger neapolOwner = new TerritoryOwnershipTrigger(neapolSelector, true, 58, true, true,null);
			neapolOwner.SetParticularID(2);
			mainStep.AddSingleGoal(neapolOwner);
			
			//suivant - première partie
			ScenarioGoalAccomplishedTrigger neapolFirstActionTaken = new ScenarioGoalAccomplishedTrigger(neapolOwner, true, true, true, neapolFirstEraDialog);
			mainStep.AddSingleGoal(neapolFirstActionTaken);

			//Etape - première partie

			List<CivilizationType> sardeSelector = new List<CivilizationType>();
			sardeSelector.Add(CivilizationType.Carthage);
			sardeSelector.Add(CivilizationType.Rome);
			sardeSelector.Add(CivilizationType.Egypte);
			sardeSelector.Add(CivilizationType.Grece);
			TerritoryOwnershipTrigger sardeOwner = new TerritoryOwnershipTrigger(sardeSelector, true, 65, true, true,null);
			sardeOwner.SetParticularID(3);
			mainStep.AddSingleGoal(sardeOwner);
			
			//suivant - première partie
			ScenarioGoalAccomplishedTrigger sardeFirstActionTaken = new ScenarioGoalAccomplishedTrigger(sardeOwner, true, true, true);
			mainStep.AddSingleGoal(sardeFirstActionTaken);

			
			//Etape seconde partie
			List<DialogDefinition> romePointFirstEraDialog = new List<DialogDefinition>();
			romePointFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/1","Dialog/Carthage/Infanterie_standard","Carthage/Infanterie/Name",false));
			romePointFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/2","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			romePointFirstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/3","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath,false));
			//dialog après objectif secondaire
			List<DialogDefinition> secondAccountSecondaryDialog = new List<DialogDefinition>();
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/4","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/5","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath,false));
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/6","Dialog/Rome/Marcellus_angry",romanHero.NamePath,false));
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/7","Dialog/Carthage/Cedelhabal_interrogative",hero.NamePath));
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/8","Dialog/Rome/Marcellus_angry",romanHero.NamePath,false));
			secondAccountSecondaryDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/7/9","Dialog/Carthage/Abrial_standard",cartageCdlm.NamePath));
			
			//suivant - première partie
			CombinativeAccomplishedGoalsTrigger viceroyal = new CombinativeAccomplishedGoalsTrigger(sicilianOwnerFirstEra, true, neapolOwner, true, false, true, true);
			mainStep.AddSingleGoal(viceroyal);
			
			CombinativeAccomplishedGoalsTrigger twoTrianglesOfPower = new CombinativeAccomplishedGoalsTrigger(viceroyal, true, sardeOwner, true, false, true, true);
			mainStep.AddSingleGoal(twoTrianglesOfPower);

			//continue de la première partie
			CombinativeAccomplishedGoalsTrigger destructionOfDemiGods = new CombinativeAccomplishedGoalsTrigger(viceroyal, true, twoTrianglesOfPower, true, false, true, true);
			// ID 4 has an empty case in executeCallbacks. This combination matters only as the
			// reference goal that triangleSecondActionTaken, and through it
			// secondEraGoalsAchievement, wait on.
			destructionOfDemiGods.SetParticularID(4);
			mainStep.AddSingleGoal(destructionOfDemiGods);

			//suivant - deuxième partie
			ScenarioGoalAccomplishedTrigger triangleSecondActionTaken = new ScenarioGoalAccomplishedTrigger(destructionOfDemiGods, true, true, true, romePointFirstEraDialog);
			mainStep.AddSingleGoal(triangleSecondActionTaken);

			//suivant - deuxième partie
			CombinativeAccomplishedGoalsTrigger secondEraGoalsAchievement = new CombinativeAccomplishedGoalsTrigger(triangleSecondActionTaken, true, destroyRome, false, false, true, true, secondAccountSecondaryDialog);
			mainStep.AddSingleGoal(secondEraGoalsAchievement);

			// ID 6 centres the camera on region 77. The goal chained on it carries ID 5 and drops
			// Roman armies on 74, 77 and 73. The IDs run opposite to chain order here, as 7 and 8
			// do below, so switch case numbers do not give the sequence.
			ScenarioGoalAccomplishedTrigger secondEraSuccess = new ScenarioGoalAccomplishedTrigger(secondEraGoalsAchievement, true, true, true);
			secondEraSuccess.SetParticularID(6);
			mainStep.AddSingleGoal(secondEraSuccess);

			ScenarioGoalAccomplishedTrigger secondEraFaiulre = new ScenarioGoalAccomplishedTrigger(secondEraSuccess, true, true, true);
			secondEraFaiulre.SetParticularID(5);
			mainStep.AddSingleGoal(secondEraFaiulre);
			
			//première partie
			List<DialogDefinition> firstEraDialog = new List<DialogDefinition>();
			firstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/4/1","Dialog/Carthage/Abrial_happy",cartageCdlm.NamePath));
			firstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/4/2","Dialog/Carthage/Cedelhabal_standard",hero.NamePath,false));
			firstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/4/3","Dialog/Carthage/Abrial_happy",cartageCdlm.NamePath));
			firstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/4/4","Dialog/NPC/Scenariste_standard","Scenarios/AdditionnalCharacters/Writer",false));
			firstEraDialog.Add(new DialogDefinition("Scenarios/Dialog/Carthage/2/4/5","Dialog/Carthage/Cedelhabal_standard",hero.NamePath));

			//etape - première partie
			
			List<CivilizationType> egyptianSelector = new List<CivilizationType>();
			egyptianSelector.Add(CivilizationType.Carthage);
			// Unlike the capital triggers, the selector holds only Carthage, the region is 72 and
			// the second argument is false. It carries firstEraDialog and is followed by ID 7,
			// centring on region 52, and ID 8, the Carthaginian army dropped there.
			TerritoryOwnershipTrigger egyptOwner = new TerritoryOwnershipTrigger(egyptianSelector, false, 72, true, true, firstEraDialog);
			mainStep.AddSingleGoal(egyptOwner);

			//Sucées etape - première partie
			
			ScenarioGoalAccomplishedTrigger firstEraSuccess = new ScenarioGoalAccomplishedTrigger(egyptOwner, true, true, true);
			firstEraSuccess.SetParticularID(7);
			mainStep.AddSingleGoal(firstEraSuccess);
			
			ScenarioGoalAccomplishedTrigger firstEraFailure = new ScenarioGoalAccomplishedTrigger(firstEraSuccess, true, true, true);
			firstEraFailure.SetParticularID(8);
			mainStep.AddSingleGoal(firstEraFailure);
			
			// The last turn trigger, at count 19 after historyStep. It has no dialog and passes
			// false as its final flag where the other turn triggers pass true.
			TurnNumberAfterGoalSwitchTrigger sydneyOccupation = new TurnNumberAfterGoalSwitchTrigger(historyStep,19,CivilizationType.Carthage,true,false);
			mainStep.AddSingleGoal(sydneyOccupation);

			#endregion
			
			#region restrictors

			//restrictors - évenements bloqués - principalement prise de territoires
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));
			
			//bloquages autour de la capitale egyptienne : 60
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(60, 0, CivilizationType.Egypte, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 60, CivilizationType.Egypte, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(60, 0, null, CivilizationType.Egypte)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,  60, null, CivilizationType.Egypte)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 60, null, CivilizationType.Egypte)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(60, 0, null, CivilizationType.Egypte)));

			//bloquages autour de la capitale grece : 58
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(58, 0, CivilizationType.Grece, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 58, CivilizationType.Grece, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(58, 0, null, CivilizationType.Grece)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,  58, null, CivilizationType.Grece)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 58, null, CivilizationType.Grece)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(58, 0, null, CivilizationType.Grece)));
			
			//bloquages autour de la capitale perse : 65
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(65, 0, CivilizationType.Perse, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitDisplacementEvent(0, 65, CivilizationType.Perse, null)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(65, 0, null, CivilizationType.Perse)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitSplitEvent(0,  65, null, CivilizationType.Perse)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(0, 65, null, CivilizationType.Perse)));
			mainStep.AddRestrictor(new ScenarioRestrictor(new UnitRecruitEvent(65, 0, null, CivilizationType.Perse)));
			
			#endregion
			
			// Conditions de défaite
			CivilizationWipedTrigger gameOver = new CivilizationWipedTrigger(CivilizationType.Carthage, true, false);
			// This is the only defeat condition on the step.
			mainStep.AddSingleDefeatCondition(gameOver);		
			
			// Registers the step only after all goals, restrictors and the defeat condition have
			// been added. This constructor creates and registers just this one step.
			AddScenarioStep(mainStep);
			#endregion
		}
		
		/// <summary>
		/// Rebuilds a saved mission. The base constructor receives the whole node, and this body
		/// only restores _tmpRomanUnit from the layout StaticXMLConvert writes. Board setup and the
		/// scripted step from the other constructor are not repeated here.
		/// </summary>
		public ScenarioCarthage5_2(XmlNode currentNode)
			: base(currentNode)
		{
			#region fields affectation
			// The node must contain additionnalFields/romanReinforcements. SelectSingleNode
			// returns null when an element is missing, and the next dereference would then throw.
			XmlNode additionnalFields = currentNode.SelectSingleNode("additionnalFields");
			
			#region reinforcement affectation
			XmlNode romanReinforcement = additionnalFields.SelectSingleNode("romanReinforcements");
			// The array is sized from the nb attribute, which counts null slots too. For example,
			// nb=5 with SU children [empty, empty, X, Y, Z] restores [null, null, X, Y, Z], the
			// same state callback 12 leaves after two executions. A non-numeric nb makes
			// Convert.ToInt32 throw.
			_tmpRomanUnit = new SubUnit[Convert.ToInt32(romanReinforcement.Attributes.GetNamedItem("nb").InnerText)];
			int j = 0;
			// j moves forward with every SU sibling, empty or not, so each child maps to the slot
			// at its position.
			for (XmlNode subUnit = romanReinforcement.FirstChild; subUnit != null; subUnit = subUnit.NextSibling, j++)
			{
				// An empty SU element stands for a slot that was null when saved; its slot is left
				// null.
				if (subUnit.FirstChild != null)
					_tmpRomanUnit[j] = Unit.CreateSubUnitFromXmlForType(subUnit.FirstChild);
			}
			#endregion
			
			#endregion
		}
		
		#endregion
		
		#region serialization part
		/// <summary>
		/// Converts this instance into an XML node appended to the upper node
		/// </summary>
		/// <param name="baseDocument">
		/// A <see cref="XmlDocument"/> represting the topmost upper node
		/// </param>
		/// <param name="upperNode">
		/// A <see cref="XmlNode"/> represting the upper xml node
		/// </param>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Writes a scenario element whose type attribute names this class and lets
			// ScenarioXMLCreation add the inherited content. It then appends additionnalFields
			// with the Roman reinforcement slots, under the element and attribute names the
			// XmlNode constructor looks up.
			XmlNode scenario = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
			XmlAttribute type = baseDocument.CreateAttribute("type");
			type.InnerText = "ScenarioCarthage5_2";
			scenario.Attributes.Append(type);

			ScenarioXMLCreation(baseDocument, scenario);

			XmlNode additionnalFields = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);
			
			XmlNode romanReinforcements = baseDocument.CreateNode(XmlNodeType.Element, "romanReinforcements", string.Empty);
			XmlAttribute nbOfRomReflktt = baseDocument.CreateAttribute("nb");
			// nb records the full array length so the reader can allocate the same size. Every
			// slot then gets an SU element, left empty when the slot is null.
			nbOfRomReflktt.InnerText = _tmpRomanUnit.Length.ToString();
			romanReinforcements.Attributes.Append(nbOfRomReflktt);
			for (int i = 0; i < _tmpRomanUnit.Length; i++)
			{
				XmlNode romanReflktt = baseDocument.CreateNode(XmlNodeType.Element, "SU", string.Empty);
				// A null slot, cleared by callback 12, keeps its SU element empty so later slots
				// stay at their positions.
				if (_tmpRomanUnit[i] != null)
					_tmpRomanUnit[i].StaticXMLConvert(baseDocument, romanReflktt);
				romanReinforcements.AppendChild(romanReflktt);
			}
			additionnalFields.AppendChild(romanReinforcements);
			
			scenario.AppendChild(additionnalFields);

			upperNode.AppendChild(scenario);
		}
		#endregion
		
		#region callback interface
		/// <summary>
		/// Runs the board action for each ID in _accomplishedGoalsIDs, in list order. IDs without a
		/// case, and ID 4, do nothing. Several cases throw when CanDropUnitToRegion refuses a drop,
		/// and that exception leaves the foreach, so later IDs in the list are not handled.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int action in _accomplishedGoalsIDs)
			{
				switch (action)
				{
						#region destroy egyptian civilization
					case 1:
						//change visual
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1],true,boardRulesManager);
						// Egypt is destroyed only while it is still a playing civilization, so an
						// ID 1 arriving after Egypt is gone only marks the goal. Cases 2 and 3 do
						// the same for Greece and Persia.
						if (boardRulesManager.BoardState.IsPlayingCivilization(CivilizationType.Egypte))
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(CivilizationType.Egypte));
						break;
						#endregion
						
						#region destroy greek civilization
					case 2:
						//change visual
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0],true,boardRulesManager);
						if (boardRulesManager.BoardState.IsPlayingCivilization(CivilizationType.Grece))
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(CivilizationType.Grece));
						break;
						#endregion
						
						#region destroy persian civilization
					case 3:
						//change visual
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2],true,boardRulesManager);
						if (boardRulesManager.BoardState.IsPlayingCivilization(CivilizationType.Perse))
							boardRulesManager.DestroyCivilization(boardRulesManager.GetPlayerForCivilization(CivilizationType.Perse));
						break;
						#endregion

						#region nothing to do
					case 4:
						//on ne fait rien
						break;
						#endregion

						#region roman reinforcement
					case 5:
						//on remet les romains dans les régions visées
						int[] romanRenformementID = new int[] {74,77,73};
						for (int i = 0; i < romanRenformementID.Length; i++)
						{
							if (boardRulesManager.GetUnitForRegion(romanRenformementID[i]) != null)
								boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanRenformementID[i]));
							
							Army roman = new Army(string.Empty, CivilizationType.Rome);
							roman.AddSubUnit(new Infanterie(CivilizationType.Rome));
							roman.AddSubUnit(new Cavalerie(CivilizationType.Rome));

							// The check runs after the region has been cleared, so an existing
							// unit on it is not what makes the drop fail.
							if (!boardRulesManager.CanDropUnitToRegion(roman, romanRenformementID[i]))
							{
								throw new Exception("[ScenarioCarthage5_2] unknow error while dropping roman army at region: " + romanRenformementID[i]);
							}
							if(boardRulesManager.IsSearchRegion(romanRenformementID[i]) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(romanRenformementID[i]))
							{
								boardRulesManager.BoardState.VisitSearchLocation(romanRenformementID[i]);
							}
							boardRulesManager.DropUnit(roman, romanRenformementID[i]);
							boardRulesManager.SendSpecialDropNoiseToVisual(68);
						}
						break;
						#endregion

						#region visual work on center - camera centering to region 77
					case 6:
						boardRulesManager.SendRegionCentringCommandToVisual(77,1.5f);
						break;
						#endregion

						#region visual work on center - camera centering to region 52
					case 7:
						boardRulesManager.SendRegionCentringCommandToVisual(52,1.5f);
						break;
						#endregion

						#region carthaginian reinforcement
					case 8:
						//on remet un corps d'armée
						if (boardRulesManager.GetUnitForRegion(52) != null)
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(52));
						
						// Region 52 is cleared and receives a Carthaginian army of General3, three
						// Cavalerie and a Special. It gets the same drop check and search-location
						// visit as the Roman drops.
						Army carthaginia = new Army(string.Empty, CivilizationType.Carthage);
						carthaginia.AddSubUnit(new General3(CivilizationType.Carthage));
						carthaginia.AddSubUnit(new Cavalerie(CivilizationType.Carthage));
						carthaginia.AddSubUnit(new Cavalerie(CivilizationType.Carthage));
						carthaginia.AddSubUnit(new Cavalerie(CivilizationType.Carthage));
						carthaginia.AddSubUnit(new Special(CivilizationType.Carthage));

						if (!boardRulesManager.CanDropUnitToRegion(carthaginia, 52))
						{
							throw new Exception("[ScenarioCarthage5_2] unknow error while dropping famfathal army at region 52");
						}
						if(boardRulesManager.IsSearchRegion(52) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(52))
						{
							boardRulesManager.BoardState.VisitSearchLocation(52);
						}
						boardRulesManager.DropUnit(carthaginia, 52);
						boardRulesManager.SendSpecialDropNoiseToVisual(52);
						break;
						#endregion

						#region visual work on center - camera centering to region 73
					case 9:
						boardRulesManager.SendRegionCentringCommandToVisual(73,1.5f);
						break;
						#endregion

						#region roman reinforcement
					case 10:
						//on remet un corps d'armée
						if (boardRulesManager.GetUnitForRegion(73) != null)
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(73));
						
						Army roman2 = new Army(string.Empty, CivilizationType.Rome);
						// Reads slots 0 to 4 by index, so the array needs at least five entries,
						// as the first constructor creates. These are the same sub-unit objects
						// that callbacks 11 and 12 look for afterwards.
						roman2.AddSubUnit(_tmpRomanUnit[0]);
						roman2.AddSubUnit(_tmpRomanUnit[1]);
						roman2.AddSubUnit(_tmpRomanUnit[2]);
						roman2.AddSubUnit(_tmpRomanUnit[3]);
						roman2.AddSubUnit(_tmpRomanUnit[4]);

						if (!boardRulesManager.CanDropUnitToRegion(roman2, 73))
						{
							throw new Exception("[ScenarioCarthage5_2] unknow error while dropping roman reinforcements at region 73");
						}
						if(boardRulesManager.IsSearchRegion(73) && !boardRulesManager.BoardState.IsSpecialLocationEmpty(73))
						{
							boardRulesManager.BoardState.VisitSearchLocation(73);
						}
						boardRulesManager.DropUnit(roman2, 73);
						boardRulesManager.SendSpecialDropNoiseToVisual(73);
						break;
						#endregion

						#region visual work on center - camera centering roman army
					case 11:
					{
						// toFind uses 0 to mean not found. The loop keeps the region of the first
						// Roman sub-unit that still belongs to a unit, ignores later matches once
						// toFind is set, and sends no centring if none matches. For example,
						// [null, B, C, D, E] with B in an army centres on B's army's region.
						int toFind = 0;
						for (int i = 0; i < _tmpRomanUnit.Length; i++)
						{
							//on cherche l'unité à emmener
							if (_tmpRomanUnit[i] != null && boardRulesManager.GetSubUnitUnit(_tmpRomanUnit[i]) != null && toFind == 0)
							{
								toFind = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(_tmpRomanUnit[i]));
							}
						}
						if (toFind != 0)
							boardRulesManager.SendRegionCentringCommandToVisual(toFind,.3f);
						break;
					}
						#endregion

						#region visual exec roman unit during visual action
					case 12:
					{
						// Each run executes at most one Roman sub-unit and clears its slot. It
						// looks up the on-board sub-unit by SubUnitCurrentUniqueNumber and clears
						// every slot whose sub-unit is no longer inside a unit. For example, [A,
						// B, C, D, E], all on board, executes A and leaves [null, B, C, D, E]; if
						// B was lost meanwhile, the next run clears B and executes C.
						SubUnit selected = null;
						for (int i = 0; i < _tmpRomanUnit.Length; i++)
						{
							//on supprime les unités qui ne sont plus sur le plateau
							if (_tmpRomanUnit[i] != null && boardRulesManager.GetSubUnitUnit(boardRulesManager.GetSubUnitOnBoardFromID(_tmpRomanUnit[i].SubUnitCurrentUniqueNumber)) != null)
							{
								if(selected == null)
								{
									// Once selected is set, later live slots are kept, so the
									// following ID 12 run can pick the next one.
									selected = boardRulesManager.GetSubUnitOnBoardFromID(_tmpRomanUnit[i].SubUnitCurrentUniqueNumber);
									_tmpRomanUnit[i] = null;
								}
							}
							else
							{
								_tmpRomanUnit[i] = null;
							}
						}
						if (selected != null)
							boardRulesManager.ExecuteSubUnit(selected, 0.5f, true);
						break;
					}
						#endregion

						#region give items to hero
					case 13:
						// Items 41, 42 and 45 are each moved from the Carthaginian VDLM inventory
						// to the Carthaginian hero. An item not found in the inventory is skipped.
						int[] itemsID = new int[] {41,42,45};
						for (int i=0; i<itemsID.Length; i++)
						{
							VDLM cartageVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
							
							if (cartageVDLM.Inventory.Find(item => item.ItemID == itemsID[i]) != null)
							{
								Hero hero = boardRulesManager.GetHeroForPlayer(boardRulesManager.GetPlayerForCivilization(CivilizationType.Carthage));
								// Each item checks the hero's inventory separately. If it fills
								// after the first transfer, the remaining items stay in the VDLM
								// inventory.
								if (!hero.IsInventoryFull())
								{
									hero.InsertItemInInventory(cartageVDLM.Inventory.Find(item => item.ItemID == itemsID[i]));
									cartageVDLM.Inventory.Remove(cartageVDLM.Inventory.Find(item => item.ItemID == itemsID[i]));
								}
							}
						}
						break;
						#endregion
				}
			}
		}
		#endregion
		
		#endregion	method(s)
	}
}
