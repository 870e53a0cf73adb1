/*
 * Keeps two high-score tables, one for missions and one for combats, each sorted by descending
 * score and capped at _MAX_ENTRIES. Both public AddEntry overloads build a ScoreEntry and route it
 * to the list-based addEntry. The combat overload leaves MissionLocalizationID null. The
 * constructor seeds each table with ten entries.
 */
using System.Collections.Generic;
using Enums = PRIREREN.Enums;

namespace PRIREREN
{
	public class HighScores
	{
		public struct ScoreEntry
		{
			public string PlayerName;
			public Enums.CivilizationType Civilization;
			public Enums.Difficulty Difficulty;
			public string MissionLocalizationID;
			public int Score;
		}

		public const int _MAX_ENTRIES = 10;

		private List<ScoreEntry> _missionEntries = new List<ScoreEntry>();
		private List<ScoreEntry> _combatEntries = new List<ScoreEntry>();

		public HighScores()
		{
			AddEntry("Marcellus Brutus", Enums.CivilizationType.Rome, Enums.Difficulty.Easy,
				"Scenarios/Rome/1/Title", 80000);
			AddEntry("Marcellus Brutus", Enums.CivilizationType.Rome, Enums.Difficulty.Easy,
				"Scenarios/Rome/4/Title", 75000);
			AddEntry("Dhan Tifris", Enums.CivilizationType.Egypte, Enums.Difficulty.Easy,
				"Scenarios/Egypte/1/Title", 70000);
			AddEntry("Dhan Tifris", Enums.CivilizationType.Egypte, Enums.Difficulty.Easy,
				"Scenarios/Egypte/4/Title", 65000);
			AddEntry("Vival Hasvegas", Enums.CivilizationType.Grece, Enums.Difficulty.Easy,
				"Scenarios/Grece/1/Title", 60000);
			AddEntry("Vival Hasvegas", Enums.CivilizationType.Grece, Enums.Difficulty.Easy,
				"Scenarios/Grece/4/Title", 55000);
			AddEntry("Skiso Frenès", Enums.CivilizationType.Perse, Enums.Difficulty.Easy,
				"Scenarios/Perse/1/Title", 50000);
			AddEntry("Skiso Frenès", Enums.CivilizationType.Perse, Enums.Difficulty.Easy,
				"Scenarios/Perse/4/Title", 45000);
			AddEntry("Cèdelhabal", Enums.CivilizationType.Carthage, Enums.Difficulty.Easy,
				"Scenarios/Carthage/1/Title", 40000);
			AddEntry("Cèdelhabal", Enums.CivilizationType.Carthage, Enums.Difficulty.Easy,
				"Scenarios/Carthage/4/Title", 35000);

			for (int i = 0; i < _MAX_ENTRIES; i++)
			{
				// Fills the combat table with _MAX_ENTRIES placeholder entries whose scores come
				// from RandomGenerator.Instance.Next(100); addEntry sorts each one into place.
				AddEntry("Anonymous", Enums.CivilizationType.Rome, Enums.Difficulty.Hard,
					RandomGenerator.Instance.Next(100));
			}
		}

		/// <summary>
		/// ToArray returns a new array of struct copies, so callers cannot change the stored table
		/// through it.
		/// </summary>
		public ScoreEntry[] MissionEntries
		{
			get { return _missionEntries.ToArray(); }
		}

		public ScoreEntry[] CombatEntries
		{
			get { return _combatEntries.ToArray(); }
		}

		/// <summary>
		/// Empties both tables, for saved ones to be read in.
		/// </summary>
		public void Clear()
		{
			_missionEntries.Clear();
			_combatEntries.Clear();
		}

		/// <returns>if the entry was added</returns>
		public bool AddEntry(string playerName, Enums.CivilizationType civilization,
		                     Enums.Difficulty difficulty, string missionLocalizationID, int score)
		{
			return addEntry(playerName, civilization, difficulty, missionLocalizationID, score,
				false);
		}

		/// <returns>if the entry was added</returns>
		public bool AddEntry(string playerName, Enums.CivilizationType civilization,
		                     Enums.Difficulty difficulty, int score)
		{
			return addEntry(playerName, civilization, difficulty, null, score, true);
		}

		/// <returns>if the entry was added</returns>
		private bool addEntry(string playerName, Enums.CivilizationType civilization,
		                      Enums.Difficulty difficulty, string missionLocalizationID,
		                      int score, bool isCombat)
		{
			// The struct is declared without new, so C# requires all five fields to be assigned
			// before newEntry is passed on.
			ScoreEntry newEntry;
			newEntry.PlayerName = playerName;
			newEntry.Civilization = civilization;
			newEntry.Difficulty = difficulty;
			newEntry.MissionLocalizationID = missionLocalizationID;
			newEntry.Score = score;

			return addEntry(newEntry, isCombat ? _combatEntries : _missionEntries);
		}
		private bool addEntry(ScoreEntry entryToAdd, IList<ScoreEntry> entries)
		{
			int index = 0;
			// The scan skips only strictly higher scores, so a tie goes in front of existing equal
			// scores: with [80, 70, 70], a new 70 lands at index 1.
			while (index < _MAX_ENTRIES && index < entries.Count &&
				entries[index].Score > entryToAdd.Score)
			{
				index++;
			}
			// An index equal to _MAX_ENTRIES means the table is full of higher scores, so nothing
			// is inserted and false is returned.
			if (index < _MAX_ENTRIES)
				entries.Insert(index, entryToAdd);
			// Inserting into a full table makes 11 entries; the lowest is dropped to restore the
			// cap.
			while (entries.Count > _MAX_ENTRIES)
				entries.RemoveAt(entries.Count - 1);
			return index < _MAX_ENTRIES;
		}
	}
}
