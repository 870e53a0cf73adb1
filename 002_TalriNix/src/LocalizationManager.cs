using System;
using System.Collections.Generic;

/// <summary>
/// Texts of the chosen locale. A locale is two texts of "KEY=text" lines: the static one keyed by
/// LocalizationID member names, the dynamic one by path keys such as "Region/12/Name".
/// </summary>
public class LocalizationManager
{
	private static LocalizationManager _instance;

	private Dictionary<LocalizationID, string> _staticTexts = new Dictionary<LocalizationID, string>();
	private Dictionary<string, string> _dynamicTexts = new Dictionary<string, string>();

	public static LocalizationManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LocalizationManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Replaces the texts of the previous locale. A line is split at its first '=', "\n" in the
	/// text stands for a line break, blank lines and lines starting with '#' are skipped. Static
	/// keys that name no LocalizationID member are ignored.
	/// </summary>
	public void ParseLocale(string staticData, string dynamicData)
	{
		_staticTexts.Clear();
		_dynamicTexts.Clear();

		foreach (KeyValuePair<string, string> entry in parseLines(staticData))
		{
			if (Enum.IsDefined(typeof(LocalizationID), entry.Key))
				_staticTexts[(LocalizationID)Enum.Parse(typeof(LocalizationID), entry.Key)] = entry.Value;
		}
		foreach (KeyValuePair<string, string> entry in parseLines(dynamicData))
		{
			_dynamicTexts[entry.Key] = entry.Value;
		}
	}

	private static IEnumerable<KeyValuePair<string, string>> parseLines(string data)
	{
		foreach (string rawLine in data.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int separator = line.IndexOf('=');
			if (line.Trim().Length == 0 || line.StartsWith("#") || separator < 0)
				continue;
			yield return new KeyValuePair<string, string>(line.Substring(0, separator).Trim(), line.Substring(separator + 1).Replace("\\n", "\n"));
		}
	}

	/// <summary>
	/// The member's name comes back when the locale has no text for it.
	/// </summary>
	public string GetString(LocalizationID id)
	{
		string text;
		return _staticTexts.TryGetValue(id, out text) ? text : id.ToString();
	}

	/// <summary>
	/// The arguments fill the text's {0}, {1}... places. The key comes back, unformatted, when
	/// the locale has no text for it.
	/// </summary>
	public string GetString(string key, params object[] args)
	{
		string text;
		if (key == null || !_dynamicTexts.TryGetValue(key, out text))
			return key;
		return args.Length == 0 ? text : string.Format(text, args);
	}
}
