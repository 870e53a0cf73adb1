/*
 * Holds the game map as a lazily created singleton that starts empty apart from its anchor types.
 * LoadAllCSV fills it from three tab-separated texts: region geometry with neighbour lists,
 * per-type anchor offsets, and per-region info such as income, display id and kind. It then
 * precomputes the hop distance between every pair of regions. The other methods answer queries
 * from that shared state: neighbours, region kind, anchor positions, localized names,
 * special-location rewards and fixed price tables. LoadTextureCSV must run before the info loader
 * and the distance build, because both read `_regions`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PRIREREN.Enums;

namespace PRIREREN
{
    public class MapInfo
    {
        /// <summary>
        /// Created on first access to Instance and then shared by every caller.
        /// </summary>
        private static MapInfo _instance;

        private Region[] _regions;
        /// <summary>
        /// Highest region id seen in the texture text, counting ids that only appear as neighbours;
        /// `_regions` is sized one past it, and RegionCount treats ids 1..this value as the map.
        /// </summary>
        private int _maxRegionsIndex;
        /// <summary>
        /// Flat table read by GetDistanceFromRegionToRegion at index from * RegionCount + to; -1
        /// marks a region that cannot be reached.
        /// </summary>
        private int[] _distanceSheets;
        private int[] _seaRegions;

        private int[] _searchRegions;
        private int[] _monsterRegions;
        private int[] _cityRegions;
        /// <summary>
        /// Counts info lines whose income is above zero; it is reset each time LoadInfoCSV runs.
        /// </summary>
        private int _ownableRegionCount;

        IDictionary<Type, IDictionary<int, Point2D>> _anchorOffset = new Dictionary<Type, IDictionary<int, Point2D>>(); // region => offset of x and y
        /// <summary>
        /// Registration order matters: LoadAnchorCSV reads one x,y column pair per type in this
        /// order.
        /// </summary>
        IList<Type> _anchorTypes = new List<Type>();

        /// <summary>
        /// Holds item id and money for Search and Monster regions only, keyed by region id.
        /// </summary>
        IDictionary<int, SpecialLocationBonus> _specialLocationBonus = new Dictionary<int, SpecialLocationBonus>();

        /// <summary>
        /// Filled by VDLM lines of the info text; `_regionForCapital` below is filled by Capital
        /// lines.
        /// </summary>
        IDictionary<int, CivilizationType> _vdlmRegions = new Dictionary<int, CivilizationType>(); // région => Civilization
        IDictionary<CivilizationType, int> _regionForCapital = new Dictionary<CivilizationType, int>(); // Civilization => région

        public IDictionary<int, CivilizationType> VDLMRegions { get { return _vdlmRegions; } }

        public int RegionCount { get { return _maxRegionsIndex; } }
        public int OwnableRegionCount { get { return _ownableRegionCount; } }

        /// <summary>
        /// Registers a type and gives it an empty offset map, so a lookup on `_anchorOffset[T]`
        /// never fails for a registered type.
        /// </summary>
        void addAnchorType<T>()
        {
            _anchorTypes.Add(typeof(T));
            _anchorOffset[typeof(T)] = new Dictionary<int, Point2D>();
        }

        /// <summary>
        /// Fixes the column order of the anchor text: Unit first, then City, then VDLM.
        /// </summary>
        void registerAnchorTypes()
        {
            addAnchorType<Unit>();
            addAnchorType<City>();
            addAnchorType<VDLM>();
        }

        /// <summary>
        /// Private so that Instance is the only way to get an object; only the anchor types are set
        /// here, and all map data waits for LoadAllCSV.
        /// </summary>
        private MapInfo()
        {
            registerAnchorTypes();
        }

        public ICollection<Type> AnchorTypes { get { return _anchorTypes; } }

        /// <summary>
        /// Lazy creation: the first read builds the object, and every later read returns that same
        /// object.
        /// </summary>
        public static MapInfo Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MapInfo();
                }
                return _instance;
            }
        }

        public string GetTextureName(int id)
        {
            return _regions[id].textureName;
        }

        public Rect2D GetTextureRect(int id)
        {
            return _regions[id].textureRect;
        }

        /// <summary>
        /// Both checks are needed, because an unregistered type has no inner map to look in.
        /// </summary>
        public bool HasAnchorForType(Type type, int id)
        {
            return _anchorOffset.ContainsKey(type) && _anchorOffset[type].ContainsKey(id);
        }

        /// <summary>
        /// Starts from the region's pixel centre and adds the offset stored for this type and
        /// region, if there is one.
        /// </summary>
        public Point2D GetAnchorForType(Type type, int id)
        {
            // Point2D is a struct, so `result` is a copy and changing it leaves the stored centre
            // alone; for example, centre (100, 50) with offset (4, -6) returns (104, 44).
            Point2D result = _regions[id].pixelCenter;
            if (HasAnchorForType(type, id))
            {
                Point2D offset = _anchorOffset[type][id];
                result.x += offset.x;
                result.y += offset.y;
            }
            return result;
        }

        public Point2D GetAnchor<T>(int id)
        {
            return GetAnchorForType(typeof(T), id);
        }

        /// <summary>
        /// Returns a new array of neighbour ids, built from the shared Region objects that
        /// LoadTextureCSV linked together.
        /// </summary>
        public int[] GetNeighbours(int id)
        {
            if (id == 0)
            {
                throw new SystemException("[MapInfo] Tried to return zero-region's neighbours list");
            }
            // A neighbour that never had its own line in the texture text is a placeholder Region,
            // so its id stays 0.
            Region[] neighbours = _regions[id].neighbours;
            int count = neighbours.Length;
            int[] result = new int[count];

            for (int i = 0; i < count; ++i)
            {
                result[i] = neighbours[i].id;
            }

            return result;
        }

        /// <summary>
        /// Only id1's list is searched, so the answer follows the data of the first argument; when
        /// the lists are not mutual, swapping the arguments can change the result.
        /// </summary>
        public bool AreNeighbours(int id1, int id2)
        {
            Region[] neighbours = _regions[id1].neighbours;
            int count = neighbours.Length;

            for (int i = 0; i < count; ++i)
            {
                if (neighbours[i].id == id2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear scan over the City and Capital ids gathered by LoadInfoCSV.
        /// </summary>
        public bool IsCitySite(int id)
        {
            int count = _cityRegions.Length;
            for (int i = 0; i < count; ++i)
            {
                if (id == _cityRegions[i])
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsVDLMRegion(int id)
        {
            return _vdlmRegions.ContainsKey(id);
        }

        public bool IsSea(int id)
        {
            int count = _seaRegions.Length;
            for (int i = 0; i < count; ++i)
            {
                if (id == _seaRegions[i])
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsSearchRegion(int id)
        {
            int count = _searchRegions.Length;
            for (int i = 0; i < count; ++i)
            {
                if (id == _searchRegions[i])
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsMonsterRegion(int id)
        {
            int count = _monsterRegions.Length;
            for (int i = 0; i < count; ++i)
            {
                if (id == _monsterRegions[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Dictionary indexer: it throws KeyNotFoundException for a civilization that had no
        /// Capital line.
        /// </summary>
        public int GetCapitalInitialPosition(CivilizationType civilization)
        {
            return _regionForCapital[civilization];
        }

        /// <summary>
        /// Scans the values of the civilization-to-region map, so any region used as some
        /// civilization's capital start returns true.
        /// </summary>
        public bool IsCapitalInitialPosition(int region)
        {
            IEnumerator<KeyValuePair<CivilizationType, int>> enumerator = _regionForCapital.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value == region)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds a localization key such as "Region/5/Name" for id 5.
        /// </summary>
        public string GetRegionName(int id)
        {
            return LocalizationManager.Instance.GetString("Region/" + id + "/Name");
        }

        public int GetRegionIncome(int id)
        {
            return _regions[id].income;
        }

        /// <summary>
        /// Reward for a special location: the item id and money amount set by LoadInfoCSV.
        /// </summary>
        public struct SpecialLocationBonus
        {
            public int ItemID;
            public int Money;

            public SpecialLocationBonus(int itemID, int money)
            {
                ItemID = itemID;
                Money = money;
            }
        }

        /// <summary>
        /// One map region; LoadTextureCSV shares the same instance between `_regions` and every
        /// neighbour list that names its id.
        /// </summary>
        private class Region
        {
            /// <summary>
            /// LoadInfoCSV rejects values outside 1..4 before storing them here.
            /// </summary>
            public int displayID;
            public int id;
            public int income;
            public String textureName;
            public Rect2D textureRect;
            public Point2D pixelCenter;

            /// <summary>
            /// Holds references to other Region objects, not ids, so filling in a placeholder later
            /// also updates every earlier list that points to it.
            /// </summary>
            public Region[] neighbours;
        }

        /// <summary>
        /// Loads all three texts, then builds the distance table; a ParseException is logged and
        /// thrown again, while other exceptions pass through without logging.
        /// </summary>
        public void LoadAllCSV(string regions, string anchors, string territoires)
        {
            try
            {
                // Goes first because it creates `_regions`, which the info loader writes into by
                // id.
                LoadTextureCSV(regions);
                LoadAnchorCSV(anchors);
                LoadInfoCSV(territoires);

            }
            catch (ParseException e)
            {
                Logger.Log(e);
                throw e;
            }

            // Runs only after loading succeeds, because the search needs the neighbour links and
            // RegionCount.
            buildAllDistanceSheets();
        }

        /// <summary>
        /// Carries the name of the text being parsed and the line where parsing failed; the
        /// subclasses below are caught by the same handler.
        /// </summary>
        public class ParseException : Exception
        {
            string _name;
            int _lineNumber;

            public ParseException(string name, int lineNumber)
            {
                _name = name;
                _lineNumber = lineNumber;
            }

            public int LineNumber
            {
                get { return _lineNumber; }
            }

            public override string ToString()
            {
                return GetType().ToString() + " while parsing " + _name + " line " + _lineNumber;
            }
        }

        /// <summary>
        /// Each line holds, in tab-separated columns: region id, income, display id, region kind,
        /// and then up to two extra values depending on the kind.
        /// </summary>
        public void LoadInfoCSV(string text)
        {
            _ownableRegionCount = 0;
            List<int> seaRegionsList = new List<int>();
            List<int> searchRegionsList = new List<int>();
            List<int> monsterRegionList = new List<int>();
            List<int> cityRegionList = new List<int>();
            using (StringReader reader = new StringReader(text))
            {

                int lineNumber = 0;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;

                    // A '#' anywhere cuts off the rest of the line, so trailing comments are
                    // allowed; the two other loaders only skip lines that start with '#'.
                    int comment = line.IndexOf('#');
                    if (comment != -1)
                    {
                        line = line.Substring(0, comment);
                    }

                    if (line.Length == 0)
                        continue;

                    try
                    {
                        string[] items = line.Split('\t');

                        // Four base columns plus zero to two extras, so both shorter and longer
                        // lines are rejected.
                        if (items.Length != 4 && items.Length != 5 && items.Length != 6)
                            throw new ParseException("territoires", lineNumber);
                        int i = 0;
                        // The id indexes `_regions` directly, so it must already exist from the
                        // texture text; otherwise the lookup throws an index or null-reference
                        // exception rather than ParseException.
                        int id = Int32.Parse(items[i++]);
                        int income = Int16.Parse(items[i++]);
                        // Income is parsed as a 16-bit value and then stored as int.
                        _regions[id].income = income;
                        if (income > 0)
                            _ownableRegionCount++;

                        // Only FormatException is turned into ParseException below; the plain
                        // Exception thrown for a bad display id, and the ArgumentException that
                        // Enum.Parse raises for an unknown name, pass through unchanged.
                        int displayID = Int16.Parse(items[i++]);
                        // PROTECTION: displayID doit être compris entre 1 et 4
                        if (displayID <= 0 || displayID > 4)
                            throw new Exception("[MapInfo] corrupted displayID for region " + id);
                        _regions[id].displayID = displayID;

                        // Pour les autres infos supplémentaires...
                        RegionType regionType = (RegionType)Enum.Parse(typeof(RegionType), items[i++]);
                        // The kind decides how many extra columns are read; kinds not listed here
                        // read none.
                        switch( regionType )
                        {
                            case RegionType.Sea :
                                {
                                    seaRegionsList.Add(id);
                                    break;
                                }

                            case RegionType.Search :
                                {
                                    searchRegionsList.Add(id);
                                    // Reads the item id from the fifth column; the money is
                                    // random, in steps of 20 from 300 to 680. Next(400) gives
                                    // 0..399, so for example 257 / 20 = 12, 12 * 20 = 240, and 300
                                    // + 240 = 540.
                                    _specialLocationBonus.Add(id, new SpecialLocationBonus(Int16.Parse(items[i++]), 300 + (RandomGenerator.Instance.Next(400)/20)*20 ) );
                                    break;
                                }

                            case RegionType.Monster :
                                {
                                    monsterRegionList.Add(id);
                                    // Both the item id and the money come from the fifth and sixth
                                    // columns; Dictionary.Add throws if the region already has a
                                    // bonus, and entries are not cleared between loads.
                                    _specialLocationBonus.Add(id, new SpecialLocationBonus(Int16.Parse(items[i++]), Int16.Parse(items[i++]) ) );
                                    break;
                                }

                            case RegionType.VDLM :
                                {
                                    // Reading a second VDLM line for the same region overwrites
                                    // the earlier civilization.
                                    _vdlmRegions[id] = (CivilizationType)Enum.Parse(typeof(CivilizationType), items[i++]);
                                    break;
                                }

                            case RegionType.Capital :
                                {
                                    // A capital also counts as a city site, so IsCitySite covers
                                    // both Capital and City lines.
                                    CivilizationType civilization = (CivilizationType)Enum.Parse(typeof(CivilizationType), items[i++]);
                                    _regionForCapital[ civilization ] = id;
                                    cityRegionList.Add(id);
                                    break;
                                }

                            case RegionType.City :
                                {
                                    cityRegionList.Add(id);
                                    break;
                                }
                        }
                        // These arrays are rebuilt after every line, so they always match the
                        // lines read so far.
                        _seaRegions = seaRegionsList.ToArray();
                        _cityRegions = cityRegionList.ToArray();
                        _monsterRegions = monsterRegionList.ToArray();
                        _searchRegions = searchRegionsList.ToArray();
                    }
                    catch (FormatException)
                    {
                        // Turns a number that cannot be parsed into a ParseException carrying the
                        // line number.
                        throw new ParseException("territoires", lineNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Each line holds a region id, then an x,y pair for each anchor type in registration
        /// order. An empty cell leaves that part at 0, and when both cells of a pair are empty no
        /// offset is stored.
        /// </summary>
        public void LoadAnchorCSV(string text)
        {
            // Clearing and then registering again makes every registered type start with an empty
            // offset map before any line is read.
            _anchorTypes.Clear();
            _anchorOffset.Clear();
            registerAnchorTypes();
            using (StringReader reader = new StringReader(text))
            {
                int lineNumber = 0;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;

                    if (line.Length == 0 || line[0] == '#')
                    {
                        continue;
                    }

                    string[] items = line.Split('\t');
                    if (items.Length == 0)
                    {
                        throw new ParseException("anchor", lineNumber);
                    }

                    // This parse is outside the try block, so a non-numeric id comes out as
                    // FormatException, not ParseException.
                    int i = int.Parse(items[0]);
                    int index = 0;

                    // For example, "12\t3.5\t\t\t\t-2\t1" stores Unit (3.5, 0), nothing for City,
                    // and VDLM (-2, 1) for region 12.
                    foreach (Type t in AnchorTypes)
                    {
                        Point2D v = new Point2D();
                        // Stays true only when both cells of this type's pair are missing or
                        // empty.
                        bool def = true;

                        try
                        {
                            ++index;
                            // A short line leaves the remaining types at their defaults instead of
                            // failing.
                            if ((items.Length > index) && (items[index] != string.Empty))
                            {
                                def = false;
                                v.x = float.Parse(items[index], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                            }
                            ++index;
                            if ((items.Length > index) && (items[index] != string.Empty))
                            {
                                def = false;
                                v.y = float.Parse(items[index], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                            }
                        }
                        catch (FormatException)
                        {
                            throw new ParseException("Anchor for " + t, lineNumber);
                        }

                        // A repeated id for a type that already has an offset throws, even when
                        // the repeated line's cells for that type are empty.
                        if (_anchorOffset[t].ContainsKey(i))
                        {
                            throw new DuplicateRegion("Anchor for " + t, lineNumber);
                        }
                        else if (!def)
                        {
                            _anchorOffset[t].Add(i, v);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Thrown when the same region is defined twice; LoadAllCSV's catch for ParseException also
        /// catches it.
        /// </summary>
        public class DuplicateRegion : ParseException
        {
            public DuplicateRegion(String name, int lineNumber)
                : base(name, lineNumber)
            {
            }
        }

        /// <summary>
        /// Derives from ParseException, so the same catch in LoadAllCSV would handle it.
        /// </summary>
        public class IsolatedRegion : ParseException
        {
            public IsolatedRegion(String name, int lineNumber)
                : base(name, lineNumber)
            {
            }
        }

        /// <summary>
        /// Each line holds an id, four texture-rectangle values, the pixel centre x and y, and then
        /// any number of neighbour ids. A neighbour named before its own line gets a placeholder
        /// Region, which is filled in later.
        /// </summary>
        public void LoadTextureCSV(String text)
        {
            IDictionary<int, Region> tempRegions = new Dictionary<int, Region>();
            tempRegions.Clear();

            int lineNumber = 0;
            using (StringReader reader = new StringReader(text))
            {
                String line;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;

                    if (line.Length == 0 || line[0] == '#')
                    {
                        continue;
                    }

                    String[] items = line.Split('\t');
                    if (items.Length < 7)
                        throw new ParseException("texture", lineNumber);

                    int id = Int32.Parse(items[0]);  // id du pays echronné

                    Region region;

                    // A placeholder made for a neighbour has no texture name yet, so only a second
                    // full line for the same id counts as a duplicate.
                    if (tempRegions.ContainsKey(id))
                    {
                        if (tempRegions[id].textureName != null)
                        {
                            throw new DuplicateRegion("texture", lineNumber);
                        }
                        region = tempRegions[id];
                    }
                    else
                    {
                        region = new Region();
                    }

                    region.id = id;
                    // Pads the id to two digits: id 7 gives "regions/region07", and id 12 gives
                    // "regions/region12".
                    region.textureName = "regions/region" + id.ToString("00");
                    // The columns hold y before x for both corners; the fixed "." separator makes
                    // parsing ignore the current culture.
                    region.textureRect.topLeft.y = float.Parse(items[1], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                    region.textureRect.topLeft.x = float.Parse(items[2], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                    region.textureRect.bottomRight.y = float.Parse(items[3], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                    region.textureRect.bottomRight.x = float.Parse(items[4], new NumberFormatInfo() { NumberDecimalSeparator = "." });

                    region.pixelCenter.x = float.Parse(items[5], new NumberFormatInfo() { NumberDecimalSeparator = "." });
                    region.pixelCenter.y = float.Parse(items[6], new NumberFormatInfo() { NumberDecimalSeparator = "." });

                    // Neighbours
                    List<Region> neighbours = new List<Region>();
                    // Columns from the eighth onward are neighbour ids; a line with exactly seven
                    // columns gives an empty neighbour list.
                    for (int i = 7; i < items.Length; i++)
                    {
                        int neighbourID = Int32.Parse(items[i]);
                        Region neighbour;

                        if (tempRegions.ContainsKey(neighbourID))
                        {
                            neighbour = tempRegions[neighbourID];
                        }
                        else
                        {
                            // The placeholder is stored under its id right away, so later lines
                            // naming the same neighbour share one object.
                            neighbour = new Region();
                            tempRegions[neighbourID] = neighbour;
                        }

                        neighbours.Add(neighbour);
                    }

                    region.neighbours = neighbours.ToArray();
                    tempRegions[id] = region;
                    // The highest id is found again and `_regions` rebuilt after every line, so
                    // the array always holds every id seen so far, placeholders included.
                    _maxRegionsIndex = 0;

                    foreach (KeyValuePair<int, Region> pair in tempRegions)
                    {
                        if (_maxRegionsIndex < pair.Key)
                        {
                            _maxRegionsIndex = pair.Key;
                        }
                    }

                    // Sized to the highest id plus one, so ids index it directly; indexes with no
                    // region stay null.
                    _regions = new Region[_maxRegionsIndex + 1];

                    foreach (KeyValuePair<int, Region> pair in tempRegions)
                    {
                        _regions[pair.Key] = pair.Value;
                    }

                }
            }
        }

        #region UIData

        /// <summary>
        /// Texture rectangle given by two corners, filled from the texture text.
        /// </summary>
        public struct Rect2D
        {
            public Point2D topLeft;
            public Point2D bottomRight;
        }
        #endregion

        public struct Point2D
        {
            public float x;
            public float y;
        }

        /// <summary>
        /// Returns price for a city upgrade
        /// </summary>
        /// <param name="newLevel"></param>
        /// <returns></returns>
        public int MoneyForCityUpgrade( int newLevel )
        {
            // Table indexed by level 0..4: for example, newLevel 3 costs 2500; any other value
            // throws IndexOutOfRangeException.
            return new int[] { 0, 400, 800, 2500, 5000 } [ newLevel ] ;
        }

        /// <summary>
        /// Returns the income gain for the city
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public float IncomeMultiplierForCityLevel(int level)
        {
            // Same range as MoneyForCityUpgrade: level 2 gives 2.0, and an index outside 0..4
            // throws.
            return new float[] { 1f, 1.5f, 2.0f, 3.0f, 4.0f, } [level];
        }

        /// <summary>
        /// Returns the name of the city in the current language
        /// </summary>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public string GetCityName(int regionID)
        {
            // Key pattern "City/<id>/Name", so city text is keyed by the id of the region that
            // holds the city.
            return LocalizationManager.Instance.GetString("City/" + regionID + "/Name");
        }

        /// <summary>
        /// Returns the description of this city in the current language
        /// </summary>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public string GetCityDescription(int regionID)
        {
            return LocalizationManager.Instance.GetString("City/" + regionID + "/Description");
        }

        /// <summary>
        /// Returns the description of this region in the current language
        /// </summary>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public string GetRegionDescription(int regionID)
        {
            return LocalizationManager.Instance.GetString("Region/" + regionID + "/Description");
        }

        /// <summary>
        /// Returns the description of the content of this region in the current language
        /// </summary>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public string GetRegionContent(int regionID)
        {
            return LocalizationManager.Instance.GetString("Region/" + regionID + "/ContentDescription");
        }

        /// <summary>
        ///  Returns a brand new dictionnary containing the distance from the given region to every regionID
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, int> BuildDistanceSheetForRegion(int regionID)
        {
            // Breadth-first search over neighbour links: each pass gives distance d+1 to regions
            // not yet reached that border a region at distance d.
            Dictionary<int, int> result = new Dictionary<int, int>();
            
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                result.Add(i, -1);
            }
            // Example for the chain 1-2-3 starting at 1: the first pass finds 2 and sets it to 1,
            // the second finds 3 and sets it to 2, and the loop then ends because no -1 remains.
            result[regionID] = 0;

            int currentDistance = 0;
            // The loop stops when every region has a distance, or when the check below finds that
            // nothing new can be reached.
            while (result.ContainsValue(-1) )
            {
                List<int> neighborList = new List<int>();
                // Explore all regions for the current distance
                foreach (KeyValuePair<int, int> c in result)
                {
                    // New distance for this neighbour
                    if (c.Value == currentDistance)
                    {
                        // Check for all neighbours
                        int[] neighbours = MapInfo.Instance.GetNeighbours(c.Key);
                        for (int i = 0; i < neighbours.Length; i++)
                        {
                            // Two regions at the current distance can share a neighbour, so an id
                            // may be listed twice; both writes give it the same distance.
                            if( result[neighbours[i]] == -1 )
                                neighborList.Add(neighbours[i]);
                        }
                    }
                }
                // Nothing new was reached, so the remaining regions stay at -1.
                if (neighborList.Count == 0)
                    break;
                currentDistance++;
                // Sets the new neighbours
                foreach( int neighbour in neighborList)
                    result[neighbour] = currentDistance;
            }
            return result;
        }

        /// <summary>
        /// Builds distance sheet for all regions so it can avoids redundant calls when distances are computed a lot.
        /// </summary>
        private void buildAllDistanceSheets()
        {
            // Holds one distance dictionary per start region before they are copied into the flat
            // array.
            Dictionary<int, Dictionary<int, int>> tempSheet = new Dictionary<int, Dictionary<int, int>>();
            // The (N+1)² size leaves room for the largest index used below, N * N + N.
            _distanceSheets = new int[(MapInfo.Instance.RegionCount + 1) * ( MapInfo.Instance.RegionCount + 1)];

            for (int i = 1; i <= RegionCount; ++i )
            {
                tempSheet.Add(i, BuildDistanceSheetForRegion(i));
            }

            for (int i = 1; i <= RegionCount; ++i)
            {
                for (int j = 1; j <= RegionCount; ++j)
                {
                    // Row stride is RegionCount: with 5 regions, the distance from 2 to 3 sits at
                    // 2 * 5 + 3 = 13.
                    _distanceSheets[(i) * RegionCount + j] = tempSheet[i][j];
                }
            }
        }



        public int GetDistanceFromRegionToRegion(int regionFrom, int regionTo)
        {
            // Expects ids 1..RegionCount and must use the same indexing as buildAllDistanceSheets.
            return _distanceSheets[regionFrom * RegionCount + regionTo];
        }

        /// <summary>
        /// Returns the number of money to pay for the defense of a city when upgraded
        /// </summary>
        /// <param name="defenseLevel"></param>
        /// <returns></returns>
        public int GetCityDefensePrice(int defenseLevel)
        {
            // Fixed prices for levels 0..6; any other level throws.
            if (defenseLevel == 0)
                return 0;
            if (defenseLevel == 1)
                return 100;
            if (defenseLevel == 2)
                return 250;
            if (defenseLevel == 3)
                return 500;
            if (defenseLevel == 4)
                return 750;
            if (defenseLevel == 5)
                return 1000;
            if (defenseLevel == 6)
                return 1500;

            throw new Exception("[MapInfo] tried to return an out-of-bound level city defense");
        }

        /// <summary>
        /// Percentage apply to the Army ppm before being applied.
        /// </summary>
        /// <param name="defenseLevel"></param>
        /// <returns></returns>
        public float GetDefenseValue(int defenseLevel)
        {
            // Grows by 0.1 per level, from 0.1 at level 0 to 0.7 at level 6; other levels throw.
            if (defenseLevel == 0)
                return 0.1f;
            if (defenseLevel == 1)
                return 0.2f;
            if (defenseLevel == 2)
                return 0.3f;
            if (defenseLevel == 3)
                return 0.4f;
            if (defenseLevel == 4)
                return 0.5f;
            if (defenseLevel == 5)
                return 0.6f;
            if (defenseLevel == 6)
                return 0.7f;

            throw new Exception("[MapInfo] tried to return an out-of-bound level city defense");
        }


        /// <summary>
        /// Returns the price of the requested building
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public int GetBuildingPrice(BuildingType building)
        {
            // Fixed prices for five building kinds; any other value reaches the throw at the end.
            if (building == BuildingType.Caserne)
                return 1000;
            if (building == BuildingType.Ecurie)
                return 2000;
            if (building == BuildingType.Fort)
                return 1500;
            if (building == BuildingType.Tir)
                return 800;
            if (building == BuildingType.Temple)
                return 3500;

            throw new Exception("[MapInfo] tried to return an out-of-bound level city defense");
        }

        /// <summary>
        /// Gets itemID for a special location
        /// </summary>
        /// <param name="region"></param>
        /// <returns></returns>
        public int GetItemIDForSpecialLocation(int region)
        {
            // Only Search and Monster regions have an entry, so any other region throws.
            if( !_specialLocationBonus.ContainsKey(region) )
            {
                throw new Exception("[MapInfo] " + region + " doesn't contain items");
            }
            return _specialLocationBonus[region].ItemID;
        }

        /// <summary>
        /// Gets money for a special location/monster region
        /// </summary>
        /// <param name="region"></param>
        /// <returns></returns>
        public int GetMoneyForSpecialLocation(int region)
        {
            if (!_specialLocationBonus.ContainsKey(region))
            {
                throw new Exception("[MapInfo] " + region + " doesn't contain items");
            }

            return _specialLocationBonus[region].Money;
        }

        /// <summary>
        /// Returns the regionDisplay ID for the given region so the 3d card can be properly displayed
        /// </summary>
        /// <returns></returns>
        public int GetRegionDisplayID(int region)
        {
            // Guards the `_regions` index; ids from 1 to the highest loaded id are accepted.
            if (region < 1 || region > _maxRegionsIndex)
            {
                throw new Exception("[MapInfo] " + region + " is not referenced for get its display ID");
            }

            return _regions[region].displayID;
        }

        /// <summary>
        /// Returns the VDLM region for a given civilization
        /// </summary>
        /// <param name="civilization"></param>
        /// <returns></returns>
        public int GetVDLMRegionForCivilization(CivilizationType civilization)
        {
            // Linear scan that returns the first region found for this civilization; if several
            // match, the result follows the dictionary's enumeration order.
            IEnumerator<KeyValuePair<int, CivilizationType>> enumerator = _vdlmRegions.GetEnumerator();
            while( enumerator.MoveNext() )
            {
                if( enumerator.Current.Value == civilization )
                {
                    return enumerator.Current.Key;
                }
            }

            throw new Exception("[MapInfo] couldn't find the VDLM region for " + civilization );
        }

        public bool IsSouthernBarbarianRegion(int region)
        {
            // Fixed set of eleven region ids; any other id returns false.
            return region == 42 ||
                region == 56 ||
                region == 63 ||
                region == 66 ||
                region == 76 ||
                region == 70 ||
                region == 68 ||
                region == 65 ||
                region == 58 ||
                region == 60 || 
                region == 51;
          
        }

        public Boolean isOrientalRegion(int region)
        {
            // Region 0 is rejected outright instead of returning false.
            if (region == 0)
                throw new Exception("[MapInfo] 0-region is not oriental region nor occidental region");
            
            // Fixed id list searched in a linear scan.
            int[] oriental = new int[] { 4, 9, 27, 21, 16, 19, 35, 40, 43, 29, 50, 45, 42, 34, 59, 53, 57, 55, 56, 54, 76, 63, 64, 79, 76, 66, 65, 66, 75, 80 }; // '67'=> steppe
            for (int i = 0; i < oriental.Length; i++)
            {
                if ( region == oriental[i])
                    return true;
            }
            return false;
        }
    }

}
