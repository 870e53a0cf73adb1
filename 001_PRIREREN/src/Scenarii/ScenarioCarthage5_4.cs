/*
 * Sets up and runs a Carthage campaign scenario in which Carthage is the human civilization,
 * facing Rome, Grece, Perse and Egypte. The constructor that takes a difficulty writes the opening
 * board straight into the shared BoardRulesManager. It covers players, region owners, cities,
 * armies, ships and the generals each VDLM offers. It then wires a single ScenarioStep out of goal
 * objects that take other goals as constructor inputs, with dialog lists attached to many of them.
 * Goals given a particular ID are matched by executeCallbacks, which turns each ID into a board or
 * interface action such as revealing or closing annex goals, centering the view, dropping
 * reinforcements or executing a Carthage Mythique sub-unit. The XmlNode constructor leaves all
 * state to the base class, and StaticXMLConvert writes the scenario element that records this
 * class's name.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Scenario subclass that also implements ISerializationViaXML. Its per-scenario behaviour
    /// lives in the difficulty constructor, which builds board and goals, and in the
    /// executeCallbacks override, which acts on accomplished goal IDs.
    /// </summary>
    public class ScenarioCarthage5_4:Scenario, ISerializationViaXML
    {
        /// <summary>
        /// The difficulty and the title's localization key go to the base constructor. Everything
        /// after that mutates boardRulesManager.BoardState directly: owners are overwritten and
        /// units are added. Running it against a board already in play would therefore stack a
        /// second set of armies and ships on top of the existing ones.
        /// </summary>
        public ScenarioCarthage5_4(Difficulty difficulty, BoardRulesManager boardRulesManager):base(difficulty, "Scenarios/Carthage/4/Title")
        {
              // Scenario metadata kept on the base class. The soundtrack pair and the scenario ID
              // are stored as given, free mode is switched off, Carthage is recorded as the human
              // civilization and saving is allowed.
              _startupSoundtrack = new KeyValuePair<int, int>(1, 4);
            _scenarioID=19;
           _isFreeMode=false;
           _humanCivilization=PRIREREN.Enums.CivilizationType.Carthage;
           _saveEnabled = true;

           // Five players are registered in this order. Carthage is the only one created with
           // false as the second argument, which matches _humanCivilization above. Carthage and
           // Rome get 0 as the first argument, while Grece, Perse and Egypte get 5000.
           Player player_0 = new Player( 0, false, PRIREREN.Enums.CivilizationType.Carthage, "Carthage");
           boardRulesManager.BoardState.AddPlayer(player_0);
           Player player_1 = new Player( 0, true, PRIREREN.Enums.CivilizationType.Rome, "Romain");
           boardRulesManager.BoardState.AddPlayer(player_1);
           Player player_2 = new Player( 5000, true, PRIREREN.Enums.CivilizationType.Grece, "Grec");
           boardRulesManager.BoardState.AddPlayer(player_2);
           Player player_3 = new Player( 5000, true, PRIREREN.Enums.CivilizationType.Perse, "Perse");
           boardRulesManager.BoardState.AddPlayer(player_3);
           Player player_4 = new Player( 5000, true, PRIREREN.Enums.CivilizationType.Egypte, "Egypte");
           boardRulesManager.BoardState.AddPlayer(player_4);

            // Each civilization's starting regions go through the same pattern: set the owner,
            // then remove any unit already standing there. This leaves the regions empty before
            // the placement loop further down puts the scenario's own armies on them. Carthage
            // starts with the single region 51.
            int[] carthageRegions_1={51};
            for(int rId=0;rId<carthageRegions_1.Length;rId++)
            {
              boardRulesManager.BoardState.UpdateOwner(carthageRegions_1[rId], PRIREREN.Enums.CivilizationType.Carthage);
              // GetUnitForRegion is called twice, once to test for null and once to fetch the unit
              // handed to RemoveUnit.
              if (boardRulesManager.GetUnitForRegion(carthageRegions_1[rId]) != null)
                 boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthageRegions_1[rId]));
            }
            // Carthage's city is looked up through GetCapitalForCivilization rather than by region
            // 51, so it follows whatever region the manager reports as the capital. It gets Build
            // and two Upgrade calls, the same as Rome's city in region 18. The Grece, Perse and
            // Egypte cities get a single Upgrade.
            City city_0 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
            city_0.Build();
            city_0.Upgrade();
            city_0.Upgrade();
            // Rome owns nine regions, among them 47, 33 and 25, which later serve as Carthage's
            // capture targets and reinforcement drop points. Region 37, also a target, and region
            // 72 are not in any ownership list here.
            int[] romeRegions_2={18, 15, 23, 31, 47, 33, 25, 13, 8};
            for(int rId=0;rId<romeRegions_2.Length;rId++)
            {
              boardRulesManager.BoardState.UpdateOwner(romeRegions_2[rId], PRIREREN.Enums.CivilizationType.Rome);
              if (boardRulesManager.GetUnitForRegion(romeRegions_2[rId]) != null)
                 boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romeRegions_2[rId]));
            }
            // Only three of Rome's nine regions get a city: 18 is built and upgraded twice, while
            // 15 and 31 are only built. Regions 23, 47, 33, 25, 13 and 8 are owned without any
            // city being built here.
            City city_1 = boardRulesManager.BoardState.CityForRegion(18);
            city_1.Build();
            city_1.Upgrade();
            city_1.Upgrade();
            City city_2 = boardRulesManager.BoardState.CityForRegion(15);
            city_2.Build();
            City city_3 = boardRulesManager.BoardState.CityForRegion(31);
            city_3.Build();
            // Grece, Perse and Egypte each hold exactly one region (41, 56 and 70), each with one
            // city built and upgraded once, using the same owner-then-clear loop as above.
            int[] greceRegions_3={41};
            for(int rId=0;rId<greceRegions_3.Length;rId++)
            {
              boardRulesManager.BoardState.UpdateOwner(greceRegions_3[rId], PRIREREN.Enums.CivilizationType.Grece);
              if (boardRulesManager.GetUnitForRegion(greceRegions_3[rId]) != null)
                 boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greceRegions_3[rId]));
            }
            City city_4 = boardRulesManager.BoardState.CityForRegion(41);
            city_4.Build();
            city_4.Upgrade();
            int[] perseRegions_4={56};
            for(int rId=0;rId<perseRegions_4.Length;rId++)
            {
              boardRulesManager.BoardState.UpdateOwner(perseRegions_4[rId], PRIREREN.Enums.CivilizationType.Perse);
              if (boardRulesManager.GetUnitForRegion(perseRegions_4[rId]) != null)
                 boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(perseRegions_4[rId]));
            }
            City city_5 = boardRulesManager.BoardState.CityForRegion(56);
            city_5.Build();
            city_5.Upgrade();
            int[] egypteRegions_5={70};
            for(int rId=0;rId<egypteRegions_5.Length;rId++)
            {
              boardRulesManager.BoardState.UpdateOwner(egypteRegions_5[rId], PRIREREN.Enums.CivilizationType.Egypte);
              if (boardRulesManager.GetUnitForRegion(egypteRegions_5[rId]) != null)
                 boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egypteRegions_5[rId]));
            }
            City city_6 = boardRulesManager.BoardState.CityForRegion(70);
            city_6.Build();
            city_6.Upgrade();
            // Two rule switches on the manager. They take no region arguments and are applied
            // once, after ownership and cities are in place and before any unit is placed.
            boardRulesManager.DisableFirstTurn();
            boardRulesManager.SetDynamicCapitals(false);
            // armies collects every unit in the exact order of idRegions below, and the placement
            // loop pairs the two by index. Adding, removing or reordering a unit here therefore
            // needs the same edit in idRegions.
            List<Unit> armies = new List<Unit>();
            // Target regions by index: 51 for the Carthage army, 44 and 38 for the two Carthage
            // ships, 18, 25 and 33 for the three Roman armies, and 41, 56 and 70 for the Grece,
            // Perse and Egypte hero armies. That gives nine entries for nine units. Regions 44 and
            // 38 appear in no ownership list above.
            int[] idRegions=new int[]{51,44,38,18,25,33,41,56,70};


            // Carthage's main army holds a Hero plus one Eclaireur, one Tir and one Infanterie,
            // four sub-units in all. heroUnit_0 is kept in a variable because its NamePath labels
            // the hero's lines in most of the dialog lists below.
            PRIREREN.SubUnits.Hero heroUnit_0 = new PRIREREN.SubUnits.Hero(PRIREREN.Enums.CivilizationType.Carthage);
            Army army_0 = new Army( string.Empty, heroUnit_0.Civilization);
            army_0.AddSubUnit(heroUnit_0);
            army_0.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Carthage));
            army_0.AddSubUnit(new PRIREREN.SubUnits.Tir(PRIREREN.Enums.CivilizationType.Carthage));
            army_0.AddSubUnit(new PRIREREN.SubUnits.Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armies.Add(army_0);

            // Two identical Carthage ships, each carrying one Tir and one Infanterie. Both are
            // reset after placement by the loop below.
            Ship ship_0 = new Ship(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
            ship_0.AddSubUnit(new PRIREREN.SubUnits.Tir(PRIREREN.Enums.CivilizationType.Carthage));
            ship_0.AddSubUnit(new PRIREREN.SubUnits.Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armies.Add(ship_0);

            Ship ship_1 = new Ship(string.Empty, PRIREREN.Enums.CivilizationType.Carthage);
            ship_1.AddSubUnit(new PRIREREN.SubUnits.Tir(PRIREREN.Enums.CivilizationType.Carthage));
            ship_1.AddSubUnit(new PRIREREN.SubUnits.Infanterie(PRIREREN.Enums.CivilizationType.Carthage));
            armies.Add(ship_1);


            // Rome gets a hero army with one Eclaireur, then two armies of a single Eclaireur
            // each. Their civilization is read from player_1, which was created as Rome.
            PRIREREN.SubUnits.Hero heroUnit_1 = new PRIREREN.SubUnits.Hero(PRIREREN.Enums.CivilizationType.Rome);
            Army army_1 = new Army( string.Empty, player_1.Civilization);
            army_1.AddSubUnit(heroUnit_1);
            army_1.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
            armies.Add(army_1);


            Army army_2 = new Army( string.Empty, player_1.Civilization);
            army_2.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
            armies.Add(army_2);


            Army army_3 = new Army( string.Empty, player_1.Civilization);
            army_3.AddSubUnit(new PRIREREN.SubUnits.Eclaireur(PRIREREN.Enums.CivilizationType.Rome));
            armies.Add(army_3);


            // Grece, Perse and Egypte each get an army holding only their hero. These three are
            // the only units given a non-empty name, and "Hero " + 0 evaluates to "Hero 0" for all
            // of them.
            PRIREREN.SubUnits.Hero heroUnit_2 = new PRIREREN.SubUnits.Hero(PRIREREN.Enums.CivilizationType.Grece);
            Army army_4 = new Army("Hero " + 0, heroUnit_2.Civilization);
            army_4.AddSubUnit(heroUnit_2);
            armies.Add(army_4);


            PRIREREN.SubUnits.Hero heroUnit_3 = new PRIREREN.SubUnits.Hero(PRIREREN.Enums.CivilizationType.Perse);
            Army army_5 = new Army("Hero " + 0, heroUnit_3.Civilization);
            army_5.AddSubUnit(heroUnit_3);
            armies.Add(army_5);


            PRIREREN.SubUnits.Hero heroUnit_4 = new PRIREREN.SubUnits.Hero(PRIREREN.Enums.CivilizationType.Egypte);
            Army army_6 = new Army("Hero " + 0, heroUnit_4.Civilization);
            army_6.AddSubUnit(heroUnit_4);
            armies.Add(army_6);


            // Places armies[i] at idRegions[i]. The loop is bounded by armies.Count, so an extra
            // army without a matching region would index past the end of idRegions and throw,
            // while an extra region would simply be ignored.
            for (int i = 0; i< armies.Count; i++)
            {
                boardRulesManager.BoardState.AddUnit(armies[i], idRegions[i]);
                // Ships get their movement points reset right after being added to the board. Land
                // armies are placed without that step.
                if (armies[i] is Ship)
                    (armies[i] as Ship).ResetMovementPoints();
            }

            // Each VDLM is found by asking MapInfo for the VDLM region of a civilization and
            // fetching the object for that region from the board state. Its GeneralToSoldList is
            // then filled with General0 to General4 of the same civilization, in that order.
            VDLM vdlm_0 = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Grece));
            vdlm_0.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Grece));
vdlm_0.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Grece));
vdlm_0.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Grece));
            vdlm_0.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Grece));
            vdlm_0.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Grece));
            VDLM vdlm_1 = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Perse));
            vdlm_1.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Perse));
vdlm_1.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Perse));
vdlm_1.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Perse));
vdlm_1.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Perse));
vdlm_1.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Perse));
            VDLM vdlm_2 = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Egypte));
            vdlm_2.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Egypte));
vdlm_2.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Egypte));
vdlm_2.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Egypte));
vdlm_2.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Egypte));
vdlm_2.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Egypte));
            // Carthage's list receives General0, General1, General2 and General4 only. The
            // General3 built on the next line is kept in UNIVGeneral3 and never added, so this
            // list ends with four entries against five for every other VDLM here.
            VDLM vdlm_3 = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Carthage));
            vdlm_3.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Carthage));
vdlm_3.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Carthage));
vdlm_3.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Carthage));
            // UNIVGeneral3 is used further down only for its NamePath, which labels the Famfathal
            // lines in the dialog of TurnNumberAfterGoalSwitchTrigger [2].
            PRIREREN.SubUnits.General3 UNIVGeneral3 = new PRIREREN.SubUnits.General3(PRIREREN.Enums.CivilizationType.Carthage);
            vdlm_3.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Carthage));


            // Rome's VDLM is filled last, with all five generals, using the same lookup pattern as
            // the others.
            VDLM vdlm_4 = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(PRIREREN.Enums.CivilizationType.Rome));
            vdlm_4.GeneralToSoldList.Add(new General0(PRIREREN.Enums.CivilizationType.Rome));
vdlm_4.GeneralToSoldList.Add(new General1(PRIREREN.Enums.CivilizationType.Rome));
vdlm_4.GeneralToSoldList.Add(new General2(PRIREREN.Enums.CivilizationType.Rome));
vdlm_4.GeneralToSoldList.Add(new General3(PRIREREN.Enums.CivilizationType.Rome));
            vdlm_4.GeneralToSoldList.Add(new General4(PRIREREN.Enums.CivilizationType.Rome));


            // Three dispensable goals, each built from a localization key, a boolean and an
            // integer. The first is created with false and 7000, the second and third with true
            // and 5000. executeCallbacks reaches AnnexGoals at indexes 0, 1 and 2 of the window
            // built from this list.
            List<Scenario.VisualGoalContainer> dispensableVisualGoals=new List<Scenario.VisualGoalContainer>();
            dispensableVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Carthage/4/DispensableObjective/1", false, 7000));
            dispensableVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Carthage/4/DispensableObjective/2", true, 5000));
            dispensableVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Carthage/4/DispensableObjective/3", true, 5000));
            // A single main goal, created with false and 0.
            List<Scenario.VisualGoalContainer> mainVisualGoals=new List<Scenario.VisualGoalContainer>();
            mainVisualGoals.Add(new Scenario.VisualGoalContainer("Scenarios/Carthage/4/MainObjective", false, 0));
            // The entering window and the victory window receive the same two list instances and
            // the same visual path. The entering window also gets the annex key and a
            // failure-message key, and its title comes from MissionTitleLocalizationID on the base
            // class.
            _currentEnteringWindowDefinition=new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Carthage/4/Annex", "Windows/InGameCampaignWindows/Carthage/visual_4", mainVisualGoals, dispensableVisualGoals, "Scenarios/Carthage/4/FailureMessage");
            _victoryWindowDefinition=new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Carthage/visual_4", "Scenarios/Dialog/Carthage/4/Victory", mainVisualGoals, dispensableVisualGoals);

            //=========================================Define script ScenarioStep [0]
            ScenarioStep scenarioStep_0 = new ScenarioStep();
            //=========================================Define script GameRunningTrigger [1]
            List<DialogDefinition> LStrGameRunningTrigger_1=new List<DialogDefinition>();
// Each DialogDefinition takes a text key, a second key naming a character and mood, a speaker-name
// path and a boolean. In these lists the boolean flips whenever the speaker changes and stays the
// same when one speaker continues.
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/1", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/3", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", true));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/5", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", true));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/7", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", true));
LStrGameRunningTrigger_1.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/1/8", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
// The eight-line intro dialog hangs on a GameRunningTrigger. gameRunningTrigger_0 is kept because
// two turn-count triggers, [2] and [47], are anchored to it.
GameRunningTrigger gameRunningTrigger_0 = new GameRunningTrigger(true, false, LStrGameRunningTrigger_1);
scenarioStep_0.AddSingleGoal(gameRunningTrigger_0);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [2]
            List<DialogDefinition> LStrTurnNumberAfterGoalSwitchTrigger_2=new List<DialogDefinition>();
LStrTurnNumberAfterGoalSwitchTrigger_2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/1", "Dialog/Carthage/Famfathal_happy", UNIVGeneral3.NamePath, true));
LStrTurnNumberAfterGoalSwitchTrigger_2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/2", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, false));
LStrTurnNumberAfterGoalSwitchTrigger_2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/3", "Dialog/Carthage/Famfathal_happy", UNIVGeneral3.NamePath, true));
LStrTurnNumberAfterGoalSwitchTrigger_2.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/2/4", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
// Anchored to gameRunningTrigger_0 with a count of 1 for Carthage. Trigger [47] near the end uses
// the same anchor with a count of 2.
scenarioStep_0.AddSingleGoal(new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger_0, 1, PRIREREN.Enums.CivilizationType.Carthage, true, true, LStrTurnNumberAfterGoalSwitchTrigger_2));
            //=========================================Define script TerritoryOwnershipTrigger [3]
            List<DialogDefinition> LStrTerritoryOwnershipTrigger_3=new List<DialogDefinition>();
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/1", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/3", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/4", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/5", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/6", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/7", "Dialog/Carthage/Abrial_interrogative", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/8", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/9", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/10", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/11", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/12", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/13", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/14", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/15", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, true));
LStrTerritoryOwnershipTrigger_3.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/14/16", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
// Watches Carthage ownership of region 72 and is built with null dialog.
// LStrTerritoryOwnershipTrigger_3, assembled just above, is passed instead to the combinative
// triggers [5] and [6].
TerritoryOwnershipTrigger territoryOwnershipTrigger_0 = new TerritoryOwnershipTrigger(new List<CivilizationType>(new CivilizationType[]{PRIREREN.Enums.CivilizationType.Carthage}), false, 72, false, true, null);
scenarioStep_0.AddSingleGoal(territoryOwnershipTrigger_0);
            //=========================================Define script ScenarioSwitch [4]
            ScenarioSwitch scenarioswitch_0 = new ScenarioSwitch(new TerritoryTakingEvent(PRIREREN.Enums.CivilizationType.Carthage, 47), true);
// Tracks Carthage taking region 47. The same region is watched again by the presence trigger [13]
// and the ownership trigger [15], and it is the target of callbacks 7 and 8.
scenarioStep_0.AddSingleGoal(scenarioswitch_0);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [5]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_0 = new CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger_0, true, scenarioswitch_0, false, false, true, true, LStrTerritoryOwnershipTrigger_3);
// [5] and [6] combine the same pair, region 72 ownership and the region 47 taking switch, with
// mirrored flags. [5] passes true for the first input and false for the second, and [6] does the
// reverse. Both carry the same region-72 dialog list.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_0);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [6]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_1 = new CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger_0, false, scenarioswitch_0, true, true, true, true, LStrTerritoryOwnershipTrigger_3);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_1);
            //=========================================Define script PermutativeAccomplishedGoalsTrigger [7]
            PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger_0 = new PermutativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger_0, combinativeAccomplishedGoalsTrigger_1, true, false, true, true);
// The permutative trigger takes [5] and [6] as its two inputs. Its ID 1 is handled in
// executeCallbacks by unhiding AnnexGoals[2].
permutativeAccomplishedGoalsTrigger_0.SetParticularID(1);
scenarioStep_0.AddSingleGoal(permutativeAccomplishedGoalsTrigger_0);
            //=========================================Define script ScenarioSwitch [8]
            List<DialogDefinition> LStrScenarioSwitch_8=new List<DialogDefinition>();
LStrScenarioSwitch_8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/1", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
LStrScenarioSwitch_8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/2", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
LStrScenarioSwitch_8.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/16/3", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
// Watches trading of item 26 (the event is built with true) and plays dialog 16. Its ID 2 makes
// executeCallbacks mark AnnexGoals[2] as terminated with true.
ScenarioSwitch scenarioswitch_1 = new ScenarioSwitch(new ItemTradingEvent(26, true), true, LStrScenarioSwitch_8);
scenarioswitch_1.SetParticularID(2);
scenarioStep_0.AddSingleGoal(scenarioswitch_1);
            //=========================================Define script ScenarioSwitch [9]
            ScenarioSwitch scenarioswitch_2 = new ScenarioSwitch(new ItemDestructionEvent(26), true);
// A second switch on item 26, this time on its destruction. It feeds [10] with true and [14] with
// false.
scenarioStep_0.AddSingleGoal(scenarioswitch_2);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [10]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_2 = new CombinativeAccomplishedGoalsTrigger(scenarioswitch_2, true, scenarioswitch_1, false, false, true, true);
// [10] pairs the destruction of item 26 (true) with the trading switch (false). [11] and [12] are
// chained on it, and [12] carries ID 3.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_2);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [11]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_11=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
LStrScenarioGoalAccomplishedTrigger_11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/2", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrScenarioGoalAccomplishedTrigger_11.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/17/3", "Dialog/Carthage/Abrial_standard", vdlm_3.NamePath, true));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_11 = new ScenarioGoalAccomplishedTrigger(combinativeAccomplishedGoalsTrigger_2, true, true, true, LStrScenarioGoalAccomplishedTrigger_11);
// Dialog 17 is attached to the goal built on [10], and [12] is built on this one in turn.
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_11);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [12]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_12 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_11, true, true, true);
// ID 3 marks AnnexGoals[2] terminated with false, the counterpart of ID 2's true. It sits one link
// further down the chain than the dialog of [11].
scenariogoalaccomplishedtrigger_12.SetParticularID(3);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_12);
            //=========================================Define script SubUnitTypePresenceAtTerritoryTrigger [13]
            SubUnitTypePresenceAtTerritoryTrigger subunittypepresenceatterritorytrigger_13 = new SubUnitTypePresenceAtTerritoryTrigger(typeof(PRIREREN.SubUnits.Personnage), PRIREREN.Enums.CivilizationType.Carthage, 47, true, true);
// Watches for a Personnage-typed sub-unit of Carthage in region 47. It is combined in [14] with
// the item-destruction switch.
scenarioStep_0.AddSingleGoal(subunittypepresenceatterritorytrigger_13);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [14]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_14=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/2", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/3", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/4", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_14.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/15/5", "Dialog/Carthage/Infanterie_laugh", "Carthage/Infanterie/Name", true));
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_3 = new CombinativeAccomplishedGoalsTrigger(subunittypepresenceatterritorytrigger_13, true, scenarioswitch_2, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_14);
// [14] pairs the presence goal (true) with the destruction switch (false) and plays dialog 15. It
// has no particular ID, so no case in executeCallbacks follows from it.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_3);
            //=========================================Define script TerritoryOwnershipTrigger [15]
            TerritoryOwnershipTrigger territoryOwnershipTrigger_1 = new TerritoryOwnershipTrigger(new List<CivilizationType>(new CivilizationType[]{PRIREREN.Enums.CivilizationType.Carthage}), false, 47, false, true, null);
// [15], [17], [19] and [21] each watch Carthage ownership of one region (47, 33, 25 and 37), all
// with null dialog.
scenarioStep_0.AddSingleGoal(territoryOwnershipTrigger_1);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [16]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_16=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_16.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/4/1", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, true));
LStrScenarioGoalAccomplishedTrigger_16.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/4/2", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, false));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_16 = new ScenarioGoalAccomplishedTrigger(territoryOwnershipTrigger_1, true, true, true, LStrScenarioGoalAccomplishedTrigger_16);
// Dialogs 4, 5, 6 and 7 are attached to the goal-accomplished triggers built on the ownership
// goals for 47, 33, 25 and 37 respectively, not to the ownership goals themselves.
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_16);
            //=========================================Define script TerritoryOwnershipTrigger [17]
            TerritoryOwnershipTrigger territoryOwnershipTrigger_2 = new TerritoryOwnershipTrigger(new List<CivilizationType>(new CivilizationType[]{PRIREREN.Enums.CivilizationType.Carthage}), false, 33, false, true, null);
scenarioStep_0.AddSingleGoal(territoryOwnershipTrigger_2);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [18]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_18=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/5/1", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, true));
LStrScenarioGoalAccomplishedTrigger_18.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/5/2", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, false));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_18 = new ScenarioGoalAccomplishedTrigger(territoryOwnershipTrigger_2, true, true, true, LStrScenarioGoalAccomplishedTrigger_18);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_18);
            //=========================================Define script TerritoryOwnershipTrigger [19]
            TerritoryOwnershipTrigger territoryOwnershipTrigger_3 = new TerritoryOwnershipTrigger(new List<CivilizationType>(new CivilizationType[]{PRIREREN.Enums.CivilizationType.Carthage}), false, 25, false, true, null);
scenarioStep_0.AddSingleGoal(territoryOwnershipTrigger_3);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [20]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_20=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/2", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, false));
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/4", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/5", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrScenarioGoalAccomplishedTrigger_20.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/6/6", "Dialog/Carthage/Cedelhabal_laugh", heroUnit_0.NamePath, false));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_20 = new ScenarioGoalAccomplishedTrigger(territoryOwnershipTrigger_3, true, true, true, LStrScenarioGoalAccomplishedTrigger_20);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_20);
            //=========================================Define script TerritoryOwnershipTrigger [21]
            TerritoryOwnershipTrigger territoryOwnershipTrigger_4 = new TerritoryOwnershipTrigger(new List<CivilizationType>(new CivilizationType[]{PRIREREN.Enums.CivilizationType.Carthage}), false, 37, false, true, null);
scenarioStep_0.AddSingleGoal(territoryOwnershipTrigger_4);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [22]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_22=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/1", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, true));
LStrScenarioGoalAccomplishedTrigger_22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
LStrScenarioGoalAccomplishedTrigger_22.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/7/3", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_22 = new ScenarioGoalAccomplishedTrigger(territoryOwnershipTrigger_4, true, true, true, LStrScenarioGoalAccomplishedTrigger_22);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_22);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [23]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_4 = new CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger_1, true, territoryOwnershipTrigger_2, true, false, false, true);
// [23] joins 47 and 33, [24] joins 25 and 37, and [25] joins those two. [25] therefore combines
// all four ownership goals, with true on every input.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_4);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [24]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_5 = new CombinativeAccomplishedGoalsTrigger(territoryOwnershipTrigger_3, true, territoryOwnershipTrigger_4, true, false, false, true);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_5);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [25]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_6 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger_4, true, combinativeAccomplishedGoalsTrigger_5, true, false, false, true);
// [25] is referenced by [26] with true and by [40] with false.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_6);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [26]
            List<DialogDefinition> LStrScenarioGoalAccomplishedTrigger_26=new List<DialogDefinition>();
LStrScenarioGoalAccomplishedTrigger_26.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrScenarioGoalAccomplishedTrigger_26.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/2", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrScenarioGoalAccomplishedTrigger_26.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrScenarioGoalAccomplishedTrigger_26.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/4", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
LStrScenarioGoalAccomplishedTrigger_26.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/8/5", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_26 = new ScenarioGoalAccomplishedTrigger(combinativeAccomplishedGoalsTrigger_6, true, true, true, LStrScenarioGoalAccomplishedTrigger_26);
// [26] plays dialog 8 and carries ID 4, for which executeCallbacks unhides AnnexGoals[1] and marks
// AnnexGoals[0] terminated with true. It is also the anchor of the turn counters [36] to [39] and
// an input of [40] and [48].
scenariogoalaccomplishedtrigger_26.SetParticularID(4);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_26);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [28]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_28 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_26, true, true, true);
// [28] to [35] form a straight chain, each built on the previous one and carrying the consecutive
// IDs 7 to 14. In executeCallbacks each odd ID centers the view on a region (47, 33, 37, 25), and
// the following even ID drops one reinforcement there.
scenariogoalaccomplishedtrigger_28.SetParticularID(7);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_28);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [29]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_29 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_28, true, true, true);
scenariogoalaccomplishedtrigger_29.SetParticularID(8);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_29);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [30]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_30 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_29, true, true, true);
scenariogoalaccomplishedtrigger_30.SetParticularID(9);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_30);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [31]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_31 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_30, true, true, true);
scenariogoalaccomplishedtrigger_31.SetParticularID(10);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_31);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [32]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_32 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_31, true, true, true);
scenariogoalaccomplishedtrigger_32.SetParticularID(11);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_32);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [33]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_33 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_32, true, true, true);
scenariogoalaccomplishedtrigger_33.SetParticularID(12);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_33);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [34]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_34 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_33, true, true, true);
scenariogoalaccomplishedtrigger_34.SetParticularID(13);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_34);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [35]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_35 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_34, true, true, true);
scenariogoalaccomplishedtrigger_35.SetParticularID(14);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_35);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [36]
            TurnNumberAfterGoalSwitchTrigger turnnumberaftergoalswitchtrigger_36 = new TurnNumberAfterGoalSwitchTrigger(scenariogoalaccomplishedtrigger_26, 14, PRIREREN.Enums.CivilizationType.Carthage, true, true);
// Four counters anchored to [26] for Carthage, with counts 14, 13, 9 and 4. Each one feeds a
// combinative trigger below that pairs it with [40].
scenarioStep_0.AddSingleGoal(turnnumberaftergoalswitchtrigger_36);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [37]
            TurnNumberAfterGoalSwitchTrigger turnnumberaftergoalswitchtrigger_37 = new TurnNumberAfterGoalSwitchTrigger(scenariogoalaccomplishedtrigger_26, 13, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(turnnumberaftergoalswitchtrigger_37);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [38]
            TurnNumberAfterGoalSwitchTrigger turnnumberaftergoalswitchtrigger_38 = new TurnNumberAfterGoalSwitchTrigger(scenariogoalaccomplishedtrigger_26, 9, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(turnnumberaftergoalswitchtrigger_38);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [39]
            TurnNumberAfterGoalSwitchTrigger turnnumberaftergoalswitchtrigger_39 = new TurnNumberAfterGoalSwitchTrigger(scenariogoalaccomplishedtrigger_26, 4, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(turnnumberaftergoalswitchtrigger_39);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [40]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_7 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger_6, false, scenariogoalaccomplishedtrigger_26, true, false, true, true);
// [40] takes the four-region goal [25] with false and [26] with true. It is the second input of
// [41] to [44] with false, and of [45] with true.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_7);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [41]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_41=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_41.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/12/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_41.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/12/2", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_8 = new CombinativeAccomplishedGoalsTrigger(turnnumberaftergoalswitchtrigger_36, true, combinativeAccomplishedGoalsTrigger_7, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_41);
// [41] pairs the 14-count counter (true) with [40] (false) and plays dialog 12. Its ID 5 marks
// AnnexGoals[1] terminated with true.
combinativeAccomplishedGoalsTrigger_8.SetParticularID(5);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_8);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [42]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_42=new List<DialogDefinition>();
// These three dialog lists are built before their triggers and are paired crosswise. List [44]
// (dialog 11) goes with the 13-count counter, list [43] (dialog 10) with the 9-count one, and list
// [42] (dialog 9) with the 4-count one.
LStrCombinativeAccomplishedGoalsTrigger_42.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_42.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/2", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
LStrCombinativeAccomplishedGoalsTrigger_42.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_42.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/9/4", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [43]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_43=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_43.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/1", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_43.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/2", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
LStrCombinativeAccomplishedGoalsTrigger_43.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/3", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_43.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/4", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", false));
LStrCombinativeAccomplishedGoalsTrigger_43.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/10/5", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", true));
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [44]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_44=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_44.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/1", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_44.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/2", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
LStrCombinativeAccomplishedGoalsTrigger_44.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/3", "Dialog/Carthage/Eclaireur_standard", "Carthage/Eclaireur/Name", true));
LStrCombinativeAccomplishedGoalsTrigger_44.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/11/4", "Dialog/Carthage/Infanterie_standard", "Carthage/Infanterie/Name", false));
// Same shape as [41]: each counter goes in with true and [40] with false. None of them carries a
// particular ID, so no callback in executeCallbacks is tied to them.
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_9 = new CombinativeAccomplishedGoalsTrigger(turnnumberaftergoalswitchtrigger_37, true, combinativeAccomplishedGoalsTrigger_7, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_44);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_9);
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_10 = new CombinativeAccomplishedGoalsTrigger(turnnumberaftergoalswitchtrigger_38, true, combinativeAccomplishedGoalsTrigger_7, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_43);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_10);
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_11 = new CombinativeAccomplishedGoalsTrigger(turnnumberaftergoalswitchtrigger_39, true, combinativeAccomplishedGoalsTrigger_7, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_42);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_11);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [45]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_45=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_45.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCombinativeAccomplishedGoalsTrigger_45.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/2", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_45.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCombinativeAccomplishedGoalsTrigger_45.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/13/4", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
// [45] mirrors [41], taking the 14-count counter with false and [40] with true, and plays dialog
// 13. Its ID 6 marks AnnexGoals[1] terminated with false, so IDs 5 and 6 are the true and false
// closings of that annex goal.
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_12 = new CombinativeAccomplishedGoalsTrigger(turnnumberaftergoalswitchtrigger_36, false, combinativeAccomplishedGoalsTrigger_7, true, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_45);
combinativeAccomplishedGoalsTrigger_12.SetParticularID(6);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_12);
            //=========================================Define script PermutativeAccomplishedGoalsTrigger [46]
            PermutativeAccomplishedGoalsTrigger permutativeAccomplishedGoalsTrigger_1 = new PermutativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger_12, combinativeAccomplishedGoalsTrigger_8, true, false, true, true);
// [46] takes [45] and [41] as its pair, as [7] does for [5] and [6]. It has no ID of its own and
// is used as the second input of [49].
scenarioStep_0.AddSingleGoal(permutativeAccomplishedGoalsTrigger_1);
            //=========================================Define script TurnNumberAfterGoalSwitchTrigger [47]
            TurnNumberAfterGoalSwitchTrigger turnnumberaftergoalswitchtrigger_47 = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger_0, 2, PRIREREN.Enums.CivilizationType.Carthage, true, true);
// Second counter on the intro trigger, with a count of 2 for Carthage.
scenarioStep_0.AddSingleGoal(turnnumberaftergoalswitchtrigger_47);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [48]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_13 = new CombinativeAccomplishedGoalsTrigger(scenariogoalaccomplishedtrigger_26, false, turnnumberaftergoalswitchtrigger_47, true, false, true, true);
// [48] combines [26] with false and the 2-count counter with true. [49] then adds [46] with false
// and plays dialog 3.
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_13);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [49]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_49=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/2", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/4", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/5", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/6", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, false));
LStrCombinativeAccomplishedGoalsTrigger_49.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/3/7", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_14 = new CombinativeAccomplishedGoalsTrigger(combinativeAccomplishedGoalsTrigger_13, true, permutativeAccomplishedGoalsTrigger_1, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_49);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_14);
            //=========================================Define script CityBuildingNumberOnBoardTrigger [50]
            List<DialogDefinition> LStrCityBuildingNumberOnBoardTrigger_50=new List<DialogDefinition>();
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/1", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/3", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/5", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrCityBuildingNumberOnBoardTrigger_50.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/18/7", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
// Four Carthage temple-count triggers with thresholds 1, 2, 3 and 4 carry dialogs 18, 19 and 20.
// The fourth is built with null, and its list LStrCityBuildingNumberOnBoardTrigger_53 (dialog 21)
// is passed to [65] instead.
CityBuildingNumberOnBoardTrigger citybuildingnumberonboardtrigger_50 = new CityBuildingNumberOnBoardTrigger(1, PRIREREN.Enums.BuildingType.Temple, PRIREREN.Enums.CivilizationType.Carthage, true, true, LStrCityBuildingNumberOnBoardTrigger_50);
scenarioStep_0.AddSingleGoal(citybuildingnumberonboardtrigger_50);
            //=========================================Define script CityBuildingNumberOnBoardTrigger [51]
            List<DialogDefinition> LStrCityBuildingNumberOnBoardTrigger_51=new List<DialogDefinition>();
LStrCityBuildingNumberOnBoardTrigger_51.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/1", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCityBuildingNumberOnBoardTrigger_51.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
LStrCityBuildingNumberOnBoardTrigger_51.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/3", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", true));
LStrCityBuildingNumberOnBoardTrigger_51.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/19/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
CityBuildingNumberOnBoardTrigger citybuildingnumberonboardtrigger_51 = new CityBuildingNumberOnBoardTrigger(2, PRIREREN.Enums.BuildingType.Temple, PRIREREN.Enums.CivilizationType.Carthage, true, true, LStrCityBuildingNumberOnBoardTrigger_51);
scenarioStep_0.AddSingleGoal(citybuildingnumberonboardtrigger_51);
            //=========================================Define script CityBuildingNumberOnBoardTrigger [52]
            List<DialogDefinition> LStrCityBuildingNumberOnBoardTrigger_52=new List<DialogDefinition>();
LStrCityBuildingNumberOnBoardTrigger_52.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/1", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_52.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/2", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, false));
LStrCityBuildingNumberOnBoardTrigger_52.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/3", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_52.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/4", "Dialog/Carthage/Abrial_happy", vdlm_3.NamePath, false));
LStrCityBuildingNumberOnBoardTrigger_52.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/20/5", "Dialog/Carthage/Cedelhabal_laugh", heroUnit_0.NamePath, true));
CityBuildingNumberOnBoardTrigger citybuildingnumberonboardtrigger_52 = new CityBuildingNumberOnBoardTrigger(3, PRIREREN.Enums.BuildingType.Temple, PRIREREN.Enums.CivilizationType.Carthage, true, true, LStrCityBuildingNumberOnBoardTrigger_52);
scenarioStep_0.AddSingleGoal(citybuildingnumberonboardtrigger_52);
            //=========================================Define script CityBuildingNumberOnBoardTrigger [53]
            List<DialogDefinition> LStrCityBuildingNumberOnBoardTrigger_53=new List<DialogDefinition>();
LStrCityBuildingNumberOnBoardTrigger_53.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/1", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_53.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrCityBuildingNumberOnBoardTrigger_53.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/3", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCityBuildingNumberOnBoardTrigger_53.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/21/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
CityBuildingNumberOnBoardTrigger citybuildingnumberonboardtrigger_53 = new CityBuildingNumberOnBoardTrigger(4, PRIREREN.Enums.BuildingType.Temple, PRIREREN.Enums.CivilizationType.Carthage, true, true, null);
scenarioStep_0.AddSingleGoal(citybuildingnumberonboardtrigger_53);
            //=========================================Define script AllSubUnitTypeOccurenceEncounteredMeter [54]
            List<DialogDefinition> LStrAllSubUnitTypeOccurenceEncounteredMeter_54=new List<DialogDefinition>();
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/1", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/3", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/5", "Dialog/Carthage/Molock_standard", "Carthage/Mythique/Name", true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/6", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/7", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/8", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/9", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/10", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/11", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_54.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/22/12", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
// Meters on Carthage sub-units of type Mythique with counts 1 to 4, all built without dialog.
// Dialogs 22, 23 and 24 go to the goal-accomplished triggers [58], [60] and [62], built on the
// first three meters.
AllSubUnitTypeOccurenceEncounteredMeter allsubunittypeoccurenceencounteredmeter_54 = new AllSubUnitTypeOccurenceEncounteredMeter(typeof(PRIREREN.SubUnits.Mythique), 1, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(allsubunittypeoccurenceencounteredmeter_54);
            //=========================================Define script AllSubUnitTypeOccurenceEncounteredMeter [55]
            List<DialogDefinition> LStrAllSubUnitTypeOccurenceEncounteredMeter_55=new List<DialogDefinition>();
LStrAllSubUnitTypeOccurenceEncounteredMeter_55.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/1", "Dialog/Carthage/Cedelhabal_happy", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_55.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
LStrAllSubUnitTypeOccurenceEncounteredMeter_55.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/3", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_55.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/23/4", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
AllSubUnitTypeOccurenceEncounteredMeter allsubunittypeoccurenceencounteredmeter_55 = new AllSubUnitTypeOccurenceEncounteredMeter(typeof(PRIREREN.SubUnits.Mythique), 2, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(allsubunittypeoccurenceencounteredmeter_55);
            //=========================================Define script AllSubUnitTypeOccurenceEncounteredMeter [56]
            List<DialogDefinition> LStrAllSubUnitTypeOccurenceEncounteredMeter_56=new List<DialogDefinition>();
LStrAllSubUnitTypeOccurenceEncounteredMeter_56.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/24/1", "Dialog/Carthage/Molock_standard", "Carthage/Mythique/Name", true));
LStrAllSubUnitTypeOccurenceEncounteredMeter_56.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/24/2", "Dialog/Carthage/Baal_standard", "Scenarios/AdditionnalCharacters/Baal", false));
AllSubUnitTypeOccurenceEncounteredMeter allsubunittypeoccurenceencounteredmeter_56 = new AllSubUnitTypeOccurenceEncounteredMeter(typeof(PRIREREN.SubUnits.Mythique), 3, PRIREREN.Enums.CivilizationType.Carthage, true, true);
scenarioStep_0.AddSingleGoal(allsubunittypeoccurenceencounteredmeter_56);
            //=========================================Define script AllSubUnitTypeOccurenceEncounteredMeter [57]
AllSubUnitTypeOccurenceEncounteredMeter allsubunittypeoccurenceencounteredmeter_57 = new AllSubUnitTypeOccurenceEncounteredMeter(typeof(PRIREREN.SubUnits.Mythique), 4, PRIREREN.Enums.CivilizationType.Carthage, true, true);
// The count-4 meter gets no dialog and no goal-accomplished follow-up. It only feeds [64], [65]
// and [66] together with the count-4 temple trigger.
scenarioStep_0.AddSingleGoal(allsubunittypeoccurenceencounteredmeter_57);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [58]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_58 = new ScenarioGoalAccomplishedTrigger(allsubunittypeoccurenceencounteredmeter_54, true, true, true, LStrAllSubUnitTypeOccurenceEncounteredMeter_54);
// [58], [60] and [62] each play their meter's dialog. [59], [61] and [63], built on them, all
// carry ID 15, so three separate goals lead to the same Mythique callback.
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_58);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [59]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_59 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_58, true, true, true);
scenariogoalaccomplishedtrigger_59.SetParticularID(15);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_59);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [60]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_60 = new ScenarioGoalAccomplishedTrigger(allsubunittypeoccurenceencounteredmeter_55, true, true, true, LStrAllSubUnitTypeOccurenceEncounteredMeter_55);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_60);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [61]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_61 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_60, true, true, true);
scenariogoalaccomplishedtrigger_61.SetParticularID(15);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_61);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [62]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_62 = new ScenarioGoalAccomplishedTrigger(allsubunittypeoccurenceencounteredmeter_56, true, true, true, LStrAllSubUnitTypeOccurenceEncounteredMeter_56);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_62);
            //=========================================Define script ScenarioGoalAccomplishedTrigger [63]
            ScenarioGoalAccomplishedTrigger scenariogoalaccomplishedtrigger_63 = new ScenarioGoalAccomplishedTrigger(scenariogoalaccomplishedtrigger_62, true, true, true);
scenariogoalaccomplishedtrigger_63.SetParticularID(15);
scenarioStep_0.AddSingleGoal(scenariogoalaccomplishedtrigger_63);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [64]
            List<DialogDefinition> LStrCombinativeAccomplishedGoalsTrigger_64=new List<DialogDefinition>();
LStrCombinativeAccomplishedGoalsTrigger_64.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/1", "Dialog/Carthage/Cedelhabal_standard", heroUnit_0.NamePath, true));
LStrCombinativeAccomplishedGoalsTrigger_64.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/2", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
LStrCombinativeAccomplishedGoalsTrigger_64.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/3", "Dialog/Carthage/Cedelhabal_interrogative", heroUnit_0.NamePath, true));
LStrCombinativeAccomplishedGoalsTrigger_64.Add(new DialogDefinition("Scenarios/Dialog/Carthage/4/25/4", "Dialog/Carthage/Tanit_standard", "Scenarios/AdditionnalCharacters/Tanit", false));
// [64] takes the count-4 meter with true and the count-4 temple trigger with false, and plays
// dialog 25. [65] swaps the flags and plays dialog 21. [66] passes true for both and, unlike the
// others, false as its last boolean.
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_15 = new CombinativeAccomplishedGoalsTrigger(allsubunittypeoccurenceencounteredmeter_57, true, citybuildingnumberonboardtrigger_53, false, false, true, true, LStrCombinativeAccomplishedGoalsTrigger_64);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_15);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [65]
CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_16 = new CombinativeAccomplishedGoalsTrigger(allsubunittypeoccurenceencounteredmeter_57, false, citybuildingnumberonboardtrigger_53, true, false, true, true, LStrCityBuildingNumberOnBoardTrigger_53);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_16);
            //=========================================Define script CombinativeAccomplishedGoalsTrigger [66]
            CombinativeAccomplishedGoalsTrigger combinativeAccomplishedGoalsTrigger_17 = new CombinativeAccomplishedGoalsTrigger(allsubunittypeoccurenceencounteredmeter_57, true, citybuildingnumberonboardtrigger_53, true, false, true, false);
scenarioStep_0.AddSingleGoal(combinativeAccomplishedGoalsTrigger_17);
            //=========================================Define script CivilizationWipedTrigger [67]
            CivilizationWipedTrigger civilizationwipedtrigger_67 = new CivilizationWipedTrigger(PRIREREN.Enums.CivilizationType.Carthage, true, false);
// The step's only defeat condition is Carthage being wiped. It is registered through
// AddSingleDefeatCondition rather than AddSingleGoal.
scenarioStep_0.AddSingleDefeatCondition(civilizationwipedtrigger_67);
            //=========================================Define script ScenarioRestrictor [68]
            ScenarioRestrictor scenariorestrictor_68 = new ScenarioRestrictor(new StrategicEventPullingEvent(2));
// Three restrictors are built from StrategicEventPullingEvent with 2, 16 and 23 and registered
// through AddRestrictor.
scenarioStep_0.AddRestrictor(scenariorestrictor_68);
            //=========================================Define script ScenarioRestrictor [69]
            ScenarioRestrictor scenariorestrictor_69 = new ScenarioRestrictor(new StrategicEventPullingEvent(16));
scenarioStep_0.AddRestrictor(scenariorestrictor_69);
            //=========================================Define script ScenarioRestrictor [70]
            ScenarioRestrictor scenariorestrictor_70 = new ScenarioRestrictor(new StrategicEventPullingEvent(23));
scenarioStep_0.AddRestrictor(scenariorestrictor_70);


            // The step is handed to the base class only after every goal, the defeat condition and
            // the restrictors are attached. It is the only step this scenario adds.
            AddScenarioStep(scenarioStep_0);
			
        }
    /// <summary>
    /// Restore path: all state comes from the node through the base constructor, and none of the
    /// board setup or goal wiring above runs here.
    /// </summary>
    public ScenarioCarthage5_4(XmlNode currentNode):base(currentNode)
    {
    }
	/// <summary>
	/// Writes a scenario element whose type attribute is the class name, lets ScenarioXMLCreation
	/// fill it from the base class, and appends it under upperNode. The name is a string literal,
	/// so renaming the class does not change what is written.
	/// </summary>
	public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
	{
		XmlNode node=baseDocument.CreateNode(XmlNodeType.Element,"scenario",string.Empty);
		XmlAttribute attribute=baseDocument.CreateAttribute("type");
		attribute.InnerText="ScenarioCarthage5_4";
		node.Attributes.Append(attribute);
		
		// The element is filled completely before it is attached to upperNode.
		ScenarioXMLCreation(baseDocument,node);
		upperNode.AppendChild(node);
	}
    /// <summary>
    /// Acts on each ID in _accomplishedGoalsIDs. The cases match the values given to
    /// SetParticularID in the constructor, and an ID outside 1 to 15 falls through the switch with
    /// no effect.
    /// </summary>
    protected override void executeCallbacks(BoardRulesManager boardRulesManager)
    {
        // IDs are handled one at a time in list order. An exception thrown by a reinforcement case
        // or by case 15 ends the loop, so IDs later in the list are not handled.
        foreach(int id in _accomplishedGoalsIDs)
        {
        switch(id)
        {
        // IDs 1 to 3 act on AnnexGoals[2]: 1 unhides it, 2 marks it terminated with true, and 3
        // marks it terminated with false.
        case 1:
        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[2]);
        break;
        case 2:
        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], true, boardRulesManager);
        break;
        case 3:
        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[2], false, boardRulesManager);
        break;
        // ID 4 reveals the second annex goal and closes the first with true in one step.
        case 4:
        unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);
        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
        break;
        case 5:
        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);
        break;
        case 6:
        markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], false, boardRulesManager);
        break;
        // Odd IDs 7, 9, 11 and 13 only center the view on the next drop region, with 1 as the
        // second argument. The following even ID centers again with 0.5f.
        case 7:
        boardRulesManager.SendRegionCentringCommandToVisual(47, 1);
        break;
        case 8:
        {
        // Reinforcement for region 47, following the same sequence as 33, 37 and 25. The region
        // must be owned by Carthage or an exception is thrown, a foreign unit there is removed,
        // and then a one-Tir army is dropped unless a Carthage unit with more than four sub-units
        // already stands there.
        int regionId=47;
        // OwnerForRegion is called twice, and the null check comes first so Civilization is never
        // read from a null owner.
        if(boardRulesManager.BoardState.OwnerForRegion(regionId) == null || boardRulesManager.BoardState.OwnerForRegion(regionId).Civilization != CivilizationType.Carthage)
            throw new Exception("[ScenarioCarthage5_4] "+regionId+" should have been belonged to carthage for reinforcements!");
        Unit unitUniv = boardRulesManager.GetUnitForRegion(regionId);
        // A unit of any other civilization in this Carthage-owned region is removed outright.
        // unitUniv is then cleared so the next test treats the region as empty.
        if(unitUniv != null && unitUniv.Civilization != CivilizationType.Carthage)
        {
            boardRulesManager.BoardState.RemoveUnit(unitUniv);
            unitUniv = null;
        }
        // Worked cases: an empty region gets a drop; a Carthage army of 4 sub-units gets a drop,
        // since 4 <= 4; an army of 5 gets no drop, only the camera move. Before dropping,
        // CanDropUnitToRegion is consulted, and an exception is thrown if it refuses.
        if(unitUniv == null || unitUniv.SubUnits.Count<=4)
        {
            Army armyUniv = new Army(string.Empty, CivilizationType.Carthage);
            armyUniv.AddSubUnit(new Tir(CivilizationType.Carthage));
            if(!boardRulesManager.CanDropUnitToRegion(armyUniv, regionId))
                throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at "+regionId+"!");
            boardRulesManager.DropUnit(armyUniv, regionId);
        }
        // For region 47 the drop noise is sent after the if block, so it plays whether or not an
        // army was dropped. In cases 10, 12 and 14 the noise is sent only inside the drop branch.
        boardRulesManager.SendRegionCentringCommandToVisual(regionId, 0.5f);
        boardRulesManager.SendSpecialDropNoiseToVisual(47);
        break;
        }
        case 9:
        boardRulesManager.SendRegionCentringCommandToVisual(33, 1);
        break;
        case 10:
        {
        // Same sequence for region 33, dropping a single Eclaireur.
        int regionId=33;
        if(boardRulesManager.BoardState.OwnerForRegion(regionId) == null || boardRulesManager.BoardState.OwnerForRegion(regionId).Civilization != CivilizationType.Carthage)
            throw new Exception("[ScenarioCarthage5_4] "+regionId+" should have been belonged to carthage for reinforcements!");
        Unit unitUniv = boardRulesManager.GetUnitForRegion(regionId);
        if(unitUniv != null && unitUniv.Civilization != CivilizationType.Carthage)
        {
            boardRulesManager.BoardState.RemoveUnit(unitUniv);
            unitUniv = null;
        }
        if(unitUniv == null || unitUniv.SubUnits.Count<=4)
        {
            Army armyUniv = new Army(string.Empty, CivilizationType.Carthage);
            armyUniv.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
            if(!boardRulesManager.CanDropUnitToRegion(armyUniv, regionId))
                throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at "+regionId+"!");
            boardRulesManager.DropUnit(armyUniv, regionId);
            boardRulesManager.SendSpecialDropNoiseToVisual(33);
        }
        boardRulesManager.SendRegionCentringCommandToVisual(regionId, 0.5f);
        break;
        }
        case 11:
        boardRulesManager.SendRegionCentringCommandToVisual(37, 1);
        break;
        case 12:
        {
        // Same sequence for region 37, dropping a single Tir.
        int regionId=37;
        if(boardRulesManager.BoardState.OwnerForRegion(regionId) == null || boardRulesManager.BoardState.OwnerForRegion(regionId).Civilization != CivilizationType.Carthage)
            throw new Exception("[ScenarioCarthage5_4] "+regionId+" should have been belonged to carthage for reinforcements!");
        Unit unitUniv = boardRulesManager.GetUnitForRegion(regionId);
        if(unitUniv != null && unitUniv.Civilization != CivilizationType.Carthage)
        {
            boardRulesManager.BoardState.RemoveUnit(unitUniv);
            unitUniv = null;
        }
        if(unitUniv == null || unitUniv.SubUnits.Count<=4)
        {
            Army armyUniv = new Army(string.Empty, CivilizationType.Carthage);
            armyUniv.AddSubUnit(new Tir(CivilizationType.Carthage));
            if(!boardRulesManager.CanDropUnitToRegion(armyUniv, regionId))
                throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at "+regionId+"!");
            boardRulesManager.DropUnit(armyUniv, regionId);
            boardRulesManager.SendSpecialDropNoiseToVisual(37);
        }
        boardRulesManager.SendRegionCentringCommandToVisual(regionId, 0.5f);
        break;
        }
        case 13:
        boardRulesManager.SendRegionCentringCommandToVisual(25, 1);
        break;
        case 14:
        {
        // Same sequence for region 25, dropping a single Eclaireur.
        int regionId=25;
        if(boardRulesManager.BoardState.OwnerForRegion(regionId) == null || boardRulesManager.BoardState.OwnerForRegion(regionId).Civilization != CivilizationType.Carthage)
            throw new Exception("[ScenarioCarthage5_4] "+regionId+" should have been belonged to carthage for reinforcements!");
        Unit unitUniv = boardRulesManager.GetUnitForRegion(regionId);
        if(unitUniv != null && unitUniv.Civilization != CivilizationType.Carthage)
        {
            boardRulesManager.BoardState.RemoveUnit(unitUniv);
            unitUniv = null;
        }
        if(unitUniv == null || unitUniv.SubUnits.Count<=4)
        {
            Army armyUniv = new Army(string.Empty, CivilizationType.Carthage);
            armyUniv.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
            if(!boardRulesManager.CanDropUnitToRegion(armyUniv, regionId))
                throw new Exception("[ScenarioCarthage5_4] unknow error while dropping reinforcements at "+regionId+"!");
            boardRulesManager.DropUnit(armyUniv, regionId);
            boardRulesManager.SendSpecialDropNoiseToVisual(25);
        }
        boardRulesManager.SendRegionCentringCommandToVisual(regionId, 0.5f);
        break;
        }
        case 15:
        {
        // Finds the first Mythique sub-unit of a Carthage unit, in the order BoardState.Units
        // enumerates them. The mythique == null test keeps later matches from replacing the first
        // one, although both loops still run to the end.
        Mythique mythique=null;
        foreach(Unit unit in boardRulesManager.BoardState.Units)
            if(unit.Civilization == CivilizationType.Carthage)
                foreach(SubUnit subunit in unit.SubUnits)
                    if(subunit is Mythique && mythique == null)
                        mythique = subunit as Mythique;
        // If no Carthage Mythique is on the board an exception is thrown, which also stops the
        // handling of any IDs still left in _accomplishedGoalsIDs.
        if(mythique == null)
            throw new Exception("[ScenarioCarthage5_4] couldn't find any molock to execute");
		// Passes the found sub-unit to ExecuteSubUnit together with 1 and true.
		boardRulesManager.ExecuteSubUnit(mythique, 1, true);
        break;
        }
        }
        }
    }
}
}
