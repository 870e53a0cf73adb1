/*
 * Parses tab-separated monster text into a table keyed by monster id and answers lookups of life,
 * cost and per-attack data from it. One lazily created shared instance holds the table, so LoadCSV
 * must run before any getter. The text is read in three sections in order: a count line, then that
 * many stat lines, then any number of attack lines. Each attack line attaches a token type, PP and
 * strike effects to a monster already loaded from the stat section. Every getter throws when the
 * monster id is absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PRIREREN.Effects;
using PRIREREN.Enums;

/// <summary>
/// monster info parser class
/// Handle all monster number
/// Unique instance
/// </summary>
public class MonsterInfo
{

    /// <summary>
    /// The attacks dictionary stays null until an attack line names this monster, so the attack
    /// getters need at least one such line for the monster.
    /// </summary>
    private class MonsterDatas
    {
        public Dictionary<int,MonsterAttackDatas> attacks;
        public int Life;
        public int Exp;
        public int Cost;
    }

    /// <summary>
    /// Repeated lines with the same monster and attack number reuse this record: TokenType and PP
    /// take the last line's values, and StrikeEffects keeps growing.
    /// </summary>
    private class MonsterAttackDatas
    {
        public TokenType TokenType;
        public int PP;
        public IList<Effect> StrikeEffects;
    }

    /// Unique instance
    private static MonsterInfo _instance;
    /// <summary>
    /// Keyed by the first column of each stat line; filled only by LoadCSV.
    /// </summary>
    private Dictionary<int, MonsterDatas> _monsterDatasReferencer = new Dictionary<int, MonsterDatas>();

    /// <summary>
    /// Creates the instance on first access. The constructor is public, so separately built
    /// instances each keep their own table.
    /// </summary>
    public static MonsterInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MonsterInfo();
            }
            return _instance;
        }
    }

    public MonsterInfo()
    {
    }

    public void LoadCSV(string text)
    {
        using (StringReader stringReader = new StringReader(text))
        {
            // Counts every physical line, comments and blank lines included, so the numbers in
            // error messages match the source text.
            int lineNumber = 0;
            int monsterCount = 0;
            int monsterParsed = 0;
            string monsterText;
            while ((monsterText = stringReader.ReadLine()) != null)
            {
                ++lineNumber;

                // Remove comments
                int offset = monsterText.IndexOf('#');
                // Everything from the first '#' onward is dropped, so '#' can never appear inside
                // a data value.
                if (offset != -1)
                {
                    monsterText = monsterText.Substring(0, offset);
                }

                // Ignore empty lines
                if (monsterText.Length == 0)
                {
                    continue;
                }

                string[] columns = monsterText.Split('\t');
                try
                {
                    // A count of zero means the header has not been read yet. A header of "0"
                    // would therefore make the next line be read as a header again.
                    if(monsterCount == 0)
                    {
                        if (columns.Length != 1)
                        {
                            throw new Exception("[MonsterInfo] corrupted datas for monsters number");
                        }
                        // Int16.Parse throws OverflowException outside -32768..32767; that
                        // exception is not the FormatException caught below.
                        monsterCount = Int16.Parse(columns[0]);
                    }
                    else if(monsterParsed < monsterCount)
                    {
                        if (columns.Length != 4)
                        {
                            throw new Exception("[MonsterInfo] corrupted datas for monsters stats, line " + lineNumber);
                        }
                        MonsterDatas md = new MonsterDatas();
                        md.Life = Int16.Parse(columns[1]);
                        md.Exp = Int16.Parse(columns[2]);
                        md.Cost = Int16.Parse(columns[3]);
                        // Dictionary.Add throws on a duplicate monster id, so loading the same
                        // text twice into one instance fails here.
                        _monsterDatasReferencer.Add(Int16.Parse(columns[0]), md);
                        ++monsterParsed ;
                    }
                    else
                    {
                        // The attack columns are monster id, attack number, token name, PP, hp,
                        // five line percentages in columns 5..9, and one random-target percentage
                        // in column 10.
                        if (columns.Length != 11)
                        {
                            throw new Exception("[MonsterInfo] corrupted datas for monsters attacks, line " + lineNumber);
                        }
                        // Throws KeyNotFoundException if the monster was not declared in the stat
                        // section.
                        MonsterDatas md = _monsterDatasReferencer[Int16.Parse(columns[0])];
                        if (md.attacks == null)
                        {
                            md.attacks = new Dictionary<int, MonsterAttackDatas>();
                        }
                        MonsterAttackDatas mad;
                        if (md.attacks.ContainsKey(Int16.Parse(columns[1])))
                        {
                            mad = md.attacks[Int16.Parse(columns[1])];
                        }
                        else
                        {
                            mad = new MonsterAttackDatas();
                            md.attacks.Add(Int16.Parse(columns[1]), mad);
                        }
                        if (mad.StrikeEffects == null)
                        {
                            mad.StrikeEffects = new List<Effect>();
                        }
                        // To avoid the creation of TokenType structures, the
                        // conversion is performed here.
                        if (columns[2] == "CorpsACorps")
                        {
                            mad.TokenType = TokenType.CorpsACorps;
                        }
                        else if(columns[2] == "Rapide")
                        {
                            mad.TokenType = TokenType.Rapide;
                        }
                        else if (columns[2] == "Mystique")
                        {
                            mad.TokenType = TokenType.Mystique;
                        }
                        else if (columns[2] == "Distance")
                        {
                            mad.TokenType = TokenType.Distance;
                        }
                        else
                        {
                            // The token name must match exactly, case included.
                            throw new Exception("[MonsterInfo] " + columns[2] + "is not a referenced token type for a monster attack, line " + lineNumber);
                        }
                        mad.PP = Int16.Parse(columns[3]);
                        int hp = Int16.Parse(columns[4]);
                        // A negative hp splits damage by percentage. The integer product is
                        // divided before the float cast, so hp -15 at 50% gives -750/100 = -7,
                        // truncated toward zero.
                        if (hp < 0)
                        {
                            // Loop index i maps column 5+i to line number i (0..4). A zero
                            // percentage adds no effect for that line.
                            for (int i = 0; i < 5; ++i)
                            {
                                if (Int16.Parse(columns[5 + i]) != 0)
                                {
                                    PRIREREN.Effects.HealthVariationEffect hve = new PRIREREN.Effects.HealthVariationEffect(
                                        (float)(hp * Int16.Parse(columns[5 + i]) / 100), true, false);
                                    hve.AddSelector(new PRIREREN.Effects.LineNumberSelector(i, true));
                                    mad.StrikeEffects.Add(hve);
                                }
                            }
                            // Column 10 adds one more effect that targets a random sub-unit
                            // instead of a fixed line.
                            if (Int16.Parse(columns[10]) != 0)
                            {
                                PRIREREN.Effects.HealthVariationEffect hve = new PRIREREN.Effects.HealthVariationEffect(
                                    (float)(hp * Int16.Parse(columns[10]) / 100), true, false);
                                hve.AddSelector(new PRIREREN.Effects.RandomSubUnitSelector());
                                mad.StrikeEffects.Add(hve);
                            }
                        }
                        else if (hp == 0)
                        {
                            // With hp zero, the percentages only decide whether an effect is
                            // created. Each effect is a PowerPointVariationEffect with amount 0,
                            // whatever the percentage.
                            for (int i = 0; i < 5; ++i)
                            {
                                if (Int16.Parse(columns[5 + i]) != 0)
                                {
                                    PRIREREN.Effects.PowerPointVariationEffect hve = new PRIREREN.Effects.PowerPointVariationEffect(0, true, false, true);
                                    hve.AddSelector(new PRIREREN.Effects.LineNumberSelector(i, true));
                                    mad.StrikeEffects.Add(hve);
                                }
                            }
                            if (Int16.Parse(columns[10]) != 0)
                            {
                                PRIREREN.Effects.PowerPointVariationEffect hve = new PRIREREN.Effects.PowerPointVariationEffect(0, true, false, true);
                                hve.AddSelector(new PRIREREN.Effects.RandomSubUnitSelector());
                                mad.StrikeEffects.Add(hve);
                            }
                        }
                        else if (hp > 0)
                        {
                            // A positive hp gives one effect with the full amount and no selector.
                            // Columns 5..10 are still parsed by the length check but are ignored
                            // here.
                            PRIREREN.Effects.HealthVariationEffect hve = new PRIREREN.Effects.HealthVariationEffect(
                                (float)hp, false, false);
                            mad.StrikeEffects.Add(hve);
                        }
                    }
                }
                catch (FormatException e)
                {
                    // A FormatException ends the load. Monsters and attacks stored before the
                    // failing line remain in the table.
                    throw e;
                }
            }
        }
    }

    // Monster's life
    public int GetMaxHitPoints(int id)
    {
        // Looks up by the same id used as the first column of the stat line.
        if (!_monsterDatasReferencer.ContainsKey(id))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + id + " on life request");
        }
        return _monsterDatasReferencer[id].Life;
    }

    // Monster's cost (in mana)
    public int GetCost(int id)
    {
        if (!_monsterDatasReferencer.ContainsKey(id))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + id + " on life request");
        }
        return _monsterDatasReferencer[id].Cost;
    }
    
    /// <summary>
    /// Only the monster id is checked. An unknown attack id throws KeyNotFoundException from the
    /// attacks indexer.
    /// </summary>
    public int GetMonsterAttackMaxPP(int ownerID, int id)
    {
        if (!_monsterDatasReferencer.ContainsKey(ownerID))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + id + " on attack PP request");
        }
        return _monsterDatasReferencer[ownerID].attacks[id].PP;
    }

    public TokenType GetMonsterAttackToken(int ownerID, int id)
    {
        if (!_monsterDatasReferencer.ContainsKey(ownerID))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + id + " on attack token request");
        }
        return _monsterDatasReferencer[ownerID].attacks[id].TokenType;
    }

    public List<Effect> GetMonsterAttackStrikeEffects(int ownerID, int id)
    {
        if(!_monsterDatasReferencer.ContainsKey(ownerID))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + ownerID + " on attack effects request");
        }
        // Builds a new list, so a caller adding or removing items leaves the stored effect list
        // unchanged.
        List<Effect> el = new List<Effect>();
        foreach(Effect e in _monsterDatasReferencer[ownerID].attacks[id].StrikeEffects)
        {
            el.Add(e);
        }
        return el;
    }

    /// <summary>
    /// Get the list of declared attacks for a given monster type
    /// </summary>
    /// <param name="ownerID">Id of the monster</param>
    public ICollection<int> GetMonsterAttackNumber(int ownerID)
    {
        if (!_monsterDatasReferencer.ContainsKey(ownerID))
        {
            throw new Exception("[MonsterInfo] no entry for monster " + ownerID + " on attack number request");
        }
        // Returns the dictionary's live key collection rather than a copy, so later loads that add
        // attacks are visible through it.
        return _monsterDatasReferencer[ownerID].attacks.Keys;
    }
}
