/*
 * Sets up a scripted five-player campaign scenario and then reacts to its goals as they are
 * reached. The first constructor builds everything in a fixed order: players, region owners and
 * prebuilt cities, starting units, each side's list of generals, the briefing and victory windows,
 * and one ScenarioStep holding a web of triggers, restrictors and a defeat condition. Triggers
 * that need a board side effect are tagged with SetParticularID. executeCallbacks turns each
 * tagged ID found in _accomplishedGoalsIDs into an action: unhiding, failing or completing an
 * annex goal, centring the view, dropping a ship or paying a reward. The XmlNode constructor and
 * StaticXMLConvert carry the scenario through saves by deferring to the base class.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;


namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Scenario subclass that is both built from code and rebuilt from XML. The IDs 1 to 8 passed
	/// to SetParticularID in the constructor are exactly the cases handled in executeCallbacks, so
	/// a trigger ID and its case must be changed together.
	/// </summary>
	public class ScenarioCarthage5_1 : Scenario, ISerializationViaXML
	{
		/// <summary>
		/// Order matters here. Players are registered before regions are assigned to their
		/// civilizations, and owners are set before cities in those regions are built. The dialog
		/// lists further down use romanHero, carthaginianHero and vdlmCarthage as speakers, so
		/// those objects must be created before the step is declared.
		/// </summary>
		public ScenarioCarthage5_1 (Difficulty difficulty, BoardRulesManager boardRulesManager) : base (difficulty, "Scenarios/Carthage/1/Title")
		{
			_startupSoundtrack = new KeyValuePair<int, int>(1, 0);
			_scenarioID = 16;

			_isFreeMode = false;
			_humanCivilization = CivilizationType.Carthage; // reserved for free play, safety check for everything else.
			_saveEnabled = true;
			#region second step
			// Carthage is the only player created with 5000 and false; each of the four others
			// below gets 0 and true. The last argument is a display string passed as is.
			Player carthage = new Player (5000, false, CivilizationType.Carthage, "Carthage");
			boardRulesManager.BoardState.AddPlayer (carthage);
			
			Player rome = new Player (0, true, CivilizationType.Rome, "Romain");
			boardRulesManager.BoardState.AddPlayer (rome);
			
			Player greece = new Player (0, true, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer (greece);
			
			Player persia = new Player (0, true, CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer (persia);
			
			Player egypt = new Player (0, true, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer (egypt);
			// belligerent armies and capitals
			int[] carthaginianSourceRegions = {51};
			// Each source region is handed to its civilization and cleared of whatever unit stands
			// on it, so those regions start without their previous occupants; the same two steps
			// repeat for every civilization below. GetUnitForRegion is called twice, once for the
			// null test and once to fetch the unit to remove.
			for (int p = 0; p < carthaginianSourceRegions.Length; ++p)
			{
				boardRulesManager.BoardState.UpdateOwner (carthaginianSourceRegions [p], CivilizationType.Carthage);
				if (boardRulesManager.GetUnitForRegion(carthaginianSourceRegions[p]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(carthaginianSourceRegions[p]));
				}
			}
			// The capital is looked up through GetCapitalForCivilization rather than taken from
			// carthaginianSourceRegions, and its city is built once with no upgrades.
			City carthage01 = boardRulesManager.BoardState.CityForRegion (boardRulesManager.GetCapitalForCivilization (CivilizationType.Carthage));
			carthage01.Build();

			// Rome receives twelve regions, but only 18, 15 and 31 get prebuilt cities. Regions
			// 39, 20, 12, 1 and 24 from this list are the ones the conquest goals later ask
			// Carthage to take.
			int[] romanSourceRegions = {18, 13, 15, 23, 31, 47, 8, 12, 1, 20, 24, 39};
			for (int p = 0; p < romanSourceRegions.Length; ++p)
			{
				boardRulesManager.BoardState.UpdateOwner (romanSourceRegions [p], CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(romanSourceRegions[p]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(romanSourceRegions[p]));
				}
			}

			// Build followed by three Upgrade calls makes this the most upgraded city in the
			// setup. rhodes03, ecbatane03 and alexandrie03 get two upgrades each, and every other
			// prebuilt city is built with none.
			City delphis03 = boardRulesManager.BoardState.CityForRegion (18);
			delphis03.Build();
			delphis03.Upgrade();
			delphis03.Upgrade();
			delphis03.Upgrade();
			
			City ostia02 = boardRulesManager.BoardState.CityForRegion (15);
			ostia02.Build();
			
			City messina02 = boardRulesManager.BoardState.CityForRegion (31);
			messina02.Build();

			// Greece holds four regions; cities are built in 41, 46 and 26, while 32 is owned but
			// gets no city.
			int[] greekSourceRegions = {41, 46, 32, 26};
			for (int p = 0; p < greekSourceRegions.Length; ++p)
			{
				boardRulesManager.BoardState.UpdateOwner (greekSourceRegions [p], CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(greekSourceRegions[p]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(greekSourceRegions[p]));
				}
			}

			City rhodes03 = boardRulesManager.BoardState.CityForRegion (41);
			rhodes03.Build();
			rhodes03.Upgrade();
			rhodes03.Upgrade();
			
			City athenes02 = boardRulesManager.BoardState.CityForRegion (46);
			athenes02.Build();
			
			City locres02 = boardRulesManager.BoardState.CityForRegion (26);
			locres02.Build();

			// Persia follows the same pattern: four regions, with cities in 56, 42 and 63 and none
			// in 71.
			int[] persianSourceRegions = {56, 42, 63, 71};
			for (int p = 0; p < persianSourceRegions.Length; ++p)
			{
				boardRulesManager.BoardState.UpdateOwner (persianSourceRegions [p], CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(persianSourceRegions[p]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(persianSourceRegions[p]));
				}
			}

			City ecbatane03 = boardRulesManager.BoardState.CityForRegion (56);
			ecbatane03.Build();
			ecbatane03.Upgrade();
			ecbatane03.Upgrade();
			
			City babylone02 = boardRulesManager.BoardState.CityForRegion (42);
			babylone02.Build();
			
			City tyr02 = boardRulesManager.BoardState.CityForRegion (63);
			tyr02.Build();

			// Egypt likewise gets four regions, with cities in 70, 76 and 68 and none in 78.
			int[] egyptianSourceRegions = {70, 68, 76, 78};
			for (int p = 0; p < egyptianSourceRegions.Length; ++p)
			{
				boardRulesManager.BoardState.UpdateOwner (egyptianSourceRegions [p], CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(egyptianSourceRegions[p]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(egyptianSourceRegions[p]));
				}
			}

			City alexandrie03 = boardRulesManager.BoardState.CityForRegion (70);
			alexandrie03.Build();
			alexandrie03.Upgrade();
			alexandrie03.Upgrade();
			
			City memphis02 = boardRulesManager.BoardState.CityForRegion (76);
			memphis02.Build();
			
			City heliopolis02 = boardRulesManager.BoardState.CityForRegion (68);
			heliopolis02.Build();
			
			boardRulesManager.DisableFirstTurn();
			boardRulesManager.SetDynamicCapitals(false);
			
			// unitsList is filled in a fixed order that must line up index for index with
			// defaultCarthaginianPlacements. The placement loop puts unit p on the region at index
			// p of that array.
			List<Unit> unitsList = new List<Unit> ();
			
			// Carthage
			int[] defaultCarthaginianPlacements = {51, 38, 18, 47, 22, 41, 26, 56, 71, 70, 78};
			// Concatenating 0 gives the name "Hero 0". Every hero army below, and romanSecondArmy,
			// ends up with that same name.
			Hero carthaginianHero = new Hero (CivilizationType.Carthage);
			Army carthaginianHeroArmy = new Army ("Hero " + 0, carthaginianHero.Civilization);
			carthaginianHeroArmy.AddSubUnit (carthaginianHero);
			unitsList.Add (carthaginianHeroArmy);
			// The Carthaginian ship has an empty name and is loaded with one Tir and one Eclaireur
			// before being placed.
			Ship carthaginianSecondShip = new Ship (string.Empty, CivilizationType.Carthage);
			carthaginianSecondShip.AddSubUnit (new Tir (CivilizationType.Carthage));
			carthaginianSecondShip.AddSubUnit (new Eclaireur (CivilizationType.Carthage));
			unitsList.Add (carthaginianSecondShip);
			
			// Rome
			Hero romanHero = new Hero (CivilizationType.Rome);
			// Rome's hero army is the only hero army that also carries an Eclaireur.
			Army romanHeroArmy = new Army ("Hero " + 0, rome.Civilization);
			romanHeroArmy.AddSubUnit (romanHero);
			romanHeroArmy.AddSubUnit (new Eclaireur (CivilizationType.Rome));
			unitsList.Add (romanHeroArmy);
			Army romanSecondArmy = new Army ("Hero " + 0, rome.Civilization);
			romanSecondArmy.AddSubUnit (new Eclaireur (CivilizationType.Rome));
			unitsList.Add (romanSecondArmy);
			// Rome's ship is added without any sub-units.
			Ship romanSecondShip = new Ship (string.Empty, CivilizationType.Rome);
			unitsList.Add (romanSecondShip);
			
			// Greece
			Hero greekHero = new Hero (CivilizationType.Grece);
			Army greekHeroArmy = new Army ("Hero " + 0, greekHero.Civilization);
			greekHeroArmy.AddSubUnit (greekHero);
			unitsList.Add (greekHeroArmy);
			// The Greek, Persian and Egyptian second armies all follow this shape: empty name, one
			// Eclaireur of their civilization.
			Army greekSecondArmy = new Army (string.Empty, greekHero.Civilization);
			greekSecondArmy.AddSubUnit (new Eclaireur (CivilizationType.Grece));
			unitsList.Add (greekSecondArmy);
			
			// Persia
			Hero persianHero = new Hero (CivilizationType.Perse);
			Army persianHeroArmy = new Army ("Hero " + 0, persianHero.Civilization);
			persianHeroArmy.AddSubUnit (persianHero);
			unitsList.Add (persianHeroArmy);
			Army persianSecondArmy = new Army (string.Empty, persianHero.Civilization);
			persianSecondArmy.AddSubUnit (new Eclaireur (CivilizationType.Perse));
			unitsList.Add (persianSecondArmy);		
			
			// Egypt
			Hero egyptianHero = new Hero (CivilizationType.Egypte);
			Army egyptianHeroArmy = new Army ("Hero " + 0, egyptianHero.Civilization);
			egyptianHeroArmy.AddSubUnit (egyptianHero);
			unitsList.Add (egyptianHeroArmy);
			Army egyptianSecondArmy = new Army (string.Empty, egyptianHero.Civilization);
			egyptianSecondArmy.AddSubUnit (new Eclaireur (CivilizationType.Egypte));
			unitsList.Add (egyptianSecondArmy);
			
			// With the eleven units in list order, p = 0 puts the Carthaginian hero army on 51 and
			// p = 1 the Carthaginian ship on 38. Then p = 2 puts the Roman hero army on 18, and so
			// on until p = 10 puts the Egyptian second army on 78. The loop bound is
			// unitsList.Count while the region comes from the array, so a unit added without a
			// matching placement entry throws IndexOutOfRangeException.
			for (int p = 0; p < unitsList.Count; ++p)
			{
				boardRulesManager.BoardState.AddUnit (unitsList [p], defaultCarthaginianPlacements [p]);
				// Only ships get ResetMovementPoints, and only after AddUnit has put them on the
				// board; armies are left as created.
				if (unitsList[p] is Ship)
				{
					(unitsList [p] as Ship).ResetMovementPoints ();
				}
			}
			#endregion
			// Each civilization's object is found through the region MapInfo reports for it, then
			// given General0 to General4 in that order. The same five-line block repeats for
			// Persia, Egypt, Carthage and Rome.
			VDLM vdlmGreece = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));

			vdlmGreece.GeneralToSoldList.Add (new General0(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add (new General1(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add (new General2(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add (new General3(CivilizationType.Grece));
			vdlmGreece.GeneralToSoldList.Add (new General4(CivilizationType.Grece));

			VDLM vdlmPersian = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			
			vdlmPersian.GeneralToSoldList.Add (new General0(CivilizationType.Perse));
			vdlmPersian.GeneralToSoldList.Add (new General1(CivilizationType.Perse));
			vdlmPersian.GeneralToSoldList.Add (new General2(CivilizationType.Perse));
			vdlmPersian.GeneralToSoldList.Add (new General3(CivilizationType.Perse));
			vdlmPersian.GeneralToSoldList.Add (new General4(CivilizationType.Perse));
			
			
			VDLM vdlmEgypt = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			
			vdlmEgypt.GeneralToSoldList.Add (new General0(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add (new General1(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add (new General2(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add (new General3(CivilizationType.Egypte));
			vdlmEgypt.GeneralToSoldList.Add (new General4(CivilizationType.Egypte));
			
			// vdlmCarthage is kept in a local because its NamePath serves as the speaker name for
			// many Carthaginian dialog lines below.
			VDLM vdlmCarthage = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
			
			vdlmCarthage.GeneralToSoldList.Add (new General0(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add (new General1(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add (new General2(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add (new General3(CivilizationType.Carthage));
			vdlmCarthage.GeneralToSoldList.Add (new General4(CivilizationType.Carthage));
			
			VDLM vdlmRome = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			
			vdlmRome.GeneralToSoldList.Add (new General0(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add (new General1(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add (new General2(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add (new General3(CivilizationType.Rome));
			vdlmRome.GeneralToSoldList.Add (new General4(CivilizationType.Rome));
			#region Goals Visual Representation declaration
			// executeCallbacks addresses annex goals by position. Index 0 is completed by ID 8,
			// index 1 is settled by IDs 6 and 7, and index 2 by IDs 4 and 5. The two entries
			// created with true are the ones ID 1 unhides.
			var annexGoalsList = new List< VisualGoalContainer > ();
			annexGoalsList.Add (new VisualGoalContainer ("Scenarios/Carthage/1/DispensableObjective/1", false, 5000));
			annexGoalsList.Add (new VisualGoalContainer ("Scenarios/Carthage/1/DispensableObjective/2", true, 4000));
			annexGoalsList.Add (new VisualGoalContainer ("Scenarios/Carthage/1/DispensableObjective/3", true, 6000));
			// goalsList2 holds the single main objective. The same two list objects are passed to
			// both the entering window and the victory window definitions.
			var goalsList2 = new List< VisualGoalContainer > ();
			goalsList2.Add (new VisualGoalContainer ("Scenarios/Carthage/1/MainObjective", false, 0));
			
			// executeCallbacks reads AnnexGoals back from this field, so it has to be assigned
			// here in the constructor before any goal can fire.
			_currentEnteringWindowDefinition = new QuestWindowDefinition (MissionTitleLocalizationID, 
			                                                             "Scenarios/Carthage/1/Annex", 
			                                                             "Windows/InGameCampaignWindows/Carthage/visual_1", 
			                                                             goalsList2, annexGoalsList, 
			                                                             "Scenarios/Carthage/1/FailureMessage");

			// Uses the same visual path as the entering window and adds the victory dialog key.
			_victoryWindowDefinition = new MissionClearedWindowDefinition ("Windows/InGameCampaignWindows/Carthage/visual_1",
			                                                              "Scenarios/Dialog/Carthage/1/Victory",
			                                                              goalsList2, annexGoalsList);
			#endregion
			#region step declaration

			// Every goal, restrictor and defeat condition below is added to this one step, which
			// is registered with AddScenarioStep at the end of the constructor.
			var step0 = new ScenarioStep ();
			// The opening exchange hangs on a GameRunningTrigger. Both turn-count triggers below
			// take daemon as the goal their turn number is counted from.
			var daemon = new GameRunningTrigger (true, false, new List<DialogDefinition> {
				new DialogDefinition ("Scenarios/Dialog/Carthage/1/1/1", "Dialog/Rome/Marcellus_laugh", romanHero.NamePath, true),
				new DialogDefinition ("Scenarios/Dialog/Carthage/1/1/2", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, false),
				new DialogDefinition ("Scenarios/Dialog/Carthage/1/1/3", "Dialog/Rome/Marcellus_laugh", romanHero.NamePath, true),
				new DialogDefinition ("Scenarios/Dialog/Carthage/1/1/4", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false)});
			step0.AddSingleGoal (daemon);

			var secondSubGoal = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/1", "Dialog/Carthage/Abrial_interrogative", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/2", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/3", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/4", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/5", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/6", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/7", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/8", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/9", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/10", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/2/11", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true)
				};
			// Plays the second dialog block on turn 1 for Carthage, counted from daemon. Its ID 1
			// makes executeCallbacks unhide annex goals 1 and 2.
			var firstTurnTrigger = new TurnNumberAfterGoalSwitchTrigger (daemon, 1, CivilizationType.Carthage, true, true, secondSubGoal);

			firstTurnTrigger.SetParticularID (1);

			step0.AddSingleGoal (firstTurnTrigger);
			
			var secondTurnDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/3/1", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/3/2", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/3/3", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/3/4", "Dialog/Carthage/Cedelhabal_laugh", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/3/5", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true)
				};
			// Same kind of trigger on turn 2, with its dialogs only; it has no particular ID, so
			// no callback runs for it.
			var secondTurnTrigger = new TurnNumberAfterGoalSwitchTrigger (daemon, 2, CivilizationType.Carthage, true, true, secondTurnDialogs);
			step0.AddSingleGoal (secondTurnTrigger);
			
			var region60Dialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/5/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/5/2", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false)
				};
			// Region 60 is watched twice, for Carthaginian ownership and for a city at level 1.
			// The combination trigger plays its dialogs from both results. Region 58 below repeats
			// the exact pattern.
			var region60Owners = new List<CivilizationType> ();
			region60Owners.Add (CivilizationType.Carthage);
			var region60OwnershipTrigger = new TerritoryOwnershipTrigger (region60Owners, false, 60, false, true, null);
			step0.AddSingleGoal (region60OwnershipTrigger);
			var region60CityTrigger = new CityAtLevelTrigger (60, 1, false, true, null);
			step0.AddSingleGoal (region60CityTrigger);
			var region60Trigger = new CombinativeAccomplishedGoalsTrigger (region60OwnershipTrigger, true, region60CityTrigger, true, false, true, true, region60Dialogs);
			step0.AddSingleGoal (region60Trigger);
			
			var region58Dialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/6/1", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/6/2", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false)
				};
			var region58Owners = new List<CivilizationType> ();
			region58Owners.Add (CivilizationType.Carthage);
			var region58OwnershipTrigger = new TerritoryOwnershipTrigger (region58Owners, false, 58, false, true, null);
			step0.AddSingleGoal (region58OwnershipTrigger);
			var region58CityTrigger = new CityAtLevelTrigger (58, 1, false, true, null);
			step0.AddSingleGoal (region58CityTrigger);
			var region58Trigger = new CombinativeAccomplishedGoalsTrigger (region58OwnershipTrigger, true, region58CityTrigger, true, false, true, true, region58Dialogs);
			step0.AddSingleGoal (region58Trigger);
			var megalopolisCountDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/7/1", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/7/2", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/7/3", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/7/4", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false)
				};
			
			var shipDropDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/7/5", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true)
				};
			
			// set_check_region(true) is called after the trigger is added to the step; the same
			// call follows every OwnedMegalopolisNumberTrigger in this constructor.
			var megalopolisCountTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 4, 1, true, true, megalopolisCountDialogs);
			step0.AddSingleGoal (megalopolisCountTrigger);
			megalopolisCountTrigger.set_check_region (true);
			// Watches region 61 for Carthaginian sub-units; the null first argument is passed as
			// is.
			var region61PresenceTrigger = new SubUnitPresenceAtTerritoryTrigger (null, CivilizationType.Carthage, 61, false, false, true, null);
			step0.AddSingleGoal (region61PresenceTrigger);
			// The count trigger is paired with the region 61 presence trigger twice, with the
			// presence flag false here and true in the next trigger. megalopolisReachedTrigger
			// then joins those two pairs with flags true and false and carries the dialog
			// announcing the ship.
			var megalopolisWithoutPresenceTrigger = new CombinativeAccomplishedGoalsTrigger (megalopolisCountTrigger, true, region61PresenceTrigger, false, false, true, true, null);
			step0.AddSingleGoal (megalopolisWithoutPresenceTrigger);
			var megalopolisWithPresenceTrigger = new CombinativeAccomplishedGoalsTrigger (megalopolisCountTrigger, true, region61PresenceTrigger, true, false, true, true, null);
			step0.AddSingleGoal (megalopolisWithPresenceTrigger);
			var megalopolisReachedTrigger = new CombinativeAccomplishedGoalsTrigger (megalopolisWithoutPresenceTrigger, true, megalopolisWithPresenceTrigger, false, false, true, true, shipDropDialogs);
			step0.AddSingleGoal (megalopolisReachedTrigger);
			// Chained on megalopolisReachedTrigger; its ID 2 makes executeCallbacks centre the
			// view on region 61.
			var regionCentringTrigger = new ScenarioGoalAccomplishedTrigger (megalopolisReachedTrigger, true, true, true, null);
			regionCentringTrigger.SetParticularID (2);
			step0.AddSingleGoal (regionCentringTrigger);
			
			// Chained on regionCentringTrigger, so the ship drop with ID 3 comes after the
			// centring in the chain. The callback places a free Carthaginian ship on region 61.
			var shipDropTrigger = new ScenarioGoalAccomplishedTrigger (regionCentringTrigger, true, true, true, null);
			shipDropTrigger.SetParticularID (3);
			step0.AddSingleGoal (shipDropTrigger);

			var firstMegalopolisDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/1", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/2", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/3", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/4", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/5", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/16/6", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, false)
				};
			// The later megalopolis triggers differ only in their two numbers: 1 and 3 here, then
			// 1, 2, 3 and 4, each paired with 4. The last one has no dialogs and passes false
			// where the others pass true.
			var firstMegalopolisTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 1, 3, true, true, firstMegalopolisDialogs);
			step0.AddSingleGoal (firstMegalopolisTrigger);
			firstMegalopolisTrigger.set_check_region (true);
			var firstFullMegalopolisDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/2", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/3", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/4", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/5", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/6", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/7", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/8", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/9", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/10", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/11", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/17/12", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false)
				};

			var firstFullMegalopolisTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 1, 4, true, true, firstFullMegalopolisDialogs);
			step0.AddSingleGoal (firstFullMegalopolisTrigger);
			firstFullMegalopolisTrigger.set_check_region (true);
			var secondFullMegalopolisDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/2", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/3", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/4", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/5", "Dialog/Carthage/Cedelhabal_laugh", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/6", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/7", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/18/8", "Dialog/Carthage/Abrial_interrogative", vdlmCarthage.NamePath, false)
				};
			var secondFullMegalopolisTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 2, 4, true, true, secondFullMegalopolisDialogs);
			step0.AddSingleGoal (secondFullMegalopolisTrigger);
			secondFullMegalopolisTrigger.set_check_region (true);
			var thirdFullMegalopolisDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/2", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/3", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/4", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/5", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/19/6", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false)
				};
			var thirdFullMegalopolisTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 3, 4, true, true, thirdFullMegalopolisDialogs);
			step0.AddSingleGoal (thirdFullMegalopolisTrigger);
			thirdFullMegalopolisTrigger.set_check_region (true);
			var fourthFullMegalopolisTrigger = new OwnedMegalopolisNumberTrigger (CivilizationType.Carthage, 4, 4, true, false, null);
			step0.AddSingleGoal (fourthFullMegalopolisTrigger);
			fourthFullMegalopolisTrigger.set_check_region (true);
			var firstItemFoundDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/8/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/8/2", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/8/3", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/8/4", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/8/5", "Dialog/Carthage/Cedelhabal_standard", carthaginianHero.NamePath, true)
				};
			
			var firstItemReturnedDialogs = new List< DialogDefinition > () {
						new DialogDefinition ("Scenarios/Dialog/Carthage/1/9/1", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
						new DialogDefinition ("Scenarios/Dialog/Carthage/1/9/2", "Dialog/Carthage/Cedelhabal_interrogative", carthaginianHero.NamePath, false),
						new DialogDefinition ("Scenarios/Dialog/Carthage/1/9/3", "Dialog/Carthage/Abrial_interrogative", vdlmCarthage.NamePath, true)
					};
			// Item 15 uses four goals. Possession plays the found dialogs. Brought back to 72
			// combined with possession gives ID 5. Availability at 77 and possession both false
			// give ID 4. The destruction switch true with delivery false also gives ID 4.
			var firstItemPossessionTrigger = new ItemPossessionTrigger (15, null, CivilizationType.Carthage, true, true, true, firstItemFoundDialogs);
			step0.AddSingleGoal (firstItemPossessionTrigger);

			var firstItemBroughtBackTrigger = new ItemsBroughtBackAtRegionTrigger (15, 72, false, CivilizationType.Carthage, null, true, true, true, null);
			step0.AddSingleGoal (firstItemBroughtBackTrigger);
			var firstItemDeliveredTrigger = new CombinativeAccomplishedGoalsTrigger (firstItemBroughtBackTrigger, true, firstItemPossessionTrigger, true, false, true, true, firstItemReturnedDialogs);
			// ID 5's callback looks for the unit on region 72, so the region passed to
			// firstItemBroughtBackTrigger and the one read in executeCallbacks must stay the same.
			firstItemDeliveredTrigger.SetParticularID(5);
			step0.AddSingleGoal (firstItemDeliveredTrigger);
			
			var firstItemAvailabilityTrigger = new ItemDisponibilityAtSpecialLocationTrigger (77, false, true, null);
			step0.AddSingleGoal (firstItemAvailabilityTrigger);
			var firstItemLostTrigger = new CombinativeAccomplishedGoalsTrigger (firstItemAvailabilityTrigger, false, firstItemPossessionTrigger, false, false, true, true, null);
			// ID 4 is shared with firstItemDestroyedTrigger. The callback checks Failed before
			// marking, so the annex goal is terminated at most once by either route.
			firstItemLostTrigger.SetParticularID (4);
			step0.AddSingleGoal (firstItemLostTrigger);
			
			// A ScenarioSwitch on the destruction event of item 15 feeds the destroyed trigger
			// below.
			var firstItemDestroyedSwitch = new ScenarioSwitch (new ItemDestructionEvent (15), true, null);
			step0.AddSingleGoal (firstItemDestroyedSwitch);

			var firstItemDestroyedTrigger = new CombinativeAccomplishedGoalsTrigger (firstItemDestroyedSwitch, true, firstItemDeliveredTrigger, false, false, true, true, null);
			firstItemDestroyedTrigger.SetParticularID (4);
			step0.AddSingleGoal (firstItemDestroyedTrigger);
			
			// 2nd one
			var secondItemFoundDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/10/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/10/2", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, false)
				};
			var secondItemReturnedDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/11/1", "Dialog/Carthage/Abrial_happy", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/11/2", "Dialog/Carthage/Cedelhabal_angry", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/11/3", "Dialog/Carthage/Abrial_interrogative", vdlmCarthage.NamePath, true)
				};
			// Item 45 mirrors the item 15 goals, with return to 72, the special location 73,
			// delivery ID 7 and loss ID 6.
			var secondItemPossessionTrigger = new ItemPossessionTrigger (45, null, CivilizationType.Carthage, true, true, true, secondItemFoundDialogs);
			step0.AddSingleGoal (secondItemPossessionTrigger);
			
			var secondItemBroughtBackTrigger = new ItemsBroughtBackAtRegionTrigger (45, 72, false, CivilizationType.Carthage, null, true, true, true, null);
			step0.AddSingleGoal (secondItemBroughtBackTrigger);
			var secondItemDeliveredTrigger = new CombinativeAccomplishedGoalsTrigger (secondItemBroughtBackTrigger, true, secondItemPossessionTrigger, true, false, true, true, secondItemReturnedDialogs);
			secondItemDeliveredTrigger.SetParticularID (7);
			step0.AddSingleGoal (secondItemDeliveredTrigger);
			
			var secondItemAvailabilityTrigger = new ItemDisponibilityAtSpecialLocationTrigger (73, false, true, null);
			step0.AddSingleGoal (secondItemAvailabilityTrigger);
			var secondItemLostTrigger = new CombinativeAccomplishedGoalsTrigger (secondItemAvailabilityTrigger, false, secondItemPossessionTrigger, false, false, true, true, null);
			secondItemLostTrigger.SetParticularID (6);
			step0.AddSingleGoal (secondItemLostTrigger);
			
			var secondItemDestroyedSwitch = new ScenarioSwitch (new ItemDestructionEvent (45), true, null);
			step0.AddSingleGoal (secondItemDestroyedSwitch);
			
			var secondItemDestroyedTrigger = new CombinativeAccomplishedGoalsTrigger (secondItemDestroyedSwitch, true, secondItemDeliveredTrigger, false, false, true, true, null);
			// ID 6 is shared with secondItemLostTrigger, and its callback guards on Failed in the
			// same way as ID 4.
			secondItemDestroyedTrigger.SetParticularID (6);
			step0.AddSingleGoal (secondItemDestroyedTrigger);
			#region further goal declaration
			// expandRome holds only Carthage. Each TerritoryOwnershipTrigger below watches one of
			// the regions given to Rome at setup.
			var expandRome = new List<CivilizationType> ();
			expandRome.Add (CivilizationType.Carthage);
			var preservedDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/12/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/12/2", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/12/3", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/12/4", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false)
				};
			
			var preservedDialogs2 = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/13/1", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/13/2", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/13/3", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, true)
				};
			var preservedDialogs3 = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/1", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/2", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/3", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/4", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, false),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/5", "Dialog/Carthage/Jeud_standard", "Carthage/General2/Name", true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/14/6", "Dialog/Carthage/Cedelhabal_happy", carthaginianHero.NamePath, false)
				};
			
			var conquestDialogs = new List< DialogDefinition > () {
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/15/1", "Dialog/Carthage/Abrial_standard", vdlmCarthage.NamePath, true),
					new DialogDefinition ("Scenarios/Dialog/Carthage/1/15/2", "Dialog/NPC/Scenariste_standard", "Scenarios/AdditionnalCharacters/Writer", false)
				};
			var region39Trigger = new TerritoryOwnershipTrigger (expandRome, false, 39, false, true, null);
			step0.AddSingleGoal (region39Trigger);
			var region20Trigger = new TerritoryOwnershipTrigger (expandRome, false, 20, false, true, null);
			step0.AddSingleGoal (region20Trigger);
			var region12Trigger = new TerritoryOwnershipTrigger (expandRome, false, 12, false, true, null);
			step0.AddSingleGoal (region12Trigger);
			var region1Trigger = new TerritoryOwnershipTrigger (expandRome, false, 1, false, true, null);
			step0.AddSingleGoal (region1Trigger);
			var region24Trigger = new TerritoryOwnershipTrigger (expandRome, false, 24, false, true, null);
			step0.AddSingleGoal (region24Trigger);
			
			// Only regions 39, 20 and 12 get their own conquest dialogs; regions 1 and 24 count
			// toward the goal silently.
			var region39ConqueredTrigger = new ScenarioGoalAccomplishedTrigger (region39Trigger, true, true, true, preservedDialogs);
			step0.AddSingleGoal (region39ConqueredTrigger);
			var region20ConqueredTrigger = new ScenarioGoalAccomplishedTrigger (region20Trigger, true, true, true, preservedDialogs2);
			step0.AddSingleGoal (region20ConqueredTrigger);
			var region12ConqueredTrigger = new ScenarioGoalAccomplishedTrigger (region12Trigger, true, true, true, preservedDialogs3);
			step0.AddSingleGoal (region12ConqueredTrigger);
			
			// Regions 39 and 1 and regions 12 and 20 are paired, the pairs are joined in
			// fourRegionsTrigger, and that result is joined with 24, so ID 8 needs all five
			// regions. The inner pairs pass false in the sixth argument where the outer
			// combinations pass true.
			var regions39And1Trigger = new CombinativeAccomplishedGoalsTrigger (region39Trigger, true, region1Trigger, true, false, false, true, null);
			step0.AddSingleGoal (regions39And1Trigger);
			var regions12And20Trigger = new CombinativeAccomplishedGoalsTrigger (region12Trigger, true, region20Trigger, true, false, false, true, null);
			step0.AddSingleGoal (regions12And20Trigger);
			var fourRegionsTrigger = new CombinativeAccomplishedGoalsTrigger (regions39And1Trigger, true, regions12And20Trigger, true, false, true, true, null);
			step0.AddSingleGoal (fourRegionsTrigger);
			
			var allRegionsTrigger = new CombinativeAccomplishedGoalsTrigger (fourRegionsTrigger, true, region24Trigger, true, false, true, true, conquestDialogs);
			allRegionsTrigger.SetParticularID (8);
			step0.AddSingleGoal (allRegionsTrigger);
			#endregion
			// Strategic events 2, 16, 23 and 40 are each wrapped in their own ScenarioRestrictor
			// on step0.
			step0.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent (2)));
			step0.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (16)));
			step0.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (23)));
			step0.AddRestrictor (new ScenarioRestrictor (new StrategicEventPullingEvent (40)));
			#endregion
			#region defeat conditions
			// Carthage being wiped is the only defeat condition registered on this step.
			var wipedTrigger = new CivilizationWipedTrigger (CivilizationType.Carthage, true /* isDefeat */, false, null);
			step0.AddSingleDefeatCondition (wipedTrigger);
			#endregion
			#region step0 sending

			// Only one step is created, so every goal of the mission lives in step0.
			AddScenarioStep (step0);
			#endregion
		}

		/// <summary>
		/// Rebuilds the scenario from a saved node entirely through the base class. None of the
		/// setup in the other constructor runs on this path, so all state created there must come
		/// back through base serialization.
		/// </summary>
		public ScenarioCarthage5_1 (XmlNode currentNode) : base(currentNode) {

		}

		/// <summary>
		/// Writes a "scenario" element whose type attribute is the literal class name.
		/// ScenarioXMLCreation fills the element with the base content, and only then is the
		/// finished node appended to upperNode.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
			XmlNode selfNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

			XmlAttribute scenarioType = baseDocument.CreateAttribute("type");
			scenarioType.InnerText = "ScenarioCarthage5_1";

			selfNode.Attributes.Append(scenarioType);

			ScenarioXMLCreation(baseDocument, selfNode);

			upperNode.AppendChild(selfNode);
		}
		
		/// <summary>
		/// Runs the side effect for every particular ID currently in _accomplishedGoalsIDs. Several
		/// cases throw System.Exception when the board does not match what the goal implies,
		/// instead of skipping the reward.
		/// </summary>
		protected override void executeCallbacks (BoardRulesManager boardRulesManager)
		{
			// IDs are handled in the order they appear in _accomplishedGoalsIDs; an ID with no
			// case falls through the switch and does nothing.
			foreach (int goalID in _accomplishedGoalsIDs) {
				switch (goalID) {
				case 1:
					// Reveals the two annex goals tied to the items once the first-turn dialog has
					// fired.
					unhideGoal (_currentEnteringWindowDefinition.AnnexGoals [1]);
					unhideGoal (_currentEnteringWindowDefinition.AnnexGoals [2]);
					break;
				case 2:
					boardRulesManager.SendRegionCentringCommandToVisual (61, 1f);
					break;
				case 3:
					// A Carthaginian unit already on 61 is treated as an impossible state and
					// raises an exception rather than being replaced.
					if (boardRulesManager.GetUnitForRegion (61) != null &&
					    boardRulesManager.GetUnitForRegion (61).Civilization == CivilizationType.Carthage)
					{
						throw new System.Exception ("[ScenarioCarthage5_1] friendly unit found at 61 for free ship drop");
					}
					// Any other unit on 61 is removed first, so the region is clear before
					// CanDropUnitToRegion is asked about the free ship.
					if (boardRulesManager.GetUnitForRegion (61) != null) {
						boardRulesManager.BoardState.RemoveUnit (boardRulesManager.GetUnitForRegion (61));
					}
					Ship shipToDrop = new Ship (string.Empty, CivilizationType.Carthage);
					// If the drop is still refused after clearing the region, an exception is
					// raised instead of losing the ship silently.
					if (!boardRulesManager.CanDropUnitToRegion (shipToDrop, 61))
					{
						throw new System.Exception ("[ScenarioCarthage5_1] cannot drop free ship at 61; that's not supposed to happen.");
					}
					boardRulesManager.DropUnit (shipToDrop, 61);
					boardRulesManager.SendSpecialDropNoiseToVisual(61);
					break;
				case 4:
					// Fails annex goal 2 with false, in contrast to the true passed when the item
					// is delivered, and skips the call if the goal is already marked failed.
					if (!_currentEnteringWindowDefinition.AnnexGoals [2].Failed)
						markGoalAsTerminated (_currentEnteringWindowDefinition.AnnexGoals [2], false, boardRulesManager);
					break;

				case 5:
					// The reward needs a unit on region 72 carrying a personnage; either being
					// missing raises an exception.
					var firstItemUnit = boardRulesManager.GetUnitForRegion (72);
					if (firstItemUnit == null)
						throw new System.Exception ("[ScenarioCarthage5_1] no unit on region 72 for item 15 goal reaching");
					var firstItemBearer = firstItemUnit.GetPersonnage ();
					if (firstItemBearer == null)
						throw new System.Exception ("[ScenarioCarthage5_1] no personnage on region 72 for item 15 goal reaching");
					bool firstItemFound = false;
					// The loop scans the whole inventory without breaking, so a second copy of
					// item 15 is detected and throws. For example, with slots [null, item 15,
					// other], k = 1 matches: the slot is nulled, 3500 is earned and found becomes
					// true. The scan then ends normally and the goal is completed.
					for (int k = 0; k < firstItemBearer.ItemInventory.Length; ++k)
					{
						if (firstItemBearer.ItemInventory [k] != null && firstItemBearer.ItemInventory  [k].ItemID == 15) {
							if (firstItemFound) throw new System.Exception ("[ScenarioCarthage5_1] double item 15 found for dispensable goal");
							firstItemFound = true;
							firstItemBearer.ItemInventory [k] = null;
							boardRulesManager.GetPlayerForCivilization (CivilizationType.Carthage).Finances.EarnMoneyFromEvent (3500);
						}
					}
					// Reaching ID 5 with no item 15 in the bearer's inventory raises an exception
					// before the annex goal is touched.
					if (!firstItemFound)
						throw new System.Exception ("[ScenarioCarthage5_1] no item 15 found for reward");
					// Completes annex goal 2 with true only after the item has been removed and
					// paid for.
					markGoalAsTerminated (_currentEnteringWindowDefinition.AnnexGoals [2], true, boardRulesManager);
					break;

				case 6:
					// Same guard as case 4, applied to annex goal 1 for item 45.
					if (!_currentEnteringWindowDefinition.AnnexGoals [1].Failed)
						markGoalAsTerminated (_currentEnteringWindowDefinition.AnnexGoals [1], false, boardRulesManager);
					break;

				case 7:
					// Mirrors case 5 for item 45: same region 72, same null checks, same duplicate
					// detection, paying 3250 instead of 3500 and completing annex goal 1.
					var secondItemUnit = boardRulesManager.GetUnitForRegion (72);
					if (secondItemUnit == null)
						throw new System.Exception ("[ScenarioCarthage5_1] no unit on region 72 for item 45 goal reaching");
					var secondItemBearer = secondItemUnit.GetPersonnage ();
					if (secondItemBearer == null)
						throw new System.Exception ("[ScenarioCarthage5_1] no personnage on region 72 for item 45 goal reaching");
					bool secondItemFound = false;
					for (int k = 0; k < secondItemBearer.ItemInventory.Length; ++k)
					{
						if (secondItemBearer.ItemInventory [k] != null && secondItemBearer.ItemInventory  [k].ItemID == 45) {
							if (secondItemFound) throw new System.Exception ("[ScenarioCarthage5_1] double item 45 found for dispensable goal");
							secondItemFound = true;
							secondItemBearer.ItemInventory [k] = null;
							boardRulesManager.GetPlayerForCivilization (CivilizationType.Carthage).Finances.EarnMoneyFromEvent (3250);
						}
					}
					if (!secondItemFound)
						throw new System.Exception ("[ScenarioCarthage5_1] no item 45 found for reward");
					markGoalAsTerminated (_currentEnteringWindowDefinition.AnnexGoals [1], true, boardRulesManager);
					break;
				case 8:
					// ID 8, fired once all five Roman regions are held, completes annex goal 0.
					markGoalAsTerminated (_currentEnteringWindowDefinition.AnnexGoals [0], true, boardRulesManager);
					break;
				}
			}
		}
	}
}
