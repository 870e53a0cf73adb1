/*
 * Sets up and runs a campaign scenario in which Grece plays against Rome and Perse. The first
 * constructor lays out the starting board, the hero armies, each VDLM's general roster, the
 * objective windows and two scenario steps of linked triggers. The XmlNode constructor instead
 * rebuilds the object from saved data. The only state this class adds is romeusNumber, the unique
 * number of the Grece General0 created at setup; StaticXMLConvert writes it and the XML
 * constructor reads it back, so that sub-unit can still be found after a load. executeCallbacks
 * acts on the goals tagged with particular IDs in setup: it marks or unhides annex objectives and,
 * for the perseHeroDiedTrigger tag, looks up that general by romeusNumber and executes it.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Built either from scratch through a BoardRulesManager or from a saved XmlNode. Both paths
    /// set romeusNumber, because executeCallbacks depends on it to find the general to execute.
    /// </summary>
    public class ScenarioGrece2_1: Scenario, ISerializationViaXML
    {
        /// <summary>
        /// Unique number of greceGeneral0, copied from its SubUnitCurrentUniqueNumber at setup and
        /// round-tripped through the additionnalFields XML attribute. executeCallbacks passes it to
        /// GetSubUnitOnBoardFromID, so after a load it must still name that same sub-unit.
        /// </summary>
        ulong romeusNumber;
        
        /// <summary>
        /// Fresh-game setup: players, capitals, heroes, general rosters, the entering and victory
        /// windows, then two ScenarioSteps registered in order with AddScenarioStep. Many triggers
        /// below hold references to the same objects (greceGeneral0, perseHero, romeWiped,
        /// perseWiped), so replacing one of those instances would unlink every trigger that refers
        /// to it.
        /// </summary>
        public ScenarioGrece2_1(Enums.Difficulty difficulty, BoardRulesManager boardRulesManager):
            base(difficulty, "Scenarios/Grece/1/Title")
        {
            _startupSoundtrack = new KeyValuePair<int, int>((int)Enums.SoundtrackType.IN_GAME_CAMPAIGN_SCENARIO, 7);
            _scenarioID = 4;
            _isFreeMode = false;
            _humanCivilization = Enums.CivilizationType.Grece;
            _saveEnabled = true;
            // Grece is the only player created with false as second argument, matching
            // _humanCivilization; Rome and Perse are created with true.
            Player grecPlayer = new Player(100, false, Enums.CivilizationType.Grece, "Grec");
            boardRulesManager.BoardState.AddPlayer(grecPlayer);
            Player romeIAPlayer = new Player(100, true, Enums.CivilizationType.Rome, "Romain");
            boardRulesManager.BoardState.AddPlayer(romeIAPlayer);
            Player perseIAPlayer = new Player(100, true, Enums.CivilizationType.Perse, "Perse");
            boardRulesManager.BoardState.AddPlayer(perseIAPlayer);
            // For each of the three civilizations, GetCapitalForCivilization supplies the same
            // region both to UpdateOwner and to CityForRegion, so the city that is built is the
            // one in the region just assigned.
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Rome), Enums.CivilizationType.Rome);
            City RomeCapitalCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Rome));
            RomeCapitalCity.Build();
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Grece), Enums.CivilizationType.Grece);
            City GreceCapitalCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Grece));
            GreceCapitalCity.Build();
            boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Perse), Enums.CivilizationType.Perse);
            City PerseCapitalCity = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Perse));
            PerseCapitalCity.Build();
            // Carthage and Egypte get no player here; their capital regions receive barbarian
            // armies instead.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Egypte));

            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);
            
            // MAIN CHARACTERS
            
            // Greece's Hero
            List<Unit> heroes = new List<Unit>();
            // Index-aligned with the heroes list filled below: heroes[j] is placed at
            // heroesLocalization[j], so the add order Grece, Rome, Perse must match this array.
            // Example: heroes[1] is the Rome hero army and heroesLocalization[1] is the Rome
            // capital.
            int[] heroesLocalization = { 
                boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Grece),
                boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Rome),
                boardRulesManager.GetCapitalForCivilization(Enums.CivilizationType.Perse)
            };
            
            SubUnits.Hero greceHero = new SubUnits.Hero(Enums.CivilizationType.Grece);
            // Each hero is wrapped in its own Army before placement. All three armies get the same
            // name string, "Hero 0", and differ only by civilization.
            Army heroArmySlot = new Army("Hero " + 0, greceHero.Civilization);
            heroArmySlot.AddSubUnit(greceHero);
            heroes.Add(heroArmySlot);
            
            // Rome's Hero
            SubUnits.Hero romeHero = new SubUnits.Hero(Enums.CivilizationType.Rome);
            Army herorArmySlot1 = new Army("Hero " + 0, romeIAPlayer.Civilization);
            herorArmySlot1.AddSubUnit(romeHero);
            heroes.Add(herorArmySlot1);

            // Perse's Hero
            SubUnits.Hero perseHero = new SubUnits.Hero(Enums.CivilizationType.Perse);
            Army heroArmySlot2 = new Army("Hero " + 0, perseHero.Civilization);
            heroArmySlot2.AddSubUnit(perseHero);
            heroes.Add(heroArmySlot2);
            
            
            // Relies on heroes.Count equalling heroesLocalization.Length (three each). A fourth
            // hero without a matching region would index past the array and throw
            // IndexOutOfRangeException.
            for (int j = 0; j < heroes.Count; j++)
            {
                boardRulesManager.BoardState.AddUnit(heroes[j], heroesLocalization[j]);
            }

            // TRANFSER BLOCK

            VDLM greceVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
                MapInfo.Instance.GetVDLMRegionForCivilization(Enums.CivilizationType.Grece));
            // Kept in a local because this exact instance is reused. Its number goes into
            // romeusNumber, it is put into armyGreeceCaptured, and the presence, step meter, kill
            // and execution triggers of step 2 all watch it.
            SubUnits.General0 greceGeneral0 = new SubUnits.General0(Enums.CivilizationType.Grece);
            // Read from this very instance, so the saved number identifies the object that the
            // step 2 triggers reference.
            romeusNumber = greceGeneral0.SubUnitCurrentUniqueNumber;
            greceVDLM.GeneralToSoldList.Add(greceGeneral0);
            greceVDLM.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Grece));
            greceVDLM.GeneralToSoldList.Add(new SubUnits.General2(Enums.CivilizationType.Grece));
            greceVDLM.GeneralToSoldList.Add(new SubUnits.General3(Enums.CivilizationType.Grece));
            greceVDLM.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Grece));

            // Rome's VDLM gets a General0 to General4 roster like Grece's. None of these instances
            // is kept, since no trigger or dialog refers to them.
            VDLM romeVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
                MapInfo.Instance.GetVDLMRegionForCivilization(Enums.CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new SubUnits.General0(Enums.CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new SubUnits.General2(Enums.CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new SubUnits.General3(Enums.CivilizationType.Rome));
            romeVDLM.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Rome));

            VDLM perseVDLM = boardRulesManager.BoardState.GetVDLMFromRegion(
                MapInfo.Instance.GetVDLMRegionForCivilization(Enums.CivilizationType.Perse));
            // Perse's General3 is kept in a local because its NamePath names the speaker of
            // several step 2 dialogs. It is still added fourth, so the Perse roster keeps the same
            // General0 to General4 order as the other two.
            SubUnits.General3 perseGeneral3 = new SubUnits.General3(Enums.CivilizationType.Perse);
            perseVDLM.GeneralToSoldList.Add(new SubUnits.General0(Enums.CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new SubUnits.General1(Enums.CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(new SubUnits.General2(Enums.CivilizationType.Perse));
            perseVDLM.GeneralToSoldList.Add(perseGeneral3);
            perseVDLM.GeneralToSoldList.Add(new SubUnits.General4(Enums.CivilizationType.Perse));
            
            // Positions in this list matter. executeCallbacks refers to the two optional
            // objectives as AnnexGoals[0] and AnnexGoals[1], which line up with these entries as
            // long as AnnexGoals keeps this list's order.
            List<VisualGoalContainer> annexGoalList = new List<VisualGoalContainer>();
            annexGoalList.Add(new VisualGoalContainer("Scenarios/Grece/1/DispensableObjective/1", false, 4000));
            annexGoalList.Add(new VisualGoalContainer("Scenarios/Grece/1/DispensableObjective/2", true, 7000));
            
            List<VisualGoalContainer> annexMainList = new List<VisualGoalContainer>();
            annexMainList.Add(new VisualGoalContainer("Scenarios/Grece/1/MainObjective", false, 0));
            
            // executeCallbacks reads AnnexGoals from this field, so it has to be assigned before
            // any tagged goal of step 2 is reported.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(
                MissionTitleLocalizationID,
                "Scenarios/Grece/1/Annex",
                "Windows/InGameCampaignWindows/Grece/visual_1",
                annexMainList,
                annexGoalList,
                "Scenarios/Grece/1/FailureMessage");

            _victoryWindowDefinition = new MissionClearedWindowDefinition(
                "Windows/InGameCampaignWindows/Grece/visual_1",
                "Scenarios/Dialog/Grece/1/Victory",
                annexMainList,
                annexGoalList);

            // Step 1

            ScenarioStep scenarioStep1 = new ScenarioStep();
            
            // Step 1 holds a single GameRunningTrigger carrying an opening three-line exchange
            // between the three heroes. The step is registered before step 2.
            List<DialogDefinition> dialogsStep1 = new List<DialogDefinition>();
            dialogsStep1.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/1/1", "Dialog/Rome/Marcellus_angry", romeHero.NamePath, true));
            dialogsStep1.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/1/2", "Dialog/Perse/Schizo_traitor", perseHero.NamePath, false));
            dialogsStep1.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/1/3", "Dialog/Grece/Vival_laugh", greceHero.NamePath, true));
            
            scenarioStep1.AddSingleGoal(new GameRunningTrigger(true, false, dialogsStep1));
            AddScenarioStep(scenarioStep1);
            
            // Step 2
            
            ScenarioStep scenarioStep2 = new ScenarioStep();

            // romeWiped and perseWiped are goals of step 2 in their own right and are also reused
            // as operands of several CombinativeAccomplishedGoalsTrigger instances below, so they
            // must stay the same objects.
            CivilizationWipedTrigger romeWiped = new CivilizationWipedTrigger(
                Enums.CivilizationType.Rome, true, true, null);
            scenarioStep2.AddSingleGoal(romeWiped);
            CivilizationWipedTrigger perseWiped = new CivilizationWipedTrigger(
                Enums.CivilizationType.Perse, true, true, null);
            scenarioStep2.AddSingleGoal(perseWiped);

            List<DialogDefinition> dialogsStep2 = new List<DialogDefinition>();
            dialogsStep2.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/2/1", "Dialog/Perse/Schizo_traitor", perseHero.NamePath, true));

            TerritoriesOwnedNumberTrigger greceOwned = new TerritoriesOwnedNumberTrigger(2,
                true, true, Enums.CivilizationType.Grece, true, true, null);
            scenarioStep2.AddSingleGoal(greceOwned);
            
            // Pairs two goals that are already in the step, each followed by a bool, and carries
            // its own dialog list. Most combinatives here pass the first goal with true and a
            // wiped trigger with false. combinativeGoalStep2d swaps the two, and the last two
            // combinatives pair a combinative or callback with false instead.
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2 =
                new CombinativeAccomplishedGoalsTrigger(
                    greceOwned,
                    true,
                    perseWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2);
            
            List<DialogDefinition> dialogsStep2b = new List<DialogDefinition>();
            dialogsStep2b.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/4/1", "Dialog/Grece/Porkous_standard", greceVDLM.NamePath, true));
            dialogsStep2b.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/4/2", "Dialog/Grece/Vival_interrogative", greceHero.NamePath, false));
            dialogsStep2b.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/4/3", "Dialog/Grece/Porkous_standard", greceVDLM.NamePath, true));


            // Same trigger type as greceOwned, with 3 instead of 2. Its dialogs are attached
            // directly rather than through a combinative.
            TerritoriesOwnedNumberTrigger greceOwnedBis = new TerritoriesOwnedNumberTrigger(3, true, true, Enums.CivilizationType.Grece, true, true, dialogsStep2b);
            scenarioStep2.AddSingleGoal(greceOwnedBis);

            // Dialog group 3 is split into two lists. combinativeGoalStep2b plays 3/1 when paired
            // with perseWiped, and combinativeGoalStep2c plays 3/2 and 3/3 when paired with
            // romeWiped.
            List<DialogDefinition> dialogsStep2c = new List<DialogDefinition>();
            dialogsStep2c.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/3/1", "Dialog/Perse/Schizo_traitor", perseHero.NamePath, true));

            List<DialogDefinition> dialogsStep2d = new List<DialogDefinition>();
            dialogsStep2d.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/3/2", "Dialog/Rome/Marcellus_angry", romeHero.NamePath, false));
            dialogsStep2d.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/3/3", "Dialog/Grece/Vival_laugh", greceHero.NamePath, true));

            
            // One instance feeds both combinatives below, so both read the same trigger.
            OwnedMegalopolisNumberTrigger megalopolisNumberTrigger = new OwnedMegalopolisNumberTrigger(
                Enums.CivilizationType.Grece, 2, 1, true, true, null);
            scenarioStep2.AddSingleGoal(megalopolisNumberTrigger);
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2b =
                new CombinativeAccomplishedGoalsTrigger(
                    megalopolisNumberTrigger,
                    true,
                    perseWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2c);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2b);
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2c =
                new CombinativeAccomplishedGoalsTrigger(
                    megalopolisNumberTrigger,
                    true,
                    romeWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2d);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2c);

            List<DialogDefinition> dialogsStep2e = new List<DialogDefinition>();
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/1", "Dialog/Rome/Marcellus_angry", romeHero.NamePath, true));
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/2", "Dialog/Grece/Vival_standard", greceHero.NamePath, false));
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/3", "Dialog/Rome/Marcellus_interrogative", romeHero.NamePath, true));
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/4", "Dialog/Grece/Vival_standard", greceHero.NamePath, false));
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/5", "Dialog/Rome/Marcellus_angry", romeHero.NamePath, true));
            dialogsStep2e.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/9/6", "Dialog/Grece/Vival_laugh", greceHero.NamePath, false));
            // Has no dialogs of its own. dialogsStep2e plays through combinativeGoalStep2d, which
            // lists romeWiped first with false and this meter second with true.
            DelayedCityNumberDetentionMeter delayedRomeCitiesDetention =
                new DelayedCityNumberDetentionMeter(10, 3, Enums.CivilizationType.Grece, true, false, null);
            scenarioStep2.AddSingleGoal(delayedRomeCitiesDetention);

            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2d =
                new CombinativeAccomplishedGoalsTrigger(
                    romeWiped,
                    false,
                    delayedRomeCitiesDetention,
                    true,
                    false,
                    true, true,
                    dialogsStep2e);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2d);

            List<DialogDefinition> dialogsStep2f = new List<DialogDefinition>();
            dialogsStep2f.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/10/1", "Dialog/Grece/Porkous_standard",
                    greceVDLM.NamePath, true));
            dialogsStep2f.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/10/2", "Dialog/Grece/Vival_standard", greceHero.NamePath, false));
            dialogsStep2f.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/10/3", "Dialog/Grece/Porkous_standard",
                    greceVDLM.NamePath, true));
            // Second of three meters of this type, with 15 as first argument. The third, with 20,
            // is added near the end of the step with no dialogs. Only this one carries dialogs
            // directly.
            DelayedCityNumberDetentionMeter delayedRomeCitiesDetentionBis =
                new DelayedCityNumberDetentionMeter(15, 3, Enums.CivilizationType.Grece, true, false, dialogsStep2f);
            scenarioStep2.AddSingleGoal(delayedRomeCitiesDetentionBis);

            List<DialogDefinition> dialogsStep2h = new List<DialogDefinition>();
            dialogsStep2h.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/5/1", "Dialog/Grece/Porkous_standard", greceVDLM.NamePath, true));
            // Event for Grece taking the region returned as Grece's VDLM region. The
            // ScenarioSwitch wrapping it plays dialogsStep2h.
            TerritoryTakingEvent greceTakesCapital = new TerritoryTakingEvent(Enums.CivilizationType.Grece,
                MapInfo.Instance.GetVDLMRegionForCivilization(Enums.CivilizationType.Grece), null, null);
            ScenarioSwitch greceCapitalTaken = new ScenarioSwitch(greceTakesCapital, true,
                dialogsStep2h);
            scenarioStep2.AddSingleGoal(greceCapitalTaken);

            List<DialogDefinition> dialogsStep2i = new List<DialogDefinition>();
            dialogsStep2i.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/6/1", "Dialog/Grece/Sapas_standard", greceGeneral0.NamePath, true));

            List<DialogDefinition> dialogsStep2j = new List<DialogDefinition>();
            dialogsStep2j.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/6/2", "Dialog/Perse/Pouya_seductive", perseGeneral3.NamePath, false));
            dialogsStep2j.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/6/3", "Dialog/Grece/Sapas_interrogative", greceGeneral0.NamePath, true));
            dialogsStep2j.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/6/4", "Dialog/Perse/Pouya_seductive", perseGeneral3.NamePath, false));
            dialogsStep2j.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/6/5", "Dialog/Grece/Vival_angry", greceHero.NamePath, true));

            
            // Temporary army used only to describe the recruit event. It holds greceGeneral0, and
            // both its SubUnits and the army itself are passed to a UnitRecruitEvent at Grece's
            // VDLM region.
            Army armyGreeceCaptured = new Army(string.Empty, Enums.CivilizationType.Grece);
            armyGreeceCaptured.AddSubUnit(greceGeneral0);
            UnitRecruitEvent caHroEvent = 
                new UnitRecruitEvent(MapInfo.Instance.GetVDLMRegionForCivilization(Enums.CivilizationType.Grece), 
                    0, armyGreeceCaptured.SubUnits, Enums.CivilizationType.Grece, armyGreeceCaptured);
            ScenarioSwitch greceGeneralCaptured = new ScenarioSwitch(
                caHroEvent, true, dialogsStep2i);
            // executeCallbacks has a case for generalRomeusCaptured that marks AnnexGoals[0] as
            // terminated with true. Each of the five SetParticularID calls in this constructor
            // matches one case there.
            greceGeneralCaptured.SetParticularID((int)Scenario.ScenarioParticularIDs.generalRomeusCaptured);
            scenarioStep2.AddSingleGoal(greceGeneralCaptured);
            
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2e =
                new CombinativeAccomplishedGoalsTrigger(
                    greceGeneralCaptured,
                    true,
                    perseWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2j);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2e);
            // Watches greceGeneral0 for Grece with 0 as third argument. It has no dialogs and is
            // used only as the second operand of combinativeGoalStep2h.
            SubUnitPresenceAtTerritoryTrigger romeusInTerritoryTrigger = 
                new SubUnitPresenceAtTerritoryTrigger(greceGeneral0, Enums.CivilizationType.Grece, 0, false, false, true, null);
            scenarioStep2.AddSingleGoal(romeusInTerritoryTrigger);
            
            List<DialogDefinition> dialogsStep2k = new List<DialogDefinition>();
            dialogsStep2k.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/7/1", "Dialog/Perse/Schizo_angry", perseHero.NamePath, true));
            dialogsStep2k.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/7/2", "Dialog/Perse/Pouya_standard", perseGeneral3.NamePath, false));
            dialogsStep2k.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/7/3", "Dialog/Perse/Schizo_angry",
                    perseHero.NamePath, true));
            dialogsStep2k.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/7/4", "Dialog/Perse/Pouya_standard", perseGeneral3.NamePath, false));
            
            // Two step meters on greceGeneral0, with 2 and then 3. Each is paired with perseWiped
            // in a combinative that plays the next Perse dialog group, 7 and then 8.
            SpecificSubUnitStepMeter greceGeneralStepMeter =
                new SpecificSubUnitStepMeter(2, greceGeneral0, true, true, null);
            scenarioStep2.AddSingleGoal(greceGeneralStepMeter);
            
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2f =
                new CombinativeAccomplishedGoalsTrigger(
                    greceGeneralStepMeter,
                    true,
                    perseWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2k);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2f);
            
            List<DialogDefinition> dialogsStep2l = new List<DialogDefinition>();
            dialogsStep2l.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/8/1", "Dialog/Perse/Pouya_standard", perseGeneral3.NamePath, true));
            dialogsStep2l.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/8/2", "Dialog/Grece/Sapas_standard", greceGeneral0.NamePath, false));
            
            SpecificSubUnitStepMeter greceGeneralStepMeter2 =
                new SpecificSubUnitStepMeter(3, greceGeneral0, true, true, null);
            scenarioStep2.AddSingleGoal(greceGeneralStepMeter2);
            
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2g =
                new CombinativeAccomplishedGoalsTrigger(
                    greceGeneralStepMeter2,
                    true,
                    perseWiped,
                    false,
                    false,
                    true, true,
                    dialogsStep2l);
            // executeCallbacks answers this tag by unhiding AnnexGoals[1], the goal that the
            // perseHeroDiedTrigger and perseLostByBugInStep2Trigger cases later terminate.
            combinativeGoalStep2g.SetParticularID((int)Scenario.ScenarioParticularIDs.perseLastChanceGameOverTrigger);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2g);
            
            // Chains one combinative into another, with combinativeGoalStep2g as the first
            // operand. It has no dialogs and is reused as the first operand of
            // bugParticularTrigger.
            CombinativeAccomplishedGoalsTrigger combinativeGoalStep2h =
                new CombinativeAccomplishedGoalsTrigger(
                    combinativeGoalStep2g,
                    true,
                    romeusInTerritoryTrigger,
                    false,
                    false,
                    true, true,
                    null);
            scenarioStep2.AddSingleGoal(combinativeGoalStep2h);
            
            // Joins dialog groups 11 and 12 into one sequence played by the kill switch. Entry
            // 12/4 is held back in dialogsStep2n and plays through the execution callback instead.
            List<DialogDefinition> dialogsStep2m = new List<DialogDefinition>();
            dialogsStep2m.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/11/1", "Dialog/Perse/Schizo_interrogative", perseHero.NamePath, true));
            dialogsStep2m.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/11/2", "Dialog/Grece/Sapas_standard", greceGeneral0.NamePath, true));
            
            dialogsStep2m.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/12/1", "Dialog/Grece/Sapas_standard", greceGeneral0.NamePath, true));
            dialogsStep2m.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/12/2", "Dialog/Perse/Pouya_standard",
                    perseGeneral3.NamePath, false));
            dialogsStep2m.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/12/3", "Dialog/Grece/Sapas_standard", greceGeneral0.NamePath, true));
            
            // Switch on greceGeneral0 killing perseHero, using the exact instances created earlier
            // in this constructor.
            SubUnitKillSubUnitSwitchTrigger subUnitKillSubUnit = new SubUnitKillSubUnitSwitchTrigger(
                greceGeneral0, perseHero, true, true, dialogsStep2m);
            scenarioStep2.AddSingleGoal(subUnitKillSubUnit);

            // When this tag is reported, executeCallbacks looks up greceGeneral0 by romeusNumber
            // and executes it. subUnitExecution below is a switch on a SubUnitExecutedEvent for
            // that same general.
            ScenarioGoalAccomplishedTrigger subUnitKillSubUnitCallback =
                new ScenarioGoalAccomplishedTrigger(subUnitKillSubUnit, true, true, true, null);
            subUnitKillSubUnitCallback.SetParticularID((int)Scenario.ScenarioParticularIDs.perseHeroDiedTrigger);
            scenarioStep2.AddSingleGoal(subUnitKillSubUnitCallback);

            ScenarioSwitch subUnitExecution = new ScenarioSwitch(new SubUnitExecutedEvent(greceGeneral0), true, null);
            scenarioStep2.AddSingleGoal(subUnitExecution);
            
            List<DialogDefinition> dialogsStep2n = new List<DialogDefinition>();
            dialogsStep2n.Add(new DialogDefinition(
                    "Scenarios/Dialog/Grece/1/12/4", "Dialog/Perse/Pouya_standard", perseGeneral3.NamePath, false));
            // Two chained callbacks follow the execution switch. The first plays dialogsStep2n;
            // the second carries the perseLastHeroDiedInStep2Trigger tag, whose executeCallbacks
            // case is empty.
            ScenarioGoalAccomplishedTrigger subUnitExecutedCallback =
                new ScenarioGoalAccomplishedTrigger(subUnitExecution, true, false, true, dialogsStep2n);
            scenarioStep2.AddSingleGoal(subUnitExecutedCallback);

            ScenarioGoalAccomplishedTrigger subUnitExecutedCallbackBis =
                new ScenarioGoalAccomplishedTrigger(subUnitExecutedCallback, true, false, true, null);
            subUnitExecutedCallbackBis.SetParticularID((int)Scenario.ScenarioParticularIDs.perseLastHeroDiedInStep2Trigger);
            scenarioStep2.AddSingleGoal(subUnitExecutedCallbackBis);

            // Combines combinativeGoalStep2h with subUnitKillSubUnitCallback. Its tag makes
            // executeCallbacks mark AnnexGoals[1] terminated with false, the opposite flag from
            // the perseHeroDiedTrigger case.
            CombinativeAccomplishedGoalsTrigger bugParticularTrigger =
                new CombinativeAccomplishedGoalsTrigger(
                    combinativeGoalStep2h,
                    true,
                    subUnitKillSubUnitCallback,
                    false,
                    false,
                    true, true,
                    null);
            bugParticularTrigger.SetParticularID((int)Scenario.ScenarioParticularIDs.perseLostByBugInStep2Trigger);
            scenarioStep2.AddSingleGoal(bugParticularTrigger);
            
            
            scenarioStep2.AddSingleGoal(new DelayedCityNumberDetentionMeter(20, 3, Enums.CivilizationType.Grece, true, false, null));
            // The only defeat condition of step 2 is the Grece civilization being wiped, built
            // with false and false where most goal triggers use true.
            scenarioStep2.AddSingleDefeatCondition(new CivilizationWipedTrigger(Enums.CivilizationType.Grece, false, false, null));
            
            // Restrictors on four strategic board events (taxation, propaganda, conversion and
            // input manipulation), attached to step 2 only.
            scenarioStep2.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent((int)Enums.BoardEventID.EID_TAXATION)));
            scenarioStep2.AddRestrictor(
                new ScenarioRestrictor(new StrategicEventPullingEvent((int)Enums.BoardEventID.EID_PROPAGANDA)));
            scenarioStep2.AddRestrictor(
                new ScenarioRestrictor(new StrategicEventPullingEvent((int)Enums.BoardEventID.EID_CONVERSION)));
            scenarioStep2.AddRestrictor(
                new ScenarioRestrictor(new StrategicEventPullingEvent((int)Enums.BoardEventID.EID_INPUT_MANIPULATION)));

            AddScenarioStep(scenarioStep2);
        }

        /// <summary>
        /// Restores a saved instance. The base constructor reads the shared scenario data, then
        /// romeusNumber is parsed from the additionnalFields element written by StaticXMLConvert.
        /// None of the setup from the other constructor runs here.
        /// </summary>
        public ScenarioGrece2_1(XmlNode currentNode):
            base(currentNode)
        {
            XmlNode additionnalFields = currentNode.SelectSingleNode("additionnalFields");
            // If the additionnalFields element or its romeusNumber attribute is absent,
            // SelectSingleNode or GetNamedItem returns null and the member access throws
            // NullReferenceException. Non-numeric text, or a value above 18446744073709551615,
            // makes Convert.ToUInt64 throw. Example: an attribute value "42" restores romeusNumber
            // as 42.
            romeusNumber = Convert.ToUInt64(additionnalFields.Attributes.GetNamedItem("romeusNumber").InnerText);
        }
        
        /// <summary>
        /// Writes a scenario element with type "ScenarioGrece2_1" and lets ScenarioXMLCreation fill
        /// it with the base content. It then appends an additionnalFields child holding
        /// romeusNumber and attaches the element to upperNode. The element and attribute names must
        /// match those the XML constructor reads, including the spelling additionnalFields.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode scenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
            XmlAttribute scenarioAttribute = baseDocument.CreateAttribute("type");
            scenarioAttribute.InnerText = "ScenarioGrece2_1";
            scenarioNode.Attributes.Append(scenarioAttribute);
            ScenarioXMLCreation(baseDocument, scenarioNode);
            
            XmlNode generalsNode = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);
            XmlAttribute romeusNumberAttribute = baseDocument.CreateAttribute("romeusNumber");
            // ulong.ToString gives plain decimal digits, which Convert.ToUInt64 parses back to the
            // same value on load.
            romeusNumberAttribute.InnerText = romeusNumber.ToString();
            generalsNode.Attributes.Append(romeusNumberAttribute);
            
            scenarioNode.AppendChild(generalsNode);
            // The element is attached to upperNode only once it is complete.
            upperNode.AppendChild(scenarioNode);
        }

        /// <summary>
        /// Dispatches on the IDs in _accomplishedGoalsIDs, comparing them with the particular IDs
        /// set in the first constructor. IDs without a case fall through the switch and are
        /// ignored.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // Iterates a snapshot array, so the loop is unaffected if markGoalAsTerminated,
            // unhideGoal or ExecuteSubUnit change _accomplishedGoalsIDs during the pass.
            int[] initialValues = _accomplishedGoalsIDs.ToArray();
            foreach (int accomplishedGoalID in initialValues)
            {
                switch (accomplishedGoalID)
                {
                    case (int)ScenarioParticularIDs.perseHeroDiedTrigger:
                        // Finds the general by its stored number rather than by reference. That
                        // also works for an instance restored from XML, where this class holds no
                        // greceGeneral0 object.
                        SubUnit captured =
                            boardRulesManager.GetSubUnitOnBoardFromID(romeusNumber);
                        Unit police = boardRulesManager.GetSubUnitUnit(captured);
                        boardRulesManager.ExecuteSubUnit(captured, 1f, true);
                        // Terminates, with true, the second annex goal, the same one the
                        // perseLastChanceGameOverTrigger case unhides.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
                        break;
                    case (int)ScenarioParticularIDs.generalRomeusCaptured:
                        // Terminates the first annex goal with true once the capture switch is
                        // reported.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        break;
                    case (int)ScenarioParticularIDs.perseLastChanceGameOverTrigger:
                        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
                        break;
                    case (int)ScenarioParticularIDs.perseLastHeroDiedInStep2Trigger:
                        // does nothing but is required to follow the flow of Combinatives !
                        break;
                    case (int)ScenarioParticularIDs.perseLostByBugInStep2Trigger:
                        // Acts on the same AnnexGoals[1] as the perseHeroDiedTrigger case but with
                        // false. If both IDs are present, the two calls run in the order the IDs
                        // appear in the snapshot.
                        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
                        break;
                }
            }
        }
    }
}
