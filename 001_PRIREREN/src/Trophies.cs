using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;

/// <summary>
/// The current profile's 40 trophies, numbered 1 to 40 (the trophies menu shows them in five tabs
/// of eight; texts are "Trophy/N/Name" and "Trophy/N/Description"), with the counters some of them
/// need. A trophy unlocks once: TrophyUnlocked is raised and the profile is saved.
///  1 win a campaign mission; 2-6 complete the campaign of Rome, Greece, Persia, Egypt, Carthage
///  (MissionStats order); 7 complete all twenty missions;
///  8-10 win a free mission at easy, medium, hard;
///  11-13 hold 10, 20, 40 regions; 14-15 hold 1000, 5000 gold; 16 hold 5 cities; 17 have a city
///  at its top level;
///  18 found a city; 19 found 10 cities; 20 build a defence; 21 reach the top defence level;
///  22 build a building; 23 build each kind of building; 24 build 20 buildings;
///  25 recruit a unit; 26 recruit a full unit; 27 recruit a ship; 28 recruit 100 sub-units;
///  29 defeat an enemy army; 30 defeat a bigger army than yours; 31-32 kill 100, 500 sub-units;
///  33 slay a monster; 34 slay a monster with 2 sub-units or fewer; 35 slay 5 monsters;
///  36 fill a power gauge from empty in one move; 37-38 chain 3, 5 hits in one move;
///  39-40 align 5, 6 tokens.
/// </summary>
public class Trophies : ISerializationViaXML
{
	public delegate void TrophyUnlockedHandler(int id);
	public event TrophyUnlockedHandler TrophyUnlocked;

	public const int COUNT = 40;

	/// <summary>
	/// The online service's achievement for each trophy (index: trophy number - 1). The ids
	/// registered with the service are not in the scripts; the trophy number stands for its own.
	/// </summary>
	public static readonly int[] OPENFAINT_ID_CORRESPONDANCE = trophyNumbers();

	private const int CITIES_FOUNDED = 0;
	private const int BUILDINGS_BUILT = 1;
	/// <summary>
	/// One bit per BuildingType value.
	/// </summary>
	private const int BUILDING_KINDS = 2;
	private const int SUBUNITS_RECRUITED = 3;
	private const int SUBUNITS_KILLED = 4;
	private const int MONSTERS_KILLED = 5;
	private const int COUNTER_COUNT = 6;

	private SaveManager _saveManager;
	private bool[] _unlocked = new bool[COUNT];
	private int[] _counters = new int[COUNTER_COUNT];

	public Trophies(SaveManager saveManager)
	{
		_saveManager = saveManager;
	}

	private static int[] trophyNumbers()
	{
		int[] numbers = new int[COUNT];
		for (int i = 0; i < COUNT; i++)
			numbers[i] = i + 1;
		return numbers;
	}

	public bool IsUnlocked(int id)
	{
		return _unlocked[id - 1];
	}

	/// <summary>
	/// Locks the trophy when asked to, unlocks it otherwise.
	/// </summary>
	public void DebugSetLock(int id, bool locked)
	{
		if (locked)
		{
			_unlocked[id - 1] = false;
			_saveManager.SaveProfile();
		}
		else
			unlock(id);
	}

	#region campaign and free missions
	/// <summary>
	/// Called once the mission is marked as finished in MissionStats.
	/// </summary>
	public void CampaignScenarioWon()
	{
		unlock(1);
		int completed = 0;
		for (int civ = 0; civ < 5; civ++)
		{
			int civCompleted = 0;
			for (int mission = 0; mission < 4; mission++)
			{
				if (_saveManager.MissionStats[civ * 4 + mission] == (int)MissionScoreType.Completed)
					civCompleted++;
			}
			check(2 + civ, civCompleted == 4);
			completed += civCompleted;
		}
		check(7, completed == SaveManager.MISSION_COUNT);
	}

	public void FreeMissionWon(Difficulty difficulty)
	{
		unlock(difficulty <= Difficulty.Easy ? 8 : difficulty <= Difficulty.Medium ? 9 : 10);
	}
	#endregion

	#region board
	/// <summary>
	/// Reads the current (human) player's holdings on the board.
	/// </summary>
	public void UpdateBoardTrophies(BoardRulesManager boardRulesManager)
	{
		Player player = boardRulesManager.GetCurrentPlayer();
		BoardState boardState = boardRulesManager.BoardState;
		int regions = boardState.RegionCountForCivilization(player.Civilization);
		check(11, regions >= 10);
		check(12, regions >= 20);
		check(13, regions >= 40);
		check(14, player.CurrentMoney >= 1000);
		check(15, player.CurrentMoney >= 5000);

		int cities = 0;
		for (int region = 1; region <= MapInfo.Instance.RegionCount; region++)
		{
			if (MapInfo.Instance.IsCitySite(region) && boardState.OwnerForRegion(region) == player && boardState.CityForRegion(region).Level > 0)
			{
				cities++;
				check(17, boardState.CityForRegion(region).Level >= City.MAX_LEVEL);
			}
		}
		check(16, cities >= 5);
	}

	public void CityBuiltOrUpgraded(int level)
	{
		if (level == 1)
		{
			_counters[CITIES_FOUNDED]++;
			unlock(18);
			check(19, _counters[CITIES_FOUNDED] >= 10);
		}
		check(17, level >= City.MAX_LEVEL);
	}

	public void DefenseBuilt(int level)
	{
		unlock(20);
		check(21, level >= City.MAX_DEFENSE_LEVEL);
	}

	public void BuildingBuilt(BuildingType building)
	{
		_counters[BUILDINGS_BUILT]++;
		_counters[BUILDING_KINDS] |= 1 << (int)building;
		unlock(22);
		check(23, _counters[BUILDING_KINDS] == (1 << Enum.GetValues(typeof(BuildingType)).Length) - 1);
		check(24, _counters[BUILDINGS_BUILT] >= 20);
	}

	public void UnitRecruited(Unit unit)
	{
		_counters[SUBUNITS_RECRUITED] += unit.SubUnits.Count;
		unlock(25);
		check(26, unit.SubUnits.Count >= Unit.MAX_SUBUNITS);
		check(27, unit is Ship);
		check(28, _counters[SUBUNITS_RECRUITED] >= 100);
	}
	#endregion

	#region fights
	/// <summary>
	/// Both units hold their sub-units from before the fight.
	/// </summary>
	public void EnemyUnitDefeated(Unit winner, Unit loser)
	{
		unlock(29);
		check(30, loser.SubUnits.Count > winner.SubUnits.Count);
	}

	public void AddSubUnitsKill(int count)
	{
		_counters[SUBUNITS_KILLED] += count;
		check(31, _counters[SUBUNITS_KILLED] >= 100);
		check(32, _counters[SUBUNITS_KILLED] >= 500);
	}

	/// <summary>
	/// armySize is the winning army's sub-units before the fight.
	/// </summary>
	public void AddMonsterKill(int monsterID, int armySize)
	{
		_counters[MONSTERS_KILLED]++;
		unlock(33);
		check(34, armySize <= 2);
		check(35, _counters[MONSTERS_KILLED] >= 5);
	}

	public void PowerGaugeFilledInOnMove()
	{
		unlock(36);
	}

	public void HandlePuzzleHitCount(int hitCount)
	{
		check(37, hitCount >= 3);
		check(38, hitCount >= 5);
	}

	public void HandlePuzzleMaxAlignment(int maxAlignment)
	{
		check(39, maxAlignment >= 5);
		check(40, maxAlignment >= 6);
	}
	#endregion

	private void check(int id, bool condition)
	{
		if (condition)
			unlock(id);
	}

	private void unlock(int id)
	{
		if (_unlocked[id - 1])
			return;
		_unlocked[id - 1] = true;
		_saveManager.SaveProfile();
		if (TrophyUnlocked != null)
			TrophyUnlocked(id);
	}

	/// <summary>
	/// Writes a "trophies" child: the unlocked numbers and the counters.
	/// </summary>
	public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
	{
		List<int> unlocked = new List<int>();
		for (int i = 0; i < COUNT; i++)
		{
			if (_unlocked[i])
				unlocked.Add(i + 1);
		}
		XmlElement trophiesElem = baseDocument.CreateElement("trophies");
		trophiesElem.SetAttribute("unlocked", SaveManager.joinInts(unlocked));
		trophiesElem.SetAttribute("counters", SaveManager.joinInts(_counters));
		upperNode.AppendChild(trophiesElem);
	}

	/// <summary>
	/// Takes the state written by StaticXMLConvert; null leaves nothing unlocked and no count.
	/// </summary>
	internal void Load(XmlNode trophiesNode)
	{
		Array.Clear(_unlocked, 0, COUNT);
		Array.Clear(_counters, 0, COUNTER_COUNT);
		if (trophiesNode == null)
			return;
		foreach (int id in SaveManager.splitInts(trophiesNode.Attributes["unlocked"].Value))
			_unlocked[id - 1] = true;
		int[] counters = SaveManager.splitInts(trophiesNode.Attributes["counters"].Value);
		Array.Copy(counters, _counters, Math.Min(counters.Length, COUNTER_COUNT));
	}
}
