/*
 * Sets up a three-player campaign scenario on a BoardRulesManager, with Perse as the human
 * civilization against Egypte and Grece. Each side gets starting regions, a capital city, a hero
 * army and a list of generals at its VDLM. The constructor then attaches everything to one
 * ScenarioStep: a web of goals whose dialogs, partial victories and side objectives depend on one
 * another, plus defeat conditions and restrictors. Some goals get particular IDs. executeCallbacks
 * later walks the accomplished IDs and responds with camera centring, cavalry drops on regions 26
 * and 70, annex-goal updates and an item grant. A second constructor and StaticXMLConvert load and
 * save the scenario through XML, leaving everything except the type tag to the base class.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// There are two entry points. The (Difficulty, BoardRulesManager) constructor fills the board
    /// and builds the goal graph. The XmlNode constructor only hands the node to the base class.
    /// </summary>
    public class ScenarioPerse3_2 : Scenario, ISerializationViaXML
    {
        /// <summary>
        /// Changes the supplied BoardRulesManager in place, in a fixed order: players, capitals,
        /// region ownership, cities, barbarian and starting armies, VDLM general lists, goal
        /// windows, the goal graph, and last the step registration. The title key is passed to the
        /// base constructor; the entering window below reads it back through
        /// MissionTitleLocalizationID.
        /// </summary>
        public ScenarioPerse3_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
            : base(difficulty, "Scenarios/Perse/2/Title")
        {
            // These base-class fields are set before any board work. No code in this file reads
            // them again.
            _startupSoundtrack = new KeyValuePair<int, int>(2, 0);
            _scenarioID = 9;
            _isFreeMode = false;
            _humanCivilization = CivilizationType.Perse;
            _saveEnabled = true;

            // */ Prépare le plateau  /*
            Player player_perse = new Player(0, false, CivilizationType.Perse, "Perse");
            // Players are added in the order Perse, Egypte, Grece. The Persian player is built
            // with 0 and false, and both other players with 10000 and true.
            boardRulesManager.BoardState.AddPlayer(player_perse);
            Player player_egypte = new Player(10000, true, CivilizationType.Egypte, "Egypte");
            boardRulesManager.BoardState.AddPlayer(player_egypte);
            Player player_grece = new Player(10000, true, CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(player_grece);
            // Called only after all three players are on the board.
            boardRulesManager.DisableFirstTurn();

            // Dynamic capitals are switched on before the two explicit capitals are set. Regions
            // 11 and 68 are also the single entries of the Greek and Egyptian ownership arrays
            // below, so the capital city lookups later land on regions those civilizations own.
            boardRulesManager.SetDynamicCapitals(true);
            boardRulesManager.SetCapitalForCivilization(CivilizationType.Grece, 11);
            boardRulesManager.SetCapitalForCivilization(CivilizationType.Egypte, 68);

            // The array holds 26 region IDs, grouped by the inline comments. Regions 19, 26, 27,
            // 41, 66, 70 and 76 appear again in triggers further down, so editing this list
            // changes the starting position those goals are measured against.
            int[] persanStartingTerritories = {
				56,  // Thrace

                // Ionie
                63,
                67,
                71,
                66,

                // Lydie
                76,
                70,

                // Phrygie
                79,
                78,
                77,

                // Cappadoce
                54,

                // Arabie
                42,
                34,
                29,

                // Judee
                19,
                16,
                28,

                // Fars
                43,
                40,
                27,
                26,

                // Lycie
                32,
                41,
                46,

                // Priene
                7,
				55,
            };

            // For each listed region, ownership is set first, then any unit standing there is
            // removed. Each region is therefore Persian and empty until the starting armies are
            // placed. GetUnitForRegion is called twice per region, and a null result means there
            // is nothing to remove.
            for (int iii = 0; iii < persanStartingTerritories.Length; iii++)
            {
                boardRulesManager.BoardState.UpdateOwner(persanStartingTerritories[iii], CivilizationType.Perse);
                if (boardRulesManager.GetUnitForRegion(persanStartingTerritories[iii]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persanStartingTerritories[iii]));
                }
            }

            // Perse gets no SetCapitalForCivilization call here, so its capital region comes from
            // whatever GetCapitalForCivilization already returns. The city is built and upgraded
            // once, fewer times than either AI capital. CityForRegion is used without a null
            // check, so that region must hold a city or Build throws a NullReferenceException.
            City citePerse_capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            citePerse_capitale.Build();
            citePerse_capitale.Upgrade();



            // Egypte starts with one region, its capital 68. It uses the same owner-then-clear
            // loop as Perse.
            int[] egyptienStartingTerritories = {
				68,  // Memphis
            };

            for (int iii = 0; iii < egyptienStartingTerritories.Length; iii++)
            {
                boardRulesManager.BoardState.UpdateOwner(egyptienStartingTerritories[iii], CivilizationType.Egypte);
                if (boardRulesManager.GetUnitForRegion(egyptienStartingTerritories[iii]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptienStartingTerritories[iii]));
                }
            }

            // The Egyptian capital is built, upgraded three times and given all five buildings
            // listed. The Greek capital below receives exactly the same treatment.
            City citeEgypt_capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
            citeEgypt_capitale.Build();
            citeEgypt_capitale.Upgrade();
            citeEgypt_capitale.Upgrade();
            citeEgypt_capitale.Upgrade();
            citeEgypt_capitale.SetBuildingPresence(BuildingType.Caserne, true);
            citeEgypt_capitale.SetBuildingPresence(BuildingType.Ecurie, true);
            citeEgypt_capitale.SetBuildingPresence(BuildingType.Fort, true);
            citeEgypt_capitale.SetBuildingPresence(BuildingType.Temple, true);
            citeEgypt_capitale.SetBuildingPresence(BuildingType.Tir, true);




            int[] grecStartingTerritories = {
				11,  // Corinthe
            };

            for (int iii = 0; iii < grecStartingTerritories.Length; iii++)
            {
                boardRulesManager.BoardState.UpdateOwner(grecStartingTerritories[iii], CivilizationType.Grece);
                if (boardRulesManager.GetUnitForRegion(grecStartingTerritories[iii]) != null)
                {
                    boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(grecStartingTerritories[iii]));
                }
            }

            // The region is 11, taken from the SetCapitalForCivilization call above. The result is
            // dereferenced without a check, like the other two capitals.
            City citeGrece_capitale = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            citeGrece_capitale.Build();
            citeGrece_capitale.Upgrade();
            citeGrece_capitale.Upgrade();
            citeGrece_capitale.Upgrade();
            citeGrece_capitale.SetBuildingPresence(BuildingType.Caserne, true);
            citeGrece_capitale.SetBuildingPresence(BuildingType.Ecurie, true);
            citeGrece_capitale.SetBuildingPresence(BuildingType.Fort, true);
            citeGrece_capitale.SetBuildingPresence(BuildingType.Temple, true);
            citeGrece_capitale.SetBuildingPresence(BuildingType.Tir, true);

            // */ Prépare les unités  /*
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            // Together with the previous line, this places barbarian armies at the capital regions
            // returned for Carthage and Rome. Neither civilization has a player in this scenario.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));

            // starting_units and starting_terr are parallel: army i is placed on region
            // starting_terr[i]. The placement loop is bounded by starting_units.Count, so adding
            // an army without a matching region entry would throw an IndexOutOfRangeException.
            List<Unit> starting_units = new List<Unit>();

            // Regions 56, 68 and 11, labelled Thrace, Memphis and Corinthe in the arrays above.
            // They are in the same order the armies are added: Perse, Egypte, Grece.
            int[] starting_terr = {
                56,
                68,
                11
            };

            // The Persian army holds only its hero. heroVivalo_persan is reused later as a dialog
            // speaker and as the unit watched by the vivaloThrace and vivaloLycie presence
            // triggers.
            Hero heroVivalo_persan = new Hero(CivilizationType.Perse);
            // The three hero armies are all named "Hero " + 0, so each carries the same name
            // string.
            Army heroVivalo_persan_armee = new Army("Hero " + 0, heroVivalo_persan.Civilization);
            heroVivalo_persan_armee.AddSubUnit(heroVivalo_persan);
            starting_units.Add(heroVivalo_persan_armee);

            // hero égypte
            Hero heroDhanTou_egypte = new Hero(CivilizationType.Egypte);
            // The Egyptian army has the hero plus four sub-units, five in total. Cases 3 and 4 in
            // executeCallbacks also compute reinforcements against a count of 5.
            Army heroDhanTou_egypte_armee = new Army("Hero " + 0, heroDhanTou_egypte.Civilization);
            heroDhanTou_egypte_armee.AddSubUnit(heroDhanTou_egypte);
            heroDhanTou_egypte_armee.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
            heroDhanTou_egypte_armee.AddSubUnit(new Artillerie(CivilizationType.Egypte));
            heroDhanTou_egypte_armee.AddSubUnit(new Mythique(CivilizationType.Egypte));
            heroDhanTou_egypte_armee.AddSubUnit(new Special(CivilizationType.Egypte));
            starting_units.Add(heroDhanTou_egypte_armee);

            // hero Grec
            Hero heroVivalo_grec = new Hero(CivilizationType.Grece);
            // Same composition as the Egyptian army: hero, Cavalerie, Artillerie, Mythique and
            // Special, all Grece.
            Army heroVivalo_grec_armee = new Army("Hero " + 0, heroVivalo_grec.Civilization);
            heroVivalo_grec_armee.AddSubUnit(heroVivalo_grec);
            heroVivalo_grec_armee.AddSubUnit(new Cavalerie(CivilizationType.Grece));
            heroVivalo_grec_armee.AddSubUnit(new Artillerie(CivilizationType.Grece));
            heroVivalo_grec_armee.AddSubUnit(new Mythique(CivilizationType.Grece));
            heroVivalo_grec_armee.AddSubUnit(new Special(CivilizationType.Grece));
            starting_units.Add(heroVivalo_grec_armee);

            // Example: i = 0 puts the Persian army on 56, i = 1 the Egyptian army on 68, and i = 2
            // the Greek army on 11. The ownership loops above already removed any unit from these
            // regions.
            for (int iii = 0; iii < starting_units.Count; iii++)
            {
                boardRulesManager.BoardState.AddUnit(starting_units[iii], starting_terr[iii]);
            }

            // Only the Greek and Egyptian heroes are marked. The Persian hero is left out of this
            // call.
            boardRulesManager.MarkHeroAsUnrespawnable(heroVivalo_grec);
            boardRulesManager.MarkHeroAsUnrespawnable(heroDhanTou_egypte);

            // Each VDLM is found through MapInfo's VDLM region for its civilization. General0 to
            // General4 are then appended to its GeneralToSoldList in that order.
            VDLM vdlm_grece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
            vdlm_grece.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
            vdlm_grece.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
            vdlm_grece.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
            vdlm_grece.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
            vdlm_grece.GeneralToSoldList.Add(new General4(CivilizationType.Grece));
            // Perse gets the same General0 to General4 sequence. General1 and General3 are held in
            // variables because those same instances are used later as dialog speakers, in the
            // recruit event and in the territory-taking switches.
            VDLM vdlm_perse = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
            vdlm_perse.GeneralToSoldList.Add(new General0(CivilizationType.Perse));

            // Le général Perse 2 Ghar est une unité que l'on recrute au VDLM.
            General1 general1Perse = new General1(CivilizationType.Perse);
            vdlm_perse.GeneralToSoldList.Add(general1Perse);

            vdlm_perse.GeneralToSoldList.Add(new General2(CivilizationType.Perse));

            // Le général Perse 3 Pouya est une unité que l'on recrute au VDLM.
            General3 general3Perse = new General3(CivilizationType.Perse);
            vdlm_perse.GeneralToSoldList.Add(general3Perse);

            vdlm_perse.GeneralToSoldList.Add(new General4(CivilizationType.Perse));
            // Egypte's list matches the Greek one exactly. None of its generals is referenced
            // again.
            VDLM vdlm_egypte = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
            vdlm_egypte.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
            vdlm_egypte.GeneralToSoldList.Add(new General1(CivilizationType.Egypte));
            vdlm_egypte.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
            vdlm_egypte.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
            vdlm_egypte.GeneralToSoldList.Add(new General4(CivilizationType.Egypte));

            // */ Description de l'objectif  /*
            List<Scenario.VisualGoalContainer> powDescription = new List<Scenario.VisualGoalContainer>();
            powDescription.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/2/DispensableObjective/1", false, 5000));
            powDescription.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/2/DispensableObjective/2", true, 5000));
            // The single main objective uses 0 where the secondary objectives use 5000. Both list
            // instances are shared by the entering window and the victory window below.
            List<Scenario.VisualGoalContainer> mainObjectiveDescription = new List<Scenario.VisualGoalContainer>();
            mainObjectiveDescription.Add(new Scenario.VisualGoalContainer("Scenarios/Perse/2/MainObjective", false, 0));
            // Built from the inherited title ID, the annex text key, the visual path, both goal
            // lists and the failure message key.
            this._currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(
                MissionTitleLocalizationID,
                "Scenarios/Perse/2/Annex",
                "Windows/InGameCampaignWindows/Perse/visual_2",
                mainObjectiveDescription,
                powDescription,
                "Scenarios/Perse/2/FailureMessage");
            // Reuses the entering window's visual path and the same two list instances, and adds
            // its own victory dialog key.
            _victoryWindowDefinition = new Scenario.MissionClearedWindowDefinition(
                "Windows/InGameCampaignWindows/Perse/visual_2",
                "Scenarios/Dialog/Perse/2/Victory",
                mainObjectiveDescription,
                powDescription);

            // */ Scénario  /*
            ScenarioStep step1 = new ScenarioStep();

            // Turn 1
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero = new List<Scenario.DialogDefinition>();
            // Every DialogDefinition here takes a text key, a portrait key, a name path (a unit's
            // NamePath or a literal key) and a bool. Within every dialog list in this constructor,
            // that bool alternates true, false, true from one line to the next.
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/1", "Dialog/Grece/Vival_angry", heroVivalo_grec.NamePath, true));
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/2", "Dialog/Grece/Porkous_hurry", vdlm_grece.NamePath, false));
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/3", "Dialog/Grece/Vival_angry", heroVivalo_grec.NamePath, true));
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/4", "Dialog/Grece/General3_standard", "Grece/General3/Name", false));
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/5", "Dialog/Grece/Vival_standard", heroVivalo_grec.NamePath, true));
            dialogDefinition_boss_hero.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/1/6", "Dialog/Grece/General3_standard", "Grece/General3/Name", false));
            
            // This trigger is the reference point for both turn-count triggers below, which take
            // it as their base goal.
            GameRunningTrigger turn1GoalSwitch = new GameRunningTrigger(true, false, dialogDefinition_boss_hero);

            step1.AddSingleGoal(turn1GoalSwitch);

            // Turn 2
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_egypte = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_egypte.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/2/1", "Dialog/Egypte/Dhan_shy", heroDhanTou_egypte.NamePath, true));
            dialogDefinition_boss_hero_egypte.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/2/2", "Dialog/Egypte/Petosiris_standard", vdlm_egypte.NamePath, false));
            dialogDefinition_boss_hero_egypte.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/2/3", "Dialog/Egypte/Dhan_shy", heroDhanTou_egypte.NamePath, true));
            dialogDefinition_boss_hero_egypte.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/2/4", "Dialog/Egypte/Petosiris_standard", vdlm_egypte.NamePath, false));
            dialogDefinition_boss_hero_egypte.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/2/5", "Dialog/Egypte/Dhan_standard", heroDhanTou_egypte.NamePath, true));

            // Counts 1 from turn1GoalSwitch, not from any later trigger. turn3GoalSwitch also
            // counts from turn1GoalSwitch, with 2, so changing one offset does not move the other.
            TurnNumberAfterGoalSwitchTrigger turn2GoalSwitch = new TurnNumberAfterGoalSwitchTrigger(
                turn1GoalSwitch,
                1,
                CivilizationType.Perse,
                true,
                true,
                dialogDefinition_boss_hero_egypte);
            step1.AddSingleGoal(turn2GoalSwitch);

            // poa >> général Le perse Ghar (1) recruté
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_Ghar = new List<Scenario.DialogDefinition>();
            // Speakers alternate between general3Perse and the Persian hero. Their name paths come
            // from those exact instances built earlier.
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/1", "Dialog/Perse/Pouya_standard", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/2", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/3", "Dialog/Perse/Pouya_standard", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/4", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/5", "Dialog/Perse/Pouya_standard", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/6", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/7", "Dialog/Perse/Pouya_seductive", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/8", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/9", "Dialog/Perse/Pouya_standard", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/10", "Dialog/Perse/Schizo_traitor", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/11", "Dialog/Perse/Pouya_interrogative", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/3/12", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));
            
            TurnNumberAfterGoalSwitchTrigger turn3GoalSwitch = new TurnNumberAfterGoalSwitchTrigger(
                turn1GoalSwitch,
                2,
                CivilizationType.Perse,
                true,
                true,
                dialogDefinition_boss_hero_Ghar);
            
            // On utilise l'objectif secondaire "ne laisser aucune capitale fuir vers l'Egypte" pour stocker les indications de ce tour.
            turn3GoalSwitch.SetParticularID(2);
            // turn3GoalSwitch was given particular ID 2 on the line above. In executeCallbacks,
            // case 2 only unhides AnnexGoals[1]; finishing that goal is left to ID 1.
            step1.AddSingleGoal(turn3GoalSwitch);

            // Quand le général Perse 3 Pouya entre dans le VDLM
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_Pouya = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_Pouya.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/4/1", "Dialog/Perse/Azar_happy", vdlm_perse.NamePath, true));
            dialogDefinition_boss_hero_Pouya.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/4/2", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, false));
            
            // Built from a UnitDisplacementEvent with 0, 19, Perse and null. The 19 is also one of
            // the Persian starting region IDs.
            ScenarioSwitch general301VDLMSwitch = new ScenarioSwitch(new UnitDisplacementEvent(0, 19, CivilizationType.Perse, null), true, dialogDefinition_boss_hero_Pouya);
            step1.AddSingleGoal(general301VDLMSwitch);

            // Dès que le général Perse 2 Ghar est récru.
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_Ghar_recrus = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/1", "Dialog/Perse/Ghar_standard", general1Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/2", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/3", "Dialog/Perse/Ghar_interrogative", general1Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/4", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/5", "Dialog/Perse/Ghar_interrogative", general1Perse.NamePath, true));
            dialogDefinition_boss_hero_Ghar_recrus.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/5/6", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));

            // An unnamed army that exists only to give general1Perse to the UnitRecruitEvent, both
            // through its SubUnits and as the army argument. It is never placed on the board here.
            // general1Perse also sits in vdlm_perse.GeneralToSoldList.
            Army dummyLeaderGhar = new Army(string.Empty, CivilizationType.Perse);
            dummyLeaderGhar.AddSubUnit(general1Perse);
            // The recruit event's region is the Persian VDLM region from MapInfo, the same lookup
            // that found vdlm_perse above.
            ScenarioSwitch general2VDLMSwitch = new ScenarioSwitch(new UnitRecruitEvent(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse), 0, dummyLeaderGhar.SubUnits, CivilizationType.Perse, dummyLeaderGhar), true, dialogDefinition_boss_hero_Ghar_recrus);
            // With ID 1, case 1 in executeCallbacks unhides AnnexGoals[1] and terminates it with
            // true.
            general2VDLMSwitch.SetParticularID(1);
            step1.AddSingleGoal(general2VDLMSwitch);

            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_capture = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_capture.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/6/1", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, true));
            // Each switch pairs general1Perse with a TerritoryTakingEvent against one enemy Player
            // object created at setup. Both switches carry no dialog and feed only the two
            // combinative triggers below.
            TerritoryTakingWithSubUnitSwitch victoryGoalSwitchGhar = new TerritoryTakingWithSubUnitSwitch(general1Perse, new TerritoryTakingEvent(CivilizationType.Perse, 0, null, player_egypte), true, null);
            step1.AddSingleGoal(victoryGoalSwitchGhar);
            // Differs from victoryGoalSwitchGhar only in the Player passed: player_grece instead
            // of player_egypte.
            TerritoryTakingWithSubUnitSwitch victoryGoalSwitchPouya = new TerritoryTakingWithSubUnitSwitch(general1Perse, new TerritoryTakingEvent(CivilizationType.Perse, 0, null, player_grece), true, null);
            step1.AddSingleGoal(victoryGoalSwitchPouya);
            // mainVictoryGhar and mainVictoryPouya take the same two switches and differ only in
            // which of the two flags is true. Both share dialogDefinition_boss_hero_capture. The
            // same mirrored pairing is used for the condition_twoLand, condition_twoLand3 and
            // "paralel" pairs further down.
            CombinativeAccomplishedGoalsTrigger mainVictoryGhar = new CombinativeAccomplishedGoalsTrigger(victoryGoalSwitchGhar, true, victoryGoalSwitchPouya, false, false, true, true, dialogDefinition_boss_hero_capture);
            step1.AddSingleGoal(mainVictoryGhar);
            CombinativeAccomplishedGoalsTrigger mainVictoryPouya = new CombinativeAccomplishedGoalsTrigger(victoryGoalSwitchGhar, false, victoryGoalSwitchPouya, true, false, true, true, dialogDefinition_boss_hero_capture);
            step1.AddSingleGoal(mainVictoryPouya);

            // prends le territoire à grece
            List<Scenario.DialogDefinition> dialogDefinition_grece_takingbyghar = new List<Scenario.DialogDefinition>();
            dialogDefinition_grece_takingbyghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/7/1", "Dialog/Grece/Vival_standard", heroVivalo_grec.NamePath, true));
            dialogDefinition_grece_takingbyghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/7/2", "Dialog/Grece/General3_standard", "Grece/General3/Name", false));
            dialogDefinition_grece_takingbyghar.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/7/3", "Dialog/Grece/Porkous_interrogative", vdlm_grece.NamePath, true));

            List<CivilizationType> civs_list = new List<CivilizationType>();
            civs_list.Add(CivilizationType.Grece);
            // Watches region 26, a Persian starting region, with a civilization list holding only
            // Grece, and carries the Greek dialog. The follow-up chain is condition_corindion (ID
            // 9) and then condition_partieldone (ID 3).
            TerritoryOwnershipTrigger condition1_takeRegion = new TerritoryOwnershipTrigger(civs_list, false, 26, true, true, dialogDefinition_grece_takingbyghar);
            step1.AddSingleGoal(condition1_takeRegion);

            // message de victoire partielle Grec
            ScenarioGoalAccomplishedTrigger condition_corindion = new ScenarioGoalAccomplishedTrigger(condition1_takeRegion, true, true, true, null);
            // With ID 9, case 9 centres the view on region 26 with 1.5f.
            condition_corindion.SetParticularID(9);

            step1.AddSingleGoal(condition_corindion);

            // victoire partielle Grec
            ScenarioGoalAccomplishedTrigger condition_partieldone = new ScenarioGoalAccomplishedTrigger(condition_corindion, true, true, true, null);
            // Chained on condition_corindion rather than directly on the ownership trigger. With
            // ID 3, case 3 drops up to two Greek cavalry on region 26.
            condition_partieldone.SetParticularID(3);

            step1.AddSingleGoal(condition_partieldone);

            // prends le territoire à egypte
            List<Scenario.DialogDefinition> dialog_pouyatakder = new List<Scenario.DialogDefinition>();
            dialog_pouyatakder.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/8/1", "Dialog/Perse/Azar_standard", vdlm_perse.NamePath, true));
            dialog_pouyatakder.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/8/2", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            dialog_pouyatakder.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/8/3", "Dialog/Perse/Azar_standard", vdlm_perse.NamePath, true));
            dialog_pouyatakder.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/8/4", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));

            List<CivilizationType> civs_list2 = new List<CivilizationType>();
            civs_list2.Add(CivilizationType.Grece);
            // Watches regions 41 and 27, using the same civs_list2 instance (Grece only) as the
            // trigger on the next line. Neither trigger has a dialog; the combinative pair below
            // carries dialog_pouyatakder.
            TerritoryOwnershipTrigger condition1_takeRegion2 = new TerritoryOwnershipTrigger(civs_list2, false, 41, true, true, null);
            step1.AddSingleGoal(condition1_takeRegion2);
            TerritoryOwnershipTrigger condition1_takeRegion3 = new TerritoryOwnershipTrigger(civs_list2, false, 27, true, true, null);
            step1.AddSingleGoal(condition1_takeRegion3);
            // This pair is mirrored like mainVictoryGhar and mainVictoryPouya, and both members
            // get the same dialog list.
            CombinativeAccomplishedGoalsTrigger condition_twoLand = new CombinativeAccomplishedGoalsTrigger(condition1_takeRegion2, true, condition1_takeRegion3, false, false, true, true, dialog_pouyatakder);
            step1.AddSingleGoal(condition_twoLand);
            CombinativeAccomplishedGoalsTrigger condition_twoLand2 = new CombinativeAccomplishedGoalsTrigger(condition1_takeRegion2, false, condition1_takeRegion3, true, false, true, true, dialog_pouyatakder);
            step1.AddSingleGoal(condition_twoLand2);

            // message de victoire partielle Egypte
            List<Scenario.DialogDefinition> dialog_victoire_egypte_partielle = new List<Scenario.DialogDefinition>();
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/9/1", "Dialog/Egypte/Dhan_happy", heroDhanTou_egypte.NamePath, true));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/9/2", "Dialog/Egypte/Petosiris_standard", vdlm_egypte.NamePath, false));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/10/1", "Dialog/Egypte/Dhan_happy", heroDhanTou_egypte.NamePath, true));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/10/2", "Dialog/Egypte/Cavalerie_standard", "Egypte/Cavalerie/Name", false));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/10/3", "Dialog/Egypte/Cavalerie_standard", "Egypte/Cavalerie/Name", true));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/10/4", "Dialog/Egypte/Petosiris_standard", vdlm_egypte.NamePath, false));
            dialog_victoire_egypte_partielle.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/10/5", "Dialog/Egypte/Dhan_standard", heroDhanTou_egypte.NamePath, true));

            List<CivilizationType> civs_list3 = new List<CivilizationType>();
            civs_list3.Add(CivilizationType.Egypte);
            // The Egyptian counterpart of the region-26 chain, on region 70 with Egypte. It is
            // followed by ID 10 (centre on 70) and then ID 4 (cavalry on 70).
            TerritoryOwnershipTrigger condition1_takeRegion4 = new TerritoryOwnershipTrigger(civs_list3, false, 70, true, true, dialog_victoire_egypte_partielle);
            step1.AddSingleGoal(condition1_takeRegion4);

            // message de victoire partielle Egypte
            ScenarioGoalAccomplishedTrigger condition_partieldone2 = new ScenarioGoalAccomplishedTrigger(condition1_takeRegion4, true, true, true, null);
            // With ID 10, case 10 centres the view on region 70 with 1.5f.
            condition_partieldone2.SetParticularID(10);

            step1.AddSingleGoal(condition_partieldone2);

            // victoire partielle Egypte
            ScenarioGoalAccomplishedTrigger condition_partieldone3 = new ScenarioGoalAccomplishedTrigger(condition_partieldone2, true, true, true, null);
            // Chained on the ID 10 trigger. With ID 4, case 4 drops up to two Egyptian cavalry on
            // region 70.
            condition_partieldone3.SetParticularID(4);

            step1.AddSingleGoal(condition_partieldone3);

            // prends le territoire à egypte
            List<Scenario.DialogDefinition> dialog_pouyatakder2 = new List<Scenario.DialogDefinition>();
            dialog_pouyatakder2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/11/1", "Dialog/Perse/Pouya_alert", general3Perse.NamePath, true));
            dialog_pouyatakder2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/11/2", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            dialog_pouyatakder2.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/11/3", "Dialog/Perse/Schizo_traitor", heroVivalo_persan.NamePath, true));

            List<CivilizationType> civs_list4 = new List<CivilizationType>();
            civs_list4.Add(CivilizationType.Egypte);
            TerritoryOwnershipTrigger condition1_takeRegion5 = new TerritoryOwnershipTrigger(civs_list4, false, 76, true, true, null);
            step1.AddSingleGoal(condition1_takeRegion5);
            TerritoryOwnershipTrigger condition1_takeRegion6 = new TerritoryOwnershipTrigger(civs_list4, false, 66, true, true, null);
            step1.AddSingleGoal(condition1_takeRegion6);
            CombinativeAccomplishedGoalsTrigger condition_twoLand3 = new CombinativeAccomplishedGoalsTrigger(condition1_takeRegion5, true, condition1_takeRegion6, false, false, true, true, dialog_pouyatakder2);
            step1.AddSingleGoal(condition_twoLand3);
            CombinativeAccomplishedGoalsTrigger condition_twoLand4 = new CombinativeAccomplishedGoalsTrigger(condition1_takeRegion5, false, condition1_takeRegion6, true, false, true, true, dialog_pouyatakder2);
            step1.AddSingleGoal(condition_twoLand4);

            // Victoire secondaire capital ouest
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_westterr = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_westterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/13/1", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, true));
            dialogDefinition_boss_hero_westterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/13/2", "Dialog/Perse/Pouya_alert", general3Perse.NamePath, false));
            dialogDefinition_boss_hero_westterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/13/3", "Dialog/Perse/Azar_interrogative", vdlm_perse.NamePath, true));
            dialogDefinition_boss_hero_westterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/13/4", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            // Sets a threshold of 20 for Perse, which starts with 26 listed regions. It is
            // combined with vivaloThrace in westVictory, where both flags are true.
            TerritoriesOwnedNumberTrigger territory20 = new TerritoriesOwnedNumberTrigger(20, false, false, CivilizationType.Perse, true, true, null);
            step1.AddSingleGoal(territory20);
            // vivaloThrace and vivaloLycie both track the Persian hero with 0. They differ only in
            // the fifth argument: true here, false for vivaloLycie.
            SubUnitPresenceAtTerritoryTrigger vivaloThrace = new SubUnitPresenceAtTerritoryTrigger(heroVivalo_persan, CivilizationType.Perse, 0, false, true, true, null);
            step1.AddSingleGoal(vivaloThrace);

            CombinativeAccomplishedGoalsTrigger westVictory = new CombinativeAccomplishedGoalsTrigger(territory20, true, vivaloThrace, true, false, true, true, dialogDefinition_boss_hero_westterr);
            // With ID 5, case 5 terminates AnnexGoals[0] with false.
            westVictory.SetParticularID(5);
            step1.AddSingleGoal(westVictory);

            // Victoire secondaire  capital est
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_eastterr = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/1", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, true));
            // Mazda speaks through a literal name key, not a unit's NamePath.
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/2", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/3", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, true));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/4", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/5", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, true));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/6", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/7", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, true));
            dialogDefinition_boss_hero_eastterr.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/12/8", "Dialog/Perse/Mazda_standard", "Scenarios/AdditionnalCharacters/Mazda", false));
            // The east counterpart of territory20, with a threshold of 18.
            TerritoriesOwnedNumberTrigger territory18 = new TerritoriesOwnedNumberTrigger(18, false, false, CivilizationType.Perse, true, true, null);
            step1.AddSingleGoal(territory18);
            SubUnitPresenceAtTerritoryTrigger vivaloLycie = new SubUnitPresenceAtTerritoryTrigger(heroVivalo_persan, CivilizationType.Perse, 0, false, false, true, null);
            step1.AddSingleGoal(vivaloLycie);

            CombinativeAccomplishedGoalsTrigger eastVictory = new CombinativeAccomplishedGoalsTrigger(territory18, true, vivaloLycie, true, false, true, true, dialogDefinition_boss_hero_eastterr);
            // With ID 6, case 6 may give item 47 to the Persian hero.
            eastVictory.SetParticularID(6);
            step1.AddSingleGoal(eastVictory);

            // */ Victoire partielle non comptabilisée  /*
            // Pouya >> Grece
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_changeLair = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_changeLair.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/14/1", "Dialog/Perse/Azar_happy", vdlm_perse.NamePath, true));
            dialogDefinition_boss_hero_changeLair.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/14/2", "Dialog/Perse/Schizo_traitor", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_changeLair.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/14/3", "Dialog/Perse/Azar_interrogative", vdlm_perse.NamePath, true));
            dialogDefinition_boss_hero_changeLair.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/14/4", "Dialog/Perse/Schizo_angry", heroVivalo_persan.NamePath, false));
            
            // pouyaLair and pouyaLair2 use the same event shape as general301VDLMSwitch, with 26
            // and 70. Those values match the regions watched by the Greek and Egyptian ownership
            // chains and reinforced by cases 3 and 4. No particular ID is set on either switch.
            ScenarioSwitch pouyaLair = new ScenarioSwitch(new UnitDisplacementEvent(0, 26, CivilizationType.Perse, null), true, dialogDefinition_boss_hero_changeLair);
            step1.AddSingleGoal(pouyaLair);

            // Pouya >> Egypte
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_changeLairBis = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_changeLairBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/15/1", "Dialog/Perse/Pouya_alert", general3Perse.NamePath, true));
            dialogDefinition_boss_hero_changeLairBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/15/2", "Dialog/Perse/Schizo_interrogative", heroVivalo_persan.NamePath, false));
            
            ScenarioSwitch pouyaLair2 = new ScenarioSwitch(new UnitDisplacementEvent(0, 70, CivilizationType.Perse, null), true, dialogDefinition_boss_hero_changeLairBis);
            step1.AddSingleGoal(pouyaLair2);

            // Victoire partielle Egypte non comptabilisée
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_egypteBis = new List<Scenario.DialogDefinition>();
            // These two dialog lists are defined before their triggers. egypteBis goes to
            // victoire_egyp_paralel_2 and greceBis to victoire_grece_paralel_2.
            dialogDefinition_boss_hero_egypteBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/16/1", "Dialog/Egypte/Dhan_angry", heroDhanTou_egypte.NamePath, true));
            dialogDefinition_boss_hero_egypteBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/16/2", "Dialog/Perse/Schizo_happy", heroVivalo_persan.NamePath, false));
            dialogDefinition_boss_hero_egypteBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/16/3", "Dialog/Egypte/Dhan_angry", heroDhanTou_egypte.NamePath, true));

            // Victoire partielle Grece non comptabilisée
            List<Scenario.DialogDefinition> dialogDefinition_boss_hero_greceBis = new List<Scenario.DialogDefinition>();
            dialogDefinition_boss_hero_greceBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/17/1", "Dialog/Perse/Schizo_happy", heroVivalo_persan.NamePath, true));
            dialogDefinition_boss_hero_greceBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/17/2", "Dialog/Perse/Pouya_happy", general3Perse.NamePath, false));
            dialogDefinition_boss_hero_greceBis.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Perse/2/17/3", "Dialog/Perse/Schizo_standard", heroVivalo_persan.NamePath, true));
           
            // Presence triggers for the enemy heroes, each built with 0. Each is wrapped in a
            // ScenarioGoalAccomplishedTrigger whose second argument is false, where the other
            // wrappers in this step pass true.
            SubUnitPresenceAtTerritoryTrigger condition_greceLandbis = new SubUnitPresenceAtTerritoryTrigger(heroVivalo_grec, CivilizationType.Grece, 0, false, false, true, null);
            step1.AddSingleGoal(condition_greceLandbis);
            ScenarioGoalAccomplishedTrigger condition_greceLand3bis = new ScenarioGoalAccomplishedTrigger(condition_greceLandbis, false, true, true, null);
            step1.AddSingleGoal(condition_greceLand3bis);

            SubUnitPresenceAtTerritoryTrigger condition_egypteLandbis = new SubUnitPresenceAtTerritoryTrigger(heroDhanTou_egypte, CivilizationType.Egypte, 0, false, false, true, null);
            step1.AddSingleGoal(condition_egypteLandbis);
            ScenarioGoalAccomplishedTrigger condition_egypteLand3bis = new ScenarioGoalAccomplishedTrigger(condition_egypteLandbis, false, true, true, null);
            step1.AddSingleGoal(condition_egypteLand3bis);

            // A mirrored pair over the two wrappers. Unlike the earlier pairs, each member carries
            // a different dialog.
            CombinativeAccomplishedGoalsTrigger victoire_grece_paralel_2 = new CombinativeAccomplishedGoalsTrigger(condition_greceLand3bis, true, condition_egypteLand3bis, false, false, true, true, dialogDefinition_boss_hero_greceBis);
            step1.AddSingleGoal(victoire_grece_paralel_2);
            CombinativeAccomplishedGoalsTrigger victoire_egyp_paralel_2 = new CombinativeAccomplishedGoalsTrigger(condition_greceLand3bis, false, condition_egypteLand3bis, true, false, true, true, dialogDefinition_boss_hero_egypteBis);
            step1.AddSingleGoal(victoire_egyp_paralel_2);

            // Combines the two unwrapped presence triggers with both flags false and no dialog.
            // With ID 7, case 7 terminates AnnexGoals[0] with true unless that goal is already
            // Failed.
            CombinativeAccomplishedGoalsTrigger condition_grece_egypt3bis = new CombinativeAccomplishedGoalsTrigger(condition_egypteLandbis, false, condition_greceLandbis, false, false, true, true, null);
            condition_grece_egypt3bis.SetParticularID(7);
            step1.AddSingleGoal(condition_grece_egypt3bis);
            // Chained on the ID 7 trigger, with its fourth argument false where the other
            // accomplished-goal wrappers use true. Its ID 8 has no case in executeCallbacks and
            // falls through to default.
            ScenarioGoalAccomplishedTrigger condition_twoLand3bis = new ScenarioGoalAccomplishedTrigger(condition_grece_egypt3bis, true, true, false, null);
            condition_twoLand3bis.SetParticularID(8);
            step1.AddSingleGoal(condition_twoLand3bis);

            // */ Autres règles de victoire et défaites  /*
            // Victoire Défaite
            List<ScenarioGoal> defeat_conditions = new List<ScenarioGoal>()
            {
                new TerritoriesOwnedNumberTrigger(1, false, false, CivilizationType.Perse, false, false, null),
                new CivilizationWipedTrigger(CivilizationType.Perse, false, false, null)
            };

            // The two conditions are a territory threshold of 1 for Perse and Perse being wiped
            // out, both built with false, false and no dialog. They go into one list through
            // AddDefeatConditionORList, not through AddSingleGoal.
            step1.AddDefeatConditionORList(defeat_conditions);

            // */ Restrictions  /*
            // Le défenseur du CLDM
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // le défenseur de Byzantion
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));

            // le défenseur de Tyr
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(16)));

            // capitale égypte
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(23)));

            // incendie du CLDM
            step1.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(40)));

            // step1 is registered last, after its goals, its defeat list and its five
            // StrategicEventPullingEvent restrictors (40, 2, 16, 23, 40) are attached.
            AddScenarioStep(step1);
        }

        /// <summary>
        /// Runs none of the board setup or goal graph above. Whatever state the scenario has after
        /// loading comes from what the base constructor reads from currentNode.
        /// </summary>
        public ScenarioPerse3_2(XmlNode currentNode)
            : base(currentNode)
        { }

        /// <summary>
        /// Writes a "scenario" element under upperNode. The "type" value is a string literal, so
        /// renaming the class does not change it. base.ScenarioXMLCreation fills the node before it
        /// is appended, so upperNode gets a complete element.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "ScenarioPerse3_2";
            currentNode.Attributes.Append(typeAttribute);

            base.ScenarioXMLCreation(baseDocument, currentNode);

            upperNode.AppendChild(currentNode);
        }

        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // Iterates over an array copy of the accomplished IDs. Anything the callbacks change
            // in _accomplishedGoalsIDs during this pass therefore does not affect the loop.
            int[] tempAccomplishedIDs = this._accomplishedGoalsIDs.ToArray();
            foreach (int ID in tempAccomplishedIDs)
            {
                // Handles cases 1 to 7, 9 and 10. Placing default before 9 and 10 changes nothing
                // in C#; ID 8 and any unlisted ID do nothing.
                switch (ID)
                {
                    // Reached through general2VDLMSwitch. Unlike case 2, it also terminates annex
                    // goal 1, with true.
                    case 1:
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case 2:
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    // Reached through condition_partieldone, which depends on condition_corindion,
                    // which depends on the region-26 ownership trigger.
                    case 3:
                        Unit grecleadersLeft = boardRulesManager.GetUnitForRegion(26);
                        // Subtracts the size of any unit on region 26 from 5, and the loop below
                        // caps the result at 2. Example: no unit gives 5, so 2 cavalry; a unit of
                        // 4 gives 1 cavalry; a unit of 5 or more gives 0 or less, so the loop
                        // never runs.
                        int numberOfSubUnitsGrece = grecleadersLeft == null ? 5 : 5 - grecleadersLeft.SubUnits.Count;
                        Army greceleader = new Army(string.Empty, CivilizationType.Grece);
                        for (int subunit = 0; subunit < Math.Min(2, numberOfSubUnitsGrece); subunit++)
                        {
                            greceleader.AddSubUnit(new Cavalerie(CivilizationType.Grece));
                        }
                        // When the count is zero the drop is skipped, so a full region simply gets
                        // no reinforcement.
                        if (greceleader.SubUnits.Count > 0)
                        {
                            // If the drop is refused, the exception leaves executeCallbacks, and
                            // any IDs after this one in the snapshot are not handled in that call.
                            if (boardRulesManager.CanDropUnitToRegion(greceleader, 26))
                            {
                                boardRulesManager.DropUnit(greceleader, 26);
                                boardRulesManager.SendSpecialDropNoiseToVisual(26);
                            }
                            else
                            {
                                throw new Exception("[ScenarioPerse3_2] unspecified failure while reinforcing greeks armies");
                            }
                        }
                        break;
                    // Mirrors case 3 with region 70 and Egyptian cavalry. It is reached through
                    // the chain from the region-70 ownership trigger via ID 10.
                    case 4:
                        Unit egyptleaderLeft = boardRulesManager.GetUnitForRegion(70);
                        // Same arithmetic as case 3. Example: a unit of 3 on region 70 gives 5 - 3
                        // = 2, and Math.Min(2, 2) adds 2 cavalry.
                        int numberOfSubUnitsEgypt = egyptleaderLeft == null ? 5 : 5 - egyptleaderLeft.SubUnits.Count;
                        Army leaderEgypte = new Army(string.Empty, CivilizationType.Egypte);
                        for (int subunit = 0; subunit < Math.Min(2, numberOfSubUnitsEgypt); subunit++)
                        {
                            leaderEgypte.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
                        }
                        if (leaderEgypte.SubUnits.Count > 0)
                        {
                            if (boardRulesManager.CanDropUnitToRegion(leaderEgypte, 70))
                            {
                                boardRulesManager.DropUnit(leaderEgypte, 70);
                                boardRulesManager.SendSpecialDropNoiseToVisual(70);
                            }
                            else
                            {
                                throw new Exception("[ScenarioPerse3_2] unspecified failure while reinforcing egyptian armies");
                            }
                        }
                        break;
                    // Reached through westVictory. It terminates annex goal 0 with false, the
                    // opposite outcome to case 7.
                    case 5:
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], false, boardRulesManager);
                        break;
                    case 6:
                        // Finds the Persian player's hero. If none exists, the whole grant is
                        // skipped.
                        Hero heroD = boardRulesManager.GetHeroForPlayer(boardRulesManager.GetPlayerForCivilization(CivilizationType.Perse));
                        if (heroD != null)
                        {
                            // flag is true when any item returned for Perse with false as the
                            // second argument has ItemID 47.
                            bool flag = boardRulesManager.GetAllOwnedItemsForCivilization(CivilizationType.Perse, false).Exists(item => item.ItemID == 47);
                            bool flag2 = false;
                            // Looks up the VDLM through GetVDLMForRegion here, while the
                            // constructor used BoardState.GetVDLMFromRegion.
                            VDLM vdlm = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
                            // The scan has no break, so flag2 ends true if any item in the VDLM
                            // inventory has ItemID 47.
                            if (vdlm.Inventory.Count > 0)
                            {
                                foreach (Item item2 in vdlm.Inventory)
                                {
                                    if (item2.ItemID == 47)
                                    {
                                        flag2 = true;
                                    }
                                }
                            }
                            // The item is granted only when the hero has room and flag is false.
                            // Example: a full inventory means nothing happens, even when the VDLM
                            // holds the item.
                            if (!heroD.IsInventoryFull() && !flag)
                            {
                                // A new item is obtained from ItemsInfo by ID 47. When the VDLM
                                // held one, the first matching entry there is then removed, so the
                                // grant takes that copy out of the VDLM.
                                heroD.InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(47));
                                if (flag2)
                                {
                                    vdlm.Inventory.Remove(vdlm.Inventory.Find(item => item.ItemID == 47));
                                }
                            }
                        }
                        break;
                    case 7:
                        // The Failed check keeps case 7 from marking annex goal 0 as done after
                        // case 5 or other code has already set Failed.
                        if (!this._currentEnteringWindowDefinition.AnnexGoals[0].Failed)
                        {
                            markGoalAsTerminated(this._currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        }
                        break;
                    default:
                        break;
                    case 9:
                        // Reached through condition_corindion (ID 9), one link before the cavalry
                        // drop of case 3 in the same chain.
                        boardRulesManager.SendRegionCentringCommandToVisual(26, 1.5f);
                        break;
                    case 10:
                        // Reached through the ID 10 trigger, one link before case 4 reinforces the
                        // same region 70.
                        boardRulesManager.SendRegionCentringCommandToVisual(70, 1.5f);
                        break;
                }
            }
        }
    }
}
