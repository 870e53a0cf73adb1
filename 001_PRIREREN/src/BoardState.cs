/*
 * Holds the full mutable state of a game: per-region arrays of units, owners and cities indexed
 * directly by region ID, plus VDLMs, visited search regions, the player rotation, heroes per
 * civilization and per-civilization lost-fight flags. Callers change units through AddUnit,
 * MoveUnitToRegion and RemoveUnit, which keep region ownership in step with the occupying unit and
 * raise the class events. NextTurn lets every unit react, then moves to the next playing player
 * and bumps the turn counter when the rotation wraps. StaticXMLConvert writes everything under a
 * "boardState" element, and the XmlNode constructor reads back the same element names, so the two
 * must change together.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

using PRIREREN;
using PRIREREN.Effects;

namespace PRIREREN {
    /*
     * represents a game board state
     * should manage saving and loading
     */
    public class BoardState : ISerializationViaXML
    {
        /// <summary>
        /// Length of the day cycle: CurrentDay wraps modulo this value, so days run 0 to 16, and
        /// the random starting day is drawn from the same range.
        /// </summary>
        private const int MAX_DAYS = 17;

        // list of the regions occupied by an unit
        private Unit[] _regionForUnits;
        
        // list of the regions owner
        private Player[] _ownerForRegions;

        //list of the cities
        private City[] _cityForRegions;

        // VDLM map
        private IDictionary<int, VDLM> _VDLMForRegions = new Dictionary<Int32, VDLM>();

        // list of the players
        private List<KeyValuePair<Player, Boolean>> _players = new
            List<KeyValuePair<Player, Boolean>>();

        // list of the visited search regions
        private IList<int> _visitedSearchRegions = new List<Int32>();

        // actual turn of the game
        private int _currentTurn = 1;

        // actual player of the game state
        private int _currentPlayerListPosition;

        // the starting day of the game, depends from the regions ordering in the map
        private int _initialDay = RandomGenerator.Instance.Next(MAX_DAYS);

        /// <summary>
        /// Gates testSpecialLocationDiscovery; when false, no SpecialLocationDiscovered event is
        /// raised on add or move. It is saved as "1" or "0".
        /// </summary>
        private bool _specialLocationsEnabled;

        // list of an hero per civilizationType
        private Hero[] _heroesRefList;

        /// <summary>
        /// The default constructor holds a key for every civilization, but a board restored from
        /// XML holds only the civilizations written in its "hlfipt" block;
        /// HasLostFightInPreviousTurn and MarkCivilizationAsLooser throw for any civilization
        /// missing from it.
        /// </summary>
        private Dictionary<CivilizationType, Boolean> _hasLostFightInPreviousTurn = new Dictionary<CivilizationType,Boolean>();

        // GUI CAMERA ATTRIBUTES
        public float CameraLookAtX, CameraLookAtY, CameraLookAtZ, CameraDistance;

        /*
         * principal constructor if the board state
         */
        public BoardState()
        {
            // fill all the references arrays with nulls
            _regionForUnits = new Unit[MapInfo.Instance.RegionCount + 1];
            // The region arrays get RegionCount + 1 slots so region IDs can index them directly,
            // with IDs running up to RegionCount.
            _ownerForRegions = new Player[MapInfo.Instance.RegionCount + 1];
            _cityForRegions = new City[MapInfo.Instance.RegionCount + 1];
            // Heroes are indexed by the integer value of their CivilizationType, so the array gets
            // one slot per enum member.
            _heroesRefList = new Hero[Enum.GetValues(typeof(CivilizationType)).Length];

            // add all the VDLM
            foreach (KeyValuePair<int, CivilizationType> vdlm in MapInfo.Instance.VDLMRegions)
                _VDLMForRegions[vdlm.Key] = new VDLM(vdlm.Value);

            // initialize all must lost fight previous turn flags to false for all civilization
            foreach (CivilizationType civ in Enum.GetValues(typeof(CivilizationType)))
            {
                // Every civilization starts as not having lost a fight, which gives the dictionary
                // a key for each one.
                _hasLostFightInPreviousTurn.Add(civ, false);
            }
        }

        /*
         * restore the entire game state from the xml
         */
        public BoardState(XmlNode currentNode) {

            // Restores in a fixed order. The heroes array is created before the units loop because
            // filterUnitToHeroRegistration writes into it. Players are read before region
            // ownership because each "rOs" entry stores an index into _players. Hero references
            // are read after the units so the saved off-map hero replaces any hero registered from
            // a unit. A missing attribute makes GetNamedItem return null and the load fails, and
            // Convert.ToInt32 throws on text that is not a number.
            Logger.Log("[BoardState] creation via xml, node: " + currentNode.LocalName);

            // CURRENT TURN

            _currentTurn = Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentTurn").InnerText);

            _currentPlayerListPosition = Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentPlayerPosition").InnerText);

            // Only the exact text "1" counts as enabled; any other value, including "true", reads
            // as false.
            _specialLocationsEnabled = (currentNode.Attributes.GetNamedItem("specialLocationsEnabled").InnerText.CompareTo("1") == 0);

            _initialDay = Convert.ToInt32(currentNode.Attributes.GetNamedItem("initialDay").InnerText);

            // Created before the units loop because registering heroes from the loaded units
            // writes into this array.
            _heroesRefList = new Hero[Enum.GetValues(typeof(CivilizationType)).Length];

            // REGION FOR UNITS

            _regionForUnits = new Unit[MapInfo.Instance.RegionCount + 1];

            // If the element is absent, SelectSingleNode returns null and reading FirstChild on it
            // throws, so every block written by StaticXMLConvert must be present, even when it is
            // empty.
            XmlNode regionForUnitNode = currentNode.SelectSingleNode("regionForUnits");
            for (XmlNode currentUnitLocationNode = regionForUnitNode.FirstChild;
                 currentUnitLocationNode != null;
                 currentUnitLocationNode = currentUnitLocationNode.NextSibling)
            {
                // Only "unitLocation" children are read; other child nodes such as whitespace or
                // comments are skipped. The same filtering pattern is used by every loop below.
                if (currentUnitLocationNode.LocalName.CompareTo("unitLocation") == 0)
                {

                    Unit currentUnit = null;

                    // determine the unit type
                    XmlNode currentUnitNode = currentUnitLocationNode.SelectSingleNode("unit");
                    // The "type" attribute selects the concrete Unit subclass. An unrecognised
                    // type throws and aborts the whole load.
                    if (currentUnitNode.Attributes.GetNamedItem("type").InnerText.CompareTo("army") == 0)
                        currentUnit = new Army(currentUnitNode);
                    else if (currentUnitNode.Attributes.GetNamedItem("type").InnerText.CompareTo("monsterUnit") == 0)
                        currentUnit = new MonsterUnit(currentUnitNode);
                    else if (currentUnitNode.Attributes.GetNamedItem("type").InnerText.CompareTo("ship") == 0)
                        currentUnit = new Ship(currentUnitNode);
                    else throw new Exception("[boardState] unknown unit type for xml loading: " + currentUnitNode.Attributes.GetNamedItem("type").InnerText);


                    // update heroes ref array
                    filterUnitToHeroRegistration(currentUnit);
                    // If the same region appears twice, the later unit overwrites the earlier one.
                    // A region number of RegionCount + 1 or higher throws an index exception.
                    _regionForUnits[Convert.ToInt32(currentUnitLocationNode.Attributes.GetNamedItem("region").InnerText)] = currentUnit;

                    // observe self deletion
                    currentUnit.SubUnitRemoved += new Unit.SubUnitRemovedHandler(this.onSubUnitRemoved);
                }
            } // end region unit loop


            // CITY FOR REGIONS

            _cityForRegions = new City[MapInfo.Instance.RegionCount + 1];

            // Cities are keyed by the "location" attribute, and each entry's first "city" child
            // holds the city's own data.
            XmlNode cityForRegionNode = currentNode.SelectSingleNode("cityForRegion");
            for (XmlNode currentCityLocationNode = cityForRegionNode.FirstChild;
                 currentCityLocationNode != null;
                 currentCityLocationNode = currentCityLocationNode.NextSibling)
            {
                if (currentCityLocationNode.LocalName.CompareTo("cityLocation") == 0)
                {
                    City currentCity = new City(currentCityLocationNode.SelectSingleNode("city"));
                    // Unlike regions for units, this loop does not re-register anything: it only
                    // puts the City in its slot.
                    _cityForRegions[Convert.ToInt32(currentCityLocationNode.Attributes.GetNamedItem("location").InnerText)] = currentCity;
                }
            } // end region city loop
      

            // VDLM FOR REGION

            _VDLMForRegions = new Dictionary<int, VDLM>();

            // The dictionary is rebuilt only from the saved entries, so VDLMs are not recreated
            // from the map's VDLMRegions list as they are in the default constructor.
            XmlNode VDLMForRegionNode = currentNode.SelectSingleNode("VDLMForRegion");
            for (XmlNode currentVDLMLocationNode = VDLMForRegionNode.FirstChild;
                 currentVDLMLocationNode != null;
                 currentVDLMLocationNode = currentVDLMLocationNode.NextSibling)
            {
                if (currentVDLMLocationNode.LocalName.CompareTo("VDLMLocation") == 0)
                {
                    VDLM currentVDLM = new VDLM(currentVDLMLocationNode.SelectSingleNode("VDLM"));
                    // Dictionary.Add throws if two entries share the same location.
                    _VDLMForRegions.Add(Convert.ToInt32(currentVDLMLocationNode.Attributes.GetNamedItem("location").InnerText), currentVDLM);
                }
            } // end region VDLM loop            

            // VISITED SEARCH LOCATIONS

            _visitedSearchRegions = new List<int>();
            XmlNode visitedSearchLocationNode = currentNode.SelectSingleNode("visitedSearchLocations");
            for (XmlNode currentVSLocationNode = visitedSearchLocationNode.FirstChild;
                 currentVSLocationNode != null;
                 currentVSLocationNode = currentVSLocationNode.NextSibling)
            {
                if (currentVSLocationNode.LocalName.CompareTo("vsl") == 0)
                {
                    // Each "vsl" text is a region ID. Duplicates are kept, because the target is a
                    // list.
                    _visitedSearchRegions.Add(Convert.ToInt32(currentVSLocationNode.InnerText));
                }
            } // end visited search location loop     

            // PLAYERS

            _players = new List<KeyValuePair<Player, Boolean>>();
            // Players are added in file order, so list positions, and with them the saved current
            // player position and the ownership indices, match the saved state.
            XmlNode playersNode = currentNode.SelectSingleNode("players");
            for (XmlNode currentPlayerPresenceNode = playersNode.FirstChild;
                 currentPlayerPresenceNode != null;
                 currentPlayerPresenceNode = currentPlayerPresenceNode.NextSibling)
            {
                if (currentPlayerPresenceNode.LocalName.CompareTo("playerPresence") == 0)
                {
                    Player currentPlayer = new Player(currentPlayerPresenceNode.SelectSingleNode("player"));
                    // The flag is true only when "isPlaying" is exactly "1"; ejected players come
                    // back as present but not playing.
                    _players.Add(new KeyValuePair<Player, bool>(currentPlayer, currentPlayerPresenceNode.Attributes.GetNamedItem("isPlaying").InnerText.CompareTo("1")==0));
                }
            } // end player loop


            //REGION FOR OWNERS
            
            _ownerForRegions = new Player[MapInfo.Instance.RegionCount + 1];            
            XmlNode regionOwnershipNode = currentNode.SelectSingleNode("regionsOwnership");
            for (XmlNode currentRegionOwnershipNode = regionOwnershipNode.FirstChild;
                 currentRegionOwnershipNode != null;
                 currentRegionOwnershipNode = currentRegionOwnershipNode.NextSibling)
            {
                if (currentRegionOwnershipNode.LocalName.CompareTo("rOs") == 0)
                {
                    // An owner value of -1 maps to null. Any other value indexes _players, so it
                    // must be below the number of loaded players or loading throws.
                    int ownerPlayerID = Convert.ToInt32(currentRegionOwnershipNode.InnerText);
                    _ownerForRegions[Convert.ToInt32(currentRegionOwnershipNode.Attributes.GetNamedItem("region").InnerText)] = 
                        ownerPlayerID < 0 ? null : _players[ownerPlayerID].Key; // '-1' means no owner
                }
            } // end regionOwnership loop

           
            // HERO REF LIST

            XmlNode heroesRefListNode = currentNode.SelectSingleNode("heroesRefList");
            for (XmlNode currentHeroRefNode = heroesRefListNode.FirstChild;
                 currentHeroRefNode != null;
                 currentHeroRefNode = currentHeroRefNode.NextSibling)
            {
                if (currentHeroRefNode.LocalName.CompareTo("heroRef") == 0)
                {
                    // Each hero reference is a new Hero object read from XML and is not linked to
                    // any unit on the board.
                    Hero currentHero = new Hero(currentHeroRefNode.SelectSingleNode("subUnit"));
                    // Overwrites the slot even if a hero was registered from a unit in the loop
                    // above, so the saved off-map reference wins.
                    _heroesRefList[Convert.ToInt32(currentHeroRefNode.Attributes.GetNamedItem("civ").InnerText)] = currentHero;
                }
            } // end heroref list

            // HAS LOST FIGHT IN PREVIOUS TURN
            _hasLostFightInPreviousTurn = new Dictionary<CivilizationType, Boolean>();
            // Only civilizations written in this block get a key. A civilization written twice
            // makes Add throw.
            XmlNode hlfipt = currentNode.SelectSingleNode("hlfipt");
            for (XmlNode lostNode = hlfipt.FirstChild; lostNode != null; lostNode = lostNode.NextSibling)
            {
                if (lostNode.LocalName.CompareTo("lost") == 0)
                {
                    // The "civ" attribute is cast straight to CivilizationType, and the flag is
                    // true only for the text "1".
                    _hasLostFightInPreviousTurn.Add((CivilizationType)Convert.ToInt32(lostNode.Attributes.GetNamedItem("civ").InnerText), lostNode.InnerText.CompareTo("1") == 0);
                }
            }
        }

        // EVENT DELEGATES

        public delegate void RegionOwnerUpdatedHandler(int regionID, Player previousOwner, Player newOwner);
        /// <summary>
        /// Raised by UpdateOwner and RemoveOwner without a null check, so a handler must be
        /// attached before any owner change happens.
        /// </summary>
        public event PRIREREN.BoardState.RegionOwnerUpdatedHandler RegionOwnerUpdated;

        public delegate void UnitAddedHandler(Unit unit, int regionID);
        /// <summary>
        /// Raised by AddUnit after ownership has been updated. It is invoked without a null check,
        /// so AddUnit needs a subscriber.
        /// </summary>
        public event PRIREREN.BoardState.UnitAddedHandler UnitAdded;

        public delegate void UnitRemovedHandler(Unit unit);
        /// <summary>
        /// Raised by RemoveUnit after the unit has left the board; it is also invoked without a
        /// null check.
        /// </summary>
        public event PRIREREN.BoardState.UnitRemovedHandler UnitRemoved;
    
        public delegate void SubUnitRemovedHandler(Unit unit);
        /// <summary>
        /// Forwards a unit's own SubUnitRemoved event through onSubUnitRemoved. Only units placed
        /// via AddUnit or loaded from XML are observed.
        /// </summary>
        public event PRIREREN.BoardState.SubUnitRemovedHandler SubUnitRemoved;

        public delegate void SpecialLocationDiscoveredHandler(Unit unit);
        /// <summary>
        /// Raised by testSpecialLocationDiscovery when a unit enters an unvisited search region, or
        /// when a non-monster unit enters a monster region that still holds its monster.
        /// </summary>
        public event PRIREREN.BoardState.SpecialLocationDiscoveredHandler SpecialLocationDiscovered;


        /// <summary>
        /// A search region is empty once it is in the visited list. A monster region is empty
        /// unless its occupant has the Monster civilization, so a player army standing there counts
        /// as empty. Any other region returns false.
        /// </summary>
        public bool IsSpecialLocationEmpty(int regionID)
        {
            if (MapInfo.Instance.IsSearchRegion(regionID))
                return _visitedSearchRegions.Contains(regionID);
            else if (MapInfo.Instance.IsMonsterRegion(regionID))
            {
                Unit unit = UnitForRegion(regionID);
                return !(unit != null && unit.Civilization == CivilizationType.Monster);
            }

            return false;                
        }       

        // UNITS ACCESSORS

        // list of the units (in region order)
        public Unit[] Units
        {
            // Walks the region array twice: first to count the occupied slots, then to copy them
            // in region order. A new array is built on every call, so changing it does not touch
            // the board.
            get
            {
                
                int totalRegion = _regionForUnits.Length;
                int unitCount = 0;
                int recopy = 0;

                for(int i = 0; i < totalRegion; ++i){
                    if (_regionForUnits[i] != null)
                    {
                        unitCount++;
                    }
                }
                Unit[] units = new Unit[unitCount];
                for (int i = 0; i < totalRegion; i++)
                {
                    if (_regionForUnits[i] != null)
                    {
                        units[recopy] = _regionForUnits[i];
                        recopy++;
                    }
                }
                return units;
            }
        }

        // list of the enabled (not defeated) players
        public List<Player> Players
        {
            // Filters _players on the playing flag and builds a new list on each call, so ejected
            // players are left out while keeping their place in _players.
            get
            {
                List<Player> enabledPlayers = new List<Player>();
                foreach (KeyValuePair<Player, Boolean> player in _players)
                {
                    if (player.Value)
                        enabledPlayers.Add(player.Key);
                }
                return enabledPlayers;
            }
        }

        // the actual player of the game
        public Player CurrentPlayer
        {
            get
            {
                // Reads the stored list position whether or not that player is still playing;
                // right after the current player is ejected it still returns that player until
                // NextTurn.
                return _players[_currentPlayerListPosition].Key;
            }
        }


        // the actual turn of the game
        public int CurrentTurn
        {
            get
            {
                return _currentTurn;
            }
        }

        /// <summary>
        /// Advances the turn counter without rotating players, which also shifts CurrentDay by one.
        /// </summary>
        public void DebugAddTurn() {
            _currentTurn++;
        }

        public bool SpecialLocationsEnabled
        {
            get
            {
                return _specialLocationsEnabled;
            }
            set
            {
                _specialLocationsEnabled = value;
            }
        }

        public int CurrentDay {
            get
            {
                // Turn 1 maps to the initial day. For example, with _initialDay 5, turn 1 gives 5
                // and turn 13 gives (12 + 5) % 17 = 0.
                return (CurrentTurn - 1 + _initialDay) % MAX_DAYS;
            }
        }

        // the actual money of the game state player
        public int CurrentMoney
        {
            get
            {
                 // Delegates to the current player, so it reflects whichever player CurrentPlayer
                 // returns.
                 return CurrentPlayer.CurrentMoney;
            }
        }

        public Hero[] HeroesRefList
        {
            get
            {
                // Returns the internal array itself, so a caller that writes to an element changes
                // the board's hero registrations.
                return _heroesRefList;
            }
        }

        public CivilizationType CurrentCivilization
        {
            get
            {
                return CurrentPlayer.Civilization;
            }
        }


        /// <summary>
        /// Builds a "boardState" element and appends it to upperNode last. Each block uses the
        /// element and attribute names that the XmlNode constructor reads, and the blocks are
        /// written in the same order the constructor reads them.
        /// </summary>
        public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode boardStateNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "boardState", string.Empty);

            // CURRENT TURN
            XmlAttribute currentTurnAttribute = baseDocument.CreateAttribute("currentTurn");
            // Attributes carry the scalar state; the collections follow as child elements.
            currentTurnAttribute.InnerText = _currentTurn.ToString();
            boardStateNode.Attributes.Append(currentTurnAttribute);

            XmlAttribute currentPlayerAttribute = baseDocument.CreateAttribute("currentPlayerPosition");
            currentPlayerAttribute.InnerText = _currentPlayerListPosition.ToString();
            boardStateNode.Attributes.Append(currentPlayerAttribute);

            XmlAttribute specialLocationsEnabledAttribute = baseDocument.CreateAttribute("specialLocationsEnabled");
            specialLocationsEnabledAttribute.InnerText = (_specialLocationsEnabled) ? "1" : "0";
            boardStateNode.Attributes.Append(specialLocationsEnabledAttribute);

            XmlAttribute initialDayAttribute = baseDocument.CreateAttribute("initialDay");
            initialDayAttribute.InnerText = _initialDay.ToString();
            boardStateNode.Attributes.Append(initialDayAttribute);

            // REGIONS FOR UNITS

            XmlNode regionForUnits = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "regionForUnits", string.Empty);

            // create locations node
            for (int i = 0; i < _regionForUnits.Length; i++)
            {
                // Only occupied regions are written. The unit serializes its own data inside
                // "unitLocation", and the region index is then added as an attribute.
                if (_regionForUnits[i] != null)
                {
                    XmlNode unitLocationNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "unitLocation", string.Empty);

                    // recopy
                    _regionForUnits[i].StaticXMLConvert(baseDocument, unitLocationNode);


                    XmlAttribute regionAttr = baseDocument.CreateAttribute("region");
                    regionAttr.InnerText = i.ToString();
                    unitLocationNode.Attributes.Append(regionAttr);

                    // attach to region for unit node
                    regionForUnits.AppendChild(unitLocationNode);
                }
            }

            boardStateNode.AppendChild(regionForUnits);


            // CITIES FOR REGIONS

            XmlNode cityForRegions = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "cityForRegion", string.Empty);

            // create locations node
            for (int i = 0; i < _cityForRegions.Length; i++)
            {
                // Only regions whose city has been created are written; CityForRegion creates
                // cities lazily, so a city site that was never queried has no entry.
                if (_cityForRegions[i] != null)
                {
                    XmlNode cityLocationNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "cityLocation", string.Empty);

                    // recopy
                    _cityForRegions[i].StaticXMLConvert(baseDocument, cityLocationNode);
                    XmlAttribute regionAttr = baseDocument.CreateAttribute("location");
                    regionAttr.InnerText = i.ToString();
                    cityLocationNode.Attributes.Append(regionAttr);

                    // attach to city for region node
                    cityForRegions.AppendChild(cityLocationNode);
                }
            }

            boardStateNode.AppendChild(cityForRegions);

            // VDLM FOR REGIONS

            XmlNode VDLMForRegions = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "VDLMForRegion", string.Empty);

            // create locations node
            foreach (KeyValuePair<int, VDLM> kvp in _VDLMForRegions)
            {
                // Every VDLM in the dictionary is written, keyed by its region in the "location"
                // attribute.
                XmlNode VDLMLocationNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                      "VDLMLocation", string.Empty);

                // recopy
                kvp.Value.StaticXMLConvert(baseDocument, VDLMLocationNode);
                XmlAttribute regionAttr = baseDocument.CreateAttribute("location");
                regionAttr.InnerText = kvp.Key.ToString();
                VDLMLocationNode.Attributes.Append(regionAttr);

                // attach to VDLM for region node
                VDLMForRegions.AppendChild(VDLMLocationNode);
            }

            boardStateNode.AppendChild(VDLMForRegions);

            // VISITED SEARCH LOCATION

            XmlNode visitedSearchLocations = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "visitedSearchLocations", string.Empty);

            // create locations node
            foreach (int visitedLocationRegionID in _visitedSearchRegions)
            {
                // One "vsl" element per list entry, so duplicates in the list are saved as
                // duplicates.
                XmlElement vslNode = baseDocument.CreateElement("vsl");
                vslNode.InnerText = visitedLocationRegionID.ToString();
                visitedSearchLocations.AppendChild(vslNode);
            }
            
            boardStateNode.AppendChild(visitedSearchLocations);

            // PLAYERS REFERENCES LIST

            XmlNode playersNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                           "players",
                                                           string.Empty);

            // player presences
            foreach (KeyValuePair<Player, Boolean> kvp in _players)
            {
                // Players are written in list order, ejected ones included, so list positions stay
                // valid for the saved current player position and for the ownership indices.
                XmlNode playerXMLNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "playerPresence", string.Empty);

                kvp.Key.StaticXMLConvert(baseDocument, playerXMLNode);

                // isPlaying attribute
                XmlAttribute isPlayingAttribute = baseDocument.CreateAttribute("isPlaying");
                // Writes "1" for a playing player and "0" for an ejected one; the constructor
                // reads this back as the playing flag.
                isPlayingAttribute.InnerText = (kvp.Value == true) ? "1" : "0";
                playerXMLNode.Attributes.Append(isPlayingAttribute);

                // attach to players node
                playersNode.AppendChild(playerXMLNode);
            }

            boardStateNode.AppendChild(playersNode);




            // REGION FOR OWNER SAVING

            XmlNode regionForOwner = baseDocument.CreateNode(XmlNodeType.Element,
                                                           "regionsOwnership",
                                                           string.Empty);

            // ownerships
            for (int i = 0; i < _ownerForRegions.Length; ++i)
            {
                // Every slot, including index 0 and unowned regions, gets an entry.
                XmlElement ownerRegionNode = baseDocument.CreateElement("rOs");
                XmlAttribute regionAttribute = baseDocument.CreateAttribute("region");
                regionAttribute.InnerText = i.ToString();
                ownerRegionNode.Attributes.Append(regionAttribute);
                if (_ownerForRegions[i] == null)
                {
                    ownerRegionNode.InnerText = "-1";
                }
                else
                {
                    // Saves the owner as its position in _players. For example, an owner at
                    // position 2 is written as "2" and, when loaded, resolves to the player that
                    // was third in the saved list.
                    ownerRegionNode.InnerText = (_players.FindIndex(kvp => kvp.Key == _ownerForRegions[i])).ToString();
                }

                // attach to regions ownership node
                regionForOwner.AppendChild(ownerRegionNode);
            }

            boardStateNode.AppendChild(regionForOwner);

            // SAVE THE HEROES REF
            XmlNode heroesRefListNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "heroesRefList", string.Empty);
            // Only off-map heroes are saved here. A hero inside a unit is saved with that unit,
            // and when the board is loaded the units loop registers it again.
            for (int i = 0; i < _heroesRefList.Length; i++)
            {
                if (_heroesRefList[i] != null)
                {
                    // only save a hero that is not currently in a unit on the map
                    bool foundInGameMap = false;
                    for (int j = 0; j < _regionForUnits.Length; ++j)
                    {
                        // Uses Contains on each occupied unit's sub-units to detect the hero.
                        if (_regionForUnits[j] != null && _regionForUnits[j].SubUnits.Contains(_heroesRefList[i]))
                        {
                            foundInGameMap = true;
                        }
                    }

                    // OK to save, hero is not currently on the map
                    if (!foundInGameMap)
                    {
                        XmlNode heroesNode = baseDocument.CreateNode(XmlNodeType.Element,
                                                                  "heroRef", string.Empty);

                        _heroesRefList[i].StaticXMLConvert(baseDocument, heroesNode);

                        // civ attribute
                        XmlAttribute civAttr = baseDocument.CreateAttribute("civ");
                        // The hero's own civilization becomes the slot index that the constructor
                        // writes back into.
                        civAttr.InnerText = ((int)_heroesRefList[i].Civilization).ToString();
                        heroesNode.Attributes.Append(civAttr);

                        heroesRefListNode.AppendChild(heroesNode);
                    }
                }
            }

            boardStateNode.AppendChild(heroesRefListNode);

            // HAS LOST FIGHT IN PREVIOUS TURN FLAGS

            XmlNode hlfipt = baseDocument.CreateNode(XmlNodeType.Element,
                                                          "hlfipt", string.Empty);

            // One "lost" element per dictionary key, with the flag as "1" or "0" and the
            // civilization's integer value in "civ".
            foreach (KeyValuePair<CivilizationType, Boolean> lostkvp in _hasLostFightInPreviousTurn)
            {
                XmlElement lostNode = baseDocument.CreateElement("lost");
                lostNode.InnerText = lostkvp.Value ? "1" : "0";
                XmlAttribute civAttr = baseDocument.CreateAttribute("civ");
                civAttr.InnerText = ((int)lostkvp.Key).ToString();
                lostNode.Attributes.Append(civAttr);
                hlfipt.AppendChild(lostNode);
            }

            boardStateNode.AppendChild(hlfipt);

            // ADD THE CONTENT TO THE PARENT BOARD STATE NODE
            upperNode.AppendChild(boardStateNode);
        }

        public void AddPlayer(Player newPlayer)
        {
            // New players start as playing. Their order in the list is the turn order and is also
            // the index space used when ownership is saved.
            _players.Add(new KeyValuePair<Player, Boolean>(newPlayer,true));
        }

        /*
         * check unit heroes and register them in heroesRefList if not already done
         * an already registered hero ref of the same civ is kept
         */
        private void filterUnitToHeroRegistration(Unit unit) 
        {
            // Registers the first Hero found per civilization. A slot that is already filled is
            // never replaced here, so later heroes of the same civilization are ignored.
            foreach (SubUnit su in unit.SubUnits) {
                if (su is Hero && _heroesRefList[(int)su.Civilization] == null)
                {
                    _heroesRefList[(int)su.Civilization] = su as Hero;
                }
            }
        }
     
        /*
         * adds the unit in the region
         * updates the owner of the region
         */
        public void AddUnit(Unit unit, int regionID)
        {
            // Rejects a unit that is already anywhere on the board, checked by reference, and
            // rejects a region that already holds a unit. After placing the unit it registers
            // heroes, updates ownership (which may raise RegionOwnerUpdated), raises UnitAdded,
            // subscribes to sub-unit removal and finally tests for a special location.
            if(isOnBoardUnit(unit))
                throw new SystemException("[BoardState] Unit already exists - cannot be added");

            // case of trying to add an unit on a non-empty region
            if (this.UnitForRegion(regionID) != null)
            {
                throw new SystemException("[BoardState] Trying to add an Unit on the non-empty region " + regionID);
            }

            _regionForUnits[regionID] = unit;

            // filter hero subunits here
            this.filterUnitToHeroRegistration(unit);

            this.UpdateOwner(regionID, unit.Civilization);
            // No null check here, so at least one UnitAdded handler must be attached.
            UnitAdded(unit, regionID);

            // observe self deletion
            unit.SubUnitRemoved += new Unit.SubUnitRemovedHandler(this.onSubUnitRemoved);

            // test special location discovery
            testSpecialLocationDiscovery(unit, regionID);
        }

        /// <summary>
        /// Linear scan by reference over all region slots.
        /// </summary>
        private bool isOnBoardUnit(Unit unit) 
        {
            int totalRegion = _regionForUnits.Length;
            for (int i = 0; i < totalRegion; ++i)
                if (object.ReferenceEquals(_regionForUnits[i], unit))
                    return true;
            return false;
        }

        /// <summary>
        /// Clears the slot unconditionally, but raises RegionOwnerUpdated only when there was an
        /// owner to remove.
        /// </summary>
        public void RemoveOwner(int regionID)
        {
            Player OldOwner = this.OwnerForRegion(regionID);
            _ownerForRegions[regionID] = null;

            if (OldOwner != null)
            {
                RegionOwnerUpdated(regionID, OldOwner, null);
            }
        }

        /// <summary>
        /// Sea regions never change owner. Monster and barbarian units clear the owner. Any other
        /// civilization sets the owner to its first playing player, which is null if that
        /// civilization has no playing player; the event fires only when the owner reference
        /// actually changes.
        /// </summary>
        public void UpdateOwner(int regionID, CivilizationType civilization)
        {
            // don't update sea regions
            if (!MapInfo.Instance.IsSea(regionID))
            {
                if (civilization != CivilizationType.Monster && civilization != CivilizationType.Barbare)
                {
                    Player oldOwner = _ownerForRegions[regionID];
                    // For example, a region owned by the Rome player that a Grece army enters gets
                    // the Grece player, and the event passes (region, Rome player, Grece player).
                    _ownerForRegions[regionID] = this.PlayerForCivilization(civilization);
                    if (oldOwner != _ownerForRegions[regionID])
                    {
                        RegionOwnerUpdated(regionID, oldOwner, _ownerForRegions[regionID]);
                    }
                }
                else
                    RemoveOwner(regionID);
            }
        }

        /// <summary>
        /// Only occupied regions are recalculated; empty regions keep whatever owner they had.
        /// </summary>
        public void UpdateAllOwners()
        {
            int totalRegion = _regionForUnits.Length;
            for (int i = 0; i < totalRegion; ++i)
                if (_regionForUnits[i] != null)
                    UpdateOwner(i, _regionForUnits[i].Civilization);
        }

        public Player OwnerForRegion(int regionID)
        {
            return _ownerForRegions[regionID];
        }

        /*
         * returns the first enabled player with the civilzation or null
         */
        public Player PlayerForCivilization(CivilizationType civilization)
        {
            // Scans in list order and skips ejected players, so a civilization with no playing
            // player yields null.
            foreach(KeyValuePair<Player,Boolean> player in _players){
                if (player.Key.Civilization == civilization && player.Value)
                    return player.Key;
            }
            return null;
        }


        /*
         * callback when a subunit of an unit dies by himself
         */
        private void onSubUnitRemoved(Unit unit)
        {
            // Re-raises the unit's event through the board, so listeners need only subscribe to
            // BoardState.
            if (SubUnitRemoved != null)
                SubUnitRemoved(unit);
        }


        /*
         * returns the number of regions owned by a player
         */
        public int RegionCountForPlayer(Player owner)
        {
            // Compares owner references across all slots; passing null counts the unowned slots,
            // index 0 included.
            int count = 0;
            int totalRegion = _ownerForRegions.Length;
            for (int i = 0; i < totalRegion; ++i)
                if (_ownerForRegions[i] == owner)
                    count++;
            return count;
        }

        public int RegionCountForCivilization(CivilizationType civilization)
        {
            // Matches on civilization rather than on the player object, so it still counts regions
            // owned by an ejected player of that civilization.
            int count = 0;
            int totalRegion = _ownerForRegions.Length;
            for (int i = 0; i < totalRegion; ++i)
                if (_ownerForRegions[i] != null && _ownerForRegions[i].Civilization == civilization)
                    count++;
            return count;
        }

        /*
         * upgrades or builds a city in a city site
         * return the city object
         */
        public City UpgradeCityInRegion(int regionID)
        {
            // CityForRegion creates a Level-0 city if none exists and throws for a region that is
            // not a city site. A city at level 0 is built, and any other level is upgraded.
            City city = this.CityForRegion(regionID);
            if (city.Level == 0)
                city.Build();
            else
                city.Upgrade();
            return city;
        }

       

        /*
         * returns the city of a specified regionID
         * build a new city if none exists
         */
        public City CityForRegion(int regionID)
        {
            // Throws before any lookup, so no City is ever stored for a region that is not a city
            // site.
            if (!MapInfo.Instance.IsCitySite(regionID))
                throw new Exception("[boardState] trying to get a city on a no-city site");

            if (_cityForRegions[regionID] != null)
                return _cityForRegions[regionID];

            // The new city is stored immediately, so later calls return the same object.
            City city = new City();
            _cityForRegions[regionID] = city;
            return city;
        }

        /*
         * removes the unit of the list and call the units removed handler
         */
        public void RemoveUnit(Unit unit)
        {
            // Throws for a unit that is not on the board. The region's owner is left as it was,
            // and the removal handler is detached before UnitRemoved is raised.
            if (!isOnBoardUnit(unit))
                throw new SystemException("[BoardState] Unit " + unit.Label + " not registered - cannot be removed");

            _regionForUnits[RegionForUnit(unit)] = null;

            // A new delegate for the same method and target compares equal, so this detaches the
            // handler added in AddUnit or in the XML constructor.
            unit.SubUnitRemoved -= new Unit.SubUnitRemovedHandler(this.onSubUnitRemoved);
            this.UnitRemoved(unit);
        }

        /*
         * removes the city for the region
         */
        public void RemoveCity(int regionID)
        {
            // Clears the slot only; a later CityForRegion call on this region creates a fresh
            // Level-0 city.
            _cityForRegions[regionID] = null;
        }

        /*
         * returns the region of a referenced unit
         */
        public int RegionForUnit(Unit unit)
        {
            // Returns the first matching slot and throws if the unit is not on the board; the
            // callers that use it check membership first.
            int totalRegion = _regionForUnits.Length;
            for (int i = 0; i < totalRegion; ++i)
                if (_regionForUnits[i] == unit)
                    return i;
            throw new SystemException("[BoardState] Trying to return the region number of a non-referenced unit, name:" + unit.Label);
        }

        /*
         * checks if the unit is referenced
         */
        public bool IsReferencedUnit(Unit unit)
        {
            return isOnBoardUnit(unit);
        }


        /*
         * returns a reference to the unit on the regionID
         */
        public Unit UnitForRegion(int regionID)
        {
            // Returns null for an empty region; an ID outside 0..RegionCount throws an index
            // exception.
            return _regionForUnits[regionID];
        }


        /*
         * move a referenced unit to a new reference regionID
         * update owner for the region
         */
        public void MoveUnitToRegion(Unit unit, int regionID)
        {
            // Throws for a unit that is not on the board. The target slot is not checked: any unit
            // already there is overwritten and drops off the board without UnitRemoved. The old
            // region keeps its owner, and the discovery test runs before the new region's owner is
            // updated.
            if (!isOnBoardUnit(unit))
                throw new SystemException("[BoardState] Unit " + unit.Label + " not registered - cannot be moved");

            _regionForUnits[RegionForUnit(unit)] = null;
            _regionForUnits[regionID] = unit;

            // test for special location
            testSpecialLocationDiscovery(unit, regionID);

            // update the regionOwner
            this.UpdateOwner(regionID, unit.Civilization);
        }

        /*
         * test a special location for a unit in a region
         */
        private void testSpecialLocationDiscovery(Unit unit, int regionID)
        {
            // Runs only when special locations are enabled. The unit must be recorded as visiting
            // a search region through VisitSearchLocation, otherwise every later entry into that
            // region raises the event again.
            if (_specialLocationsEnabled)
            {
                // Monsters themselves never trigger the discovery of a monster region; any other
                // unit does while a monster unit remains there.
                if (MapInfo.Instance.IsMonsterRegion(regionID) && !this.IsSpecialLocationEmpty(regionID) && !(unit is MonsterUnit))
                {
                    this.SpecialLocationDiscovered(unit);
                }
                else if (MapInfo.Instance.IsSearchRegion(regionID) && !this.IsSpecialLocationEmpty(regionID))
                {
                    this.SpecialLocationDiscovered(unit);
                }
            }
        }

        public void VisitSearchLocation(int regionID)
        {
            // Appends without checking, so the same region can be listed more than once.
            _visitedSearchRegions.Add(regionID);
        }

        public void RearmSearchLocation(int regionID)
        {
            // List.Remove drops only the first match, so a region visited twice needs two rearms
            // before it counts as unvisited again.
            if (_visitedSearchRegions.Contains(regionID))
                _visitedSearchRegions.Remove(regionID);
        }

        /*
         *  next game step
         *  notify the units of the state and pass to the next playing player
         */
        public void NextTurn()
        {
            // Every unit on the board gets OnNextTurn before the player changes.
            int totalRegion = _regionForUnits.Length;
            for (int i = 0; i < totalRegion; ++i)
                if(_regionForUnits[i] != null)
                    _regionForUnits[i].OnNextTurn();

            int lastPlayerListPosition = _currentPlayerListPosition;
            KeyValuePair<Player, Boolean> nextPlayer;
            do
            {
                // Steps forward with wraparound, skipping players who are not playing. At least
                // one player must be playing, or the loop never ends, and an empty player list
                // makes the modulo divide by zero.
                _currentPlayerListPosition = (1 + _currentPlayerListPosition) % _players.Count;
                nextPlayer = _players[_currentPlayerListPosition];
            } while (!nextPlayer.Value); // search for a player online

            // The turn advances when the rotation wraps. For example, with three playing players,
            // moving from position 2 to 0 gives 0 <= 2, so the turn goes up. With a single playing
            // player the position stays the same, and every call advances the turn.
            if (lastPlayerListPosition >= _currentPlayerListPosition)
                _currentTurn = _currentTurn + 1;
        }
      
        /* 
         * return true if a player have an unit with name $name
         * */
        public Boolean FindPlayerUnitByName(string name, Player owner)
        {
            // Matches the label together with the owner's civilization, not the player object
            // itself.
            Unit[] playerUnits = Units;
            int unitCount = playerUnits.Length;
            for (int i = 0; i < unitCount; ++i)
                if (playerUnits[i].Label == name && playerUnits[i].Civilization == owner.Civilization)
                    return true;
            return false;
        }

        /*
        * return the region for a referenced city
        * otherwise 0 is returned
        */
        public int RegionForCity(City city)
        {
            // Compares by reference across all slots. Because 0 is returned both for "not found"
            // and for a city stored at index 0, callers cannot tell the two apart.
            int count = _cityForRegions.Length;
            for (int i = 0; i < count; ++i)
            {
                if (_cityForRegions[i] == city)
                    return i;
            }
            return 0;
        }        

        //VDLM part
    

        public VDLM GetVDLMFromRegion(int regionID)
        {
            // Returns null for a region that has no VDLM.
            VDLM vdlm;
            if(_VDLMForRegions.TryGetValue(regionID, out vdlm))
                return vdlm;
            return null;
        }

        /*
         *  Get the corresponding region for a VDLM
         */
        public int GetRegionForVDLM(VDLM vdlm) 
        {
            // Looks up the map's static VDLM list by civilization and returns the first region
            // whose civilization matches, without consulting the board's VDLM dictionary. It
            // throws if no region matches.
            foreach (KeyValuePair<int, CivilizationType> vdlmR in MapInfo.Instance.VDLMRegions)
            {
                if (vdlmR.Value == vdlm.Civilization)
                    return vdlmR.Key;
            }
            throw new SystemException("[BoardState] tried to get a non-referenced vdlm region");
        }

        /// <summary>
        /// returns how many subunits can be moved to the region
        /// </summary>
        /// <returns>the free places left in an own unit,
        ///          0 for a foreign ship or an empty sea region,
        ///          5 for an empty land region or a foreign land unit
        /// </returns>

        public int canMoveSubUnitsSetToRegion(int regionID)
        {
            // Capacity is five sub-units per unit. For example, an own unit holding 3 sub-units
            // leaves 2 places. A foreign ship or an empty sea region gives 0, and a foreign land
            // unit or an empty land region gives 5.
            Unit unit = this.UnitForRegion(regionID);
            if (unit != null)
            {
                if (unit is Ship) // ships are transport ships
                {
                    if (unit.Civilization == this.CurrentPlayer.Civilization)
                        return 5 - unit.SubUnits.Count;
                    else
                        return 0;  // cannot enter in boats that don't belong current player
                }
                else
                {
                    if (unit.Civilization == this.CurrentPlayer.Civilization)
                        return 5 - unit.SubUnits.Count;
                    else
                        return 5; // allow dumping morts and attacking
                }
            }
            else
            {
                if (MapInfo.Instance.IsSea(regionID))
                    return 0; // never in the sea without a boat
                else
                    return 5;
            }
        }

        public bool canMovePersonnageToRegion(int regionID)
        {
            // A unit of the current player accepts a personnage only when it has fewer than five
            // sub-units and no personnage yet. A foreign ship refuses, while a foreign land unit
            // accepts, since entering it is an attack. An empty region accepts only when it is
            // land.
            Unit unit = this.UnitForRegion(regionID);
            if (unit != null)
            {
                if (unit is Ship) // ships are transport ships
                {
                    if (unit.Civilization == this.CurrentPlayer.Civilization)
                    {
                        if (unit.SubUnits.Count >= 5)
                        {
                            return false;
                        }
                        if (unit.ContainsPersonnage())
                        {
                            return false; // only 1 personnage by region
                        }
                        return true;
                    }
                    else
                        return false;
                }
                else
                {
                    if (unit.Civilization == this.CurrentPlayer.Civilization)
                    {
                        if (unit.SubUnits.Count >= 5)
                        {
                            return false;
                        }
                        if (unit.ContainsPersonnage())
                        {
                            return false;
                        }
                        return true;
                    }
                    else
                        return true;
                }
            }
            else
            {
                if (MapInfo.Instance.IsSea(regionID))
                    return false;
                else
                    return true;
            }
        }
        /// <summary>
        /// Return a new army named "unitNameToSplit'" that contains all subunits in SUToSeparate
        /// </summary>
        /// <param name="UnitToSplit" >Souce army for split</param>
        /// <param name="SUToSeparate">Subunits that must be separated</param>
        /// <returns> new army named "unitNameToSplit'" that contains all subunits in SUToSeparate</returns>
        public Army UnitSplitter(Unit UnitToSplit, List<SubUnit> SUToSeparate)
        {
            // For example, a unit labelled "Legio" yields a new army labelled "Legio'" with the
            // same civilization. The new army is not placed on the board; the caller must add it
            // with AddUnit.
            string newArmyName = UnitToSplit.Label + "'";
            Army returnedArmy = new Army(newArmyName, UnitToSplit.Civilization);
            foreach (SubUnit su in SUToSeparate)
            {
                returnedArmy.AddSubUnit(su);
                UnitToSplit.RemoveSubUnit(su);
            }
            return returnedArmy;
        }

        public void MergeUnits(Unit UnitToMerge, Unit receiver)
        {
            // Every sub-unit is added to the receiver without being removed from the source; the
            // source is then taken off the board if it is registered, which raises UnitRemoved.
            foreach (SubUnit su in UnitToMerge.SubUnits)
            {
                receiver.AddSubUnit(su);
            }
            if (this.isOnBoardUnit(UnitToMerge))
            {
                RemoveUnit(UnitToMerge);
            }
            else
            {
                Logger.Log("[BoardState] merging a non-registered unit");
            }
        }

        public Boolean IsCPUDrivenCivilization(CivilizationType civilization)
        {
            // Monster and barbarian civilizations always count as CPU-driven. Any other
            // civilization needs a playing player, so asking about an ejected or absent
            // civilization throws.
            if (civilization == CivilizationType.Monster || civilization == CivilizationType.Barbare)
            {
                return true;
            }
            else
            {
                Player civilizationPlayer = this.PlayerForCivilization(civilization);
                if (civilizationPlayer != null)
                {
                    return civilizationPlayer.CPUDriven;
                }
                else
                {
                    // it can happen when the player is ejected
                    throw new Exception("[boardState] trying to get the CPUDriven attribute of an inexistent civilization");
                }
            }
        }

        public Boolean IsPlayingCivilization(CivilizationType civilization) 
        {
            // True only while the civilization has a player that is still playing.
            return !(this.PlayerForCivilization(civilization) == null);
        }

        public Boolean HasLostFightInPreviousTurn(CivilizationType loserCiv)
        {
            // Throws only for a civilization that has no key, which can happen after loading from
            // XML.
            if (!_hasLostFightInPreviousTurn.ContainsKey(loserCiv))
            {
                throw new Exception("[BoardState] can't return the fight loosing status for an unknow civilization");
            }
            return _hasLostFightInPreviousTurn[loserCiv];
        }

        public void MarkCivilizationAsLooser(CivilizationType loserCiv) 
        {
            if (!_hasLostFightInPreviousTurn.ContainsKey(loserCiv))
            {
                throw new Exception("[BoardState] can't return the fight loosing status for an unknow civilization");
            }
            _hasLostFightInPreviousTurn[loserCiv] = true;
            // Logs each time a civilization is marked.
            Logger.Log( loserCiv.ToString() + "is marked as loser during this turn" );
        }

        public void ResetPreviousTurnLostFightFlags(CivilizationType loserCiv)
        {
            // Uses the indexer setter, which adds the key if it is missing, so unlike the two
            // methods above it never throws.
            _hasLostFightInPreviousTurn[loserCiv] = false;
        }

        /*
         * used by the gameserver
         */
        public void CreateBarbarianArmyAtRegion(int region)
        {
            // Rebuilds the army until it contains an attacking unit. Each attempt holds 1 to 3
            // sub-units, each drawn from 0 to 9: 0 to 2 gives infantry, 3 to 5 a priest, 6 to 8
            // artillery and 9 cavalry.
            Army barbarians;
            do
            {
                barbarians = new Army("barbarian "+region, CivilizationType.Barbare);
                int randomCount = 1 + RandomGenerator.Instance.Next(3);
                for (int i = 0; i < randomCount; ++i)
                {
                    int randomUnit = RandomGenerator.Instance.Next(10);
                    if (randomUnit >= 0 && randomUnit < 3)
                        barbarians.AddSubUnit(new Infanterie(CivilizationType.Barbare));
                    if (randomUnit >= 3 && randomUnit < 6)
                        barbarians.AddSubUnit(new Pretre(CivilizationType.Barbare));
                    if (randomUnit >= 6 && randomUnit < 9)
                        barbarians.AddSubUnit(new Artillerie(CivilizationType.Barbare));
                    if (randomUnit >= 9 && randomUnit < 10)
                        barbarians.AddSubUnit(new Cavalerie(CivilizationType.Barbare));
                }
            } while (!barbarians.ContainsAttackingUnits());
            // AddUnit throws if the region is occupied. On land, the barbarian civilization clears
            // the region's owner through UpdateOwner.
            this.AddUnit(barbarians, region);
        }

        /*
         * remove player of the list of playing player (crashed one)
         * - eliminate reference to hero in his army
         * - mark the player as not playing in _players
         */
        public void EjectPlayer(Player player)
        {
            // The current player is captured before the flags change, so its position can be found
            // again afterwards.
            Player currentPlayer = this.CurrentPlayer;

            // no more hero skills awaited when comes --> an army is like without any hero
            _heroesRefList[(int)player.Civilization] = null;

            // remove the player from the players reference list
            // proceed by a pass of setting 'isplaying' to OFF
            for (int i = 0; i < _players.Count; ++i)
                if (_players[i].Key == player)
                    _players[i] = new KeyValuePair<Player, bool>(_players[i].Key, false);

            // case not current player
            if (player != currentPlayer) {
                // grab the position of the current player (pass already made)
                _currentPlayerListPosition = 0;
                // The list itself is never reordered, so this scan recovers the same position. If
                // the ejected player is the current one, the position is left on them until
                // NextTurn moves past them.
                while (_players[_currentPlayerListPosition].Key != currentPlayer)
                    _currentPlayerListPosition++;
            }
        }

        public string GetBoardVisualForTerminal() {
            // The header line is followed by one character per region, from 1 to RegionCount.
            string visual = "player: " + this.CurrentCivilization + ", turn: " + this.CurrentTurn + "\n";
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++) {
                if (this.OwnerForRegion(i) != null) {
                    // Owned regions show the owner's civilization letter; an owner whose
                    // civilization has no case here adds no character, which shifts the rest of
                    // the row.
                    switch (this.OwnerForRegion(i).Civilization) {
                        case CivilizationType.Rome:
                            visual += "R";
                            break;
                        case CivilizationType.Grece:
                            visual += "G";
                            break;
                        case CivilizationType.Perse:
                            visual += "P";
                            break;
                        case CivilizationType.Egypte:
                            visual += "E";
                            break;
                        case CivilizationType.Carthage:
                            visual += "C";
                            break;
                    }
                } else if(MapInfo.Instance.IsSea(i)) {
                    // Unowned regions show a space for sea, "x" for a city site and "." for other
                    // land.
                    visual += " ";
                } else if (MapInfo.Instance.IsCitySite(i)){
                    visual += "x";
                } else {
                    visual += ".";
                }
                // if modulo 10 == 9 then new line
                if ((i - 1) % 10 == 9) {
                    visual += "\n";
                }
            }
            return visual;
        }
     }
}
