/*
 * Sets up one Rome campaign scenario as a fixed chain of guided steps. The main constructor first
 * changes the board held by BoardRulesManager: owners, cities, starting armies, barbarian armies
 * and a weakened monster in region 23. It then builds the quest and victory windows and registers
 * seventeen ScenarioStep objects, in order, through AddScenarioStep. Each step pairs its goals
 * with the windows and events it permits, and often a step_done lambda that moves GUI arrows
 * through SendMessage. Goals tagged with SetParticularID come back through executeCallbacks, which
 * changes the regions of interest, terminates annex goals or re-arms a search location.
 */
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using UnityEngine;
using Trigger = PRIREREN.Scenarii.ScenarioGoal;
using System.Xml.Serialization;
using System.Xml;


namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Besides its two constructors, this Scenario subclass overrides only StaticXMLConvert and
    /// executeCallbacks. The nested TutorialObjectives values are positions in the step sequence,
    /// so inserting, removing or reordering AddScenarioStep calls in the constructor shifts the
    /// step each value lands on. Counted from zero, UPGRADE_CENTRE = 2 falls on the third step
    /// added (the region-15 city upgrade) and BUY_INFANTERIE_2 = 10 on the eleventh (Infanterie
    /// recruitment in region 18). Trigger, used for several locals below, is a using alias of
    /// ScenarioGoal, so Trigger and ScenarioGoal variables hold the same type.
    /// </summary>
    public class ScenarioRome1_2 : Scenario, ISerializationViaXML
    {
    /// <summary>
    /// Indices of the steps that the city window guides with arrows (the order of
    /// AddScenarioStep below).
    /// </summary>
    public enum TutorialObjectives { UPGRADE_CENTRE = 2, BUY_PORTES = 3, BUY_INFANTERIE_2 = 10, CAPITALE_UPGRADE = 14, BUY_LUMINAIRE = 16 }

    /// <summary>
    /// Builds the scenario from scratch and changes the passed BoardRulesManager as it goes, so it
    /// must get the board this scenario will run on. That board must already hold every region the
    /// code reads: the Rome capital, regions 1, 15 and 23, and the capitals of the four other
    /// civilizations named below. The title key goes to the base constructor before any of this
    /// body runs. Steps are appended in source order, and that order is what TutorialObjectives
    /// counts.
    /// </summary>
    public ScenarioRome1_2(Difficulty difficulty, BoardRulesManager boardRulesManager)
        :base(difficulty, "Scenarios/Rome/2/Title")
    {
            #region algorithmicAttributsSettings
            // These underscored fields are declared on Scenario. They are set before any board
            // work so the base object is configured even if a later board call throws partway
            // through.
            _startupSoundtrack = new KeyValuePair<int, int>(1, 1);
            _scenarioID = 1;
            _isFreeMode = false;
            // _humanCivilization names Rome, the same civilization given to the only Player added
            // below and to every event the steps listen for.
            _humanCivilization = CivilizationType.Rome;
            _saveEnabled = true;
            #endregion

            #region BoardState settings
        // The only player created in this constructor. Its Civilization property is read back when
        // the hero army and its subunits are built, so those follow whatever civilization is
        // passed here, while the second army and every later event hard-code
        // CivilizationType.Rome.
        Player romePlayer = new Player(1000, false, CivilizationType.Rome, "Romain");

        boardRulesManager.BoardState.AddPlayer(romePlayer);

        // The capital region is found by civilization, not by a fixed number. It is handed to Rome
        // before its City object is fetched, so ownership is already in place when the city is
        // built and upgraded just below.
        boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), CivilizationType.Rome);

        City romanCapital = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
            
            
            // The capital is built first and then upgraded twice, in that order. The smaller city
            // in region 15 gets only Build, which is why the third and fifteenth steps can ask the
            // player to upgrade that one.
            romanCapital.Build();
            romanCapital.Upgrade();
            romanCapital.Upgrade();
            // The three buildings are marked present directly through SetBuildingPresence rather
            // than by construction, so no construction event for the capital is raised here. The
            // seventeenth step authorizes a CityBuildingConstructionEvent only for region 15.
            romanCapital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Caserne, true);
            romanCapital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Tir, true);
            romanCapital.SetBuildingPresence(PRIREREN.Enums.BuildingType.Ecurie, true);            

        // A unit already in region 15 is removed before Rome takes the region, because the second
        // starting army is placed there below. The null check keeps RemoveUnit from being called
        // when the region is empty.
        if (boardRulesManager.BoardState.UnitForRegion(15) != null)
            boardRulesManager.BoardState.RemoveUnit(boardRulesManager.BoardState.UnitForRegion(15));

            // Ownership of region 15 is set before its City is fetched and built, matching the
            // order used for the capital above.
            boardRulesManager.BoardState.UpdateOwner(15, CivilizationType.Rome);

        // The extra braces below form a plain nested block and change nothing about scope that
        // matters. smallCity stays a local that no later step reads; the steps refer to region 15
        // by number instead.
        City smallCity = boardRulesManager.BoardState.CityForRegion(15);
        {
            smallCity.Build();
        }

            // Four barbarian armies are spawned, one on each capital of Grece, Perse, Carthage and
            // Egypte. No Player is created for these civilizations in this constructor.
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));

            #region Units
        // unitList and targetRegion are parallel arrays. The loop below places unitList[i] on
        // targetRegion[i], so the hero army lands in the Rome capital and the lone Eclaireur army
        // in region 15. Adding a unit to unitList without a matching entry in targetRegion makes
        // targetRegion[i] throw IndexOutOfRangeException.
        List<Unit> unitList = new List<Unit>();
            int[] targetRegion = new int[]{boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome), 15 };

            #region Heroes
        // Kept in its own variable because the seventh step's SpecialLocationItemRecuperationEvent
        // receives this same Hero instance. The hero placed in the army below and the one that
        // event is given are therefore one object.
        Hero firstRomanHero = new Hero(CivilizationType.Rome);

        // "Hero " + 0 evaluates to "Hero 0". The army then receives the hero plus one Eclaireur,
        // one Infanterie and one Tir, all made with the player's civilization.
        Unit first = new Army("Hero " + 0,
                              romePlayer.Civilization);
        first.AddSubUnit(firstRomanHero);
        first.AddSubUnit(new Eclaireur(romePlayer.Civilization));
        first.AddSubUnit(new Infanterie(romePlayer.Civilization));
        first.AddSubUnit(new Tir(romePlayer.Civilization));
            unitList.Add(first);
            #endregion
            
            #region Rome - section

            // A single-Eclaireur army for region 15. It is the only Rome unit there after the
            // clearing above, so it is the unit the second step's 15-to-8 move can apply to.
            Army secondUnit = new Army(string.Empty, CivilizationType.Rome);
            secondUnit.AddSubUnit(new Eclaireur(CivilizationType.Rome));

            unitList.Add(secondUnit);
            #endregion
            
            // Units are added only after both armies are fully assembled, so each one enters the
            // board with all its subunits already attached.
            for (int i = 0; i < unitList.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(unitList[i], targetRegion[i]);
            }
            #endregion
            
            // The VDLM of region 1 is read once. Its NamePath is then passed to every
            // DialogDefinition in this scenario and to the restrictor warning preface.
            VDLM smallCityCenter = boardRulesManager.BoardState.GetVDLMFromRegion(1);
            // Five general types are appended to GeneralToSoldList in numbered order, General0 to
            // General4. List order is the only ordering this code gives them.
            smallCityCenter.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
            smallCityCenter.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
            smallCityCenter.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
            smallCityCenter.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
            smallCityCenter.GeneralToSoldList.Add(new General4(CivilizationType.Rome));
        // Both settings are applied before any step is registered. Nothing later in this class
        // turns random events back on for this manager.
        boardRulesManager.DisableFirstTurn();
        boardRulesManager.RandomEventsEnabled = false;

            // Precondition: region 23 must hold a unit whose first subunit is a Monster. If
            // GetUnitForRegion returns null, or the as-cast yields null, the next line throws. The
            // fourteenth step's MonsterDefeatedTrigger goals watch this region.
            var focusMonster = ((boardRulesManager.GetUnitForRegion(23)).SubUnits[0] as Monster);
            // Sets the monster to 30% of its maximum. The product is formed before the division,
            // so with integer hit points a maximum of 25 gives 75 / 10 = 7, whereas dividing first
            // would give 2 * 3 = 6. With a maximum of 200, both orders give 60.
            focusMonster.HitPoints = focusMonster.MaxHitPoints * 3 / 10;
               

            // The four warning keys keep the order in which they are added. The definition gets
            // the same "Dialog/Rome/Ploucus_standard" resource string and region-1 NamePath as the
            // step dialogs.
            List<string> restrictorWarningPrefaceTexts = new List<string>();

        restrictorWarningPrefaceTexts.Add("Scenarios/Dialog/Rome/RestrictorWarning0");
        restrictorWarningPrefaceTexts.Add("Scenarios/Dialog/Rome/RestrictorWarning1");
        restrictorWarningPrefaceTexts.Add("Scenarios/Dialog/Rome/RestrictorWarning2");
        restrictorWarningPrefaceTexts.Add("Scenarios/Dialog/Rome/RestrictorWarning3");

            // Stored in the inherited _restrictorWarningPreface field. This constructor sets it
            // once, and no step replaces it afterwards.
            _restrictorWarningPreface = new Scenario.RestrictorDialogDefinition(string.Empty,
                                                                                   restrictorWarningPrefaceTexts,
                                                                                   "Dialog/Rome/Ploucus_standard",
                                                                                   smallCityCenter.NamePath,
                                                                                   true);

            #region Victory windows settings
        // Three optional objectives, each with the flag false and its own number (4000, 2000,
        // 3000). The same two lists are passed to both window definitions below. executeCallbacks
        // terminates AnnexGoals[0], [1] and [2] of the entering window built from them, so it
        // needs at least three annex goals there.
        List<Scenario.VisualGoalContainer> dispensableObjectivesCategory = new List<Scenario.VisualGoalContainer>();
            dispensableObjectivesCategory.Add(new Scenario.
                VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/1",
                                    false,
                                    4000));
            dispensableObjectivesCategory.Add(new Scenario.
                VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/2",
                                    false,
                                    2000));
            dispensableObjectivesCategory.Add(new Scenario.
                VisualGoalContainer("Scenarios/Rome/2/DispensableObjective/3",
                                    false,
                                    3000));

        // One main objective, with the flag false and the number 0, shared by both windows like
        // the optional list.
        List<Scenario.VisualGoalContainer> mainObjectivesCategory = new List<Scenario.VisualGoalContainer>();
            mainObjectivesCategory.Add(new Scenario.
                VisualGoalContainer("Scenarios/Rome/2/MainObjective",
                                    false,
                                    0));


            // The entering window gets the base title key, an annex key, a visual path and both
            // objective lists. Its last argument appends a random number to "PlayerDefeat/": a
            // draw of 3 gives "PlayerDefeat/3/Description". The draw happens once, when the
            // scenario is constructed, not each time the window is shown.
            _currentEnteringWindowDefinition = new Scenario.
                QuestWindowDefinition(base.MissionTitleLocalizationID,
                                      "Scenarios/Rome/2/Annex",
                                      "Windows/InGameCampaignWindows/Rome/visual_2",
                                      mainObjectivesCategory,
                                      dispensableObjectivesCategory,
                                      "PlayerDefeat/" + (RandomGenerator.Instance.Next(5)) + "/Description");

            // The victory window reuses the entering window's visual path and the same two
            // objective lists, and adds its own victory dialog key.
            _victoryWindowDefinition = new Scenario.
                MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Rome/visual_2",
                                               "Scenarios/Dialog/Rome/2/Victory",
                                               mainObjectivesCategory,
                                               dispensableObjectivesCategory);
            #endregion

            #endregion

            #region Scenario steps
            #region First step
        // The opening step is the only one that calls AddRestrictor. It neither calls
        // UseWhiteRestrictionList nor adds authorizations, so its single limit comes from the
        // TurnEndingEvent restrictor.
        ScenarioStep firstStep = new ScenarioStep();

            List<Scenario.
            DialogDefinition> firstSceniDialogs = new List<Scenario.DialogDefinition>();

            // In every dialog list of this scenario, the first entry passes true as its last
            // argument and any follow-up entries pass false.
            firstSceniDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/1/1",
                                 "Dialog/Rome/Ploucus_happy",
                                 smallCityCenter.NamePath,
                                 true));
        // Carries the opening dialog and ID 4. When that ID is reported, executeCallbacks case 4
        // sets the regions of interest to {8}, the destination of the second step's move from
        // region 15.
        ScenarioGoal firstSceniStep = new GameRunningTrigger(true, false, firstSceniDialogs);
            firstSceniStep.SetParticularID(4);

            firstStep.AddSingleGoal(firstSceniStep);
            // TurnEndingEvent(2, Rome) is used here as a restrictor. The same event shape is the
            // goal of the eighth step.
            firstStep.AddRestrictor(new ScenarioRestrictor(new TurnEndingEvent(2,
                                                                               CivilizationType.Rome)));
            // step_done runs the GUI side of the step. This one points the follow arrow at region
            // 15, where the Eclaireur army waits for the second step.
            firstStep.step_done = () =>
            {
                // GameObject.Find searches by name each time the lambda runs and returns null when
                // no active object is called "GUIManager"; SendMessage on that null would then
                // throw. Every step_done below repeats this lookup.
                GameObject GUIManager = GameObject.Find("GUIManager");

                // Unity's SendMessage passes its second argument as a single value, so
                // followObjectArrow receives the whole array {true, 15} and must unpack the flag
                // and the region number itself.
                object[] parameters = new object[]{true, 
                                                   15};
                GUIManager.SendMessage("followObjectArrow", parameters);
                return true;
            };
            AddScenarioStep(firstStep);
            #endregion

            #region Second step
        // Every later step except the twelfth calls UseWhiteRestrictionList first and then
        // registers its windows and events through AddAuthorization.
        ScenarioStep secondStep = new ScenarioStep();
            secondStep.UseWhiteRestrictionList();

            List<Scenario.
                DialogDefinition> secondStepDialogs = new List<Scenario.DialogDefinition>();
            secondStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/2/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
            secondStepDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Rome/2/2/2",
                                                                "Dialog/Rome/Ploucus_standard",
                                                                smallCityCenter.NamePath,
                                                                false));
            // The sixth step reuses the fifth step's key "Scenarios/Goal/Rome/2/4". The first,
            // tenth and twelfth steps set no Label at all.
            secondStep.Label = "Scenarios/Goal/Rome/2/1";
        // The goal is a Rome unit moving from region 15 to region 8. ID 5 makes executeCallbacks
        // set the regions of interest to {15}, the city the next step upgrades. The sixteenth step
        // reuses ID 5 and gets the same effect.
        ScenarioGoal secondStepAction = new ScenarioSwitch(new UnitDisplacementEvent(15,
                                                                                     8,
                                                                                     CivilizationType.Rome),
                                                           false,
                                                           secondStepDialogs);
            secondStepAction.SetParticularID(5);

            secondStep.AddSingleGoal(secondStepAction);

            // Each step builds its own window list rather than sharing one, so a window can be
            // allowed in one step and not in the next. CityWindow, for example, is listed only in
            // steps that also authorize a city event: the third, fourth, eleventh, fourteenth,
            // fifteenth and seventeenth.
            List<string> secondStepAuthorizedWindows = new List<string>();
            secondStepAuthorizedWindows.Add("DialogWindow");
            secondStepAuthorizedWindows.Add("UserMenuWindow");
            secondStepAuthorizedWindows.Add("StandardInfoPopUp");
            secondStepAuthorizedWindows.Add("StandardYesNoPopUp");
            secondStepAuthorizedWindows.Add("ParametersWindow");
            secondStepAuthorizedWindows.Add("SaveLoadWindow");
            secondStepAuthorizedWindows.Add("HeroWindow");
            secondStepAuthorizedWindows.Add("SubUnitWindow");
            secondStepAuthorizedWindows.Add("QuestWindow");
            secondStepAuthorizedWindows.Add("SpecialLocationWindow");
            secondStepAuthorizedWindows.Add("RegionWindow");
            secondStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            secondStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            // Each window list is registered twice, once with false and once with true, so both
            // values of the WindowRelatedEvent flag cover the same windows. Every step that has a
            // window list repeats this pair.
            secondStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(secondStepAuthorizedWindows, false)));
            secondStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(secondStepAuthorizedWindows, true)));
            // Besides the windows, this step authorizes only selecting a unit on region 15, the
            // 15-to-8 move and RegionSelectionEvent(0). Most later steps also repeat their own
            // goal event as an authorization, as done here.
            secondStep.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(15)));
            secondStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(15,
                                                                                        8,
                                                                                        CivilizationType.Rome)));
            secondStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));

            // Switches followObjectArrow off with {false}, then activateCityArrow on with {true,
            // 15}. The guidance thus moves from the unit to the city the third step asks the
            // player to upgrade.
            secondStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);
                followObjectParams = null;

                followObjectParams = new object[]{true, 15};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                return true;
            };

            AddScenarioStep(secondStep);
            #endregion

            #region Third step
        // Waits for the region-15 city to be upgraded. SetParticularID is not called for this
        // goal, and no step_done is set. Nothing here touches the city arrow; the fourth step's
        // step_done is the next call that switches it off.
        ScenarioStep thirdStep = new ScenarioStep();
            thirdStep.UseWhiteRestrictionList();

            List<Scenario.
                DialogDefinition> thirdStepDialogs = new List<Scenario.DialogDefinition>();
            thirdStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/3/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
            // The city upgrade event and CitySelectionEvent(15) are both authorized below,
            // alongside CityWindow in the list, so the player can open that city and upgrade it.
            thirdStep.Label = "Scenarios/Goal/Rome/2/2";
        ScenarioGoal thirdStepAction = new ScenarioSwitch(new CityUpgradeEvent(15,
                                                                               CivilizationType.Rome),
                                                          false,
                                                          thirdStepDialogs);
            thirdStep.AddSingleGoal(thirdStepAction);

            List<string> thirdStepAuthorizedWindows = new List<string>();
            thirdStepAuthorizedWindows.Add("DialogWindow");
            thirdStepAuthorizedWindows.Add("UserMenuWindow");
            thirdStepAuthorizedWindows.Add("StandardInfoPopUp");
            thirdStepAuthorizedWindows.Add("StandardYesNoPopUp");
            thirdStepAuthorizedWindows.Add("ParametersWindow");
            thirdStepAuthorizedWindows.Add("SaveLoadWindow");
            thirdStepAuthorizedWindows.Add("HeroWindow");
            thirdStepAuthorizedWindows.Add("SubUnitWindow");
            thirdStepAuthorizedWindows.Add("QuestWindow");
            thirdStepAuthorizedWindows.Add("SpecialLocationWindow");
            thirdStepAuthorizedWindows.Add("RegionWindow");
            thirdStepAuthorizedWindows.Add("CityWindow");
            thirdStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            thirdStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            thirdStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(thirdStepAuthorizedWindows, false)));
            thirdStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(thirdStepAuthorizedWindows, true)));
            thirdStep.AddAuthorization(new ScenarioRestrictor(new CityUpgradeEvent(15,
                                                                                  CivilizationType.Rome)));
            thirdStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
            thirdStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
        
            AddScenarioStep(thirdStep);
            #endregion

            #region Fourth step
        // Waits for CityDefenseConstructionEvent(15, Rome, 0). ID 6 makes executeCallbacks set the
        // regions of interest to {13}, the destination of the fifth step's move.
        ScenarioStep fourthStep = new ScenarioStep();
            fourthStep.UseWhiteRestrictionList();

            List<Scenario.DialogDefinition> fourthStepDialogs = new List<Scenario.DialogDefinition>();
            fourthStepDialogs.Add(new Scenario.DialogDefinition("Scenarios/Dialog/Rome/2/4/1",
                                                                "Dialog/Rome/Ploucus_happy",
                                                                smallCityCenter.NamePath,
                                                                true));
            fourthStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/4/2",
                                 "Dialog/Rome/Ploucus_happy",
                                 smallCityCenter.NamePath,
                                 false));
            fourthStep.Label = "Scenarios/Goal/Rome/2/3";
        ScenarioGoal fourthStepAction = new ScenarioSwitch(new CityDefenseConstructionEvent(15,
                                                                                            CivilizationType.Rome,
                                                                                            0),
                                                           false,
                                                           fourthStepDialogs);
            fourthStepAction.SetParticularID(6);

            fourthStep.AddSingleGoal(fourthStepAction);

            List<string> fourthStepAuthorizedWindows = new List<string>();
            fourthStepAuthorizedWindows.Add("DialogWindow");
            fourthStepAuthorizedWindows.Add("UserMenuWindow");
            fourthStepAuthorizedWindows.Add("StandardInfoPopUp");
            fourthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            fourthStepAuthorizedWindows.Add("ParametersWindow");
            fourthStepAuthorizedWindows.Add("SaveLoadWindow");
            fourthStepAuthorizedWindows.Add("HeroWindow");
            fourthStepAuthorizedWindows.Add("SubUnitWindow");
            fourthStepAuthorizedWindows.Add("QuestWindow");
            fourthStepAuthorizedWindows.Add("SpecialLocationWindow");
            fourthStepAuthorizedWindows.Add("RegionWindow");
            fourthStepAuthorizedWindows.Add("CityWindow");
            fourthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            fourthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            fourthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fourthStepAuthorizedWindows, false)));
            fourthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fourthStepAuthorizedWindows, true)));
            fourthStep.AddAuthorization(new ScenarioRestrictor(new CityDefenseConstructionEvent(15,
                                                                                               CivilizationType.Rome,
                                                                                               0)));
            fourthStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
            fourthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // The city arrow is switched off with {false} before the follow arrow is pointed at
            // region 18 with {true, 18}. Region 18 is where the fifth step's move starts.
            fourthStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);

                followObjectParams = new object[]{true, 18};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);
                return true;
                };
        
            AddScenarioStep(fourthStep);
            #endregion

            #region Fifth step
        // Waits for a Rome unit to move from region 18 to region 13. No particular ID is set, and
        // step_done only hides the follow arrow.
        ScenarioStep fifthStep = new ScenarioStep();
            fifthStep.UseWhiteRestrictionList();

            List<Scenario.
                DialogDefinition> fifthStepDialogs = new List<Scenario.DialogDefinition>();
            fifthStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/5/1",
                                 "Dialog/Rome/Ploucus_happy",
                                 smallCityCenter.NamePath,
                                 true));
            fifthStep.Label = "Scenarios/Goal/Rome/2/4";
        ScenarioGoal fifthStepAction = new ScenarioSwitch(new UnitDisplacementEvent(18,
                                                                                    13,
                                                                                    CivilizationType.Rome),
                                                          false,
                                                          fifthStepDialogs);
            fifthStep.AddSingleGoal(fifthStepAction);

            List<string> fifthStepAuthorizedWindows = new List<string>();
            fifthStepAuthorizedWindows.Add("DialogWindow");
            fifthStepAuthorizedWindows.Add("UserMenuWindow");
            fifthStepAuthorizedWindows.Add("StandardInfoPopUp");
            fifthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            fifthStepAuthorizedWindows.Add("ParametersWindow");
            fifthStepAuthorizedWindows.Add("SaveLoadWindow");
            fifthStepAuthorizedWindows.Add("HeroWindow");
            fifthStepAuthorizedWindows.Add("SubUnitWindow");
            fifthStepAuthorizedWindows.Add("QuestWindow");
            fifthStepAuthorizedWindows.Add("RegionWindow");
            fifthStepAuthorizedWindows.Add("SpecialLocationWindow");
            fifthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            fifthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            fifthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fifthStepAuthorizedWindows, false)));
            fifthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fifthStepAuthorizedWindows, true)));
            fifthStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18,
                                                                                       13,
                                                                                       CivilizationType.Rome)));
            fifthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            fifthStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);
                return true;
                };

            AddScenarioStep(fifthStep);
            #endregion

            #region Sixth step
        // Keeps the fifth step's Label, so the goal key does not change between these two steps.
        ScenarioStep sixthStep = new ScenarioStep();
            sixthStep.UseWhiteRestrictionList();
            sixthStep.Label = "Scenarios/Goal/Rome/2/4";

            List<Scenario.
                DialogDefinition> sixthStepDialogs = new List<Scenario.DialogDefinition>();
            sixthStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/6/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
            sixthStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/6/2",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 false));
        // The goal is the start of a "Search" puzzle. ID -1 makes executeCallbacks set
        // _regionsOfInterest to null, clearing the {13} set after the fourth step.
        ScenarioGoal sixthStepAction = new ScenarioSwitch(new PuzzleStartingEvent("Search"),
                                                          false,
                                                          sixthStepDialogs);
            sixthStepAction.SetParticularID(-1);

            sixthStep.AddSingleGoal(sixthStepAction);

            List<string> sixthStepAuthorizedWindows = new List<string>();
            sixthStepAuthorizedWindows.Add("DialogWindow");
            sixthStepAuthorizedWindows.Add("UserMenuWindow");
            sixthStepAuthorizedWindows.Add("StandardInfoPopUp");
            sixthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            sixthStepAuthorizedWindows.Add("ParametersWindow");
            sixthStepAuthorizedWindows.Add("SaveLoadWindow");
            sixthStepAuthorizedWindows.Add("HeroWindow");
            sixthStepAuthorizedWindows.Add("SubUnitWindow");
            sixthStepAuthorizedWindows.Add("QuestWindow");
            sixthStepAuthorizedWindows.Add("RegionWindow");
            sixthStepAuthorizedWindows.Add("SpecialLocationWindow");
            sixthStepAuthorizedWindows.Add("ItemDescriptionWindow");
            sixthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            sixthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            sixthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(sixthStepAuthorizedWindows, false)));
            sixthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(sixthStepAuthorizedWindows, true)));
            // The same "Search" start is also authorized in the seventh step. There,
            // executeCallbacks case 3 re-arms the search location in region 13, so together these
            // let a search begin again.
            sixthStep.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Search")));
            sixthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            AddScenarioStep(sixthStep);
            #endregion
            #region Seventh step
        // Branching step with three goals. They are the item-recovery switch, a
        // ScenarioGoalAccomplishedTrigger on that switch with the Ploucus_happy dialog, and a
        // ComeBackAfterPuzzleSwitchTrigger with the Ploucus_sad dialog. Only the two triggers
        // carry IDs, and executeCallbacks gives them different effects.
        ScenarioStep seventhStep = new ScenarioStep();
            seventhStep.Label = "Scenarios/Goal/Rome/2/12";
            seventhStep.UseWhiteRestrictionList();

            #region Seventh step dialogs
            List<Scenario.
                DialogDefinition> seventhStepFailureDialogs = new List<Scenario.DialogDefinition>();
            seventhStepFailureDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/7/1",
                                 "Dialog/Rome/Ploucus_sad",
                                 smallCityCenter.NamePath,
                                 true));

            List<Scenario.
                DialogDefinition> seventhStepSuccessDialogs = new List<Scenario.DialogDefinition>();
            seventhStepSuccessDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/8/1",
                                 "Dialog/Rome/Ploucus_happy",
                                 smallCityCenter.NamePath,
                                 true));
            #endregion
            // Watches SpecialLocationItemRecuperationEvent(3, firstRomanHero, Rome). Its second
            // argument is true here, while every other ScenarioSwitch in this class passes false.
            // Its dialog list is null; the dialog comes from the trigger built on it.
            ScenarioSwitch seventhStepSpecialLocationAction = new ScenarioSwitch(new SpecialLocationItemRecuperationEvent(3,
                                                                                                                         firstRomanHero,
                                                                             CivilizationType.Rome),
                                                                 true,
                                                                 null);
            seventhStep.AddSingleGoal(seventhStepSpecialLocationAction);
        // Takes the switch object itself, so it must be created after the switch; passing a
        // different switch instance would tie it to another goal. ID 2 makes executeCallbacks
        // terminate AnnexGoals[2].
        Trigger seventhStepSceniSuccess = new ScenarioGoalAccomplishedTrigger(seventhStepSpecialLocationAction,
                                                                                                    true,
                                                                                                    true,
                                                                                                    false,
                                                                                                    seventhStepSuccessDialogs);

            seventhStepSceniSuccess.SetParticularID(2);

            seventhStep.AddSingleGoal(seventhStepSceniSuccess);

            // ID 3 makes executeCallbacks call RearmSearchLocation(13) and then set the regions of
            // interest to {13}.
            Trigger seventhStepSceniFailure = new ComeBackAfterPuzzleSwitchTrigger(false,
                                                                                   true,
                                                                                   seventhStepFailureDialogs);
            seventhStepSceniFailure.SetParticularID(3);

            seventhStep.AddSingleGoal(seventhStepSceniFailure);

            #region Seventh step authorizations settings
            List<string> seventhStepAuthorizedWindows = new List<string>();
            seventhStepAuthorizedWindows.Add("DialogWindow");
            seventhStepAuthorizedWindows.Add("UserMenuWindow");
            seventhStepAuthorizedWindows.Add("StandardInfoPopUp");
            seventhStepAuthorizedWindows.Add("StandardYesNoPopUp");
            seventhStepAuthorizedWindows.Add("ParametersWindow");
            seventhStepAuthorizedWindows.Add("SaveLoadWindow");
            seventhStepAuthorizedWindows.Add("HeroWindow");
            seventhStepAuthorizedWindows.Add("SubUnitWindow");
            seventhStepAuthorizedWindows.Add("QuestWindow");
            seventhStepAuthorizedWindows.Add("RegionWindow");
            seventhStepAuthorizedWindows.Add("SpecialLocationWindow");
            seventhStepAuthorizedWindows.Add("ItemDescriptionWindow");
            seventhStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            seventhStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            seventhStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(seventhStepAuthorizedWindows,
                                                                                       false)));
            seventhStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(seventhStepAuthorizedWindows,
                                                                                       true)));
            seventhStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            seventhStep.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Search")));
            #endregion
            // Turns on the next-turn button arrow before the eighth step, which waits for a turn
            // to end.
            seventhStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                // Here SendMessage gets a plain bool rather than an object array, so
                // activateNextTurnButtonArrow receives the flag as its one argument. The follow
                // and city arrow messages pass arrays instead.
                GUIManager.SendMessage("activateNextTurnButtonArrow", true);
                return true;
            };
            
            AddScenarioStep(seventhStep);
            #endregion

            #region Eighth step
        // Waits for TurnEndingEvent(2, Rome), the same event shape the first step used as a
        // restrictor.
        ScenarioStep eighthStep = new ScenarioStep();
            eighthStep.UseWhiteRestrictionList();
            eighthStep.Label = "Scenarios/Goal/Rome/2/10";

        // ID 7 makes executeCallbacks set the regions of interest to {18}, the destination of the
        // ninth step's move.
        ScenarioGoal eighthStepAction = new ScenarioSwitch(new TurnEndingEvent(2,
                                                                   CivilizationType.Rome),
                                                          false,
                                                          null);
            eighthStepAction.SetParticularID(7);

            eighthStep.AddSingleGoal(eighthStepAction);

            List<string> eighthStepAuthorizedWindows = new List<string>();
            eighthStepAuthorizedWindows.Add("DialogWindow");
            eighthStepAuthorizedWindows.Add("HeroWindow");
            eighthStepAuthorizedWindows.Add("UserMenuWindow");
            eighthStepAuthorizedWindows.Add("StandardInfoPopUp");
            eighthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            eighthStepAuthorizedWindows.Add("ParametersWindow");
            eighthStepAuthorizedWindows.Add("SaveLoadWindow");
            eighthStepAuthorizedWindows.Add("SubUnitWindow");
            eighthStepAuthorizedWindows.Add("QuestWindow");
            eighthStepAuthorizedWindows.Add("ItemDescriptionWindow");
            eighthStepAuthorizedWindows.Add("SpecialLocationWindow");
            eighthStepAuthorizedWindows.Add("RegionWindow");
            eighthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            eighthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            eighthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(eighthStepAuthorizedWindows, false)));
            eighthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(eighthStepAuthorizedWindows,true)));
            eighthStep.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(
                    2,CivilizationType.Rome)));
            eighthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // Hides the next-turn arrow switched on by the seventh step, then points the follow
            // arrow at region 13, where the ninth step's move starts.
            eighthStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                GUIManager.SendMessage("activateNextTurnButtonArrow", false);

                object[] followObjectParams = new object[]{true, 13};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);
                
                return true;
            };

            AddScenarioStep(eighthStep);
            #endregion

            #region Ninth step
        // Two goals: the move from region 13 to region 18, and a GameRunningTrigger holding the
        // dialog. Neither has a particular ID.
        ScenarioStep ninthStep = new ScenarioStep();
            ninthStep.UseWhiteRestrictionList();
            ninthStep.Label = "Scenarios/Goal/Rome/2/9";

            ninthStep.AddSingleGoal(new ScenarioSwitch(new UnitDisplacementEvent(13,
                                                                                 18,
                                                                                 CivilizationType.Rome),
                                                       false,
                                                       null));

            #region Last exagon dialoging
            List<Scenario.
                DialogDefinition> ScenarioRome1_2_Step_9_end_dialogs = new List<Scenario.DialogDefinition>();
            ScenarioRome1_2_Step_9_end_dialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/9/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
        // Uses the flag pair (true, true), as the tenth and seventeenth steps do, while the first
        // step's trigger passes (true, false).
        Trigger ScenarioRome1_2_Scenario_Step_9_end = new GameRunningTrigger(true,
                                                                                                true,
                                                                                                ScenarioRome1_2_Step_9_end_dialogs);
            #endregion


            ninthStep.AddSingleGoal(ScenarioRome1_2_Scenario_Step_9_end);

            List<string> ninthStepAuthorizedWindows = new List<string>();
            ninthStepAuthorizedWindows.Add("DialogWindow");
            ninthStepAuthorizedWindows.Add("UserMenuWindow");
            ninthStepAuthorizedWindows.Add("StandardInfoPopUp");
            ninthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            ninthStepAuthorizedWindows.Add("ParametersWindow");
            ninthStepAuthorizedWindows.Add("SaveLoadWindow");
            ninthStepAuthorizedWindows.Add("HeroWindow");
            ninthStepAuthorizedWindows.Add("SubUnitWindow");
            ninthStepAuthorizedWindows.Add("QuestWindow");
            ninthStepAuthorizedWindows.Add("SpecialLocationWindow");
            ninthStepAuthorizedWindows.Add("RegionWindow");
            ninthStepAuthorizedWindows.Add("BeginTurnWindow");
            ninthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            ninthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            ninthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(ninthStepAuthorizedWindows,
                                                                                     false)));
            ninthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(ninthStepAuthorizedWindows, true)));
            ninthStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13,
                                                                                        18,
                                                                                        CivilizationType.Rome)));
            ninthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            ninthStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);
                return true;
            };
            AddScenarioStep(ninthStep);
            #endregion

            #region Tenth step
        // Holds only a GameRunningTrigger with no dialogs and no Label. It still authorizes the
        // 13-to-18 move from the ninth step.
        ScenarioStep tenthStep = new ScenarioStep();
            tenthStep.UseWhiteRestrictionList();

            tenthStep.AddSingleGoal(new GameRunningTrigger(true, true, null));

            List<string> tenthStepAuthorizedWindows = new List<string>();
            tenthStepAuthorizedWindows.Add("DialogWindow");
            tenthStepAuthorizedWindows.Add("UserMenuWindow");
            tenthStepAuthorizedWindows.Add("StandardInfoPopUp");
            tenthStepAuthorizedWindows.Add("StandardYesNoPopUp");
            tenthStepAuthorizedWindows.Add("ParametersWindow");
            tenthStepAuthorizedWindows.Add("SaveLoadWindow");
            tenthStepAuthorizedWindows.Add("HeroWindow");
            tenthStepAuthorizedWindows.Add("SubUnitWindow");
            tenthStepAuthorizedWindows.Add("QuestWindow");
            tenthStepAuthorizedWindows.Add("SpecialLocationWindow");
            tenthStepAuthorizedWindows.Add("RegionWindow");
            tenthStepAuthorizedWindows.Add("BeginTurnWindow");
            tenthStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            tenthStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            tenthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(tenthStepAuthorizedWindows, false)));
            tenthStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(tenthStepAuthorizedWindows, true)));
            tenthStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(13,
                                                                                        18,
                                                                                        CivilizationType.Rome)));
            tenthStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // Hides the follow arrow, then turns the city arrow on for region 18, where the
            // eleventh step recruits.
            tenthStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);

                followObjectParams = new object[]{true, 18};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                return true;
            };
            AddScenarioStep(tenthStep);
            #endregion

            #region Eleventh step
        // Recruitment step for region 18. It authorizes CityWindow, CitySelectionEvent(18) and
        // Infanterie shopping, and hands out ID 8 on completion.
        ScenarioStep eleventhStep = new ScenarioStep();
            eleventhStep.UseWhiteRestrictionList();
            eleventhStep.Label = "Scenarios/Goal/Rome/2/5";
            List<Scenario.
                DialogDefinition> eleventhStepDialogs = new List<Scenario.DialogDefinition>();
            eleventhStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/10/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));

            // Template army with one Infanterie. It is never placed on the board in this class.
            // The goal and both recruit authorizations receive this army and its SubUnits, so all
            // three describe the same expected recruit.
            Army eleventhStepArmy = new Army(string.Empty, CivilizationType.Rome);
            eleventhStepArmy.AddSubUnit(new Infanterie(CivilizationType.Rome));

        // Recruited in region 18 and expected in region 18. ID 8 makes executeCallbacks set the
        // regions of interest to {23}, the monster's region.
        ScenarioGoal eleventhStepAction = new ScenarioSwitch(new UnitRecruitEvent(18,
                                                                                  18,
                                                                                  eleventhStepArmy.SubUnits,
                                                                                  CivilizationType.Rome,
                                                                                  eleventhStepArmy),
                                                             false,
                                                             eleventhStepDialogs);
            eleventhStepAction.SetParticularID(8);

            eleventhStep.AddSingleGoal(eleventhStepAction);

            List<string> eleventhStepAuthorizedWindows = new List<string>();
            eleventhStepAuthorizedWindows.Add("DialogWindow");
            eleventhStepAuthorizedWindows.Add("HeroWindow");
            eleventhStepAuthorizedWindows.Add("UserMenuWindow");
            eleventhStepAuthorizedWindows.Add("StandardInfoPopUp");
            eleventhStepAuthorizedWindows.Add("StandardYesNoPopUp");
            eleventhStepAuthorizedWindows.Add("ParametersWindow");
            eleventhStepAuthorizedWindows.Add("SaveLoadWindow");
            eleventhStepAuthorizedWindows.Add("SubUnitWindow");
            eleventhStepAuthorizedWindows.Add("CityWindow");
            eleventhStepAuthorizedWindows.Add("QuestWindow");
            eleventhStepAuthorizedWindows.Add("SpecialLocationWindow");
            eleventhStepAuthorizedWindows.Add("RegionWindow");
            eleventhStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            eleventhStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(eleventhStepAuthorizedWindows, false)));
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(eleventhStepAuthorizedWindows, true)));
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18,
                                                                                     18,
                                                                                     eleventhStepArmy.SubUnits,
                                                                                     CivilizationType.Rome,
                                                                                     eleventhStepArmy)));
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18,
                                                                                        eleventhStepArmy.SubUnits,
                                                                                        CivilizationType.Rome,
                                                                                        eleventhStepArmy)));
            // typeof(Infanterie).Name is the bare class name "Infanterie" without namespace, so it
            // follows the type if the class is renamed. The seventeenth step does the same with
            // Tir.
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Infanterie).Name)));
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
            eleventhStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // Hides the city arrow and shows the next-turn arrow, the bool form again, before the
            // twelfth step waits for a turn end.
            eleventhStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                GUIManager.SendMessage("activateNextTurnButtonArrow", true);
                return true;
            };
            AddScenarioStep(eleventhStep);
            #endregion
            #region Twelve step
            // Waits for TurnEndingEvent(3, Rome). Unlike the other steps from the second on, it
            // adds its authorizations without calling UseWhiteRestrictionList first. It also sets
            // no Label and no particular ID.
            ScenarioStep twelveStep = new ScenarioStep();

            twelveStep.AddSingleGoal(new ScenarioSwitch(new TurnEndingEvent(3,CivilizationType.Rome),
                                                        false,
                                                        null));

            List<string> twelveStepAuthorizedWindows = new List<string>();
            twelveStepAuthorizedWindows.Add("DialogWindow");
            twelveStepAuthorizedWindows.Add("UserMenuWindow");
            twelveStepAuthorizedWindows.Add("StandardInfoPopUp");
            twelveStepAuthorizedWindows.Add("StandardYesNoPopUp");
            twelveStepAuthorizedWindows.Add("ParametersWindow");
            twelveStepAuthorizedWindows.Add("SaveLoadWindow");
            twelveStepAuthorizedWindows.Add("HeroWindow");
            twelveStepAuthorizedWindows.Add("SubUnitWindow");
            twelveStepAuthorizedWindows.Add("QuestWindow");
            twelveStepAuthorizedWindows.Add("ItemDescriptionWindow");
            twelveStepAuthorizedWindows.Add("SpecialLocationWindow");
            twelveStepAuthorizedWindows.Add("RegionWindow");
            twelveStepAuthorizedWindows.Add("BeginTurnWindow");
            twelveStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            twelveStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            twelveStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(twelveStepAuthorizedWindows, false)));
            twelveStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(twelveStepAuthorizedWindows, true)));
            twelveStep.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(3,
                                                                                  CivilizationType.Rome)));
            // Hides the next-turn arrow and points the follow arrow at region 18, where the unit
            // for the coming fight is expected.
            twelveStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                GUIManager.SendMessage("activateNextTurnButtonArrow", false);
                object[] followObjectParams = new object[]{true, 18};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);

                return true;
            };
            AddScenarioStep(twelveStep);
            #endregion

            #region Thirteen step
            // Waits for a "Fight" puzzle to start, with no particular ID and no step_done. The
            // authorized move from 18 to 23 leads onto the region whose monster the constructor
            // set to 30% hit points.
            ScenarioStep thirteenStep = new ScenarioStep();
            thirteenStep.UseWhiteRestrictionList();
            thirteenStep.Label = "Scenarios/Goal/Rome/2/6";

            List<Scenario.
                DialogDefinition> thirteenStepDialogs = new List<Scenario.DialogDefinition>();
            thirteenStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/11/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
            thirteenStep.AddSingleGoal(new ScenarioSwitch(new PuzzleStartingEvent("Fight"),
                                                          false,
                                                          thirteenStepDialogs));

            List<string> thirteenStepAuthorizedWindows = new List<string>();
            thirteenStepAuthorizedWindows.Add("DialogWindow");
            thirteenStepAuthorizedWindows.Add("UserMenuWindow");
            thirteenStepAuthorizedWindows.Add("StandardInfoPopUp");
            thirteenStepAuthorizedWindows.Add("StandardYesNoPopUp");
            thirteenStepAuthorizedWindows.Add("ParametersWindow");
            thirteenStepAuthorizedWindows.Add("SaveLoadWindow");
            thirteenStepAuthorizedWindows.Add("HeroWindow");
            thirteenStepAuthorizedWindows.Add("SubUnitWindow");
            thirteenStepAuthorizedWindows.Add("QuestWindow");
            thirteenStepAuthorizedWindows.Add("ItemDescriptionWindow");
            thirteenStepAuthorizedWindows.Add("SpecialLocationWindow");
            thirteenStepAuthorizedWindows.Add("RegionWindow");
            thirteenStepAuthorizedWindows.Add("BeginTurnWindow");
            thirteenStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            thirteenStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(thirteenStepAuthorizedWindows, false)));
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(thirteenStepAuthorizedWindows, true)));
            // Unlike the earlier steps, this one authorizes RegionSelectionEvent(13) alongside
            // RegionSelectionEvent(0), plus selecting a unit on region 18.
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(13)));
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Fight")));
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18,
                                                                                          23,
                                                                                          CivilizationType.Rome)));
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new UnitSelectionOnRegionEvent(18)));
            thirteenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            AddScenarioStep(thirteenStep);
            #endregion
            #region Fourteen step
            // Resolves the region-23 fight with two MonsterDefeatedTrigger goals that differ only
            // in their first and fourth flags. The (true, …, false) one carries the Ploucus_happy
            // dialog and ID 1. The (false, …, true) one carries the Ploucus_sad dialog and no ID.
            ScenarioStep fourteenStep = new ScenarioStep();
            fourteenStep.UseWhiteRestrictionList();
            fourteenStep.Label = "Scenarios/Goal/Rome/2/13";

            List<Scenario.
                DialogDefinition> fourteenStepDialogs1 = new List<Scenario.DialogDefinition>();
            fourteenStepDialogs1.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/13/1",
                                 "Dialog/Rome/Ploucus_happy",
                                 smallCityCenter.NamePath,
                                 true));

            // ID 1 is the only route to executeCallbacks case 1. That case terminates
            // AnnexGoals[0] and [1] and sets the regions of interest to {15}.
            Trigger fourteenStepTriger1 = new MonsterDefeatedTrigger(true,
                                                                     23,
                                                                     false,
                                                                     false,
                                                                     fourteenStepDialogs1);
            fourteenStepTriger1.SetParticularID(1);
            fourteenStep.AddSingleGoal(fourteenStepTriger1);

            List<Scenario.
                DialogDefinition> fourteenStepDialogs2 = new List<Scenario.DialogDefinition>();
            fourteenStepDialogs2.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/12/1",
                                 "Dialog/Rome/Ploucus_sad",
                                 smallCityCenter.NamePath,
                                 true));
            Trigger fourteenStepTriger2 = new MonsterDefeatedTrigger(false,
                                                                    23,
                                                                    false,
                                                                    true,
                                                                    fourteenStepDialogs2);
            fourteenStep.AddSingleGoal(fourteenStepTriger2);

            List<string> fourteenStepAuthorizedWindows = new List<string>();
            fourteenStepAuthorizedWindows.Add("DialogWindow");
            fourteenStepAuthorizedWindows.Add("UserMenuWindow");
            fourteenStepAuthorizedWindows.Add("StandardInfoPopUp");
            fourteenStepAuthorizedWindows.Add("StandardYesNoPopUp");
            fourteenStepAuthorizedWindows.Add("ParametersWindow");
            fourteenStepAuthorizedWindows.Add("SaveLoadWindow");
            fourteenStepAuthorizedWindows.Add("HeroWindow");
            fourteenStepAuthorizedWindows.Add("SubUnitWindow");
            fourteenStepAuthorizedWindows.Add("QuestWindow");
            fourteenStepAuthorizedWindows.Add("ItemDescriptionWindow");
            fourteenStepAuthorizedWindows.Add("SpecialLocationWindow");
            fourteenStepAuthorizedWindows.Add("FightingResultWindow");
            fourteenStepAuthorizedWindows.Add("RegionWindow");
            fourteenStepAuthorizedWindows.Add("BeginTurnWindow");
            fourteenStepAuthorizedWindows.Add("CityWindow");
            fourteenStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            fourteenStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fourteenStepAuthorizedWindows,
                                                                                     false)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fourteenStepAuthorizedWindows,
                                                                                     true)));
            // This step authorizes more than any other: ending a turn, moving from 18 to 23,
            // starting a fight, selecting city 18 and recruiting there. The recruit entries pass
            // null subunits and army instead of a template army.
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0,CivilizationType.Rome)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new UnitDisplacementEvent(18,
                                                                                          23,
                                                                                          CivilizationType.Rome)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new PuzzleStartingEvent("Fight")));
            // Two UnitRecruitEvent entries are registered, one for the recruit staying in region
            // 18 and one for it going to region 23, next to the RecruitOrderedEvent for 18.
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18,
                                                                                    18,
                                                                                    null,
                                                                                    CivilizationType.Rome,
                                                                                    null)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(18,
                                                                        23,
                                                                        null,
                                                                        CivilizationType.Rome,
                                                                        null)));
           fourteenStep.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(18,
                                                                                     null,
                                                                                     CivilizationType.Rome,
                                                                                     null)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(string.Empty)));
            fourteenStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(18)));
            // Hides both the next-turn and follow arrows, then turns the city arrow on for region
            // 15, the city the fifteenth step upgrades again.
            fourteenStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                GUIManager.SendMessage("activateNextTurnButtonArrow", false);

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("followObjectArrow", followObjectParams);

                followObjectParams = new object[]{true, 15};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                return true;
            };
            AddScenarioStep(fourteenStep);
            #endregion

            #region Fifteen step
            // Second upgrade of the region-15 city, with the same goal event as the third step.
            ScenarioStep fifteenStep = new ScenarioStep();
            fifteenStep.UseWhiteRestrictionList();
            fifteenStep.Label = "Scenarios/Goal/Rome/2/7";

            List<Scenario.
                DialogDefinition> fifteenStepDialogs = new List<Scenario.DialogDefinition>();
            fifteenStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/14/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));

        // ID -1 makes executeCallbacks set _regionsOfInterest to null, undoing the {15} set by
        // case 1 after the fight.
        ScenarioGoal fifteenStepAction = new ScenarioSwitch(new CityUpgradeEvent(15,
                                                                                 CivilizationType.Rome),
                                                            false,
                                                            fifteenStepDialogs);
            fifteenStepAction.SetParticularID(-1);

            fifteenStep.AddSingleGoal(fifteenStepAction);

            List<string> fifthteenStepAuthorizedWindows = new List<string>();
            fifthteenStepAuthorizedWindows.Add("DialogWindow");
            fifthteenStepAuthorizedWindows.Add("UserMenuWindow");
            fifthteenStepAuthorizedWindows.Add("StandardInfoPopUp");
            fifthteenStepAuthorizedWindows.Add("StandardYesNoPopUp");
            fifthteenStepAuthorizedWindows.Add("ParametersWindow");
            fifthteenStepAuthorizedWindows.Add("SaveLoadWindow");
            fifthteenStepAuthorizedWindows.Add("HeroWindow");
            fifthteenStepAuthorizedWindows.Add("SubUnitWindow");
            fifthteenStepAuthorizedWindows.Add("QuestWindow");
            fifthteenStepAuthorizedWindows.Add("SpecialLocationWindow");
            fifthteenStepAuthorizedWindows.Add("RegionWindow");
            fifthteenStepAuthorizedWindows.Add("CityWindow");
            fifthteenStepAuthorizedWindows.Add("ItemDescriptionWindow");
            fifthteenStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            fifthteenStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            fifteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fifthteenStepAuthorizedWindows,
                                                                                     false)));
            fifteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(fifthteenStepAuthorizedWindows,
                                                                                     true)));
            fifteenStep.AddAuthorization(new ScenarioRestrictor(new CityUpgradeEvent(15,
                                                                                     CivilizationType.Rome)));
            fifteenStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
            fifteenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // Hides the city arrow and shows the next-turn arrow before the sixteenth step waits
            // for a turn end.
            fifteenStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                object[] followObjectParams = new object[]{false};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                GUIManager.SendMessage("activateNextTurnButtonArrow", true);
                return true;
            };
            AddScenarioStep(fifteenStep);
            #endregion

            #region Sixteen step
            // Waits for TurnEndingEvent(0, Rome), which is also listed among its authorizations.
            ScenarioStep sixteenStep = new ScenarioStep();
            sixteenStep.UseWhiteRestrictionList();
            sixteenStep.Label = "Scenarios/Goal/Rome/2/11";

        // ID 5 is shared with the second step's goal, so both lead executeCallbacks to set the
        // regions of interest to {15}.
        ScenarioGoal sixteenStepAction = new ScenarioSwitch(new TurnEndingEvent(0,
                                                                                CivilizationType.Rome),
                                                            false,
                                                            null);
            sixteenStepAction.SetParticularID(5);

            sixteenStep.AddSingleGoal(sixteenStepAction);

            List<string> sixteenStepAuthorizedWindows = new List<string>();
            sixteenStepAuthorizedWindows.Add("DialogWindow");
            sixteenStepAuthorizedWindows.Add("HeroWindow");
            sixteenStepAuthorizedWindows.Add("UserMenuWindow");
            sixteenStepAuthorizedWindows.Add("StandardInfoPopUp");
            sixteenStepAuthorizedWindows.Add("StandardYesNoPopUp");
            sixteenStepAuthorizedWindows.Add("ParametersWindow");
            sixteenStepAuthorizedWindows.Add("SaveLoadWindow");
            sixteenStepAuthorizedWindows.Add("SubUnitWindow");
            sixteenStepAuthorizedWindows.Add("QuestWindow");
            sixteenStepAuthorizedWindows.Add("ItemDescriptionWindow");
            sixteenStepAuthorizedWindows.Add("SpecialLocationWindow");
            sixteenStepAuthorizedWindows.Add("RegionWindow");
            sixteenStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            sixteenStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            sixteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(sixteenStepAuthorizedWindows, false)));
            sixteenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(sixteenStepAuthorizedWindows, true)));
            sixteenStep.AddAuthorization(new ScenarioRestrictor(new TurnEndingEvent(0, CivilizationType.Rome)));
            sixteenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            // Swaps the next-turn arrow for the city arrow on region 15, where the final step
            // recruits.
            sixteenStep.step_done = () =>
            {
                GameObject GUIManager = GameObject.Find("GUIManager");

                GUIManager.SendMessage("activateNextTurnButtonArrow", false);

                object[] followObjectParams = new object[]{true, 15};
                GUIManager.SendMessage("activateCityArrow", followObjectParams);
                return true;
            };
            AddScenarioStep(sixteenStep);
            #endregion

            #region Seventeen step
            // Final step: recruit a Tir army in region 15, built like the eleventh step around a
            // one-Tir template army. No step_done is set.
            ScenarioStep seventeenStep = new ScenarioStep();
            seventeenStep.UseWhiteRestrictionList();
            seventeenStep.Label = "Scenarios/Goal/Rome/2/8";

            List<Scenario.
                DialogDefinition> seventeenStepDialogs = new List<Scenario.DialogDefinition>();
            seventeenStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/15/1",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 true));
            seventeenStepDialogs.Add(new Scenario.
                DialogDefinition("Scenarios/Dialog/Rome/2/15/2",
                                 "Dialog/Rome/Ploucus_standard",
                                 smallCityCenter.NamePath,
                                 false));
            // Template army with one Tir. The recruit goal and both recruit authorizations receive
            // it and its SubUnits.
            Army seventeenStepArmy = new Army(string.Empty, CivilizationType.Rome);
            seventeenStepArmy.AddSubUnit(new Tir(CivilizationType.Rome));

            seventeenStep.AddSingleGoal(new ScenarioSwitch(new UnitRecruitEvent(15,
                                                                                15,
                                                                                seventeenStepArmy.SubUnits,
                                                                                CivilizationType.Rome,
                                                                                seventeenStepArmy),
                                                           false,
                                                           null));
            // The step's dialogs sit on this separate GameRunningTrigger rather than on the
            // recruit switch, whose dialog list is null.
            seventeenStep.AddSingleGoal(new GameRunningTrigger(true, true, seventeenStepDialogs));

            List<string> seventeenStepAuthorizedWindows = new List<string>();
            seventeenStepAuthorizedWindows.Add("DialogWindow");
            seventeenStepAuthorizedWindows.Add("HeroWindow");
            seventeenStepAuthorizedWindows.Add("UserMenuWindow");
            seventeenStepAuthorizedWindows.Add("StandardInfoPopUp");
            seventeenStepAuthorizedWindows.Add("StandardYesNoPopUp");
            seventeenStepAuthorizedWindows.Add("ParametersWindow");
            seventeenStepAuthorizedWindows.Add("SaveLoadWindow");
            seventeenStepAuthorizedWindows.Add("SubUnitWindow");
            seventeenStepAuthorizedWindows.Add("QuestWindow");
            seventeenStepAuthorizedWindows.Add("ItemDescriptionWindow");
            seventeenStepAuthorizedWindows.Add("BeginTurnWindow");
            seventeenStepAuthorizedWindows.Add("CityWindow");
            seventeenStepAuthorizedWindows.Add("SpecialLocationWindow");
            seventeenStepAuthorizedWindows.Add("RegionWindow");
            seventeenStepAuthorizedWindows.Add("TrophyUnlockedWindow");
            seventeenStepAuthorizedWindows.Add("DispensableGoalsNotificationWindow");
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(seventeenStepAuthorizedWindows,
                                                                                     false)));
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new WindowRelatedEvent(seventeenStepAuthorizedWindows,
                                                                                     true)));

            seventeenStep.AddAuthorization(new ScenarioRestrictor(new UnitRecruitEvent(15,
                                                                                      15,
                                                                                      seventeenStepArmy.SubUnits,
                                                                                      CivilizationType.Rome,
                                                                                      seventeenStepArmy)));
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new RecruitOrderedEvent(15,
                                                                                         seventeenStepArmy.SubUnits,
                                                                                         CivilizationType.Rome,
                                                                                         seventeenStepArmy)));
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new CitySelectionEvent(15)));
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new CityUnitShoppingEvent(typeof(Tir).Name)));
            // CityBuildingConstructionEvent(15, BuildingType.Tir) is also authorized here. It is
            // the only building construction event any step lists.
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new CityBuildingConstructionEvent(15,BuildingType.Tir)));
            seventeenStep.AddAuthorization(new ScenarioRestrictor(new RegionSelectionEvent(0)));
            AddScenarioStep(seventeenStep);
            #endregion
        #endregion
    }
    /// <summary>
    /// Rebuilds the scenario from a saved node. All reading is done by base(currentNode) and the
    /// body adds nothing, so none of the board setup, windows or step list from the other
    /// constructor runs on this path.
    /// </summary>
    public ScenarioRome1_2(XmlNode currentNode)
        : base(currentNode)
    {

    }

    /// <summary>
    /// Writes this scenario as a "scenario" element. The element node is attached to upperNode only
    /// after the base has written its content into it.
    /// </summary>
    public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
    {
        XmlNode tempNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

        // The type attribute holds the literal text "ScenarioRome1_2", not a value taken from
        // GetType(), so renaming the class leaves this text unchanged.
        XmlAttribute newAttribute = baseDocument.CreateAttribute("type");
        newAttribute.InnerText = "ScenarioRome1_2";
        tempNode.Attributes.Append(newAttribute);

        // The type attribute is appended before ScenarioXMLCreation fills the node, so it is
        // already on the element when the base writes its own attributes and children.
        base.ScenarioXMLCreation(baseDocument, tempNode);

        upperNode.AppendChild(tempNode);
    }

        /// <summary>
        /// Maps the particular IDs set in the constructor to their side effects: changing the
        /// regions of interest, terminating annex goals of the entering window, and re-arming a
        /// search location.
        /// </summary>
        protected override void executeCallbacks(BoardRulesManager boardRulesManager)
        {
            // IDs are handled in the order _accomplishedGoalsIDs enumerates them, and each case
            // replaces _regionsOfInterest rather than adding to it. With IDs 3 then 8 in one call,
            // region 13 is re-armed but the regions of interest end as {23}. An ID with no case
            // here changes nothing.
            foreach (var goal in _accomplishedGoalsIDs)
            {
                switch (goal)
                {
                    // Reported by the sixth step's "Search" start and the fifteenth step's city
                    // upgrade. Setting null drops every region of interest.
                    case -1:
                            _regionsOfInterest = null;
                        break;

                    // From the fourteenth step's (true, …) MonsterDefeatedTrigger. It terminates
                    // the first two annex goals with true, which throws if AnnexGoals has fewer
                    // than two entries, then points the regions of interest at region 15.
                    case 1:
                        this.markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
                        this.markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);

                        _regionsOfInterest = new int[]{15};
                        break;

                    // From the seventh step's success trigger. It terminates only the third annex
                    // goal, so AnnexGoals needs at least three entries.
                    case 2:
                        this.markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
                        break;

                    // From the seventh step's comeback trigger. The search location in region 13
                    // is re-armed before the regions of interest are set to {13}, so the search
                    // there can be started again.
                    case 3:
                        boardRulesManager.BoardState.RearmSearchLocation(13);
                        _regionsOfInterest = new int[]{13};
                        break;

                    // From the first step's GameRunningTrigger. Region 8 is the destination of the
                    // second step's move.
                    case 4:
                        _regionsOfInterest = new int[]{8};
                        break;

                    // Shared by the second step's 15-to-8 move and the sixteenth step's turn end.
                    // Both lead to region 15.
                    case 5:
                            _regionsOfInterest = new int[]{15};
                        break;

                    // From the fourth step's defense construction. Region 13 is the destination of
                    // the fifth step's move.
                    case 6:
                            _regionsOfInterest = new int[]{13};
                        break;

                    // From the eighth step's turn end. Region 18 is the destination of the ninth
                    // step's move.
                    case 7:
                            _regionsOfInterest = new int[]{18};
                        break;

                    // From the eleventh step's recruitment. Region 23 holds the monster the
                    // thirteenth and fourteenth steps lead to.
                    case 8:
                            _regionsOfInterest = new int[]{23};
                        break;
                }
            }
        }
    }
}
