/*
 * Checks the game's static data and the boards built from it, reaching every table through
 * GameSingleton and the Instance singletons of the data classes. Most tests gather faults into a
 * list and assert it empty only at the end, so one run names every broken region, unit, item, key
 * or mission at once; the free-mode test asserts nation by nation instead. The tests change shared
 * state (the locale, the current board), so each one leaves it as the next expects.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

/// <summary>
/// The game's data in Resources, loaded through GameSingleton as the game does at start, and the
/// boards that the campaign missions and the free modes set up from it.
/// </summary>
[Collection("GameSingleton")]
public class DataTests
{
	/// <summary>
	/// The order matters: the free-mode test makes Playable[mode] the human nation and seats the
	/// others by rotating this array.
	/// </summary>
	private static readonly CivilizationType[] Playable = { CivilizationType.Rome, CivilizationType.Grece, CivilizationType.Perse, CivilizationType.Egypte, CivilizationType.Carthage };

	[Fact]
	public void StaticDataLoadsWholeAndHangsTogether()
	{
		Assert.NotNull(GameSingleton.Instance); // loads every data file, as at start
		MapInfo map = MapInfo.Instance;
		List<string> wrong = new List<string>();

		Assert.Equal(80, map.RegionCount);
		// Regions are numbered from 1 to RegionCount inclusive.
		for (int from = 1; from <= map.RegionCount; from++)
		{
			// Each listed neighbour must lie at distance 1 and must list this region back, so
			// links are symmetric.
			foreach (int next in map.GetNeighbours(from))
				if (map.GetDistanceFromRegionToRegion(from, next) != 1 || !map.AreNeighbours(next, from))
					wrong.Add("link " + from + "-" + next);
			// All 6400 ordered pairs are compared, so any one-way distance is caught.
			for (int to = 1; to <= map.RegionCount; to++)
				if (map.GetDistanceFromRegionToRegion(from, to) != map.GetDistanceFromRegionToRegion(to, from))
					wrong.Add("distance " + from + "-" + to);
			// The result is unused: the lookup only has to succeed for the region's item id.
			if (map.IsSearchRegion(from) || map.IsMonsterRegion(from))
				ItemsInfo.Instance.GetItemFromID(map.GetItemIDForSpecialLocation(from));
			// A monster placed on a monster region must carry an item in its first slot.
			if (map.IsMonsterRegion(from) && new Monster(CivilizationType.Monster, from).ItemInventory[0] == null)
				wrong.Add("monster " + from);
		}
		foreach (CivilizationType civ in Playable)
		{
			if (!map.IsCitySite(map.GetCapitalInitialPosition(civ)) || !map.IsVDLMRegion(map.GetVDLMRegionForCivilization(civ)))
				wrong.Add("sites of " + civ);
			// Fifteen unit types, each built by reflection through its constructor that takes a
			// civilization.
			foreach (Type type in new[] { typeof(Infanterie), typeof(Cavalerie), typeof(Assassin), typeof(Artillerie), typeof(Tir), typeof(Mythique), typeof(Pretre), typeof(Eclaireur), typeof(Special), typeof(General0), typeof(General1), typeof(General2), typeof(General3), typeof(General4), typeof(Hero) })
			{
				SubUnit unit = (SubUnit)Activator.CreateInstance(type, civ);
				if (unit.MaxHitPoints <= 0 || unit.StrikeEffects == null || unit.StrikeEffects.Count == 0)
					wrong.Add(civ + "/" + type.Name);
			}
		}
		Assert.Equal(1, map.GetVDLMRegionForCivilization(CivilizationType.Rome));
		// Fifty-one lookups: ids 1 to 50, then 99 in place of 51.
		for (int id = 1; id <= 51; id++)
		{
			Item item = ItemsInfo.Instance.GetItemFromID(id == 51 ? 99 : id);
			if (item.UsableInFight && item.MaxPowerPoints <= 0)
				wrong.Add("item " + item.ItemID);
		}
		// The event puzzle screen takes the 39th line when no board is running.
		Assert.Equal(39, StrategicEventInfo.Instance.GetEvent(39).ID);
		Assert.Empty(wrong);
	}

	[Fact]
	public void EveryLocaleHasATextForEachInterfaceKeyAndName()
	{
		List<string> missing = new List<string>();
		// A lookup that returns its own key, or the enum name, counts as missing for that locale.
		foreach (LocaleID locale in Enum.GetValues(typeof(LocaleID)))
		{
			GameSingleton.Instance.SetLocale(locale);
			foreach (LocalizationID id in Enum.GetValues(typeof(LocalizationID)))
				if (LocalizationManager.Instance.GetString(id) == id.ToString())
					missing.Add(locale + " " + id);
			List<string> keys = new List<string>();
			// One hundred keys per locale: 80 region names plus 5 nations times 4 mission titles.
			for (int region = 1; region <= MapInfo.Instance.RegionCount; region++)
				keys.Add("Region/" + region + "/Name");
			foreach (CivilizationType civ in Playable)
				for (int mission = 1; mission <= 4; mission++)
					keys.Add("Scenarios/" + civ + "/" + mission + "/Title");
			foreach (string key in keys)
				if (LocalizationManager.Instance.GetString(key) == key)
					missing.Add(locale + " " + key);
		}
		// Later tests share the singleton, so the locale goes back to English.
		GameSingleton.Instance.SetLocale(LocaleID.English);
		Assert.Empty(missing);
	}

	[Fact]
	public void EveryCampaignMissionStartsWithShipsAtSeaArmiesOnLandAndARandomEventThatApplies()
	{
		List<string> wrong = new List<string>();
		// Mission ids 0 to 19, each started fresh.
		for (int id = 0; id < 20; id++)
		{
			GameSingleton.Instance.StartScenarioFromID(id);
			BoardRulesManager board = GameSingleton.Instance.BoardRulesManager;
			foreach (Unit unit in board.BoardState.Units)
			{
				int region = board.GetRegionForUnit(unit);
				// A unit is a ship exactly when it stands at sea, and a monster unit exactly when
				// its civilization is Monster.
				if ((unit is Ship) != MapInfo.Instance.IsSea(region) || (unit is MonsterUnit) != (unit.Civilization == CivilizationType.Monster))
					wrong.Add(id + ": " + unit.GetType().Name + " at " + region);
			}
			// The board scene listens to these; events that move troops raise them.
			board.SubUnitExecuted += delegate(SubUnit subUnit, int at, float duration, bool playSound) { };
			board.UnitDropped += delegate(Unit dropped) { };
			board.UnitMoved += delegate(Unit moved, int from, int to) { };
			// Only 1000 failed draws in a row flag the mission; a success at any draw stops the
			// loop early.
			int draws = 0;
			while (draws < 1000 && !StrategicEventInfo.Instance.GetRandomEvent().ApplyIfPossible(board))
				draws++;
			if (draws == 1000)
				wrong.Add(id + ": no event applies");
		}
		Assert.Empty(wrong);
	}

	[Fact]
	public void EveryFreeModeSetsUpEachNationAtItsCapitalWithGeneralsForSale()
	{
		// Modes 0 to 4 map, in order, to Totale, SpeedDating, Megalopolis, TresorDeGuerre and
		// Capitales.
		for (int mode = 0; mode < 5; mode++)
		{
			// As the free-game menu does: all five nations, the chosen one first and human.
			CivilizationType human = Playable[mode];
			BoardRulesManager board = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Medium);
			for (int i = 0; i < Playable.Length; i++)
			{
				// For mode 2 the seating is Perse, Egypte, Carthage, Rome, Grece.
				CivilizationType civ = Playable[(mode + i) % Playable.Length];
				board.BoardState.AddPlayer(new Player(0, civ != human, civ, string.Empty));
			}
			Scenario scenario = mode == 0 ? (Scenario)new ScenarioTotale(Difficulty.Medium, board)
				: mode == 1 ? (Scenario)new ScenarioSpeedDating(Difficulty.Medium, board)
				: mode == 2 ? (Scenario)new ScenarioMegalopolis(Difficulty.Medium, board)
				: mode == 3 ? (Scenario)new ScenarioTresorDeGuerre(Difficulty.Medium, board)
				: new ScenarioCapitales(Difficulty.Medium, board);
			// The count of five is set before StartScenario runs.
			scenario.set_opponents_count(Playable.Length);
			GameSingleton.Instance.StartScenario(scenario);

			foreach (CivilizationType civ in Playable)
			{
				// Each capital must hold that nation's own unit, led by a Hero.
				Unit atCapital = board.GetUnitForRegion(board.GetCapitalForCivilization(civ));
				Assert.True(atCapital != null && atCapital.Civilization == civ && atCapital.GetPersonnage() is Hero, mode + ": " + civ);
				// Each nation's VDLM region must offer exactly five generals for sale.
				Assert.Equal(5, board.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(civ)).GeneralToSoldList.Count);
			}
		}
	}
}
