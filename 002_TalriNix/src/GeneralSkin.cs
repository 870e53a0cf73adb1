/*
 * Picks fonts for a GUISkin's custom styles according to the current screen height. Awake fills a
 * two-level map from screen-height band and a four-character key to one of the inspector-assigned
 * fonts. NormalizeSkin then takes the last four characters of each custom style's name as the key
 * and assigns the mapped font. Styles whose key is not in the map keep their current font. Awake
 * must therefore run before NormalizeSkin is called.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// General skin.
/// </summary>
public class GeneralSkin : MonoBehaviour {

	/// <summary>
	/// The dalek font.
	/// </summary>
	public Font _dalek_70, _dalek_68, _dalek_56, _dalek_48, _dalek_44, _dalek_36, _dalek_32, _dalek_28,
				_dalek_24, _dalek_20, _dalek_18, _dalek_16, _dalek_15, _dalek_14, _dalek_13, _dalek_10;
	
	/// <summary>
	/// The comic font.
	/// </summary>
	public Font _comic_bd, _comic;
	public Font _unit_description;
	public Font _unit_description_tiny;
	public Font _unit_description_small;
	public Font _unit_description_italique;
	public Font _unit_description_bold;
	public Font _unit_description_bold_tiny;
	public Font _unit_description_bold_small;
	/// <summary>
	/// Maps height band, then four-character style suffix, to a font. It is filled only in Awake,
	/// and each band ends up with the same set of keys.
	/// </summary>
	private Dictionary<Resolution, Dictionary<string, Font>> _map = new Dictionary<Resolution, Dictionary<string, Font>>();

	/// <summary>
	/// The values are screen-height thresholds in pixels used by GetResolutionWithHeight; Big's
	/// value is not compared against, since Big is simply what remains above Medium.
	/// </summary>
	private enum Resolution {
		Small = 700,
		Medium = 850,
		Big = 851
	}
			    
	/// <summary>
	/// Normalizes the skin.
	/// Set the font according to the resolution.
	/// Descriptor name need this pattern : Anything_FontType.
	/// </summary>
	/// <returns>The skin with the new font set.</returns>
	/// <param name="skin">Skin to edit.</param>
	public GUISkin NormalizeSkin(GUISkin skin) {
		// The band comes from Screen.height at the time of the call, so after the resolution
		// changes the skin has to be normalized again to pick up different fonts.
		Resolution resolution = GetResolutionWithHeight(Screen.height);
		foreach (GUIStyle style in skin.customStyles) {
			// Takes the last four characters as the key, for example "Title_D70" gives "_D70".
			// Mathf.Max keeps the start index at zero for names shorter than four characters, so
			// the whole name is used.
			string key = style.name.Substring(Mathf.Max(0, style.name.Length - 4));
			try {
				Dictionary<string, Font> fonts;
				if (!_map.TryGetValue(resolution, out fonts)) {
				}
				// When the key is not in the band's dictionary, the indexer throws
				// KeyNotFoundException and the catch below leaves that style unchanged.
				style.font = fonts[key];
			} catch (KeyNotFoundException e) { /* If the requested key doesn't exist, ignore it */ }
		}
		// The styles are changed on the passed skin object itself, and that same object is
		// returned.
		return skin;
	}

	/// <summary>
	/// Gets the resolution with screen height.
	/// </summary>
	/// <returns>The resolution with height.</returns>
	/// <param name="height">Height.</param>
	private Resolution GetResolutionWithHeight(int height) {
		// Heights up to 700 are Small, 701 to 850 are Medium, and anything above is Big. For
		// example, 768 gives Medium and 1080 gives Big.
		if (height <= (int)Resolution.Small) {
			return Resolution.Small;
		} else if (height <= (int)Resolution.Medium) {
			return Resolution.Medium;
		} else {
			return Resolution.Big;
		}
	}

	/// <summary>
	/// Adds the in dictionnary font descriptor with resolution.
	/// </summary>
	/// <param name="font">Font field name.</param>
	/// <param name="resolution">Resolution.</param>
	/// <param name="mapFont">Font.</param>
	private void AddInDictionnary(string font, Resolution resolution, Font mapFont)
	{
		Dictionary<string, Font> d;
		// Creates the inner dictionary for a band the first time that band is used, so later keys
		// for the same band share it.
		if (!_map.TryGetValue(resolution, out d)) {
			d = new Dictionary<string, Font>();
			_map.Add(resolution, d);
		}
		// Dictionary.Add throws ArgumentException if the same key is registered twice for one
		// band, so each key may appear once per band.
		d.Add(font, mapFont);
	}

	/// <summary>
	/// Raises the inicialize event : Mapping every fonts to a resolution.
	/// </summary>
	private void Awake() {
		// For every Dalek key, Small maps to the same or a smaller size and Big to the same or a
		// larger one. Medium maps to the size in the key except for "_D10", which uses 13. For
		// example, "_D48" gives 32, 48 or 56 depending on the band.
		AddInDictionnary("_D70", Resolution.Small, _dalek_48);
		AddInDictionnary("_D70", Resolution.Medium, _dalek_70);
		AddInDictionnary("_D70", Resolution.Big, _dalek_70);
		AddInDictionnary("_D68", Resolution.Small, _dalek_56);
		AddInDictionnary("_D68", Resolution.Medium, _dalek_68);
		AddInDictionnary("_D68", Resolution.Big, _dalek_70);
		AddInDictionnary("_D56", Resolution.Small, _dalek_48);
		AddInDictionnary("_D56", Resolution.Medium, _dalek_56);
		AddInDictionnary("_D56", Resolution.Big, _dalek_68);
		AddInDictionnary("_D48", Resolution.Small, _dalek_32);
		AddInDictionnary("_D48", Resolution.Medium, _dalek_48);
		AddInDictionnary("_D48", Resolution.Big, _dalek_56);
		AddInDictionnary("_D44", Resolution.Small, _dalek_36);
		AddInDictionnary("_D44", Resolution.Medium, _dalek_44);
		AddInDictionnary("_D44", Resolution.Big, _dalek_56);
		AddInDictionnary("_D36", Resolution.Small, _dalek_28);
		AddInDictionnary("_D36", Resolution.Medium, _dalek_36);
		AddInDictionnary("_D36", Resolution.Big, _dalek_44);
		AddInDictionnary("_D32", Resolution.Small, _dalek_24);
		AddInDictionnary("_D32", Resolution.Medium, _dalek_32);
		AddInDictionnary("_D32", Resolution.Big, _dalek_44);
		AddInDictionnary("_D28", Resolution.Small, _dalek_24);
		AddInDictionnary("_D28", Resolution.Medium, _dalek_28);
		AddInDictionnary("_D28", Resolution.Big, _dalek_32);
		AddInDictionnary("_D24", Resolution.Small, _dalek_18);
		AddInDictionnary("_D24", Resolution.Medium, _dalek_24);
		AddInDictionnary("_D24", Resolution.Big, _dalek_32);
		AddInDictionnary("_D20", Resolution.Small, _dalek_16);
		AddInDictionnary("_D20", Resolution.Medium, _dalek_20);
		AddInDictionnary("_D20", Resolution.Big, _dalek_28);
		AddInDictionnary("_D18", Resolution.Small, _dalek_16);
		AddInDictionnary("_D18", Resolution.Medium, _dalek_18);
		AddInDictionnary("_D18", Resolution.Big, _dalek_24);
		AddInDictionnary("_D16", Resolution.Small, _dalek_13);
		AddInDictionnary("_D16", Resolution.Medium, _dalek_16);
		AddInDictionnary("_D16", Resolution.Big, _dalek_20);
		AddInDictionnary("_D15", Resolution.Small, _dalek_13);
		AddInDictionnary("_D15", Resolution.Medium, _dalek_15);
		AddInDictionnary("_D15", Resolution.Big, _dalek_18);
		AddInDictionnary("_D14", Resolution.Small, _dalek_13);
		AddInDictionnary("_D14", Resolution.Medium, _dalek_14);
		AddInDictionnary("_D14", Resolution.Big, _dalek_16);
		AddInDictionnary("_D13", Resolution.Small, _dalek_13);
		AddInDictionnary("_D13", Resolution.Medium, _dalek_13);
		AddInDictionnary("_D13", Resolution.Big, _dalek_15);
		AddInDictionnary("_D10", Resolution.Small, _dalek_10);
		AddInDictionnary("_D10", Resolution.Medium, _dalek_13);
		AddInDictionnary("_D10", Resolution.Big, _dalek_14);
		
		// Comic fonts
		AddInDictionnary("_CBD", Resolution.Small, _comic_bd);
		AddInDictionnary("_CBD", Resolution.Medium, _comic_bd);
		AddInDictionnary("_CBD", Resolution.Big, _comic_bd);
		AddInDictionnary("_COM", Resolution.Small, _comic);
		AddInDictionnary("_COM", Resolution.Medium, _comic);
		AddInDictionnary("_COM", Resolution.Big, _comic);
		// The unit-description keys, like the comic ones, mostly use one font for every band,
		// except "_UDT" and "_UDB" below.
		AddInDictionnary("_UND", Resolution.Small, _unit_description);
		AddInDictionnary("_UND", Resolution.Medium, _unit_description);
		AddInDictionnary("_UND", Resolution.Big, _unit_description);
		// "_UDT" uses the small font on Small screens, the tiny one on Medium and the regular one
		// on Big. "_UDB" follows the same pattern with its bold variants.
		AddInDictionnary("_UDT", Resolution.Small, _unit_description_small);
		AddInDictionnary("_UDT", Resolution.Medium, _unit_description_tiny);
		AddInDictionnary("_UDT", Resolution.Big, _unit_description);
		AddInDictionnary("_UDS", Resolution.Small, _unit_description_small);
		AddInDictionnary("_UDS", Resolution.Medium, _unit_description_small);
		AddInDictionnary("_UDS", Resolution.Big, _unit_description_small);
		AddInDictionnary("_UDI", Resolution.Small, _unit_description_italique);
		AddInDictionnary("_UDI", Resolution.Medium, _unit_description_italique);
		AddInDictionnary("_UDI", Resolution.Big, _unit_description_italique);
		AddInDictionnary("_UDB", Resolution.Small, _unit_description_bold_small);
		AddInDictionnary("_UDB", Resolution.Medium, _unit_description_bold_tiny);
		AddInDictionnary("_UDB", Resolution.Big, _unit_description_bold);
	}
}
