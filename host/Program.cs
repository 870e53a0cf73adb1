// The host: plays the engine's part (see README). It loads the boot scene, runs frames, and takes
// commands from standard input or from the file named as argument; it prints each scene change, the
// GUI texts of a frame when they change, what stands in each region of the board and the puzzle grid's
// tokens when they change, and (through the engine stand-in) the game's log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PRIREREN;
using PRIREREN.RuleManagers;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	// After a command, frames run until the GUI texts have stayed the same this many frames (at most
	// MaxFrames); after a click at a point only a few, so that two of them make a double click (0.2 s).
	const int StableFrames = 10;
	const int ClickFrames = 3;
	const int MaxFrames = 300;
	// A drag holds the mouse over this many frames after the press while it moves.
	const int DragFrames = 5;

	static string s_Level;
	static string s_Shown = "texts: \n  buttons: ";
	static Dictionary<int, string> s_Regions = new Dictionary<int, string>();
	static string s_Grid;

	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		EngineHost.SceneBuilder = Scenes.Build;
		Application.LoadLevel(Scenes.Boot);
		Settle(StableFrames);
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Command(line)) break;
		}
		if (EngineHost.QuitRequested) Console.WriteLine("[host] the game quit");
		return 0;
	}

	// Runs one command; false on quit.
	static bool Command(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		int n;
		string[] xy = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float x;
		switch (verb)
		{
			case "quit":
				return false;
			case "click":
				if (arg.StartsWith("#") && int.TryParse(arg.Substring(1), out n)) GUIRecorder.Click(n);
				else GUIRecorder.Click(arg);
				break;
			case "key":
				KeyCode key;
				try { key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true); }
				catch (ArgumentException) { Console.WriteLine("[host] no key " + arg + " (keys: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))) + ")"); return true; }
				Input.SetKeyDown(key);
				break;
			case "slide":
				if (xy.Length != 2 || !int.TryParse(xy[0], out n)
					|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
				{ Console.WriteLine("[host] usage: slide N VALUE"); return true; }
				GUIRecorder.Slide(n, x);
				break;
			case "type":
				Input.TypeText(arg);
				break;
			case "mouse":
				Vector3 point;
				if (xy.Length != 2 || !Point(xy[0], xy[1], out point))
				{ Console.WriteLine("[host] usage: mouse X Y"); return true; }
				Input.SetMouse(point, true);
				Step();
				Settle(ClickFrames);
				return true;
			case "drag":
				Vector3 from, to;
				if (xy.Length != 4 || !Point(xy[0], xy[1], out from) || !Point(xy[2], xy[3], out to))
				{ Console.WriteLine("[host] usage: drag X1 Y1 X2 Y2"); return true; }
				// Pressed at the first point, held while it moves to the second, released there (next frame).
				for (int i = 0; i <= DragFrames && !EngineHost.QuitRequested; i++)
				{
					Input.SetMouse(Vector3.Lerp(from, to, i / (float)DragFrames), true);
					Step();
				}
				break;
			case "wait":
				if (!int.TryParse(arg, out n)) { Console.WriteLine("[host] usage: wait N"); return true; }
				for (int i = 0; i < n && !EngineHost.QuitRequested; i++) Step();
				return true;
			case "scene":
				Application.LoadLevel(arg);
				break;
			default:
				Console.WriteLine("[host] commands: click TEXT, click #N, slide N VALUE, key KEYCODE, type TEXT, mouse X Y, drag X1 Y1 X2 Y2, wait N, scene NAME, quit");
				return true;
		}
		Settle(StableFrames);
		return true;
	}

	// Runs frames until the GUI texts and the scene stay the same for a while (bounded).
	static void Settle(int window)
	{
		int stable = 0;
		for (int i = 0; i < MaxFrames && stable < window && !EngineHost.QuitRequested; i++)
			stable = Step() || i == 0 ? 0 : stable + 1;
	}

	// One frame; prints what changed and tells whether anything did.
	static bool Step()
	{
		EngineHost.Frame();
		bool changed = false;
		string shown = "texts: " + Join(GUIRecorder.Texts, t => t) + "\n  buttons: " + Join(GUIRecorder.Buttons, b => "\"" + b + "\"", true);
		// The board's panels write NGUI labels, not GUI texts.
		List<string> labels = new List<string>();
		foreach (UILabel label in Object.FindObjectsOfType(typeof(UILabel)))
			if (!string.IsNullOrEmpty(label.text)) labels.Add(label.name + "=" + label.text);
		if (labels.Count > 0) shown += "\n  labels: " + Join(labels, l => l);
		if (GUIRecorder.Sliders.Count > 0) shown += "\n  sliders: " + Join(GUIRecorder.Sliders, v => v, true);
		if (shown != s_Shown)
		{
			s_Shown = shown;
			Console.WriteLine("[frame " + EngineHost.FrameCount + "] " + shown);
			changed = true;
		}
		if (Application.loadedLevelName != s_Level)
		{
			s_Level = Application.loadedLevelName;
			Console.WriteLine("== scene " + s_Level);
			changed = true;
		}
		if (ShowBoard()) changed = true;
		if (ShowGrid()) changed = true;
		return changed;
	}

	// On the board: what stands in each region (its army with sub-units and movement points, its city,
	// its merchant), printed for the regions where that changed.
	static bool ShowBoard()
	{
		BoardRulesManager rules = GameSingleton.Instance.BoardRulesManager;
		if (s_Level != "BoardGame" || rules == null)
		{
			s_Regions.Clear();
			return false;
		}
		Dictionary<int, string> regions = new Dictionary<int, string>();
		for (int r = 1; r <= MapInfo.Instance.RegionCount; r++)
		{
			Unit unit = rules.BoardState.UnitForRegion(r);
			if (unit == null) continue;
			List<string> subUnits = new List<string>();
			foreach (SubUnit subUnit in unit.SubUnits) subUnits.Add(subUnit.Name);
			regions[r] = unit.Civilization + " " + (unit is Ship ? "ship" : "army") + " \"" + unit.Label + "\" (" + string.Join(", ", subUnits.ToArray()) + "), " + unit.MovementPoints + " mp";
		}
		foreach (CityVisual city in Object.FindObjectsOfType(typeof(CityVisual)))
			Add(regions, rules.GetRegionForCity(city.City), "city level " + city.City.Level + ", defense " + city.City.DefenseLevel);
		foreach (VDLMVisual merchant in Object.FindObjectsOfType(typeof(VDLMVisual)))
			Add(regions, MapInfo.Instance.GetVDLMRegionForCivilization(merchant.VDLM.Civilization), merchant.VDLM.Civilization + " merchant");
		bool changed = false;
		for (int r = 1; r <= MapInfo.Instance.RegionCount; r++)
		{
			string now, before;
			regions.TryGetValue(r, out now);
			s_Regions.TryGetValue(r, out before);
			if (now == before) continue;
			Console.WriteLine("[board] region " + r + " (x " + BoardPieces.RegionX(r) + "): " + (now ?? "nothing"));
			changed = true;
		}
		s_Regions = regions;
		return changed;
	}

	static void Add(Dictionary<int, string> regions, int region, string piece)
	{
		string before;
		regions[region] = regions.TryGetValue(region, out before) ? before + " | " + piece : piece;
	}

	// On a puzzle screen: the grid's tokens, one row a line (the top row first), when they changed.
	static bool ShowGrid()
	{
		PuzzleRuleManager puzzle = GameSingleton.Instance.PuzzleRuleManager;
		string grid = null;
		if (s_Level == "PuzzleGame" && puzzle != null && puzzle.State != null)
		{
			PuzzleState state = puzzle.State;
			float cellWidth = Scenes.GridArea.width / state.Width, cellHeight = Scenes.GridArea.height / state.Height;
			grid = "[grid] cell (x, y) is under mouse (" + (Scenes.GridArea.x + cellWidth / 2) + " + " + cellWidth + " x, "
				+ (Scenes.GridArea.y + cellHeight / 2) + " + " + cellHeight + " y)\n";
			for (int y = state.Height - 1; y >= 0; y--)
			{
				grid += "[grid] y " + y + ":";
				for (int x = 0; x < state.Width; x++) grid += " " + state[y * state.Width + x].ToString().PadRight(11);
				grid = grid.TrimEnd() + "\n";
			}
		}
		if (grid == s_Grid) return false;
		s_Grid = grid;
		Console.Write(grid);
		return grid != null;
	}

	static bool Point(string x, string y, out Vector3 point)
	{
		float px, py;
		point = Vector3.zero;
		if (!float.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out px)
			|| !float.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out py)) return false;
		point = new Vector3(px, py, 0);
		return true;
	}

	static string Join(IList<string> items, Func<string, string> format, bool numbered = false)
	{
		List<string> parts = new List<string>();
		for (int i = 0; i < items.Count; i++)
			parts.Add((numbered ? "#" + i + " " : string.Empty) + format(items[i].Replace("\n", "\\n")));
		return string.Join(numbered ? " " : " | ", parts.ToArray());
	}
}
