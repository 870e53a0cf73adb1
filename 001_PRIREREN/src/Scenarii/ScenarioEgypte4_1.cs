/*
 * Sets up and runs one campaign scenario: the game constructor places five civilizations, their
 * cities, their land armies and two rows of enemy ships. It then wires a single ScenarioStep of
 * chained triggers, restrictors and defeat conditions. Triggers that carry a particular ID feed
 * executeCallbacks, which turns each accomplished ID into a board change: dropping _poquemon's
 * ship, dropping _kellops's army, removing a ship, spawning reinforcements or bringing a reserve
 * ship back. The _ships table, the reappearance list, the chosen region and the two generals are
 * the state those callbacks share across turns. StaticXMLConvert writes that state and the XmlNode
 * constructor reads it back under the same element names.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Both constructors fill the same fields. The game constructor builds everything from nothing,
	/// while the XmlNode constructor restores only what was written under additionnalFields and
	/// passes the node on to the base constructor.
	/// </summary>
	public class ScenarioEgypte4_1 : Scenario, ISerializationViaXML
	{
		// start variables
		private Ship[,] _ships = new Ship[2, 16];

		/// <summary>
		/// Sea regions from _shipStartingPos that callbacks 10 and 11 may still use to bring a
		/// reserve ship back. It stays null until one of those callbacks first runs, and then holds
		/// the starting regions that were empty at that moment. Callback 11 removes a region each
		/// time it runs. It is written to XML only when non-null.
		/// </summary>
		private List<int> _shipUsedPosForReappearance;

		/// <summary>
		/// Region drawn at random by callback 10 and consumed by callback 11, so for a given region
		/// the two must run in that order. It is saved as an attribute on the ships node, which
		/// keeps the choice across a save made between the two callbacks.
		/// </summary>
		private int _currentPositionUsedForReappearance;
		
		/// <summary>
		/// Starting region for each column of _ships: the row 0 ship in column i is placed at
		/// _shipStartingPos[i] at setup, and row 1 holds a clone of it kept off the board for
		/// reappearance at the same region. Columns 0 to 3 are Carthage, 4 to 7 Rome, 8 to 11 Grece
		/// and 12 to 15 Perse, each ship carrying one Eclaireur. For example, column 5 is a Rome
		/// ship starting at region 22. The sixteen values are distinct, and callback 11 throws if
		/// two columns ever share a region.
		/// </summary>
		private int[] _shipStartingPos = new int[16] { 38, 44, 61, 48, 17, 22, 36, 14, 49, 62, 35, 50, 45, 53, 57, 64 };

		/// <summary>
		/// Egyptian General1 that is kept off the Egypte VDLM list. Callback 2 puts this exact
		/// instance on a ship at region 69, and the triggers built in the game constructor refer to
		/// this same object.
		/// </summary>
		private General1 _poquemon;

		/// <summary>
		/// Egyptian General4 that is kept off the list in the same way. Callback 4 puts it into an
		/// army at region 66. It is the carrier of item 99 in the item triggers, the variator and
		/// the region-0 defeat trigger.
		/// </summary>
		private General4 _kellops;
		// end variables

		public ScenarioEgypte4_1(Difficulty difficulty, BoardRulesManager boardRulesManager)
			: base(difficulty, "Scenarios/Egypte/1/Title")
		{
			// The game constructor works in a fixed order: players, ownership and cities, units,
			// VDLM lists, goal windows, then triggers. The triggers come last because several take
			// _ships sub-units, _poquemon or _kellops as arguments. Composite triggers are built
			// after the goals they combine, since they receive those objects.
			_startupSoundtrack = new KeyValuePair<int,int>(2,1);

			// start initial state
			_scenarioID = 12;
            _isFreeMode = false;
            
            _humanCivilization = CivilizationType.Egypte;
            
            _saveEnabled = true;

			// Players are added with Egypte first. Egypte is the only one created with a non-zero
			// first value (2500) and false as its second argument; the other four get 0 and true.
			Player player0 = new Player(2500, false, CivilizationType.Egypte, "Egypte");
			boardRulesManager.BoardState.AddPlayer( player0);
			Player player1 = new Player(0, true, CivilizationType.Carthage, "Carthage");		
			boardRulesManager.BoardState.AddPlayer(player1);
			Player player2 = new Player(0, true, CivilizationType.Rome, "Rome");
			boardRulesManager.BoardState.AddPlayer(player2);
			Player player3 = new Player(0, true, CivilizationType.Grece, "Grec");
			boardRulesManager.BoardState.AddPlayer(player3);
			Player player4 = new Player(0, true, CivilizationType.Perse, "Perse");
			boardRulesManager.BoardState.AddPlayer(player4);

			
			// Capitals are made dynamic before Egypte's is pinned to region 76. The capital city
			// built below and the teleport target in callback 4 both read it back through
			// GetCapitalForCivilization, so they follow the capital if it later moves.
			boardRulesManager.DisableFirstTurn();

			boardRulesManager.SetDynamicCapitals(true);
			boardRulesManager.SetCapitalForCivilization(CivilizationType.Egypte, 76);

			// Each Egyptian region is given to Egypte and emptied of any unit already there, so
			// the armies placed later at 70, 76 and 68 land on free regions. Region 66 is the one
			// whose loss fires the syria trigger and where callback 4 drops _kellops. Region 79 is
			// a reinforcement region in callback 9.
			int[] regionEgypte = new int[] { 70, 76, 68, 66, 79 };
			for (int i = 0; i < regionEgypte.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(regionEgypte[i], CivilizationType.Egypte);
				if (boardRulesManager.GetUnitForRegion(regionEgypte[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionEgypte[i]));
				}
			}

			// The city in region 70 is the strongest at start: it is built, upgraded twice and
			// given five buildings. The capital at 76 gets the same two upgrades but no buildings,
			// and the city in region 68 is only built.
			City egypte68InitialCity = boardRulesManager.BoardState.CityForRegion(70);
			egypte68InitialCity.Build();
			egypte68InitialCity.Upgrade();
			egypte68InitialCity.Upgrade();
			egypte68InitialCity.SetBuildingPresence(BuildingType.Caserne, true);
			egypte68InitialCity.SetBuildingPresence(BuildingType.Ecurie, true);
            egypte68InitialCity.SetBuildingPresence(BuildingType.Fort, true);
            egypte68InitialCity.SetBuildingPresence(BuildingType.Temple, true);
			egypte68InitialCity.SetBuildingPresence(BuildingType.Tir, true);


			City egypteCapital =
				boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
			egypteCapital.Build();
			egypteCapital.Upgrade();
			egypteCapital.Upgrade();
			
            City egypteInitialCity66 = boardRulesManager.BoardState.CityForRegion(68);
			egypteInitialCity66.Build();


			// Each enemy civilization owns one starting region, cleared the same way as Egypte's.
			// Enemy capitals are not set here; they are read back with GetCapitalForCivilization,
			// so they come from whatever the board rules already hold.
			int[] regionCarthage = new int[] { 51};
			for (int i = 0; i < regionCarthage.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(regionCarthage[i], CivilizationType.Carthage);
				if (boardRulesManager.GetUnitForRegion(regionCarthage[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionCarthage[i]));
				}
			}

			// Enemy capitals are built and get one Upgrade call, one fewer than Egypte's capital.
			City carthageCapital =
				boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Carthage));
			carthageCapital.Build();
			carthageCapital.Upgrade();
			
            
			int[] regionRome = new int[] { 18 };   
			for (int i = 0; i < regionRome.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(regionRome[i], CivilizationType.Rome);
				if (boardRulesManager.GetUnitForRegion(regionRome[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionRome[i]));
				}
			}

			City romeCapital =
				boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Rome));
			romeCapital.Build();
			romeCapital.Upgrade();


            
			int[] regionGrece = new int[] { 41 };
			for (int i = 0; i < regionGrece.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(regionGrece[i], CivilizationType.Grece);
				if (boardRulesManager.GetUnitForRegion(regionGrece[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionGrece[i]));
				}
			}

			City greceCapital =
				boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Grece));
			greceCapital.Build();
			greceCapital.Upgrade();


			
			int[] regionPerse = new int[] { 56 };
			for (int i = 0; i < regionPerse.Length; i++)
			{
				boardRulesManager.BoardState.UpdateOwner(regionPerse[i], CivilizationType.Perse);
				if (boardRulesManager.GetUnitForRegion(regionPerse[i]) != null)
				{
					boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(regionPerse[i]));
				}
			}

			City perseCapital =
				boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(CivilizationType.Perse));
			perseCapital.Build();
			perseCapital.Upgrade();
			

			// units and landUnitRegions are parallel: the placement loop puts units[i] at
			// landUnitRegions[i], so the seven armies must be added in this order. Trace:
			// armyLambda goes to 70, armyMu3 to 76 and armyNu3 to 68, then the Carthage, Rome,
			// Grece and Perse hero armies go to 51, 18, 41 and 56. Adding an army without adding
			// its region makes that loop index past the end of the array.
			List<Unit> units = new List<Unit>();
			int[] landUnitRegions = new int[] { 70, 76, 68, 51, 18, 41, 56 };			

			// dhanvantari3 leads the only Egyptian army with a Hero, made up of the hero, two
			// Infanterie and two Tir. Its NamePath is reused as a speaker name in most dialogs
			// below.
			Hero dhanvantari3 = new Hero(CivilizationType.Egypte); 			
			Army armyLambda = new Army("Hero " + 0,dhanvantari3.Civilization);			 
			armyLambda.AddSubUnit(dhanvantari3);
			armyLambda.AddSubUnit(new Infanterie(CivilizationType.Egypte));
			armyLambda.AddSubUnit(new Infanterie(CivilizationType.Egypte));
			armyLambda.AddSubUnit(new Tir(CivilizationType.Egypte));
			armyLambda.AddSubUnit(new Tir(CivilizationType.Egypte));
			units.Add(armyLambda);

			// armyMu3 and armyNu3 each hold three Mythique and no hero. They only borrow
			// dhanvantari3's Civilization and, like every army here, the name "Hero 0".
			Army armyMu3 = new Army("Hero " + 0, dhanvantari3.Civilization);
			armyMu3.AddSubUnit(new Mythique(CivilizationType.Egypte));
			armyMu3.AddSubUnit(new Mythique(CivilizationType.Egypte));
			armyMu3.AddSubUnit(new Mythique(CivilizationType.Egypte));			
			units.Add(armyMu3);

			Army armyNu3 = new Army("Hero " + 0, dhanvantari3.Civilization);
			armyNu3.AddSubUnit(new Mythique(CivilizationType.Egypte));
			armyNu3.AddSubUnit(new Mythique(CivilizationType.Egypte));
			armyNu3.AddSubUnit(new Mythique(CivilizationType.Egypte));
			units.Add(armyNu3);

			// Each enemy gets a hero army with two Eclaireur, plus four one-scout ships. The ships
			// go into _ships rather than units, so only the separate ship loop places them.
			Hero carthageHero = new Hero(CivilizationType.Carthage);
			Army carthageArmyHero = new Army("Hero " + 0, carthageHero.Civilization);
			carthageArmyHero.AddSubUnit(carthageHero);		
			carthageArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			carthageArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			units.Add(carthageArmyHero);

			// Row 0 keeps the ship that goes on the board and row 1 a clone for reappearance. The
			// clone is taken after the Eclaireur is added, and the kill triggers later read
			// SubUnits[0] from both copies.
			Ship carthageShip1 = new Ship(string.Empty, CivilizationType.Carthage);
			carthageShip1.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 0] = carthageShip1;
			_ships[1, 0] = carthageShip1.Clone() as Ship;

		

			Ship carthageShip2 = new Ship(string.Empty, CivilizationType.Carthage);
			carthageShip2.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 1] = carthageShip2;
			_ships[1, 1] = carthageShip2.Clone() as Ship;

		


			Ship carthageShip3 = new Ship(string.Empty, CivilizationType.Carthage);
			carthageShip3.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 2] = carthageShip3;
			_ships[1, 2] = carthageShip3.Clone() as Ship;


			Ship carthageShip4 = new Ship(string.Empty, CivilizationType.Carthage);
			carthageShip4.AddSubUnit(new Eclaireur(CivilizationType.Carthage));
			_ships[0, 3] = carthageShip4;
			_ships[1, 3] = carthageShip4.Clone() as Ship;

			Hero romanceHero = new Hero(CivilizationType.Rome);
			Army romanceArmyHero = new Army("Hero " + 0, romanceHero.Civilization);
			romanceArmyHero.AddSubUnit(romanceHero);
			romanceArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			romanceArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			units.Add(romanceArmyHero);

			Ship romanceShip1 = new Ship(string.Empty, CivilizationType.Rome);
			romanceShip1.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 4] = romanceShip1;
			_ships[1, 4] = romanceShip1.Clone() as Ship;



			Ship romanceShip2 = new Ship(string.Empty, CivilizationType.Rome);
			romanceShip2.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 5] = romanceShip2;
			_ships[1, 5] = romanceShip2.Clone() as Ship;


			Ship romanceShip3 = new Ship(string.Empty, CivilizationType.Rome);
			romanceShip3.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 6] = romanceShip3;
			_ships[1, 6] = romanceShip3.Clone() as Ship;


			Ship romanceShip4 = new Ship(string.Empty, CivilizationType.Rome);
			romanceShip4.AddSubUnit(new Eclaireur(CivilizationType.Rome));
			_ships[0, 7] = romanceShip4;
			_ships[1, 7] = romanceShip4.Clone() as Ship;

			Hero greekHero = new Hero(CivilizationType.Grece);
			Army greekArmyHero = new Army("Hero " + 0, greekHero.Civilization);
			greekArmyHero.AddSubUnit(greekHero);
			greekArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			greekArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			units.Add(greekArmyHero);

			Ship greekShip1 = new Ship(string.Empty, CivilizationType.Grece);
			greekShip1.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 8] = greekShip1;
			_ships[1, 8] = greekShip1.Clone() as Ship;



			Ship greekShip2 = new Ship(string.Empty, CivilizationType.Grece);
			greekShip2.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 9] = greekShip2;
			_ships[1, 9] = greekShip2.Clone() as Ship;


			Ship greekShip3 = new Ship(string.Empty, CivilizationType.Grece);
			greekShip3.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 10] = greekShip3;
			_ships[1, 10] = greekShip3.Clone() as Ship;


			Ship greekShip4 = new Ship(string.Empty, CivilizationType.Grece);
			greekShip4.AddSubUnit(new Eclaireur(CivilizationType.Grece));
			_ships[0, 11] = greekShip4;
			_ships[1, 11] = greekShip4.Clone() as Ship;

			Hero persianHero = new Hero(CivilizationType.Perse);
			Army persianArmyHero = new Army("Hero " + 0, persianHero.Civilization);
			persianArmyHero.AddSubUnit(persianHero);
			persianArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			persianArmyHero.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			units.Add(persianArmyHero);

			Ship persianShip1 = new Ship(string.Empty, CivilizationType.Perse);
			persianShip1.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 12] = persianShip1;
			_ships[1, 12] = persianShip1.Clone() as Ship;



			Ship persianShip2 = new Ship(string.Empty, CivilizationType.Perse);
			persianShip2.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 13] = persianShip2;
			_ships[1, 13] = persianShip2.Clone() as Ship;


			Ship persianShip3 = new Ship(string.Empty, CivilizationType.Perse);
			persianShip3.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 14] = persianShip3;
			_ships[1, 14] = persianShip3.Clone() as Ship;


			Ship persianShip4 = new Ship(string.Empty, CivilizationType.Perse);
			persianShip4.AddSubUnit(new Eclaireur(CivilizationType.Perse));
			_ships[0, 15] = persianShip4;
			_ships[1, 15] = persianShip4.Clone() as Ship;

			// Places the seven land armies. The loop count comes from units, not from
			// landUnitRegions.
			for (int i = 0; i < units.Count; i++)
			{
				boardRulesManager.BoardState.AddUnit(units[i], landUnitRegions[i]);
			}
			// Places only row 0 of _ships, one ship per starting region. Row 1 stays off the board
			// until callback 11 drops a clone.
			for (int i = 0; i < _shipStartingPos.Length; i++)
			{
				boardRulesManager.BoardState.AddUnit(_ships[0, i], _shipStartingPos[i]);
			}

			//loads of Vdlm
			VDLM greekVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Grece));
			// Grece, Perse, Carthage and Rome each get all five generals, General0 to General4, on
			// their VDLM GeneralToSoldList.
			greekVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Grece));
			greekVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Grece));
			greekVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Grece));
			greekVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Grece));
			greekVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Grece));

			VDLM perseVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Perse));
			perseVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Perse));
			perseVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Perse));
			perseVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Perse));
			perseVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Perse));
			perseVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Perse));

			// Egypte's list gets only General0, General2 and General3. General1 and General4 are
			// held in _poquemon and _kellops instead of being listed, and callbacks 2 and 4 are
			// what put them on the board.
			VDLM egyptVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Egypte));
			_poquemon = new General1(CivilizationType.Egypte);
			egyptVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Egypte));
			egyptVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Egypte));
			_kellops = new General4(CivilizationType.Egypte);

			VDLM carthageVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Carthage));
			carthageVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Carthage));

			VDLM romeVdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(CivilizationType.Rome));
			romeVdlm.GeneralToSoldList.Add(new General0(CivilizationType.Rome));
			romeVdlm.GeneralToSoldList.Add(new General1(CivilizationType.Rome));
			romeVdlm.GeneralToSoldList.Add(new General2(CivilizationType.Rome));
			romeVdlm.GeneralToSoldList.Add(new General3(CivilizationType.Rome));
			romeVdlm.GeneralToSoldList.Add(new General4(CivilizationType.Rome));


			// Annex goals stay in this order because callbacks refer to them by index. Callback 2
			// unhides index 0 and callback 5 terminates it; callback 4 unhides index 1 and
			// callback 14 terminates it. Both annex goals are created with true and 7000, and the
			// main objective with false and 0.
			List<VisualGoalContainer> annexGoals = new List<VisualGoalContainer>();

			annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/DispensableObjective/1", true, 7000));
			annexGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/DispensableObjective/2", true, 7000));


			List<VisualGoalContainer> visualGoals = new List<VisualGoalContainer>(); //liste des goals visuelle

			visualGoals.Add(new VisualGoalContainer("Scenarios/Egypte/1/MainObjective", false, 0));

			// The entering window and the victory window share the same goal lists. Callbacks read
			// AnnexGoals from _currentEnteringWindowDefinition, and callback 12 replaces the
			// failure message set here with the second one.
			_currentEnteringWindowDefinition = new QuestWindowDefinition(MissionTitleLocalizationID, "Scenarios/Egypte/1/Annex",
										"Windows/InGameCampaignWindows/Egypte/visual_1", visualGoals, annexGoals, "Scenarios/Egypte/1/FailureMessage/1");

			_victoryWindowDefinition = new MissionClearedWindowDefinition("Windows/InGameCampaignWindows/Egypte/visual_1",
						"Scenarios/Dialog/Egypte/1/Victory", visualGoals, annexGoals);


			//main step (single one)
			ScenarioStep mainStep = new ScenarioStep();

			//dialogue here
			List<DialogDefinition> gameRunningDialog01 = new List<DialogDefinition>();
            gameRunningDialog01.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/14/1", "Dialog/Egypte/Kellops_happy", _kellops.NamePath, true));
            gameRunningDialog01.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/14/2", "Dialog/Egypte/Dhan_happy", dhanvantari3.NamePath, false));
			// persistentItemGoal watches item 99 held by _kellops for Egypte. Besides playing its
			// own dialog, it is the base of all sixteen ID 10/11 pairs and one half of the
			// kellopsdead defeat combination.
			ItemPossessionTrigger persistentItemGoal =
				new ItemPossessionTrigger(99, _kellops, CivilizationType.Egypte, true, true, false,
											gameRunningDialog01);
			mainStep.AddSingleGoal(persistentItemGoal);

			//dialogue here
			List<DialogDefinition> gameRunningDialog02 = new List<DialogDefinition>();
            gameRunningDialog02.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/1", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog02.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog02.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/3", "Dialog/Egypte/Dhan_angry", dhanvantari3.NamePath, true));
            gameRunningDialog02.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/4", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog02.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/1/5", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, true));
			// gameRunningTrigger opens the main chain. It is the base of the ID 1 and ID 2 links
			// and the reference goal of timeSensitiveSwitch.
			GameRunningTrigger gameRunningTrigger = new GameRunningTrigger(true, false, gameRunningDialog02);
			mainStep.AddSingleGoal(gameRunningTrigger);

			// ID 1 centres the camera on region 69, and ID 2, built on ID 1, drops _poquemon's
			// ship there. Building the second link on the first is what orders the camera move
			// ahead of the drop.
			ScenarioGoalAccomplishedTrigger slotsOpenedTrigger1 =
				new ScenarioGoalAccomplishedTrigger(gameRunningTrigger, true, true, true, null);

			slotsOpenedTrigger1.SetParticularID(1);
			mainStep.AddSingleGoal(slotsOpenedTrigger1);

			ScenarioGoalAccomplishedTrigger slotsOpenedTrigger2 =
				new ScenarioGoalAccomplishedTrigger(slotsOpenedTrigger1, true, true, true, null);

			slotsOpenedTrigger2.SetParticularID(2);
			mainStep.AddSingleGoal(slotsOpenedTrigger2);
			
			//dialogue here
			
			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplished1 = null;
			List<DialogDefinition> gameRunningDialog03 = new List<DialogDefinition>();
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/1", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/2", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/3", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/4", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/5", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/6", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/7", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/8", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/9", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/10", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/11", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/12", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/13", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/14", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/15", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, true));
            gameRunningDialog03.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/2/16", "Dialog/Egypte/Zeuquingh_standard", "Scenarios/AdditionnalCharacters/Zeuquingh", false));
			// timeSensitiveSwitch is built on gameRunningTrigger with 1 and Egypte as arguments,
			// and plays the long dialog. Its chain gives ID 3 (camera on 66), ID 4 (drop of
			// _kellops's army at 66) and ID 13.
			TurnNumberAfterGoalSwitchTrigger timeSensitiveSwitch = new TurnNumberAfterGoalSwitchTrigger(gameRunningTrigger,
													   1,
													   CivilizationType.Egypte,
													   true,
													   true,
													   gameRunningDialog03);
			mainStep.AddSingleGoal(timeSensitiveSwitch);

			ScenarioGoalAccomplishedTrigger poquemonMovedTrigger =
				new ScenarioGoalAccomplishedTrigger(timeSensitiveSwitch, true, true, true, null);
			poquemonMovedTrigger.SetParticularID(3);

			mainStep.AddSingleGoal(poquemonMovedTrigger);

			ScenarioGoalAccomplishedTrigger poquemonMovedTrigger2 =
				new ScenarioGoalAccomplishedTrigger(poquemonMovedTrigger, true, true, true, null);
			poquemonMovedTrigger2.SetParticularID(4);

			mainStep.AddSingleGoal(poquemonMovedTrigger2);

			// scenarioGoalAccomplished1 is declared null above and assigned here. It ends the ID
			// 3/4 chain and is the second half of suicideMission in the defeat list.
			scenarioGoalAccomplished1 =
				new ScenarioGoalAccomplishedTrigger(poquemonMovedTrigger2, true, true, true, null);
			scenarioGoalAccomplished1.SetParticularID(13);

			mainStep.AddSingleGoal(scenarioGoalAccomplished1);



			//dialogue here

			SubUnitPresenceAtTerritoryTrigger poquemonDead =
				new SubUnitPresenceAtTerritoryTrigger(_poquemon, CivilizationType.Egypte, 0, false, false, true, null);
			// poquemonDead, built just above, follows _poquemon at region 0 with false as its
			// first flag; poquemonHome uses the same region with true. poquemonDead is joined to
			// every ship-kill goal below and is the base of poquemongone.
			mainStep.AddSingleGoal(poquemonDead);

			List<DialogDefinition> gameRunningDialog04 = new List<DialogDefinition>();
            gameRunningDialog04.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/3/1", "Dialog/Egypte/Poquemon_angry", _poquemon.NamePath, true));
            gameRunningDialog04.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/3/2", "Dialog/Egypte/Dhan_happy", dhanvantari3.NamePath, false));
			// Each kill goal is split in two: one for the scout in the starting ship (row 0) and
			// one for the scout in its clone (row 1). After callback 11 the clone may be the copy
			// on the board. This pair targets column 2, a Carthage ship starting at region 61.
			SubUnitKillSubUnitSwitchTrigger carthageShipCarthage11 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 2].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipCarthage11);

			SubUnitKillSubUnitSwitchTrigger carthageShipCarthage12 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 2].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipCarthage12);



			// The pair is merged by a PermutativeAccomplishedGoalsTrigger and then combined with
			// poquemonDead, flagged true. That combination carries the dialog. The same three-step
			// shape repeats for columns 9, 11, 6 and 5.
			PermutativeAccomplishedGoalsTrigger carthageGoal1 =
				new PermutativeAccomplishedGoalsTrigger(carthageShipCarthage11, carthageShipCarthage12, true, false, true, true, null);
			mainStep.AddSingleGoal(carthageGoal1);

			CombinativeAccomplishedGoalsTrigger carthageGoal2 =
				new CombinativeAccomplishedGoalsTrigger(carthageGoal1, true, poquemonDead, true, false, true, true, gameRunningDialog04);
			mainStep.AddSingleGoal(carthageGoal2);


			//dialogue here
			List<DialogDefinition> gameRunningDialog05 = new List<DialogDefinition>();
            gameRunningDialog05.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/1", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, true));
            gameRunningDialog05.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/2", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, false));
            gameRunningDialog05.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/3", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, true));
            gameRunningDialog05.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/4/4", "Dialog/Egypte/poquemon_standard", _poquemon.NamePath, false));
 
			// Column 9 is a Grece ship starting at region 62.
			SubUnitKillSubUnitSwitchTrigger carthageShipGreek11 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 9].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipGreek11);

			SubUnitKillSubUnitSwitchTrigger carthageShipGreek12 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 9].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipGreek12);

			PermutativeAccomplishedGoalsTrigger carthageGoal3 =
				new PermutativeAccomplishedGoalsTrigger(carthageShipGreek11, carthageShipGreek12, true, false, true, true, null);
			mainStep.AddSingleGoal(carthageGoal3);

			CombinativeAccomplishedGoalsTrigger carthageGoal4 =
				new CombinativeAccomplishedGoalsTrigger(carthageGoal3, true, poquemonDead, true, false, true, true, gameRunningDialog05);
			mainStep.AddSingleGoal(carthageGoal4);

			//dialogue here
			List<DialogDefinition> gameRunningDialog06 = new List<DialogDefinition>();
            gameRunningDialog06.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/5/1", "Dialog/Egypte/Dhan_happy", dhanvantari3.NamePath, true));

			// Column 11 is also a Grece ship, starting at region 50.
			SubUnitKillSubUnitSwitchTrigger carthage12ShipPerse1 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 11].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthage12ShipPerse1);

			SubUnitKillSubUnitSwitchTrigger carthage12ShipPerse2 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 11].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthage12ShipPerse2);

			PermutativeAccomplishedGoalsTrigger carthage12Goal =
				new PermutativeAccomplishedGoalsTrigger(carthage12ShipPerse1, carthage12ShipPerse2, true, false, true, true, null);
			mainStep.AddSingleGoal(carthage12Goal);

			CombinativeAccomplishedGoalsTrigger carthage12Goal2 =
				new CombinativeAccomplishedGoalsTrigger(carthage12Goal, true, poquemonDead, true, false, true, true, gameRunningDialog06);
			mainStep.AddSingleGoal(carthage12Goal2);


			//dialogue here
			List<DialogDefinition> gameRunningDialog07 = new List<DialogDefinition>();
            gameRunningDialog07.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/1", "Dialog/Egypte/Dhan_happy", dhanvantari3.NamePath, true));
            gameRunningDialog07.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/2", "Dialog/Egypte/Poquemon_happy", _poquemon.NamePath, false));
            gameRunningDialog07.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/3", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
            gameRunningDialog07.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/6/4", "Dialog/Egypte/poquemon_standard", _poquemon.NamePath, false));


			// Column 6 is a Rome ship starting at region 36.
			SubUnitKillSubUnitSwitchTrigger carthageShipRome11 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 6].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipRome11);

			SubUnitKillSubUnitSwitchTrigger carthageShipRome12 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 6].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipRome12);

			PermutativeAccomplishedGoalsTrigger carthageGoal5 =
				new PermutativeAccomplishedGoalsTrigger(carthageShipRome11, carthageShipRome12, true, false, true, true, null);
			mainStep.AddSingleGoal(carthageGoal5);

			CombinativeAccomplishedGoalsTrigger carthageGoal6 =
				new CombinativeAccomplishedGoalsTrigger(carthageGoal5, true, poquemonDead, true, false, true, true, gameRunningDialog07);
			mainStep.AddSingleGoal(carthageGoal6);

			//dialogue here
			List<DialogDefinition> gameRunningDialog08 = new List<DialogDefinition>();
            gameRunningDialog08.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/1", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
            gameRunningDialog08.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/2", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, false));
            gameRunningDialog08.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/3", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
            gameRunningDialog08.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/7/4", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, false));

			// Column 5 is a Rome ship starting at region 22.
			SubUnitKillSubUnitSwitchTrigger carthageShipPerse11 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[0, 5].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipPerse11);

			SubUnitKillSubUnitSwitchTrigger carthageShipPerse12 =
				new SubUnitKillSubUnitSwitchTrigger(_poquemon, _ships[1, 5].SubUnits[0], true, true, null);
			mainStep.AddSingleGoal(carthageShipPerse12);

			PermutativeAccomplishedGoalsTrigger carthageGoal7 =
				new PermutativeAccomplishedGoalsTrigger(carthageShipPerse11, carthageShipPerse12, true, false, true, true, null);
			mainStep.AddSingleGoal(carthageGoal7);

			CombinativeAccomplishedGoalsTrigger carthageGoal8 =
				new CombinativeAccomplishedGoalsTrigger(carthageGoal7, true, poquemonDead, true, false, true, true, gameRunningDialog08);
			mainStep.AddSingleGoal(carthageGoal8);

			//dialogue

			List<DialogDefinition> gameRunningDialog10 = new List<DialogDefinition>();
            gameRunningDialog10.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/11", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, true));

			// poquemongone is built on poquemonDead with false as its first flag, unlike the ID
			// chains, which pass true. It plays a one-line dialog.
			ScenarioGoalAccomplishedTrigger poquemongone =
				new ScenarioGoalAccomplishedTrigger(poquemonDead, false, true, true,gameRunningDialog10);
			mainStep.AddSingleGoal(poquemongone);

			List<DialogDefinition> gameRunningDialog11 = new List<DialogDefinition>();
            gameRunningDialog11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/1", "Dialog/Egypte/Poquemon_happy", _poquemon.NamePath, true));
            gameRunningDialog11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/2", "Dialog/Egypte/Dhan_happy", dhanvantari3.NamePath, false));
            gameRunningDialog11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/3", "Dialog/Egypte/Pretre_standard", "Egypte/Pretre/Name", true));
            gameRunningDialog11.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/4", "Dialog/Egypte/Dhan_angry", dhanvantari3.NamePath, false));

			List<DialogDefinition> gameRunningDialog12 = new List<DialogDefinition>();
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/5", "Dialog/Egypte/Poquemon_panic", _poquemon.NamePath, true));
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/6", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, false));
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/7", "Dialog/Egypte/Poquemon_panic", _poquemon.NamePath, true));
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/8", "Dialog/Egypte/Tir_standard", "Egypte/Tir/Name", false));
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/9", "Dialog/Egypte/Poquemon_standard", _poquemon.NamePath, true));
            gameRunningDialog12.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/8/10", "Dialog/Egypte/Tir_standard", "Egypte/Tir/Name", false));
			// There are four counters, one per enemy civilization, each counting Ship units with 0
			// as the count. They are combined in two pairs and then into combinativeBoat3, the
			// only one of the three combinations passing true as its sixth argument.
			UnitsNumberOnBoardTrigger noMoreBoatsRome =
				new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Rome, false, true, null);
			mainStep.AddSingleGoal(noMoreBoatsRome);

			UnitsNumberOnBoardTrigger noMoreBoatsCarthage =
				new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Carthage, false, true, null);
			mainStep.AddSingleGoal(noMoreBoatsCarthage);

			UnitsNumberOnBoardTrigger noMoreBoatsGreek =
				new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Grece, false, true, null);
			mainStep.AddSingleGoal(noMoreBoatsGreek);

			UnitsNumberOnBoardTrigger noMoreBoatsPerse =
				new UnitsNumberOnBoardTrigger(0, true, typeof(Ship), CivilizationType.Perse, false, true, null);
			mainStep.AddSingleGoal(noMoreBoatsPerse);

			CombinativeAccomplishedGoalsTrigger combinativeBoat1 =
				new CombinativeAccomplishedGoalsTrigger(noMoreBoatsRome, true, noMoreBoatsCarthage, true, false, false, true, null);
			mainStep.AddSingleGoal(combinativeBoat1);

			CombinativeAccomplishedGoalsTrigger combinativeBoat2 =
				new CombinativeAccomplishedGoalsTrigger(noMoreBoatsGreek, true, noMoreBoatsPerse, true, false, false, true, null);
			mainStep.AddSingleGoal(combinativeBoat2);

			CombinativeAccomplishedGoalsTrigger combinativeBoat3 =
				new CombinativeAccomplishedGoalsTrigger(combinativeBoat1, true, combinativeBoat2, true, false, true, true, null);
			mainStep.AddSingleGoal(combinativeBoat3);

			// poquemonHome and poquemonDead differ only in their first flag. combinativeBoat4 and
			// combinativeBoat5 both take combinativeBoat3 and poquemonHome, and differ only in the
			// flag after poquemonHome (true versus false), so they split the no-ships case by that
			// state of _poquemon.
			SubUnitPresenceAtTerritoryTrigger poquemonHome =
				new SubUnitPresenceAtTerritoryTrigger(_poquemon, CivilizationType.Egypte, 0, true, false, true, null);
			mainStep.AddSingleGoal(poquemonHome);

			CombinativeAccomplishedGoalsTrigger combinativeBoat4 =
				new CombinativeAccomplishedGoalsTrigger(combinativeBoat3, true, poquemonHome, true, false, true, true, null);
			mainStep.AddSingleGoal(combinativeBoat4);

			CombinativeAccomplishedGoalsTrigger combinativeBoat5 =
				new CombinativeAccomplishedGoalsTrigger(combinativeBoat3, true, poquemonHome, false, false, true, true, null);
			mainStep.AddSingleGoal(combinativeBoat5);

			// combinativeBoat6 joins the two branches and plays the dialog. ID 5 and ID 6 are both
			// built on it, and ID 7 on ID 6. The result is that annex goal 0 closes, the camera
			// centres on _poquemon's ship and then that ship is removed.
			CombinativeAccomplishedGoalsTrigger combinativeBoat6 =
				new CombinativeAccomplishedGoalsTrigger(combinativeBoat4, true, combinativeBoat5, false, false, true, true, gameRunningDialog11);
			mainStep.AddSingleGoal(combinativeBoat6);

			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplished3 =
				new ScenarioGoalAccomplishedTrigger(combinativeBoat6, true, true, true, null);
			scenarioGoalAccomplished3.SetParticularID(5);

			mainStep.AddSingleGoal(scenarioGoalAccomplished3);

			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplished4 =
				new ScenarioGoalAccomplishedTrigger(combinativeBoat6, true, true, true, gameRunningDialog12);
			scenarioGoalAccomplished4.SetParticularID(6);

			mainStep.AddSingleGoal(scenarioGoalAccomplished4);

			ScenarioGoalAccomplishedTrigger scenarioGoalAccomplished5 =
				new ScenarioGoalAccomplishedTrigger(scenarioGoalAccomplished4, true, true, true, null);
			scenarioGoalAccomplished5.SetParticularID(7);

			mainStep.AddSingleGoal(scenarioGoalAccomplished5);

			// poquemonRetaking combines the same two branches with the first flag turned to false
			// and the second to true. It carries ID 5, the same ID as scenarioGoalAccomplished3,
			// so either one runs the callback that terminates annex goal 0.
			CombinativeAccomplishedGoalsTrigger poquemonRetaking =
				new CombinativeAccomplishedGoalsTrigger(combinativeBoat4, false, combinativeBoat5, true, false, true, true, null);
			poquemonRetaking.SetParticularID(5);

			mainStep.AddSingleGoal(poquemonRetaking);

			List<DialogDefinition> gameRunningDialog13 = new List<DialogDefinition>();
            gameRunningDialog13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/1", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
            gameRunningDialog13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/2", "Dialog/Egypte/Dhan_panic", dhanvantari3.NamePath, false));
            gameRunningDialog13.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/16/3", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
			List<CivilizationType> targettedCivilizations = new List<CivilizationType>();
			targettedCivilizations.Add(CivilizationType.Perse);
			targettedCivilizations.Add(CivilizationType.Rome);
			targettedCivilizations.Add(CivilizationType.Carthage);
			targettedCivilizations.Add(CivilizationType.Grece);
			// syria fires when any of the four enemies owns region 66, one of Egypte's starting
			// regions. Its chain gives ID 8 (camera on 76) and ID 9 (reinforcements at 70, 76 and
			// 79). The region-70 trigger below gets its own copy of the civilization list instead
			// of sharing this one.
			TerritoryOwnershipTrigger syria =
				new TerritoryOwnershipTrigger(targettedCivilizations, false,
											  66, true, true,gameRunningDialog13);
			mainStep.AddSingleGoal(syria);

			ScenarioGoalAccomplishedTrigger slotsOpenedTrigger6 =
				new ScenarioGoalAccomplishedTrigger(syria, true, true, true, null);
			slotsOpenedTrigger6.SetParticularID(8);

			mainStep.AddSingleGoal(slotsOpenedTrigger6);

			ScenarioGoalAccomplishedTrigger slotsOpenedTrigger7 =
				new ScenarioGoalAccomplishedTrigger(slotsOpenedTrigger6, true, true, true, null);
			slotsOpenedTrigger7.SetParticularID(9);

			mainStep.AddSingleGoal(slotsOpenedTrigger7);

			//dialogue game running2
			List<DialogDefinition> gameRunningDialog15 = new List<DialogDefinition>();
            gameRunningDialog15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/1", "Dialog/Egypte/Dhan_panic", dhanvantari3.NamePath, true));
            gameRunningDialog15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/2", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, false));
            gameRunningDialog15.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/17/3", "Dialog/Egypte/Dhan_interrogative", dhanvantari3.NamePath, true));
			
			List<CivilizationType> targettedCivilizations2 = new List<CivilizationType>();
			targettedCivilizations2.Add(CivilizationType.Perse);
			targettedCivilizations2.Add(CivilizationType.Rome);
			targettedCivilizations2.Add(CivilizationType.Carthage);
			targettedCivilizations2.Add(CivilizationType.Grece);
			TerritoryOwnershipTrigger egypt =
				new TerritoryOwnershipTrigger(targettedCivilizations2, false,
											  70, true, true, gameRunningDialog15);
			mainStep.AddSingleGoal(egypt);
			

			// The variator ties the item found at special location 77 to _kellops and to item ID
			// 99. Every ItemPossessionTrigger and ItemsBroughtBackAtRegionTrigger in this step
			// watches item 99.
			mainStep.AddVariator(new ItemRecuperationFromSpecialLocationVariator(
								 new SpecialLocationItemRecuperationEvent(
									MapInfo.Instance.GetItemIDForSpecialLocation(77), (Personnage)_kellops, CivilizationType.Egypte),
								 MapInfo.Instance.GetItemIDForSpecialLocation(77), 99));

			List<DialogDefinition> gameRunningDialog16 = new List<DialogDefinition>();
            gameRunningDialog16.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/1", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
            gameRunningDialog16.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/2", "Dialog/Egypte/Kellops_interrogative", _kellops.NamePath, false));
            gameRunningDialog16.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/3", "Dialog/Egypte/Petosiris_thinking", egyptVdlm.NamePath, true));
            gameRunningDialog16.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/4", "Dialog/Egypte/Kellops_interrogative", _kellops.NamePath, false));
            gameRunningDialog16.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/9/5", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
			// Presence of _kellops at region 71 or region 63 is merged into kellopsInIce, which
			// plays the dialog. The triggers that follow track him at 73, 65 and 72, and then a
			// move to 77.
			SubUnitPresenceAtTerritoryTrigger kellopsInTheIce1 =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 71, false, false, true, null);
			mainStep.AddSingleGoal(kellopsInTheIce1);
		

			SubUnitPresenceAtTerritoryTrigger kellopsInTheIce2 =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 63, false, false, true, null);
			mainStep.AddSingleGoal(kellopsInTheIce2);
		


			PermutativeAccomplishedGoalsTrigger kellopsInIce =
				new PermutativeAccomplishedGoalsTrigger(kellopsInTheIce1, kellopsInTheIce2, true, false, true, true, gameRunningDialog16);
			mainStep.AddSingleGoal(kellopsInIce);

			List<DialogDefinition> gameRunningDialog17 = new List<DialogDefinition>();
            gameRunningDialog17.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/10/1", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, true));
            gameRunningDialog17.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/10/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			SubUnitPresenceAtTerritoryTrigger kellopsBackInTheGame1 =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 73, false, true, true, gameRunningDialog17);
			mainStep.AddSingleGoal(kellopsBackInTheGame1);

			List<DialogDefinition> gameRunningDialog18 = new List<DialogDefinition>();
            gameRunningDialog18.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/1", "Dialog/Carthage/Cedelhabal_standard", carthageHero.NamePath, true));
            gameRunningDialog18.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog18.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/11/3", "Dialog/Carthage/Cedelhabal_standard", carthageHero.NamePath, true));
			SubUnitPresenceAtTerritoryTrigger kellopsBackInTheGame2 =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 65, false, true, true, null);
			mainStep.AddSingleGoal(kellopsBackInTheGame2);

			CivilizationWipedTrigger carthageDead =
				new CivilizationWipedTrigger(CivilizationType.Carthage, true, true, null);
			mainStep.AddSingleGoal(carthageDead);

			// The region-65 presence counts only together with carthageDead, which is passed with
			// false. That combination plays the Carthage hero dialog.
			CombinativeAccomplishedGoalsTrigger kellopsBackInTheGame3 =
				new CombinativeAccomplishedGoalsTrigger(kellopsBackInTheGame2, true, carthageDead, false, false, true, true, gameRunningDialog18);
			mainStep.AddSingleGoal(kellopsBackInTheGame3);

			List<DialogDefinition> gameRunningDialog19 = new List<DialogDefinition>();
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/1", "Dialog/Carthage/Abrial_standard", carthageVdlm.NamePath, true));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/3", "Dialog/Carthage/Abrial_interrogative", carthageVdlm.NamePath, true));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/4", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/5", "Dialog/Carthage/Abrial_happy", carthageVdlm.NamePath, true));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/6", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
            gameRunningDialog19.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/12/7", "Dialog/Carthage/Abrial_happy", carthageVdlm.NamePath, true));
			SubUnitPresenceAtTerritoryTrigger kellopsBackInTheGame4 =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 72, false, true, true, gameRunningDialog19);
			mainStep.AddSingleGoal(kellopsBackInTheGame4);

			List<DialogDefinition> gameRunningDialog20 = new List<DialogDefinition>();
            gameRunningDialog20.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/13/1", "Dialog/Egypte/Petosiris_standard", egyptVdlm.NamePath, true));
            gameRunningDialog20.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/13/2", "Dialog/Egypte/Dhan_standard", dhanvantari3.NamePath, false));
			// This switch applies a UnitDisplacementEvent from 0 to 77 for Egypte to _kellops.
			// Region 77 is also the special location from which item 99 comes.
			ParticularSubUnitDisplacmentSwitch kellopsBackInTheGame5 = 
				new ParticularSubUnitDisplacmentSwitch(_kellops, true,
									   new UnitDisplacementEvent(0, 77, CivilizationType.Egypte, null),
									   true, gameRunningDialog20);
			mainStep.AddSingleGoal(kellopsBackInTheGame5);


			List<DialogDefinition> gameRunningDialog21 = new List<DialogDefinition>();
            gameRunningDialog21.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/15/1", "Dialog/Egypte/Dhan_panic", dhanvantari3.NamePath, true));
            gameRunningDialog21.Add(new DialogDefinition("Scenarios/Dialog/Egypte/1/15/2", "Dialog/Egypte/Kellops_standard", _kellops.NamePath, false));
			// Bringing item 99 to 78 or 79 is merged first, and that result is then merged with
			// region 68, so the dialog hangs on one goal covering all three regions. Region 76 is
			// tracked separately for ID 14 and ID 15.
			ItemsBroughtBackAtRegionTrigger kellopsWithTheItem1 = 
				new ItemsBroughtBackAtRegionTrigger(99, 68, false, CivilizationType.Egypte, 
													_kellops, true, true, true, null);
			mainStep.AddSingleGoal(kellopsWithTheItem1);
			

			ItemsBroughtBackAtRegionTrigger kellopsWithTheItem2 =
				new ItemsBroughtBackAtRegionTrigger(99, 78, false, CivilizationType.Egypte, 
													_kellops, true, true, true, null);
			mainStep.AddSingleGoal(kellopsWithTheItem2);
			

			ItemsBroughtBackAtRegionTrigger kellopsWithTheItem3 =
				new ItemsBroughtBackAtRegionTrigger(99, 79, false, CivilizationType.Egypte,
													_kellops, true, true, true, null);
			mainStep.AddSingleGoal(kellopsWithTheItem3);
			

			PermutativeAccomplishedGoalsTrigger kellopsWithTheItem4 =
				new PermutativeAccomplishedGoalsTrigger(kellopsWithTheItem2, 
														kellopsWithTheItem3, true, false, true, true, null);
			mainStep.AddSingleGoal(kellopsWithTheItem4);

			PermutativeAccomplishedGoalsTrigger kellopsWithTheItem5 =
				new PermutativeAccomplishedGoalsTrigger(kellopsWithTheItem4,
														kellopsWithTheItem1, true, false, true, true, gameRunningDialog21);
			mainStep.AddSingleGoal(kellopsWithTheItem5);


			// Sixteen pairs are added, one per entry of _shipStartingPos. In each pair an ID 10
			// goal is built on persistentItemGoal and an ID 11 goal is built on that ID 10 goal.
			// Callback 10 chooses a region and callback 11 drops a clone there. Since the list
			// holds at most sixteen regions and loses one per ID 11, the pair count covers the
			// most reappearances the list can feed.
			for (int i = 0; i < _shipStartingPos.Length; i++)
			{
				ScenarioGoalAccomplishedTrigger slotsOpenedTrigger1Fake =
					new ScenarioGoalAccomplishedTrigger(persistentItemGoal, true, true, true, null);
				slotsOpenedTrigger1Fake.SetParticularID(10);
				
				mainStep.AddSingleGoal(slotsOpenedTrigger1Fake);


				ScenarioGoalAccomplishedTrigger slotsOpenedTrigger6Fake =
					new ScenarioGoalAccomplishedTrigger(slotsOpenedTrigger1Fake, true, true, true, null);
				slotsOpenedTrigger6Fake.SetParticularID(11);

				mainStep.AddSingleGoal(slotsOpenedTrigger6Fake);

			}
			// ID 14 terminates annex goal 1 once item 99 reaches region 76. The ID 15 link and the
			// final link pass false as their fourth argument, unlike the other chains.
			ItemsBroughtBackAtRegionTrigger kellopsWithTheItemForLastPortal =
				new ItemsBroughtBackAtRegionTrigger(99, 76, false, CivilizationType.Egypte,
													_kellops, true, true, true, null);
			kellopsWithTheItemForLastPortal.SetParticularID(14);
			mainStep.AddSingleGoal(kellopsWithTheItemForLastPortal);

			ScenarioGoalAccomplishedTrigger kellopsWithTheItemForLastPortal2 =
				new ScenarioGoalAccomplishedTrigger(kellopsWithTheItemForLastPortal, true, true, false, null);
			kellopsWithTheItemForLastPortal2.SetParticularID(15);
			mainStep.AddSingleGoal(kellopsWithTheItemForLastPortal2);

			ScenarioGoalAccomplishedTrigger kellopsWithTheItemForLastPortal3 =
				new ScenarioGoalAccomplishedTrigger(kellopsWithTheItemForLastPortal2, true, true, false, null);
			mainStep.AddSingleGoal(kellopsWithTheItemForLastPortal3);

			// Adds four restrictors, one each for StrategicEventPullingEvent with arguments 2, 16,
			// 23 and 40.
			mainStep.AddRestrictor(new ScenarioRestrictor(
				new StrategicEventPullingEvent(2)));

			mainStep.AddRestrictor(new ScenarioRestrictor(
				new StrategicEventPullingEvent(16)));

			mainStep.AddRestrictor(new ScenarioRestrictor(
				new StrategicEventPullingEvent(23)));
			
			mainStep.AddRestrictor(new ScenarioRestrictor(
				new StrategicEventPullingEvent(40)));

			CivilizationType[] otherCivilizations = new CivilizationType[] { 
				CivilizationType.Perse, CivilizationType.Grece, CivilizationType.Rome, CivilizationType.Carthage 
			};
			// For each enemy civilization and each sea region from 1 upward, five restrictors are
			// added. Displacement and split each get two: one with the sea region as source and 0
			// as destination, one the other way round. Recruit gets one, with 0 and the sea
			// region. With S sea regions this adds 20 × S restrictors. Starting the loop at 1
			// skips region 0 itself.
			foreach (CivilizationType otherCivilization in otherCivilizations)
			{
				for (int i = 1; i < MapInfo.Instance.RegionCount; i++)
				{
					if (MapInfo.Instance.IsSea(i))
					{
						mainStep.AddRestrictor(new ScenarioRestrictor(
							new UnitDisplacementEvent(i, 0, otherCivilization, null)));
						mainStep.AddRestrictor(new ScenarioRestrictor(
							new UnitDisplacementEvent(0, i, otherCivilization, null)));
						mainStep.AddRestrictor(new ScenarioRestrictor(
							new UnitSplitEvent(i, 0, null, otherCivilization)));
						mainStep.AddRestrictor(new ScenarioRestrictor(
							new UnitSplitEvent(0, i, null, otherCivilization)));
						mainStep.AddRestrictor(new ScenarioRestrictor(
							new UnitRecruitEvent(0, i, null, otherCivilization, null)));

					}
				}
			}


			//defeat trigger

			List<ScenarioGoal> endGameORTriggers = new List<ScenarioGoal>();

			// endGameORTriggers collects three goals that are handed to AddDefeatConditionORList:
			// enemies holding region 76, suicideMission and subMainObjectives. The region-76
			// trigger is the only TerritoryOwnershipTrigger here with true as its second argument.
			List<CivilizationType> syrianTargetCivilisations = new List<CivilizationType>();
			syrianTargetCivilisations.Add(CivilizationType.Carthage);
			syrianTargetCivilisations.Add(CivilizationType.Perse);
			syrianTargetCivilisations.Add(CivilizationType.Grece);
			syrianTargetCivilisations.Add(CivilizationType.Rome);
			endGameORTriggers.Add(new TerritoryOwnershipTrigger(syrianTargetCivilisations, true, 76, true, false,null));

			// dvanKilled tracks _kellops at region 0 and is registered as a single defeat
			// condition. victory is built on it with false in its first two flags. suicideMission
			// then combines victory with scenarioGoalAccomplished1, the end of the ID 3/4 chain.
			SubUnitPresenceAtTerritoryTrigger dvanKilled =
				new SubUnitPresenceAtTerritoryTrigger(_kellops, CivilizationType.Egypte, 0, false, false, true, null);
			mainStep.AddSingleDefeatCondition(dvanKilled);

			ScenarioGoalAccomplishedTrigger victory = new ScenarioGoalAccomplishedTrigger(dvanKilled, 
				false, false, true, null);
			mainStep.AddSingleDefeatCondition(victory);

			CombinativeAccomplishedGoalsTrigger suicideMission =
				new CombinativeAccomplishedGoalsTrigger(victory, true, scenarioGoalAccomplished1,
														true, false, true, false, null);
			
			endGameORTriggers.Add(suicideMission);

			// Item availability at special location 77 is combined with persistentItemGoal, both
			// flagged false, into kellopsdead with ID 12. vortalKilled, on the destruction of that
			// item, leads to a second ID 12 trigger. Either path runs callback 12, which swaps the
			// failure message. subMainObjectives merges the two paths and joins the OR list with
			// ID 13.
			ItemDisponibilityAtSpecialLocationTrigger kellopsDeadDispensableGoal =
				new ItemDisponibilityAtSpecialLocationTrigger(77, false, true, null);
			mainStep.AddSingleDefeatCondition(kellopsDeadDispensableGoal);



			CombinativeAccomplishedGoalsTrigger kellopsdead =
				new CombinativeAccomplishedGoalsTrigger(kellopsDeadDispensableGoal, false, persistentItemGoal,
					false, false, true, true, null);
			kellopsdead.SetParticularID(12);
			mainStep.AddSingleDefeatCondition(kellopsdead);

			ScenarioSwitch vortalKilled =
				new ScenarioSwitch(new ItemDestructionEvent(MapInfo.Instance.GetItemIDForSpecialLocation(77)), true, null);
			mainStep.AddSingleDefeatCondition(vortalKilled);

			ScenarioGoalAccomplishedTrigger kellopsDeadTrigger = new ScenarioGoalAccomplishedTrigger(vortalKilled, true, true, true, null);
			kellopsDeadTrigger.SetParticularID(12);
			mainStep.AddSingleDefeatCondition(kellopsDeadTrigger);

			PermutativeAccomplishedGoalsTrigger subMainObjectives = new PermutativeAccomplishedGoalsTrigger(kellopsDeadTrigger, kellopsdead, true, false, true, false, null);
			subMainObjectives.SetParticularID(13);
			endGameORTriggers.Add(subMainObjectives);
			
			mainStep.AddDefeatConditionORList(endGameORTriggers);

			// add the main step to the scenario.
			AddScenarioStep(mainStep);
		}


		/// <summary>
		/// Rebuilds the scenario-specific state from a saved scenario element. Element names must
		/// match StaticXMLConvert exactly, including "kellopps" and "shipsPosUsedForReapparance".
		/// _shipStartingPos is not read because its field initializer already sets it.
		/// </summary>
		public ScenarioEgypte4_1(XmlNode currentNode) : base(currentNode)
		{
			XmlNode additionnalFieldsNode = currentNode.SelectSingleNode("additionnalFields");

			// Each general is read from the first child of its wrapper element, because
			// StaticXMLConvert passes that wrapper to the general's own StaticXMLConvert as the
			// upper node.
			_poquemon = new General1(additionnalFieldsNode.SelectSingleNode("poquemon").FirstChild);
			_kellops = new General4(additionnalFieldsNode.SelectSingleNode("kellopps").FirstChild);

			XmlNode shipsNode = additionnalFieldsNode.SelectSingleNode("ships");
			// All 32 ships are read in row-major order: ship i goes to _ships[i / 16, i % 16], so
			// ship0 to ship15 fill row 0 and ship16 to ship31 fill row 1. For example, ship21
			// becomes _ships[1, 5]. A missing shipN element makes shipNode null and the read
			// fails.
			for (int i = 0; i < 32; i++)
			{
				XmlNode shipNode = shipsNode.SelectSingleNode("ship" + i);
				_ships[i / 16, i % 16] = new Ship(shipNode.FirstChild);
			}

			// The chosen reappearance region is read from an attribute on the ships node. A
			// missing attribute makes GetNamedItem return null, and reading InnerText then fails.
			_currentPositionUsedForReappearance = System.Convert.ToInt32(((XmlNamedNodeMap)shipsNode.Attributes).GetNamedItem("currentPosUsedForReappearance").InnerText);

			// The position list is optional. When the element is absent the field stays null, as
			// it is before the first callback 10 or 11, and those callbacks rebuild it from the
			// board. Child elements are read in document order, so the list keeps its saved order.
			XmlNode conditionnallyRefreshedShipsNode = additionnalFieldsNode.SelectSingleNode("shipsPosUsedForReapparance");
			if (conditionnallyRefreshedShipsNode != null)
			{
				_shipUsedPosForReappearance = new List<int>();

				for (XmlNode shipPosNode = conditionnallyRefreshedShipsNode.FirstChild; shipPosNode != null; shipPosNode = shipPosNode.NextSibling)
				{
					_shipUsedPosForReappearance.Add(System.Convert.ToInt32(shipPosNode.InnerText));
                }
            }
        }

		/// <summary>
		/// Writes a "scenario" element whose type attribute is the literal class name, then the
		/// base fields through ScenarioXMLCreation. After that come the additionnalFields: the two
		/// generals, the 32 ships, the chosen region and the optional position list. The XmlNode
		/// constructor reads the same layout back.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode scenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);
			XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
			typeAttribute.InnerText = "ScenarioEgypte4_1";
			scenarioNode.Attributes.Append(typeAttribute);

			ScenarioXMLCreation(baseDocument, scenarioNode);

			XmlNode additionnalFieldsNode = baseDocument.CreateNode(XmlNodeType.Element, "additionnalFields", string.Empty);

			XmlNode poquemonNode = baseDocument.CreateNode(XmlNodeType.Element, "poquemon", string.Empty);
			_poquemon.StaticXMLConvert(baseDocument, poquemonNode);
			additionnalFieldsNode.AppendChild(poquemonNode);

			XmlNode kellopsNode = baseDocument.CreateNode(XmlNodeType.Element, "kellopps", string.Empty);
			_kellops.StaticXMLConvert(baseDocument, kellopsNode);
			additionnalFieldsNode.AppendChild(kellopsNode);

			XmlNode shipsNode = baseDocument.CreateNode(XmlNodeType.Element, "ships", string.Empty);
			// Uses the same row-major index as the reader, with i / 16 as the row and i % 16 as
			// the column. Every cell must be non-null; the game constructor fills all 32 and the
			// reader rebuilds all 32.
			for (int i = 0; i < 32; i++)
			{
				XmlNode shipNode = baseDocument.CreateNode(XmlNodeType.Element, "ship" + i, string.Empty);
				_ships[i / 16, i % 16].StaticXMLConvert(baseDocument, shipNode);
				shipsNode.AppendChild(shipNode);
			}
			XmlAttribute refreshOccupied = baseDocument.CreateAttribute("currentPosUsedForReappearance");
			refreshOccupied.InnerText = _currentPositionUsedForReappearance.ToString();
			shipsNode.Attributes.Append(refreshOccupied);

			additionnalFieldsNode.AppendChild(shipsNode);

			// The list is written only once it exists, so a save made before the first callback 10
			// or 11 restores it as null.
			if (_shipUsedPosForReappearance != null)
			{
				XmlNode refreshPosNode = baseDocument.CreateNode(XmlNodeType.Element, "shipsPosUsedForReapparance", string.Empty);

				for (int i = 0; i < _shipUsedPosForReappearance.Count; i++)
				{
					XmlElement currentRefreshPosNode = baseDocument.CreateElement("currentShipUsedPos");
					currentRefreshPosNode.InnerText = _shipUsedPosForReappearance[i].ToString();

					refreshPosNode.AppendChild(currentRefreshPosNode);
				}
				additionnalFieldsNode.AppendChild(refreshPosNode);
			}

			scenarioNode.AppendChild(additionnalFieldsNode);

			upperNode.AppendChild(scenarioNode);
		}

		/// <summary>
		/// Runs the board effect for every ID in _accomplishedGoalsIDs, in the order of that
		/// collection; IDs without a case do nothing. Several cases throw when the board is not in
		/// the state the trigger chain prepares, for example when a region cannot take the unit
		/// being dropped.
		/// </summary>
		protected override void executeCallbacks(BoardRulesManager boardRulesManager)
		{
			foreach (int goalID in _accomplishedGoalsIDs)
			{
				switch (goalID)
				{
					// ID 2 builds an Egypte ship carrying _poquemon and three Tir and drops it at
					// region 69, after removing whatever unit is there, whatever its civilization.
					// It then plays the drop noise, centres the camera and unhides annex goal 0.
					case 2:
						Ship poquemonShip = new Ship(string.Empty, CivilizationType.Egypte);
						poquemonShip.AddSubUnit(_poquemon);
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));
						poquemonShip.AddSubUnit(new Tir(CivilizationType.Egypte));

						poquemonShip.ResetMovementPoints();

						if (boardRulesManager.GetUnitForRegion(69) != null)
						{
							boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(69));
						}

						// The drop is checked before it is made, and a refusal throws instead of
						// silently leaving _poquemon off the board.
						if (!boardRulesManager.CanDropUnitToRegion(poquemonShip, 69))
						{
							throw (new System.Exception("[ScenarioEgypte4_1] unknow failure while dropping poquemon ship"));
						}
						boardRulesManager.DropUnit(poquemonShip, 69);
						boardRulesManager.SendSpecialDropNoiseToVisual(69);
						boardRulesManager.SendRegionCentringCommandToVisual(69, 0.5f);
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[0]);
						break;
					// ID 1 only centres on region 69, with 1.5 as the second argument, ahead of
					// the ID 2 drop.
					case 1:
						boardRulesManager.SendRegionCentringCommandToVisual(69, 1.5f);
						break;
					// ID 4 builds an Egypte army for region 66 made of _kellops, two Tir and two
					// Infanterie.
					case 4:
						Army kellopsArmy = new Army(string.Empty, CivilizationType.Egypte);
						kellopsArmy.AddSubUnit(_kellops);
						kellopsArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Tir(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));
						kellopsArmy.AddSubUnit(new Infanterie(CivilizationType.Egypte));

						// If region 66 holds a unit of any civilization, any Personnage in it is
						// teleported first to whatever GetCapitalForCivilization returns for
						// Egypte (region 76 at setup). This comes first because the unit is
						// removed right after.
						Unit previousUnitAt66 = boardRulesManager.GetUnitForRegion(66);
						if (previousUnitAt66 != null)
						{
							if (previousUnitAt66.ContainsPersonnage())
							{
								List<SubUnit> personnageTransport = new List<SubUnit>();
								personnageTransport.Add(previousUnitAt66.GetPersonnage());

								boardRulesManager.TeleportSubUnits(previousUnitAt66, personnageTransport, boardRulesManager.GetCapitalForCivilization(CivilizationType.Egypte));
							}
							boardRulesManager.BoardState.RemoveUnit(previousUnitAt66);
						}



						// Throws if region 66 still cannot take the army after it has been
						// cleared.
						if (!boardRulesManager.CanDropUnitToRegion(kellopsArmy, 66))
						{
							throw (new System.Exception("[ScenarioEgypte4_1] unknow failure while dropping kellops army"));
						}
						
						boardRulesManager.DropUnit(kellopsArmy, 66);

						boardRulesManager.SendSpecialDropNoiseToVisual(66);

						boardRulesManager.SendRegionCentringCommandToVisual(66, 0.5f);
						unhideGoal(_currentEnteringWindowDefinition.AnnexGoals[1]);

						break;
				

					// ID 3 centres on region 66 ahead of the ID 4 drop.
					case 3:
						boardRulesManager.SendRegionCentringCommandToVisual(66, 1.5f);
						break;


					// ID 5 closes annex goal 0, the goal that ID 2 unhid.
					case 5:
						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[0], true, boardRulesManager);
						
						break;
						
					// ID 6 finds the board sub-unit with _poquemon's current unique number, then
					// that sub-unit's unit, and centres the camera on the unit's region. It throws
					// if the unit is missing, is not a Ship, or its region comes back as 0.
					case 6:
						SubUnit currentBoardedShip6 = boardRulesManager.GetSubUnitOnBoardFromID(_poquemon.SubUnitCurrentUniqueNumber);
						Unit sinkableUnit6 = null;
						if (currentBoardedShip6 != null)
						{
							sinkableUnit6 = boardRulesManager.GetSubUnitUnit(currentBoardedShip6);
						}

						int region6 = 0;

						if (sinkableUnit6 == null)
						{
							throw new System.Exception("[ScenarioEgypte4_1] failed to find poquemon unit for camera centring before sinking");
						}

						if (!(sinkableUnit6 is Ship))
						{
							throw new System.Exception("[ScenarioEgypte4_1] poquemon wasn't in a ship during camera centring before sinking process, please check all this crap upside");
						}

						region6 = boardRulesManager.GetRegionForUnit(sinkableUnit6);

						if (region6 == 0)
						{
							throw new System.Exception("[ScenarioEgypte4_1] unknow error during poquemon camera centring before sinking");
						}

						boardRulesManager.SendRegionCentringCommandToVisual(region6, 1.5f);

						break;
					
					// ID 7 repeats the lookup of ID 6. It then empties the ship of every sub-unit
					// that is not a Personnage, calls ExecuteSubUnit on the looked-up sub-unit
					// with 1 and true, and removes the ship unit from the board.
					case 7:

						SubUnit currentBoardedShip = boardRulesManager.GetSubUnitOnBoardFromID(_poquemon.SubUnitCurrentUniqueNumber);
						Unit sinkableUnit7 = null;
						if (currentBoardedShip != null)
						{
							sinkableUnit7 = boardRulesManager.GetSubUnitUnit(currentBoardedShip);
						}

						if(sinkableUnit7 == null)
						{
							throw new System.Exception("[ScenarioEgypte4_1] failed to find poquemon unit for sinking");
						}

						if (!(sinkableUnit7 is Ship))
						{
							throw new System.Exception("[ScenarioEgypte4_1] poquemon wasn't in a ship during sinking process, please check all this crap upside");
						}

						// The predicate keeps only Personnage sub-units, so the Tir loaded in ID 2
						// are taken off the ship before ExecuteSubUnit runs.
						sinkableUnit7.SubUnits.RemoveAll(delegate(SubUnit subUnit)
						{
							return (!(subUnit is Personnage));
						});
						boardRulesManager.ExecuteSubUnit(currentBoardedShip, 1, true);
						boardRulesManager.BoardState.RemoveUnit(sinkableUnit7);

						break;
					// ID 8 centres on region 76 ahead of the ID 9 reinforcements.
					case 8:
						boardRulesManager.SendRegionCentringCommandToVisual(76, 1.5f);
						break;
					case 9:
		
						// ID 9 visits regions 70, 76 and 79 in turn. Any non-Egypte unit there is
						// removed, then an Egypte army sized to the empty slots is dropped. A
						// single drop noise at 76 plays if at least one army was placed.
						int[] wipingRegions = new int[] { 70, 76 ,79 };
							bool noisePlayed9 = false;
						for (int i = 0; i < wipingRegions.Length; i++)
						{
							if (boardRulesManager.GetUnitForRegion(wipingRegions[i]) != null &&
								boardRulesManager.GetUnitForRegion(wipingRegions[i]).Civilization != CivilizationType.Egypte)
							{
								boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetUnitForRegion(wipingRegions[i]));
							}

							// The army takes one sub-unit per empty slot, up to five: Mythique for
							// the first two slots, Cavalerie for the third and fourth, and a
							// Pretre for the fifth. With 3 empty slots it is two Mythique and one
							// Cavalerie; with 7 it still holds five sub-units. At zero slots
							// nothing is dropped for that region.
							int nbreSlotsAvailable = boardRulesManager.GetRegionEmptySlotsForCivilization(wipingRegions[i], CivilizationType.Egypte);
							if (nbreSlotsAvailable > 0)
							{
								Army armyTemp = new Army(string.Empty, CivilizationType.Egypte);
								if (nbreSlotsAvailable >= 1)
								{
									armyTemp.AddSubUnit(new Mythique(CivilizationType.Egypte));
								}
								if (nbreSlotsAvailable >= 2)
								{
									armyTemp.AddSubUnit(new Mythique(CivilizationType.Egypte));
								}
								if (nbreSlotsAvailable >= 3)
								{
									armyTemp.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
								}
								if (nbreSlotsAvailable >= 4)
								{
									armyTemp.AddSubUnit(new Cavalerie(CivilizationType.Egypte));
								}
									if (nbreSlotsAvailable >= 5)
								{
									armyTemp.AddSubUnit(new Pretre(CivilizationType.Egypte));
								}								
								if (!boardRulesManager.CanDropUnitToRegion(armyTemp, wipingRegions[i]))
								{
									throw new System.Exception("[ScenarioEgypte4_1] unknow error while dropping reinforcements at " + wipingRegions[i] + " with " + nbreSlotsAvailable + " empty slots");
								}
								boardRulesManager.DropUnit(armyTemp, wipingRegions[i]);
								noisePlayed9 = true;
							}
						}
						if (noisePlayed9)
						{
							boardRulesManager.SendSpecialDropNoiseToVisual(76);
						}

						break;
					// ID 10 picks the next reappearance region. On first use it builds
					// _shipUsedPosForReappearance from the starting regions that are empty at that
					// moment, then draws one entry at random into
					// _currentPositionUsedForReappearance.
					case 10:
						if (_shipUsedPosForReappearance == null)
						{
							_shipUsedPosForReappearance = new List<int>();
							for (int i = 0; i < _shipStartingPos.Length; i++)
							{
								if (boardRulesManager.GetUnitForRegion(_shipStartingPos[i]) == null)
								{
									_shipUsedPosForReappearance.Add(_shipStartingPos[i]);
								}
							}
						}

						if (_shipUsedPosForReappearance.Count > 0)
						{
							// The draw indexes the list with RandomGenerator.Instance.Next(Count).
							// When the list is empty the block is skipped and the previous choice
							// stays in place.
							_currentPositionUsedForReappearance = _shipUsedPosForReappearance[RandomGenerator.Instance.Next(_shipUsedPosForReappearance.Count)];

							// A column is checked only if its start region is the chosen one and
							// its row-1 clone belongs to a civilization still playing. The camera
							// is centred there, but the clone itself is placed only by ID 11.
							for (int i = 0; i < _shipStartingPos.Length; i++)
							{
								if (_shipStartingPos[i] == _currentPositionUsedForReappearance && boardRulesManager.BoardState.IsPlayingCivilization(_ships[1, i].Civilization))
								{
									if (!boardRulesManager.CanDropUnitToRegion(_ships[1, i], _currentPositionUsedForReappearance))
									{
										throw new System.Exception("[ScenarioEgypte4_1] error while reloading ships at region: "
																   + _currentPositionUsedForReappearance);
										
									}
									boardRulesManager.SendRegionCentringCommandToVisual(_currentPositionUsedForReappearance, 0.6f);
								}
							}
						}
						break;

					// ID 11 rebuilds the list the same way if needed and removes the chosen region
					// so it cannot be drawn again. It then drops the matching row-1 clone there,
					// with drop noise and camera centring.
					case 11:
						if (_shipUsedPosForReappearance == null)
						{
							_shipUsedPosForReappearance = new List<int>();
							for (int i = 0; i < _shipStartingPos.Length; i++)
							{
								if (boardRulesManager.GetUnitForRegion(_shipStartingPos[i]) == null)
								{
									_shipUsedPosForReappearance.Add(_shipStartingPos[i]);
								}
							}
						}

						if (_shipUsedPosForReappearance.Count > 0)
						{
							_shipUsedPosForReappearance.Remove(_currentPositionUsedForReappearance);

							// dropped catches a second column matching the same region; with the
							// distinct values in _shipStartingPos only one column can match.
							bool dropped = false;
							for (int i = 0; i < _shipStartingPos.Length; i++)
							{
								// A clone whose civilization is no longer playing is skipped, but
								// its region has already been removed from the list above.
								if (_shipStartingPos[i] == _currentPositionUsedForReappearance && boardRulesManager.BoardState.IsPlayingCivilization(_ships[1, i].Civilization))
								{
									if (!boardRulesManager.CanDropUnitToRegion(_ships[1, i], _currentPositionUsedForReappearance))
									{
										throw new System.Exception("[ScenarioEgypte4_1] error while reloading ships at region: "
																   + _currentPositionUsedForReappearance); 
										

									}
									if (dropped)
									{
										throw new System.Exception("[ScenarioEgypte4_1] double ship found for region " +
																   _currentPositionUsedForReappearance +
																   " during ships reloading process");
																 

									}
									boardRulesManager.DropUnit(_ships[1, i], _currentPositionUsedForReappearance);
									boardRulesManager.SendSpecialDropNoiseToVisual(_currentPositionUsedForReappearance);
									boardRulesManager.SendRegionCentringCommandToVisual(_currentPositionUsedForReappearance, 0.5f);
									dropped = true;
								}
							}
						}
						break;
					// ID 12 replaces the failure message in the entering window with the second
					// one. Both ID 12 triggers lead here.
					case 12:
						_currentEnteringWindowDefinition.MissionFailureDisplay =
									"Scenarios/Egypte/1/FailureMessage/2";
						break;

					case 13:
						

						break;
					// ID 14 closes annex goal 1, the goal that ID 4 unhid.
					case 14:

						markGoalAsTerminated(_currentEnteringWindowDefinition.AnnexGoals[1], true, boardRulesManager);

						
						break;
					case 15:

						break;


				}
			}
		}
	}
}
