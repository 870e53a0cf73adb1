using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN
{
	/// <summary>
	/// Everything the game keeps between runs, as XML files under the folder given to Initialize:
	/// "global.xml" (settings, the current profile, high scores), "profiles/NAME.xml" (campaign
	/// progress, trophies, first play) and "saves/ID.xml" (one saved game: its header, then the
	/// game as RemovableGSDataContainer writes it). While operation_ is false nothing is written or
	/// deleted; the values still change in memory.
	/// </summary>
	public class SaveManager
	{
		/// <summary>
		/// Five civilizations of four missions, indexed civ * 4 + mission like the scenario ids.
		/// </summary>
		public const int MISSION_COUNT = 20;
		private const int DEMO_MISSION_COUNT = 4;

		private static SaveManager _instance;

		public bool operation_ = true;

		private string _folder;
		private string _profileName;
		private bool _firstPlay;
		private int[] _missionStats = new int[MISSION_COUNT];
		private Trophies _trophies;
		private HighScores _highScores;

		public static SaveManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SaveManager();
				}
				return _instance;
			}
		}

		public SaveManager()
		{
			_trophies = new Trophies(this);
			resetSettings();
			resetProfile();
		}

		#region settings
		public LocaleID LocaleID { get; set; }
		public float SoundVolume { get; set; }
		public float MusicVolume { get; set; }
		public int ScreenWidth { get; set; }
		public int ScreenHeight { get; set; }
		public bool FullScreen { get; set; }
		public GraphicsQuality GraphicsQuality { get; set; }
		/// <summary>
		/// Only read by the game; it comes from the global file and is on by default.
		/// </summary>
		public bool HardwareCursor { get; private set; }

		/// <summary>
		/// Shared by every profile and kept with the global settings.
		/// </summary>
		public HighScores HighScores
		{
			get { return _highScores; }
		}
		#endregion

		#region profile
		/// <summary>
		/// The current profile's, kept by reference: writing into the array changes the stats.
		/// </summary>
		public int[] MissionStats
		{
			get { return _missionStats; }
		}

		public bool FirstPlay
		{
			get { return _firstPlay; }
		}

		public Trophies Trophies
		{
			get { return _trophies; }
		}
		#endregion

		/// <summary>
		/// Reads the global file and the profile it names; what is missing keeps its default and a
		/// missing profile leaves no profile chosen.
		/// </summary>
		public void Initialize(string folder)
		{
			_folder = folder;
			_profileName = null;
			resetSettings();
			resetProfile();

			XmlDocument global = read(globalPath());
			if (global == null)
				return;
			XmlElement root = global.DocumentElement;
			LocaleID = (LocaleID)readInt(root, "locale");
			SoundVolume = readFloat(root, "sound");
			MusicVolume = readFloat(root, "music");
			ScreenWidth = readInt(root, "screenWidth");
			ScreenHeight = readInt(root, "screenHeight");
			FullScreen = readInt(root, "fullScreen") == 1;
			GraphicsQuality = (GraphicsQuality)readInt(root, "graphicsQuality");
			HardwareCursor = readInt(root, "hardwareCursor") == 1;
			XmlNode highScoresNode = root.SelectSingleNode("highScores");
			if (highScoresNode != null)
				loadHighScores(highScoresNode);

			XmlAttribute profile = root.Attributes["profile"];
			if (profile != null && File.Exists(profilePath(profile.Value)))
			{
				loadProfile(profile.Value);
				_profileName = profile.Value;
			}
		}

		public void SaveGlobal()
		{
			if (!operation_)
				return;
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("global");
			doc.AppendChild(root);
			writeInt(root, "locale", (int)LocaleID);
			root.SetAttribute("sound", SoundVolume.ToString("R", CultureInfo.InvariantCulture));
			root.SetAttribute("music", MusicVolume.ToString("R", CultureInfo.InvariantCulture));
			writeInt(root, "screenWidth", ScreenWidth);
			writeInt(root, "screenHeight", ScreenHeight);
			root.SetAttribute("fullScreen", FullScreen ? "1" : "0");
			writeInt(root, "graphicsQuality", (int)GraphicsQuality);
			root.SetAttribute("hardwareCursor", HardwareCursor ? "1" : "0");
			if (_profileName != null)
				root.SetAttribute("profile", _profileName);

			XmlElement highScoresElem = doc.CreateElement("highScores");
			root.AppendChild(highScoresElem);
			foreach (HighScores.ScoreEntry entry in _highScores.MissionEntries)
				highScoresElem.AppendChild(scoreEntryToXml(doc, "mission", entry));
			foreach (HighScores.ScoreEntry entry in _highScores.CombatEntries)
				highScoresElem.AppendChild(scoreEntryToXml(doc, "combat", entry));
			write(doc, globalPath());
		}

		#region profiles
		/// <summary>
		/// Null until a profile is chosen.
		/// </summary>
		public string GetProfileName()
		{
			return _profileName;
		}

		/// <summary>
		/// Chooses the profile, loading it if it exists and starting it otherwise (the current one
		/// stays as it is), and keeps the choice for the next run. A name that cannot be a file
		/// name throws.
		/// </summary>
		public void SetProfileName(string name)
		{
			if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
				throw new ArgumentException("[SaveManager] forbidden profile name: " + name);
			if (name != _profileName)
			{
				if (File.Exists(profilePath(name)))
					loadProfile(name);
				else
					resetProfile();
				_profileName = name;
			}
			SaveProfile();
			SaveGlobal();
		}

		public IList<string> GetAllProfileNames()
		{
			List<string> names = new List<string>();
			if (_folder != null && Directory.Exists(Path.Combine(_folder, "profiles")))
			{
				foreach (string file in Directory.GetFiles(Path.Combine(_folder, "profiles"), "*.xml"))
					names.Add(Path.GetFileNameWithoutExtension(file));
			}
			names.Sort(StringComparer.Ordinal);
			return names;
		}

		/// <summary>
		/// Removes the profile with its saved games. Deleting the current profile leaves none
		/// chosen.
		/// </summary>
		public void DeleteProfileName(string name)
		{
			if (operation_)
			{
				foreach (int id in getSaveIDs(name))
					File.Delete(savePath(id));
				if (File.Exists(profilePath(name)))
					File.Delete(profilePath(name));
			}
			if (name == _profileName)
			{
				_profileName = null;
				resetProfile();
				SaveGlobal();
			}
		}

		/// <summary>
		/// Nothing is written while no profile is chosen.
		/// </summary>
		public void SaveProfile()
		{
			if (!operation_ || _profileName == null)
				return;
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("profile");
			doc.AppendChild(root);
			root.SetAttribute("firstPlay", _firstPlay ? "1" : "0");
			XmlElement missions = doc.CreateElement("missions");
			missions.InnerText = joinInts(_missionStats);
			root.AppendChild(missions);
			_trophies.StaticXMLConvert(doc, root);
			write(doc, profilePath(_profileName));
		}

		public void MarkAsFirstPlayed()
		{
			_firstPlay = false;
		}

		/// <summary>
		/// Completes the mission and opens the one after it.
		/// </summary>
		public void MarkMissionAsFinished(int missionID)
		{
			_missionStats[missionID] = (int)MissionScoreType.Completed;
			if (missionID + 1 < MISSION_COUNT && _missionStats[missionID + 1] == 0)
				_missionStats[missionID + 1] = (int)MissionScoreType.Played;
		}

		/// <summary>
		/// The first mission not completed, among the first civilization's only in the demo;
		/// MISSION_COUNT when all are completed.
		/// </summary>
		public int GetNextMission(bool demo)
		{
			int count = demo ? DEMO_MISSION_COUNT : MISSION_COUNT;
			for (int i = 0; i < count; i++)
			{
				if (_missionStats[i] != (int)MissionScoreType.Completed)
					return i;
			}
			return MISSION_COUNT;
		}
		#endregion

		#region saved games
		/// <summary>
		/// Gives the header a new ID (an autosave takes the place of the profile's previous
		/// autosave) and the current date, then writes the header and the game.
		/// </summary>
		public SaveHeader SaveWithIndex(SaveHeader header, RemovableGSDataContainer data)
		{
			int id = -1;
			IList<int> savedIDs = getSaveIDs(null, true);
			if (header.AutoSave)
			{
				foreach (int savedID in savedIDs)
				{
					SaveHeader saved = GetSaveHeaderFromIndex(savedID);
					if (saved.AutoSave && saved.ProfileName == _profileName)
						id = savedID;
				}
			}
			if (id < 0)
				id = savedIDs.Count == 0 ? 0 : savedIDs[savedIDs.Count - 1] + 1;
			header.ID = id;
			header.CreationDate = DateTime.Now;

			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("save");
			doc.AppendChild(root);
			XmlElement headerElem = doc.CreateElement("header");
			root.AppendChild(headerElem);
			headerElem.SetAttribute("autoSave", header.AutoSave ? "1" : "0");
			headerElem.SetAttribute("comment", header.Comment);
			headerElem.SetAttribute("creationDate", header.CreationDate.Ticks.ToString(CultureInfo.InvariantCulture));
			headerElem.SetAttribute("mission", header.MissionNameIndex);
			writeInt(headerElem, "civ", (int)header.PlayingCiv);
			if (header.ProfileName != null)
				headerElem.SetAttribute("profile", header.ProfileName);
			writeInt(headerElem, "score", header.Score);
			writeInt(headerElem, "turn", header.TurnNumber);
			XmlElement game = doc.CreateElement("game");
			root.AppendChild(game);
			data.StaticXMLConvert(doc, game);

			if (operation_)
				write(doc, savePath(id));
			return header;
		}

		/// <summary>
		/// The current profile's saved games, oldest first.
		/// </summary>
		public IList<int> GetAllID()
		{
			return getSaveIDs(_profileName);
		}

		public SaveHeader GetSaveHeaderFromIndex(int id)
		{
			XmlElement headerElem = (XmlElement)read(savePath(id)).DocumentElement.SelectSingleNode("header");
			SaveHeader header = new SaveHeader(headerElem.GetAttribute("autoSave") == "1");
			header.ID = id;
			header.Comment = headerElem.GetAttribute("comment");
			header.CreationDate = new DateTime(readLong(headerElem, "creationDate"));
			header.MissionNameIndex = headerElem.GetAttribute("mission");
			header.PlayingCiv = (CivilizationType)readInt(headerElem, "civ");
			header.ProfileName = headerElem.HasAttribute("profile") ? headerElem.GetAttribute("profile") : null;
			header.Score = readInt(headerElem, "score");
			header.TurnNumber = readInt(headerElem, "turn");
			return header;
		}

		public RemovableGSDataContainer LoadFromID(int id)
		{
			return new RemovableGSDataContainer(read(savePath(id)).DocumentElement.SelectSingleNode("game"));
		}

		public void DeleteSaveFromIndex(int id)
		{
			if (operation_ && File.Exists(savePath(id)))
				File.Delete(savePath(id));
		}
		#endregion

		#region private
		private void resetSettings()
		{
			LocaleID = LocaleID.English;
			SoundVolume = 1f;
			MusicVolume = 1f;
			ScreenWidth = 1024;
			ScreenHeight = 768;
			FullScreen = true;
			GraphicsQuality = default(GraphicsQuality);
			HardwareCursor = true;
			_highScores = new HighScores();
		}

		/// <summary>
		/// A new profile: only the first mission open, first play to come, no trophy.
		/// </summary>
		private void resetProfile()
		{
			_firstPlay = true;
			for (int i = 0; i < MISSION_COUNT; i++)
				_missionStats[i] = 0;
			_missionStats[0] = (int)MissionScoreType.Played;
			_trophies.Load(null);
		}

		private void loadProfile(string name)
		{
			XmlElement root = read(profilePath(name)).DocumentElement;
			_firstPlay = root.GetAttribute("firstPlay") == "1";
			int[] stats = splitInts(root.SelectSingleNode("missions").InnerText);
			// The array is filled in place: callers may hold it.
			for (int i = 0; i < MISSION_COUNT; i++)
				_missionStats[i] = i < stats.Length ? stats[i] : 0;
			_trophies.Load(root.SelectSingleNode("trophies"));
		}

		/// <summary>
		/// The tables are read as they were saved, in place of the fresh ones. The entries are
		/// added from the last, as an entry goes ahead of the equal scores already there.
		/// </summary>
		private void loadHighScores(XmlNode node)
		{
			_highScores.Clear();
			for (int i = node.ChildNodes.Count - 1; i >= 0; i--)
			{
				XmlElement elem = node.ChildNodes[i] as XmlElement;
				if (elem == null)
					continue;
				HighScores.ScoreEntry entry;
				entry.PlayerName = elem.GetAttribute("player");
				entry.Civilization = (CivilizationType)readInt(elem, "civ");
				entry.Difficulty = (Difficulty)readInt(elem, "difficulty");
				entry.MissionLocalizationID = elem.HasAttribute("mission") ? elem.GetAttribute("mission") : null;
				entry.Score = readInt(elem, "score");
				if (elem.LocalName == "combat")
					_highScores.AddEntry(entry.PlayerName, entry.Civilization, entry.Difficulty, entry.Score);
				else
					_highScores.AddEntry(entry.PlayerName, entry.Civilization, entry.Difficulty, entry.MissionLocalizationID, entry.Score);
			}
		}

		private static XmlElement scoreEntryToXml(XmlDocument doc, string name, HighScores.ScoreEntry entry)
		{
			XmlElement elem = doc.CreateElement(name);
			elem.SetAttribute("player", entry.PlayerName);
			writeInt(elem, "civ", (int)entry.Civilization);
			writeInt(elem, "difficulty", (int)entry.Difficulty);
			if (entry.MissionLocalizationID != null)
				elem.SetAttribute("mission", entry.MissionLocalizationID);
			writeInt(elem, "score", entry.Score);
			return elem;
		}

		/// <summary>
		/// IDs of the saved games of a profile (null: saved with no profile), or of all of them.
		/// </summary>
		private IList<int> getSaveIDs(string profileName, bool allProfiles = false)
		{
			List<int> ids = new List<int>();
			if (_folder == null || !Directory.Exists(Path.Combine(_folder, "saves")))
				return ids;
			foreach (string file in Directory.GetFiles(Path.Combine(_folder, "saves"), "*.xml"))
			{
				int id;
				if (Int32.TryParse(Path.GetFileNameWithoutExtension(file), NumberStyles.None, CultureInfo.InvariantCulture, out id) &&
				    (allProfiles || GetSaveHeaderFromIndex(id).ProfileName == profileName))
					ids.Add(id);
			}
			ids.Sort();
			return ids;
		}

		private string globalPath()
		{
			return Path.Combine(_folder, "global.xml");
		}

		private string profilePath(string name)
		{
			return Path.Combine(Path.Combine(_folder, "profiles"), name + ".xml");
		}

		private string savePath(int id)
		{
			return Path.Combine(Path.Combine(_folder, "saves"), id.ToString(CultureInfo.InvariantCulture) + ".xml");
		}

		private static XmlDocument read(string path)
		{
			if (path == null || !File.Exists(path))
				return null;
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			return doc;
		}

		private static void write(XmlDocument doc, string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			doc.Save(path);
		}

		private static void writeInt(XmlElement elem, string attribute, int value)
		{
			elem.SetAttribute(attribute, value.ToString(CultureInfo.InvariantCulture));
		}

		private static int readInt(XmlElement elem, string attribute)
		{
			return Int32.Parse(elem.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		private static long readLong(XmlElement elem, string attribute)
		{
			return Int64.Parse(elem.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		private static float readFloat(XmlElement elem, string attribute)
		{
			return Single.Parse(elem.GetAttribute(attribute), CultureInfo.InvariantCulture);
		}

		internal static string joinInts(IEnumerable<int> values)
		{
			List<string> texts = new List<string>();
			foreach (int value in values)
				texts.Add(value.ToString(CultureInfo.InvariantCulture));
			return string.Join(",", texts.ToArray());
		}

		internal static int[] splitInts(string text)
		{
			List<int> values = new List<int>();
			foreach (string part in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				values.Add(Int32.Parse(part, CultureInfo.InvariantCulture));
			return values.ToArray();
		}
		#endregion
	}
}
