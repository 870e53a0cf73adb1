/*
 * Keeps the fixed per-civilization statistics of every sub-unit type and answers lookups for them
 * by civilization and System.Type. LoadCSV turns one civilization's tab-separated text into a
 * table of SubUnitStaticData, building each row's strike Effect list once at load time, and stores
 * the table in _data. The stat getters then index that table, so a civilization must be loaded
 * before any of its values are read. Name and Description build localization keys from the
 * civilization and the type name. The three filter methods are fixed tables, not loaded from the
 * text, listing which sub-unit types a general's or hero's bonus reaches.
 */
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PRIREREN.Effects;
using SubUnits = PRIREREN.SubUnits;

/// <summary>
/// The purpose of this class is to have an access through the app to the sub units statics points.
/// </summary>
public class SubUnitInfo {
    /// <summary>
    /// One parsed row of the text: the plain stats, the strike effects built from the strike
    /// columns, and four bonus values. The bonus values are read only for General0–General4 and
    /// Hero rows and stay 0 for every other type.
    /// </summary>
    private struct SubUnitStaticData
    {
        /// <summary>
        /// Movements points the sub unit has each turn
        /// </summary>
        public int MaxMovementPoints;

        /// <summary>
        /// Maximum of health
        /// </summary>
        public int MaxHitPoints;

        /// <summary>
        /// Maximum of power the sub unit can have
        /// </summary>
        public int MaxPowerPoints;

        /// <summary>
        /// Cost for ordering the sub unit in gold
        /// </summary>
        public int Cost;

        /// <summary>
        /// Cost in gold/turn the sub unit impose
        /// </summary>
        public int UpKeep;

        /// <summary>
        /// Number in percent of a chance to realize again the sub unit to the countersign
        /// </summary>
        public int Desertion;

        public IList<Effect> StrikeEffects;

        /// <summary>
        /// Strike bonus applied by a general around
        /// </summary>
        public int StrikeBonus;

        /// <summary>
        /// Defense bonus applied by a general around
        /// </summary>
        public float LifeBonus;

        /// <summary>
        /// Power bonus applied by a general around
        /// </summary>
        public int PowerBonus;

        /// <summary>
        /// Movements points bonus applied by a general around
        /// </summary>
        public int MovementBonus;
    }

    /// <summary>
    /// Created lazily by Instance on first access.
    /// </summary>
    private static SubUnitInfo _instance;

    /// <summary>
    /// Maps civilization to sub-unit type to stats. LoadCSV replaces each civilization's inner
    /// table as a whole and never merges it with an earlier one.
    /// </summary>
    private IDictionary<CivilizationType, IDictionary<System.Type, SubUnitStaticData>> _data =
        new Dictionary<CivilizationType, IDictionary<System.Type, SubUnitStaticData>>();

    /// <summary>
    /// Public, so an instance made with new has its own empty _data, separate from the one returned
    /// by Instance.
    /// </summary>
    public SubUnitInfo()
    {
    }

    public static SubUnitInfo Instance
    {
        get
        {
            // Creates the shared instance the first time any caller reads Instance; later reads
            // return that same object.
            if (_instance == null)
                _instance = new SubUnitInfo();

            return _instance;
        }
    }

    /// <summary>
    /// Parses one civilization's table. Each row holds the type name, MaxMovementPoints,
    /// MaxHitPoints, MaxPowerPoints, Cost, UpKeep, Desertion, a strike value, five per-line strike
    /// percentages and a weakest-target percentage. General0–General4 and Hero rows add four more
    /// columns: strike, life, power and movement bonus. That makes 14 columns, or 18 for those
    /// types, and extra columns are ignored. Any bad row throws and stops the whole load.
    /// </summary>
    public void LoadCSV(CivilizationType civilization, string text)
    {
        // Filled row by row and stored in _data only after every line has parsed, so an exception
        // leaves the civilization's earlier table in place.
        IDictionary<System.Type, SubUnitStaticData> subUnits = new Dictionary<System.Type, SubUnitStaticData>();

        using (StringReader reader = new StringReader(text))
        {
            int lineCpt = 0;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lineCpt++;

                // Strip comments
                int commentStart = line.IndexOf('#');
                // Everything from the first '#' to the end of the line is dropped, so a '#' inside
                // a data row also cuts off the columns after it.
                if (commentStart != -1)
                    line = line.Substring(0, commentStart);

                // Only lines that are empty after stripping are skipped. A line holding only
                // spaces or tabs still reaches the type lookup and throws there.
                if (line.Length == 0)
                    continue;
                
                string[] columns = line.Split('\t');

                try
                {
                    int curColumn = 0;

                    string typeString = columns[curColumn++];
                    // Writes each row's type name to the log before it is checked.
                    PRIREREN.Logger.Log(typeString);
                    System.Type type = null;

                    // Maps the text name to its class. The name must equal the class name, and
                    // 'General' and 'Hero' are accepted alongside General0–General4.
                    if (typeString.CompareTo("Infanterie") == 0)
                        type = typeof(SubUnits.Infanterie);
                    else if (typeString.CompareTo("Cavalerie") == 0)
                        type = typeof(SubUnits.Cavalerie);
                    else if (typeString.CompareTo("Assassin") == 0)
                        type = typeof(SubUnits.Assassin);
                    else if (typeString.CompareTo("Artillerie") == 0)
                        type = typeof(SubUnits.Artillerie);
                    else if (typeString.CompareTo("Tir") == 0)
                        type = typeof(SubUnits.Tir);
                    else if (typeString.CompareTo("Mythique") == 0)
                        type = typeof(SubUnits.Mythique);
                    else if (typeString.CompareTo("Pretre") == 0)
                        type = typeof(SubUnits.Pretre);
                    else if (typeString.CompareTo("Eclaireur") == 0)
                        type = typeof(SubUnits.Eclaireur);
                    else if (typeString.CompareTo("Special") == 0)
                        type = typeof(SubUnits.Special);
                    else if (typeString.CompareTo("General") == 0)
                        type = typeof(SubUnits.General);
                    else if (typeString.CompareTo("General0") == 0)
                        type = typeof(SubUnits.General0);
                    else if (typeString.CompareTo("General1") == 0)
                        type = typeof(SubUnits.General1);
                    else if (typeString.CompareTo("General2") == 0)
                        type = typeof(SubUnits.General2);
                    else if (typeString.CompareTo("General3") == 0)
                        type = typeof(SubUnits.General3);
                    else if (typeString.CompareTo("General4") == 0)
                        type = typeof(SubUnits.General4);
                    else if (typeString.CompareTo("Hero") == 0)
                        type = typeof(SubUnits.Hero);

                    // An unknown name stops the load with a SystemException naming the
                    // civilization; the row is not skipped.
                    if (type == null)
                        throw new SystemException("Invalid unit type '" + typeString + "' for civilization " + civilization.ToString());
                    // Rows with fewer than 7 columns are rejected with a message naming the
                    // civilization and type. A longer row still needs every column read below, and
                    // if it runs out, the indexing throws IndexOutOfRangeException.
                    if (columns.Length < 7)
                        throw new SystemException("Not enough columns for " + civilization.ToString() + "/" + type.Name);

                    // A fresh struct for each row, so the bonus fields of types that skip the
                    // bonus columns stay at 0.
                    SubUnitStaticData data = new SubUnitStaticData();

                    // Stats are parsed as short using the current culture, so each must fit in
                    // -32768..32767. An out-of-range value throws OverflowException, which the
                    // FormatException handler below does not catch.
                    data.MaxMovementPoints = short.Parse(columns[curColumn++]);
                    data.MaxHitPoints = short.Parse(columns[curColumn++]);
                    data.MaxPowerPoints = short.Parse(columns[curColumn++]);
                    data.Cost = short.Parse(columns[curColumn++]);
                    data.UpKeep = short.Parse(columns[curColumn++]);
                    data.Desertion = short.Parse(columns[curColumn++]);

                    // Each row gets its own list, so no two types share effect objects.
                    data.StrikeEffects = new List<Effect>();

                    // Strokes
                    float strike = float.Parse(columns[curColumn++], new CultureInfo("en-US").NumberFormat);
                    for (int strikePoint = 0; strikePoint < 5; strikePoint++)
                    {
                        int strikePercents = short.Parse(columns[curColumn++]);

                        // A line with 0 or a negative percentage gets no effect at all, so the
                        // list holds only the lines that are actually hit.
                        if (strikePercents > 0)
                        {
                            bool isNegative = strike < 0;
                            // The amount is the strike scaled by the percentage: strike -20 with
                            // 50 gives -10, flagged negative; strike 8 with 25 gives 2, not
                            // negative. Dividing by 100f keeps the result in float, whereas
                            // integer division would turn 50/100 into 0.
                            Effect effect = new HealthVariationEffect(strike * (strikePercents/100f), isNegative, false);
                            // The selector gets the line index and the same sign flag as the
                            // effect.
                            effect.AddSelector(new LineNumberSelector(strikePoint, strike < 0));
                            data.StrikeEffects.Add(effect);
                        }
                    }

                    // Strikes on weakest sub unit
                    int weakestStrikePercents = short.Parse(columns[curColumn++]);
                    // The column after the five line percentages scales the same strike value onto
                    // the weakest sub-unit, with the same sign rule.
                    if (weakestStrikePercents > 0)
                    {
                        Effect effect = new HealthVariationEffect(strike * (weakestStrikePercents / 100f), strike < 0, false);
                        effect.AddSelector(new WeakestSubUnitSelector());
                        data.StrikeEffects.Add(effect);
                    }

                    // Bonus columns are read only when the class's direct base is General or the
                    // type is Hero. This covers General0–General4 but not General itself, whose
                    // base is Personnage.
                    if (type.BaseType == typeof(SubUnits.General) || type == typeof(SubUnits.Hero))
                    {
                        if (type != typeof(SubUnits.Monster))
                        {
                            data.StrikeBonus = short.Parse(columns[curColumn++]);

                            // LifeBonus is a float parsed with en-US separators; the other three
                            // bonuses are shorts, like the stats.
                            data.LifeBonus = float.Parse(columns[curColumn++], new CultureInfo("en-US").NumberFormat);
                            data.PowerBonus = short.Parse(columns[curColumn++]);
                            data.MovementBonus = short.Parse(columns[curColumn++]);
                        }
                    }

                    // If the same type appears twice in one text, the later row replaces the
                    // earlier one.
                    subUnits[type] = data;
                }
                catch (FormatException e)
                {
                    // A parsing error in any column propagates out of LoadCSV; no row is skipped.
                    throw e;
                }
            }
        }

        // Replaces any table loaded earlier for this civilization.
        _data[civilization] = subUnits;
    }

    public string Name(CivilizationType civilization, System.Type subUnitType)
    {
        // Looks up the localized text for the key built by NamePath.
        return LocalizationManager.Instance.GetString(NamePath(civilization, subUnitType));
    }

    public string NamePath(CivilizationType civilization, System.Type subUnitType)
    {
        // The key has the form civilization/TypeName/Name, for example Rome/Infanterie/Name for
        // Rome's Infanterie.
        return civilization.ToString() + "/" + subUnitType.Name + "/Name";
    }

    public string Description(CivilizationType civilization, System.Type subUnitType)
    {
        return LocalizationManager.Instance.GetString(DescriptionPath(civilization, subUnitType));
    }

    public string DescriptionPath(CivilizationType civilization, System.Type subUnitType)
    {
        // Same key shape as NamePath with Description as the last part; string concatenation calls
        // the enum's ToString implicitly.
        return civilization + "/" + subUnitType.Name + "/Description";
    }

    public int MaxMovementPoints(CivilizationType civilization, System.Type subUnitType)
    {
        // Like every getter below, throws KeyNotFoundException if LoadCSV has not run for this
        // civilization or its text had no row for this type.
        return _data[civilization][subUnitType].MaxMovementPoints;
    }

    public int MaxHitPoints(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].MaxHitPoints;
    }

    public int MaxPowerPoints(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].MaxPowerPoints;
    }

    public int Cost(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].Cost;
    }

    public int Upkeep(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].UpKeep;
    }

    public int Desertion(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].Desertion;
    }

    public IList<Effect> StrikeEffects(CivilizationType civilization, System.Type subUnitType)
    {
        // Returns the stored list itself, not a copy, so a caller that changes it changes what
        // every later lookup sees.
        return _data[civilization][subUnitType].StrikeEffects;
    }

    public int StrikeBonus(CivilizationType civilization, System.Type subUnitType)
    {
        // Returns 0 for types other than General0–General4 and Hero, because their rows skip the
        // bonus columns; the same holds for the three bonus getters below.
        return _data[civilization][subUnitType].StrikeBonus;
    }

    public float DefenseBonus(CivilizationType civilization, System.Type subUnitType)
    {
        // Reads LifeBonus; the field and the getter have different names but hold the same value.
        return _data[civilization][subUnitType].LifeBonus;
    }

    public int PowerBonus(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].PowerBonus;
    }

    public int MovementBonus(CivilizationType civilization, System.Type subUnitType)
    {
        return _data[civilization][subUnitType].MovementBonus;
    }

	// filters for all bonus effects

	public List<System.Type> StrikeBonusSUFilter(CivilizationType civilization, System.Type subUnitType){		
		// Each filter builds a new list on every call, naming the sub-unit types that the given
		// general's or hero's bonus reaches in that civilization. A type with no entry gets an
		// empty list, and a civilization outside the five cases throws.
		List<System.Type> filter = new List<System.Type>();
		// Strike bonus table. For example, Rome's General2 reaches only Infanterie and Artillerie,
		// while Rome's General0 and Hero reach seven types.
		switch (civilization) {
		case CivilizationType.Rome:
			if(subUnitType==typeof(SubUnits.General0)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}				
			else if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Artillerie));				
			}
			else if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Assassin));				
			}
			else if(subUnitType==typeof(SubUnits.Hero)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			break;
		// Egypte's General1 has the same seven-type list as General0, and its General2 gets an
		// empty list.
		case CivilizationType.Egypte:
			if(subUnitType==typeof(SubUnits.General0)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			else if(subUnitType==typeof(SubUnits.General1)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));				
			}
			else if(subUnitType==typeof(SubUnits.General3)){
				filter.Add(typeof(SubUnits.Assassin));
			}	
			else if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Mythique));
				filter.Add(typeof(SubUnits.Pretre));
			}
			break;
		// Grece's General4 list is the only strike list that includes Special.
		case CivilizationType.Grece:
			if(subUnitType==typeof(SubUnits.General0)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			else if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			else if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Mythique));
				filter.Add(typeof(SubUnits.Pretre));
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Special));
			}
			break;
		// Perse's General0 boosts Infanterie only.
		case CivilizationType.Perse:
			if(subUnitType==typeof(SubUnits.General0)){
				filter.Add(typeof(SubUnits.Infanterie));
			}
			else if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));

			}
			else if(subUnitType==typeof(SubUnits.Hero)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			break;
		// Carthage has no General0 entry, so that type gets an empty list here.
		case CivilizationType.Carthage:
			if(subUnitType==typeof(SubUnits.General1)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			else if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Eclaireur));
			}
			else if(subUnitType==typeof(SubUnits.General3)){
				filter.Add(typeof(SubUnits.Cavalerie));
			}
			else if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			else if(subUnitType==typeof(SubUnits.Hero)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Assassin));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Mythique));
			}
			break;
		// Any civilization value besides these five throws, even when the sub-unit type is not a
		// general.
		default:
			throw new Exception("[SubUnitInfo] unreferenced civilization for strikeBonusSUFilter creation");
		}
		return filter;
	}

	public List<System.Type> DefenseBonusSUFilter(CivilizationType civilization, System.Type subUnitType){		
		// Defense bonus table. Egypte and Grece always return an empty list.
		List<System.Type> filter = new List<System.Type>();
		switch (civilization) {
		case CivilizationType.Rome:
			if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Artillerie));				
			}
			break;
		case CivilizationType.Egypte:
			break;
		case CivilizationType.Grece:
			break;
		case CivilizationType.Perse:
			if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Mythique));
				filter.Add(typeof(SubUnits.Artillerie));
			}
			break;
		case CivilizationType.Carthage:
			if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Eclaireur));
			}
			else if(subUnitType==typeof(SubUnits.General3)){
				filter.Add(typeof(SubUnits.Cavalerie));
			}
			break;
		default:
			throw new Exception("[SubUnitInfo] unreferenced civilization for strikeBonusSUFilter creation");
		}
		return filter;
	}

	public List<System.Type> PowerBonusSUFilter(CivilizationType civilization, System.Type subUnitType){		
		// Power bonus table. Rome and Perse always return an empty list, and Carthage's General2
		// and General3 have the same entries as in the defense table.
		List<System.Type> filter = new List<System.Type>();
		switch (civilization) {
		case CivilizationType.Rome:
			break;
		case CivilizationType.Egypte:
			if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Mythique));
				filter.Add(typeof(SubUnits.Pretre));
			}			
			break;
		case CivilizationType.Grece:
			if(subUnitType==typeof(SubUnits.General4)){
				filter.Add(typeof(SubUnits.Mythique));
				filter.Add(typeof(SubUnits.Pretre));
				filter.Add(typeof(SubUnits.Infanterie));
				filter.Add(typeof(SubUnits.Artillerie));
				filter.Add(typeof(SubUnits.Eclaireur));
				filter.Add(typeof(SubUnits.Cavalerie));
				filter.Add(typeof(SubUnits.Tir));
				filter.Add(typeof(SubUnits.Special));
			}
			break;
		case CivilizationType.Perse:
			break;
		case CivilizationType.Carthage:
			if(subUnitType==typeof(SubUnits.General2)){
				filter.Add(typeof(SubUnits.Eclaireur));
			}
			else if(subUnitType==typeof(SubUnits.General3)){
				filter.Add(typeof(SubUnits.Cavalerie));
			}
			break;
		default:
			throw new Exception("[SubUnitInfo] unreferenced civilization for strikeBonusSUFilter creation");
		}
		return filter;
	}
}
