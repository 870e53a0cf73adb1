/*
 * Builds the AI's strategic picture for the current player and turns it into agents. Rapport first
 * computes a per-civilization influence map from every unit's movement reach. It then derives the
 * player's defence and expansion tendances from how much foreign influence touches its regions,
 * walks every region to create assault, sea assault, territory extension, defence and ship reuse
 * agents, and adds a defence agent per built city. Proceed then runs each agent of the current
 * player once and empties the list. AITerritoryExtentionAgent reads the same map through
 * GetThreateningUnitsNumberForRegion.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.IA
{
    public class SubStrategicCPUController : SubCPUController
    {
        /// <summary>
        /// Per-region entry of the influence map: the largest influence value any single sub-unit
        /// of the civilization produced there, and how many units were counted while that value was
        /// positive.
        /// </summary>
        public class influenceDatas
        {
            private float _influenceValue;
            private int _influatingUnitsNumber;

            public influenceDatas(float influenceValue, int influatingUnitsNumber)
            {
                _influenceValue = influenceValue;
                _influatingUnitsNumber = influatingUnitsNumber;
            }

            public float InfluenceValue
            {
                set
                {
                    _influenceValue = value;
                }
                get
                {
                    return _influenceValue;
                }
            }

            public int InfluatingUnitsNumber
            {
                set
                {
                    _influatingUnitsNumber = value;
                }
                get
                {
                    return _influatingUnitsNumber;
                }
            }
        }

        private const int _INFLUENCE_MAP_RANGE_SCALE_FACTOR = 1; //The movement virtual range, scaled by the factor, of the most movable units is used to define the "range" of the influence map
        private const bool _AGENT_SUPERPOSITION_AUTHORIZATION = true;
        /// <summary>
        /// Lazily created single instance handed out by Instance.
        /// </summary>
        private static SubStrategicCPUController _instance;
        private Dictionary<CivilizationType, List<influenceDatas>> _extendedStrategicInfluenceMap;     //The values of the first element of each sub list must corespond to the region number

        public SubStrategicCPUController() : base()
        {
            _extendedStrategicInfluenceMap = new Dictionary<CivilizationType, List<influenceDatas>>();
            _subAgentsList = new List<KeyValuePair<int, AIAgent>>();
        }

        public static SubStrategicCPUController Instance
        {
            get
            {
                _instance = _instance == null ? new SubStrategicCPUController() : _instance;
                return _instance;
            }
        }

        public void Reset()
        {
            _extendedStrategicInfluenceMap.Clear();
            _subAgentsList.Clear();
        }

        /// <summary>
        /// Order matters. The tendance update and the battlefront pass both read the map built
        /// first. determineBattlefronts passes the freshly set tendances to its agents, and
        /// addIAAgent drops zero ones. determineBattlefronts also clears the agent list, so the
        /// city defence agents must be added after it.
        /// </summary>
        public void Rapport(BoardRulesManager boardRulesManager)
        {
            InfluenceMapCalculation(boardRulesManager, true);
            playerTendanceVariations(boardRulesManager);
            determineBattlefronts(boardRulesManager);
            cityMilitariesSupplies(boardRulesManager);
        }

        /// <summary>
        /// Runs LaunchProcess on each agent belonging to the player playing now, then clears the
        /// whole list regardless of the results, so agents last only until the next Rapport
        /// rebuilds them.
        /// </summary>
        public void Proceed(BoardRulesManager boardRulesManager)
        {
            List<KeyValuePair<int, AIAgent>> toRemove = new List<KeyValuePair<int, AIAgent>>();
            foreach (KeyValuePair<int, AIAgent> kvp in _subAgentsList)
            {
                if (boardRulesManager.BoardState.CurrentPlayer == kvp.Value.AllegedPlayer
                    && kvp.Value.LaunchProcess(boardRulesManager))
                {
                    toRemove.Add(new KeyValuePair<int, AIAgent>(kvp.Key, kvp.Value));
                }
            }
            _subAgentsList.Clear();
        }

        private void determineBattlefronts(BoardRulesManager boardRulesManager)
        {
            _subAgentsList.Clear();
            Player allegedPlayer = boardRulesManager.BoardState.CurrentPlayer;
            // Each region is classified by the sign of the player's influence balance and by its
            // owner and occupant. With a balance of zero or more: an unowned region holding a
            // foreign unit gets a sea assault or assault agent, and an unowned empty land region
            // gets territory extension. A region of another player gets assault if occupied,
            // territory extension if empty. The player's own regions, and unowned ones holding its
            // own unit, get nothing.
            for (int regionID = 1; regionID <= MapInfo.Instance.RegionCount; regionID++)
            {
                Player regionOwner = boardRulesManager.BoardState.OwnerForRegion(regionID);
                //allegedPlayer is assumed to be the one currently playing
                if (GetCurrentPlayerInfluenceValueForRegion(regionID, boardRulesManager) >= 0f)
                {
                    if (regionOwner == null)
                    {
                        //	expansion potential
                        if (boardRulesManager.BoardState.UnitForRegion(regionID) != null
                            && boardRulesManager.BoardState.UnitForRegion(regionID).Civilization != allegedPlayer.Civilization)
                        {
                            if (MapInfo.Instance.IsSea(regionID))
                            {
                                addIAAgent(regionID, new AISeaAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                            }
                            else
                            {
                                addIAAgent(regionID, new AIAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                            }
                        }
                        else if (boardRulesManager.BoardState.UnitForRegion(regionID) == null && !MapInfo.Instance.IsSea(regionID))
                        {
                            addIAAgent(regionID, new AITerritoryExtentionAgent(regionID, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));

                        }
                    }
                    else if (regionOwner != null && regionOwner != allegedPlayer)
                    {
                        //	battlefront
                        if (boardRulesManager.BoardState.UnitForRegion(regionID) != null)
                        {
                            addIAAgent(regionID, new AIAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                        }
                        else
                        {
                            addIAAgent(regionID, new AITerritoryExtentionAgent(regionID, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));
                        }
                    }
                }
                else
                {
                    // With a negative balance the player's own regions get a defence agent, and
                    // unowned land gets an assault agent at the expansion tendance whenever any
                    // unit stands there, including the player's own.
                    if (regionOwner == allegedPlayer)
                    {
                        //	defense potential
                        addIAAgent(regionID, new AIDefenseAgent(regionID, false, allegedPlayer, allegedPlayer.IA_Defense_Tendance));
                    }
                    else if (regionOwner == null)
                    {
                        if (!MapInfo.Instance.IsSea(regionID))
                        {
                            if (boardRulesManager.BoardState.UnitForRegion(regionID) != null)
                            {
                                addIAAgent(regionID, new AIAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));
                            }
                            else
                            {
                                addIAAgent(regionID, new AITerritoryExtentionAgent(regionID, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));
                            }
                        }
                        else
                        {
                            // Under a negative balance an unowned sea region only gets a sea
                            // assault agent when occupied; empty ones get none.
                            if(boardRulesManager.BoardState.UnitForRegion(regionID) != null)
                            {
                                addIAAgent(regionID, new AISeaAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                            }
                            
                        }
                    }
                    else if (regionOwner != null && regionOwner != allegedPlayer)
                    {
                        if (boardRulesManager.BoardState.UnitForRegion(regionID) != null)
                        {
                            addIAAgent(regionID, new AIAssaultAgent(regionID, allegedPlayer, allegedPlayer.IA_Fighting_Tendance));
                        }
                        else
                        {
                            addIAAgent(regionID, new AITerritoryExtentionAgent(regionID, allegedPlayer, allegedPlayer.IA_Expansion_Tendance));
                        }
                    }
                }

                // Independently of the classification above, every sea region bordering at least
                // one land region also gets a ship reuse agent at the larger of the expansion and
                // fighting tendances, so one region can hold several agents.
                if(MapInfo.Instance.IsSea(regionID))
                {
                    bool hasLandNeighbour = false;
                    int[] neighbours = MapInfo.Instance.GetNeighbours(regionID);
                    for(int i = 0; i < neighbours.Length; i++)
                    {
                        hasLandNeighbour |= !MapInfo.Instance.IsSea(neighbours[i]);
                    }

                    if (hasLandNeighbour)
                    {
                        addIAAgent(regionID, new AIShipsReuseAgent(regionID,
                                                        allegedPlayer,
                                                        System.Math.Max(allegedPlayer.IA_Expansion_Tendance, allegedPlayer.IA_Fighting_Tendance)));
                    }
                }
            }
        }

        private List<int> getNeighboursInfluenceRecursiveExtensionList(BoardRulesManager boardRulesManager, Unit currentlyTreatedUnit, int recursivityLevel, int regionID)
        {
            List<int> neighboursInfluenceRecursiveExtensionList = new List<int>();
            neighboursInfluenceRecursiveExtensionList.Add(regionID); //This region is controlled/influenced/...
            if (recursivityLevel > 0)
            {
                int[] neighbourRegions = MapInfo.Instance.GetNeighbours(regionID);
                for (int index = 0; index < neighbourRegions.Length; index++)
                {
                    if (boardRulesManager.CanMoveUnitToRegion(currentlyTreatedUnit, boardRulesManager.GetRegionForUnit(currentlyTreatedUnit), neighbourRegions[index]))
                    {
                        neighboursInfluenceRecursiveExtensionList.AddRange(getNeighboursInfluenceRecursiveExtensionList(boardRulesManager, currentlyTreatedUnit, recursivityLevel - 1, neighbourRegions[index]));
                    }
                }
            }
            return neighboursInfluenceRecursiveExtensionList;
        }

        //Reversed, label ownership do not have an influence value, the rest is calculated by checking the influence of allied&enemy soldiers. Right now "no" label ownership (null) is equivalent to "barbarians" label ownership
        public void InfluenceMapCalculation(BoardRulesManager boardRulesManager, bool usePathfindingInsteadOfDistance)
        {
            //Initialisation/Reset
            _extendedStrategicInfluenceMap.Clear();

            // Only Barbare, Monster and civilizations still playing get a map. Barbare and Monster
            // are always listed, and the ContainsKey check below keeps a civilization listed twice
            // from being added twice.
            List<CivilizationType> usedCivilizationTypes = new List<CivilizationType>();
            usedCivilizationTypes.Add(CivilizationType.Barbare);
            usedCivilizationTypes.Add(CivilizationType.Monster);

            foreach (Player player in boardRulesManager.BoardState.Players)
            {
                if (boardRulesManager.BoardState.IsPlayingCivilization(player.Civilization))
                {
                    usedCivilizationTypes.Add(player.Civilization);
                }
            }

            foreach (CivilizationType civilizationType in usedCivilizationTypes)
            {
                if (!_extendedStrategicInfluenceMap.ContainsKey(civilizationType))
                {
                    _extendedStrategicInfluenceMap.Add(civilizationType, new List<influenceDatas>());
                    // Each list gets a slot at index 0 plus one per region from 1 to RegionCount,
                    // so region IDs index it directly; any length other than 81 aborts the whole
                    // calculation with an exception.
                    _extendedStrategicInfluenceMap[civilizationType].Add(new influenceDatas(0.0f, 0));
                    for (int index = 1; index <= MapInfo.Instance.RegionCount; index++)
                    {
                        _extendedStrategicInfluenceMap[civilizationType].Add(new influenceDatas(0.0f, 0));    //0.0f for float variable, AND 0 for the unit number
                    }

                    if (_extendedStrategicInfluenceMap[civilizationType].Count != 81)
                    {
                        throw new System.Exception("[SubStrategicCPUController] unknown error during influence map calculation");
                    }
                }
            }

            //Influence map calculation algorithm going through all the units
            Unit[] units = boardRulesManager.BoardState.Units;
            // For each unit its reach is found first, then every region within that reach is
            // scored per sub-unit, keeping per civilization and region the highest value any
            // sub-unit produced.
            foreach (Unit currentlyTreatedUnit in units)
            {
                int currentUnitRegion = boardRulesManager.GetRegionForUnit(currentlyTreatedUnit); //Store the region of the currently treated unit
                // A ship starts with its own movement points as reach, even when empty; an army
                // starts at 0, so only its sub-units give it reach.
                int currentlyTreatedUnitMaxMovementPoints = currentlyTreatedUnit is Ship ? ((Ship)currentlyTreatedUnit).MovementPoints : 0; //ship control if a ship embarking (a) unit(s) to go to the SubUnits loop
                foreach (SubUnit subUnit in currentlyTreatedUnit.SubUnits)
                {
                    int tempCurrentlyTreatedUnitMaxMovementPoints = currentlyTreatedUnit is Ship ? (subUnit.MovementPoints + ((Ship)currentlyTreatedUnit).MovementPoints) : subUnit.MovementPoints;  //a ship might carry enough infantry soldiers to have a bigger range than the ship, it allows to have correct influence evaluation without going through a recursive region neighbourhood
                    // Keeps the largest reach: a ship with 3 points carrying a sub-unit with 1
                    // point reaches regions up to distance 4.
                    currentlyTreatedUnitMaxMovementPoints = currentlyTreatedUnitMaxMovementPoints > tempCurrentlyTreatedUnitMaxMovementPoints ? currentlyTreatedUnitMaxMovementPoints : tempCurrentlyTreatedUnitMaxMovementPoints;
                }

                for (int regionToTestID = 1; regionToTestID <= MapInfo.Instance.RegionCount; regionToTestID++)
                {
                    int distanceFromUnitToRegion = MapInfo.Instance.GetDistanceFromRegionToRegion(currentUnitRegion, regionToTestID); //Distance for spatial dissociations between two regions
                    // Regions beyond the unit's reach are skipped entirely, so they neither gain
                    // influence from it nor count it.
                    if (distanceFromUnitToRegion <= currentlyTreatedUnitMaxMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR)
                    {
                        foreach (SubUnit subUnit in currentlyTreatedUnit.SubUnits)
                        {
                            // Sub-units aboard a ship are scored with one extra movement point.
                            int testedMovementPoints = currentlyTreatedUnit is Ship ? subUnit.MovementPoints + 1 : subUnit.MovementPoints;
                            float calculatedInfluenceValue = 0.0f;
                            // The unit's own region always scores 1.0, before any movement check.
                            if (distanceFromUnitToRegion == 0)
                            {
                                calculatedInfluenceValue = 1.0f;
                            }
                            else if (testedMovementPoints <= 0)
                            {
                                calculatedInfluenceValue = 0.0f;
                            }
                            else
                            {
                                // Distance mode: within the sub-unit's own range the value falls
                                // linearly with distance; beyond it the value is 0.
                                if (!usePathfindingInsteadOfDistance)
                                {
                                    if (distanceFromUnitToRegion <= testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR)
                                    {
                                        calculatedInfluenceValue = getInfluenceLinearInterpolation(distanceFromUnitToRegion, testedMovementPoints);
                                    }
                                    else
                                    {
                                        calculatedInfluenceValue = 0.0f;
                                    }
                                }
                                else
                                {
                                    //To use the tile estimation for the search.
                                    int testedMovementPointsTimesRangeScaleFactor = testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR;
                                    // A zero result from GetNextRegion is treated as no region
                                    // found, both inside the loop and after it.
                                    int nextRegionToGoOn = 0;
                                    int turns = 0;

                                    Unit testingUnit = null;                                                    //A "fake" unit is created, as a means to contain a subunit of the right type (soldier or ship/up to 3 soldiers)     
                                    // The throwaway unit has the same type, label and civilization
                                    // as the real one, so the pathfinder is queried with the same
                                    // kind of unit holding only this sub-unit.
                                    if (currentlyTreatedUnit is Ship)
                                    {
                                        testingUnit = new Ship(currentlyTreatedUnit.Label, currentlyTreatedUnit.Civilization);
                                    }
                                    else
                                    {
                                        testingUnit = new Army(currentlyTreatedUnit.Label, currentlyTreatedUnit.Civilization);
                                    }
                                    testingUnit.AddSubUnit(subUnit);


                                    // This straight-line check uses the sub-unit's own scaled
                                    // range rather than the unit's overall reach; failing it
                                    // leaves nextRegionToGoOn at 0 and the value at 0.
                                    if (MapInfo.Instance.GetDistanceFromRegionToRegion(currentUnitRegion, regionToTestID) <= testedMovementPointsTimesRangeScaleFactor)
                                    {
                                        // turns starts at 0 and rises each time no region is
                                        // returned, up to the scaled movement points; the first
                                        // turns value that yields a region replaces distance in
                                        // the interpolation.
                                        do
                                        {
                                            // Only whether a region comes back matters here; the
                                            // returned region itself is not used further.
                                            nextRegionToGoOn = UnitPathfinder.Instance.GetNextRegion(testingUnit, boardRulesManager.BoardState, currentUnitRegion, regionToTestID, turns);
                                            if (nextRegionToGoOn == 0)
                                            {
                                                turns++;
                                            }
                                        }
                                        while (nextRegionToGoOn == 0 && turns <= testedMovementPointsTimesRangeScaleFactor);
                                    }

                                    if (nextRegionToGoOn != 0)
                                    {
                                        // Example: a region found at turns 1 with 3 movement
                                        // points gives 1 / 4 × (4 − 1) = 0.75.
                                        calculatedInfluenceValue = getInfluenceLinearInterpolation(turns, testedMovementPoints);
                                    }
                                    else
                                    {
                                        calculatedInfluenceValue = 0.0f;
                                    }
                                }
                            }
                            //Let's keep the greater value (remember that the units of different labels are not taken into account for the moment)
                            if (calculatedInfluenceValue > _extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluenceValue)
                            {
                                // Stored values only move upward from the initial 0, so a
                                // civilization's entry holds the best of all its sub-units, never
                                // a sum.
                                _extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluenceValue = calculatedInfluenceValue;
                            }
                        }

                        //To allow additional "dumb" test for ships: try the basic ship base points and add 1 for the ship ship as it exited the port during last turn
                        if (currentlyTreatedUnit is Ship)
                        {
                            // The extra ship test uses a newly built Ship of the same label and
                            // civilization, so it scores the ship by the MovementPoints such a new
                            // ship reports, independent of its cargo. Its distance mode applies no
                            // range cut beyond the outer reach check.
                            Ship tempShipCopy = new Ship(currentlyTreatedUnit.Label, currentlyTreatedUnit.Civilization);
                            float calculatedInfluenceValue = 0.0f;
                            int testedMovementPointsTimesRangeScaleFactor = tempShipCopy.MovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR;
                            if (!usePathfindingInsteadOfDistance)
                            {
                                if (distanceFromUnitToRegion == 0)
                                {
                                    calculatedInfluenceValue = 1.0f;
                                }
                                else if (testedMovementPointsTimesRangeScaleFactor <= 0)
                                {
                                    calculatedInfluenceValue = 0.0f;
                                }
                                else
                                {
                                    calculatedInfluenceValue = getInfluenceLinearInterpolation(distanceFromUnitToRegion, tempShipCopy.MovementPoints);
                                }
                            }
                            else
                            {
                                if (distanceFromUnitToRegion == 0)
                                {
                                    calculatedInfluenceValue = 1.0f;
                                }
                                else if (testedMovementPointsTimesRangeScaleFactor <= 0)
                                {
                                    calculatedInfluenceValue = 0.0f;
                                }
                                else
                                {
                                    //To use the tile estimation for the search.
                                    int testedMovementPoints = tempShipCopy.MovementPoints;
                                    int nextRegionToGoOn = 0;
                                    int turns = 0;

                                    if (MapInfo.Instance.GetDistanceFromRegionToRegion(currentUnitRegion, regionToTestID) <= testedMovementPoints)
                                    {
                                        do
                                        {
                                            nextRegionToGoOn = UnitPathfinder.Instance.GetNextRegion(tempShipCopy, boardRulesManager.BoardState, currentUnitRegion, regionToTestID, turns);
                                            if (nextRegionToGoOn == 0)
                                            {
                                                turns++;
                                            }
                                        }
                                        while (nextRegionToGoOn == 0 && turns <= testedMovementPoints);
                                    }

                                    if (nextRegionToGoOn != 0)
                                    {
                                        calculatedInfluenceValue = getInfluenceLinearInterpolation(turns, tempShipCopy.MovementPoints);
                                    }
                                    else
                                    {
                                        calculatedInfluenceValue = 0.0f;
                                    }
                                }
                            } 
                            //Let's keep the greater value (remember that the units of different labels are not taken into account for the moment)
                            if (calculatedInfluenceValue > _extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluenceValue)
                            {
                                _extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluenceValue = calculatedInfluenceValue;
                            }
                        }

                        // A unit is counted for a region whenever its civilization's stored value
                        // there is positive after the unit's pass, which includes value left there
                        // by earlier units of the same civilization.
                        if(_extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluenceValue > 0.0f)
                        {
                            _extendedStrategicInfluenceMap[(currentlyTreatedUnit.Civilization)][regionToTestID].InfluatingUnitsNumber++;
                        }
                    }
                }
            }
        }

        private float getInfluenceLinearInterpolation(int currentDistanceFromUnitToRegion, int testedMovementPoints)
        {
            // Linear falloff: (1 + m − d) / (1 + m), with m the movement points and d the distance
            // or turns. Distance 0 gives 1, distance m gives 1 / (m + 1), and for example m 2 and
            // d 1 give 2 / 3.
            return 1.0f / (1 + testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR) * (1 + testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR - (0 + currentDistanceFromUnitToRegion));
        }

        /// <summary>
        /// Returns the current player's influence minus the sum of every other mapped
        /// civilization's, Barbare and Monster included. Example: own 0.75, Barbare 0.5 and Monster
        /// 0 give 0.25. determineBattlefronts treats zero or more as favourable, so a region nobody
        /// reaches counts as favourable. A current civilization without a map entry only gets the
        /// negative sum.
        /// </summary>
        public float GetCurrentPlayerInfluenceValueForRegion(int regionID, BoardRulesManager boardRulesManager)
        {
            float currentPlayerInfluenceValue = 0.0f;
            foreach (KeyValuePair<CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
            {
                if (kvp.Key == boardRulesManager.GetCurrentPlayer().Civilization)
                {
                    currentPlayerInfluenceValue += kvp.Value[regionID].InfluenceValue;
                }
                else
                {
                    currentPlayerInfluenceValue -= kvp.Value[regionID].InfluenceValue;
                }
            }
            return currentPlayerInfluenceValue;
        }

        /// <summary>
        /// Copies, per mapped civilization, the stored value and unit count for the region into a
        /// new dictionary.
        /// </summary>
        public Dictionary<CivilizationType, KeyValuePair<float, int>> GetInfluenceValueForCivilizations(int regionID, BoardRulesManager boardRulesManager)
        {
            Dictionary<CivilizationType, KeyValuePair<float, int>> influenceValueForCivilizations = new Dictionary<CivilizationType, KeyValuePair<float, int>>();
            foreach (KeyValuePair<CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
            {
                influenceValueForCivilizations.Add(kvp.Key, new KeyValuePair<float, int>(kvp.Value[regionID].InfluenceValue, kvp.Value[regionID].InfluatingUnitsNumber));
            }
            return influenceValueForCivilizations;
        }

        /// <summary>
        /// Sums the unit counts of every civilization other than the current player's, Barbare and
        /// Monster included; a positive result lowers AITerritoryExtentionAgent's interest by 10%.
        /// </summary>
        public int GetThreateningUnitsNumberForRegion(int regionID, BoardRulesManager boardRulesManager)
        {
            int threateningUnitsNumber = 0;
            foreach(KeyValuePair<CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
            {
                if(kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
                {
                    threateningUnitsNumber += kvp.Value[regionID].InfluatingUnitsNumber;
                }
            }
            return threateningUnitsNumber;
        }

        private void cityMilitariesSupplies(BoardRulesManager boardRulesManager)
        {
            // Passing false limits the list to built cities of level above 0; the dictionary
            // returned is the economic controller's own, refilled by this call.
            Dictionary<City, int> availableCitiesList = SubEconomicCPUController.Instance.getAvailableCitiesList(boardRulesManager.BoardState, false);
            foreach (KeyValuePair<City, int> KVPCities in availableCitiesList)
            {
                // Each built city gets a defence agent with the true flag at the defence tendance.
                addIAAgent(KVPCities.Value, new AIDefenseAgent(KVPCities.Value, true, boardRulesManager.BoardState.CurrentPlayer, boardRulesManager.BoardState.CurrentPlayer.IA_Defense_Tendance));
            }
        }

        /// <summary>
        /// Counts the owned regions touched by any foreign influence, keeping built cities apart
        /// from the rest, and turns the ratios into the defence tendance. Expansion then follows
        /// from the remaining share and from the average number of own sub-units per owned region.
        /// </summary>
        private void playerTendanceVariations(BoardRulesManager boardRulesManager)
        {
            //logic: the less owned cities, and the less owned regions, the less taken into account the foreign influence in the tendance calculation
            List<int> currentOwnedRegions = boardRulesManager.GetCurrentOwnedRegions();
            int totalOwnedCity = 0;
            int citiesUnderInfluence = 0;

            int regionUnderInfluence = 0;

            bool playerLoses90PercentOfHisLands = false;

            foreach (int region in currentOwnedRegions)
            {
                // Only city sites with a built city (level above 0) go into the city ratio; level
                // 0 sites count as ordinary regions.
                if (MapInfo.Instance.IsCitySite(region) && boardRulesManager.BoardState.CityForRegion(region).Level > 0)
                {
                    totalOwnedCity++;

                    bool isOwnerRegionInfluenced = false;
                    // A civilization counts as influencing when its stored value is non-zero; the
                    // player's own influence never counts.
                    foreach (KeyValuePair<CivilizationType, KeyValuePair<float, int>> kvp in GetInfluenceValueForCivilizations(region, boardRulesManager))
                    {
                        if (kvp.Value.Key != 0.0f)
                        {
                            if (kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                isOwnerRegionInfluenced = true;

                                // Any foreign influence on the player's capital forces the defence
                                // tendance to 1, whatever the other ratios are.
                                if(boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization) == region)
                                {
                                    playerLoses90PercentOfHisLands = true;
                                }
                            }
                        }
                    }

                    if (isOwnerRegionInfluenced)
                    {
                        citiesUnderInfluence++;
                    }
                }
                else
                {
                    bool isOwnerRegionInfluenced = false;
                    foreach (KeyValuePair<CivilizationType, KeyValuePair<float, int>> kvp in GetInfluenceValueForCivilizations(region, boardRulesManager))
                    {
                        if (kvp.Value.Key != 0.0f)
                        {
                            if (kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                isOwnerRegionInfluenced = true;
                            }
                        }
                    }

                    if (isOwnerRegionInfluenced)
                    {
                        regionUnderInfluence++;
                    }
                }
            }
            //hypothesis: CityOwnershipRatio = 0.5; UnderInfluenceCityRatio = 0.5; RegionOwnershipRatio = 0.5; UnderInfluenceRegionRatio = 0.5;
            //result: balance between city and zone management
            if(!playerLoses90PercentOfHisLands)
            {
                // Averages two ratios, each between 0 and 1 because the counted items are a subset
                // of the divisor; Math.Max(1, ...) keeps an empty count from dividing by zero and
                // yields 0. Example: 10 owned regions with 4 non-city regions influenced and 2
                // cities with 1 influenced gives (4 / 10 + 1 / 2) / 2 = 0.45. The region ratio
                // divides by all owned regions, cities included.
                boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance = ((Convert.ToSingle(regionUnderInfluence) / Convert.ToSingle(Math.Max(1, currentOwnedRegions.Count))) 
                + (Convert.ToSingle(citiesUnderInfluence) / Convert.ToSingle(Math.Max(1, totalOwnedCity))))/ 2f; //less calculation, better for optimization (even if negligible)
            }
            else
            {
                boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance = 1f;
            }

            int regionsUnitsScore = 0;
            // Only units of the current player's civilization standing on its owned regions are
            // counted.
            foreach (int i in currentOwnedRegions)
            {
                if (boardRulesManager.GetUnitForRegion(i) != null &&
                    boardRulesManager.GetUnitForRegion(i).Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                {
                    regionsUnitsScore += boardRulesManager.GetUnitForRegion(i).SubUnits.Count;
                }
            }

            // Continuing the example, 15 own sub-units over 10 owned regions with defence 0.45
            // gives 0.55 × 1.5 / 5 = 0.165; a defence of 1 always gives 0.
            boardRulesManager.GetCurrentPlayer().IA_Expansion_Tendance = (1f - boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance) * 
                (Convert.ToSingle(regionsUnitsScore) / Convert.ToSingle(Math.Max(1, currentOwnedRegions.Count)) / Convert.ToSingle(5)); //five is the maximum number of unit per region
            
        }
    }
}
