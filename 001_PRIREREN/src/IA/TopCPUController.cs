using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.IA
{
    /// <summary>
    /// Plays the turn of a computer player. On its first move of a turn it asks the sub controllers
    /// for their agents, which hand their wishes back as requests (troops, recruits, ships, cities,
    /// buildings, defenses); the requests are then served by interest, one board action per
    /// PlayNextMove, and the turn is ended through BoardRulesManager.NextTurn once none is left.
    /// </summary>
    public class TopCPUController
    {
        #region Private Constants

        /// <summary>
        /// How far, in regions, a unit is looked for to answer a troop or ship request.
        /// </summary>
        private const int _PATHFINDER_RANGE = 4;

        #endregion

        #region Request

        private enum RequestType
        {
            SubUnits,
            Recruit,
            Ship,
            City,
            Building,
            Defense
        }

        private class CPURequest
        {
            public int ID;
            public RequestType Type;
            public int RegionID;
            public float Interest;
            public int SubUnitsNumber;
            public bool IsAssault;
            public bool IsGeneral;
            public bool WithPersonnage;
            public bool IsReuse;
            public Unit UnitToRecruit;
            public int RecruitRegion;
        }

        #endregion

        private static TopCPUController _instance;

        private List<CPURequest> _requests = new List<CPURequest>();   //sorted by decreasing interest
        private List<int> _reuseShipRegions = new List<int>();   //sea regions where a ship is wanted to carry troops
        private int _nextRequestID = 0;
        private bool _aiEnabled = true;
        private Player _turnPlayer = null;   //null until the turn in progress is planned
        private int _turnNumber = 0;

        public static TopCPUController Instance
        {
            get
            {
                _instance = _instance == null ? new TopCPUController() : _instance;
                return _instance;
            }
        }

        /// <summary>
        /// While false, PlayNextMove does nothing (the board's debug switch).
        /// </summary>
        public bool AIEnabled
        {
            get { return _aiEnabled; }
            set { _aiEnabled = value; }
        }

        #region Public Methods

        /// <summary>
        /// Called for each new game: forgets the turn in progress and the sub controllers' state.
        /// </summary>
        public void Reset()
        {
            _requests.Clear();
            _reuseShipRegions.Clear();
            _turnPlayer = null;
            SubStrategicCPUController.Instance.Reset();
            SubEconomicCPUController.Instance.Reset();
        }

        /// <summary>
        /// Called by the rules manager when the turn passes to the next player; the plan is made
        /// on the first move, after the turn's incomes and upkeep.
        /// </summary>
        public void StartTurn()
        {
            _turnPlayer = null;
        }

        /// <summary>
        /// Plays one move of the current player: one board action, or the end of its turn when no
        /// request can be served any more.
        /// </summary>
        public void PlayNextMove(BoardRulesManager boardRulesManager)
        {
            if (!_aiEnabled)
            {
                return;
            }

            // A game loaded or a turn begun without StartTurn is planned as well.
            if (_turnPlayer != boardRulesManager.GetCurrentPlayer() || _turnNumber != boardRulesManager.GetCurrentTurn())
            {
                planTurn(boardRulesManager);
            }

            while (_requests.Count > 0)
            {
                CPURequest request = _requests[0];
                bool finished;
                bool acted = executeRequest(request, boardRulesManager, out finished);
                if (finished)
                {
                    _requests.Remove(request);
                }
                if (acted)
                {
                    return;
                }
            }

            Logger.Log("[TopCPU] end of turn for " + boardRulesManager.GetCurrentPlayer().Civilization);
            _turnPlayer = null;
            boardRulesManager.NextTurn();
        }

        /// <summary>
        /// Asks for subUnitsNumber of our sub-units in the region. An assault attacks the region with
        /// the strongest stack next to it; a general request takes any sub-units, split off their
        /// stacks; withPersonnage wants a personnage among them. Returns the request's id.
        /// </summary>
        public int AddSubUnitsRequest(int subUnitsNumber, int regionID, float interest, bool isAssault, bool isGeneral, bool withPersonnage)
        {
            foreach (CPURequest request in _requests)
            {
                if (request.Type == RequestType.SubUnits && request.RegionID == regionID && request.IsAssault == isAssault
                    && request.IsGeneral == isGeneral && request.WithPersonnage == withPersonnage)
                {
                    request.SubUnitsNumber = Math.Max(request.SubUnitsNumber, subUnitsNumber);
                    raiseInterest(request, interest);
                    return request.ID;
                }
            }

            CPURequest newRequest = new CPURequest();
            newRequest.Type = RequestType.SubUnits;
            newRequest.RegionID = regionID;
            newRequest.SubUnitsNumber = subUnitsNumber;
            newRequest.IsAssault = isAssault;
            newRequest.IsGeneral = isGeneral;
            newRequest.WithPersonnage = withPersonnage;
            return addRequest(newRequest, interest);
        }

        /// <summary>
        /// Asks for the unit to be recruited at recruitRegion (a city, or the VDLM for a general)
        /// and placed at destinationRegion.
        /// </summary>
        public void AddRecruitRequest(Unit unitToRecruit, int recruitRegion, int destinationRegion, float interest)
        {
            CPURequest newRequest = new CPURequest();
            newRequest.Type = RequestType.Recruit;
            newRequest.UnitToRecruit = unitToRecruit;
            newRequest.RecruitRegion = recruitRegion;
            newRequest.RegionID = destinationRegion;
            addRequest(newRequest, interest);
        }

        /// <summary>
        /// Asks for one of our ships in the sea region, attacking what stands there. With reuse only
        /// the ships afloat are sent; otherwise a ship is recruited next to it when none can come.
        /// </summary>
        public void AddShipRequest(int regionID, float interest, bool reuse)
        {
            if (reuse && interest > 0f && !_reuseShipRegions.Contains(regionID))
            {
                _reuseShipRegions.Add(regionID);
            }

            foreach (CPURequest request in _requests)
            {
                if (request.Type == RequestType.Ship && request.RegionID == regionID)
                {
                    request.IsReuse &= reuse;
                    raiseInterest(request, interest);
                    return;
                }
            }

            CPURequest newRequest = new CPURequest();
            newRequest.Type = RequestType.Ship;
            newRequest.RegionID = regionID;
            newRequest.IsReuse = reuse;
            addRequest(newRequest, interest);
        }

        /// <summary>
        /// Asks for the city of the region to be founded, or upgraded by one level.
        /// </summary>
        public void addCityRequest(int regionID, float interest)
        {
            addRegionRequest(RequestType.City, regionID, interest);
        }

        public void addBuildingConstructionRequest(int regionID, float interest)
        {
            addRegionRequest(RequestType.Building, regionID, interest);
        }

        public void addDefenseConstructionRequest(int regionID, float interest)
        {
            addRegionRequest(RequestType.Defense, regionID, interest);
        }

        #endregion Public Methods

        #region Private Methods

        private void planTurn(BoardRulesManager boardRulesManager)
        {
            _requests.Clear();
            _reuseShipRegions.Clear();
            _turnPlayer = boardRulesManager.GetCurrentPlayer();
            _turnNumber = boardRulesManager.GetCurrentTurn();

            Logger.Log("[TopCPU] planning turn " + _turnNumber + " for " + _turnPlayer.Civilization);

            // The economic agents read the influence map made by the strategic report.
            SubStrategicCPUController.Instance.Rapport(boardRulesManager);
            SubStrategicCPUController.Instance.Proceed(boardRulesManager);
            SubEconomicCPUController.Instance.Proceed(boardRulesManager);

            Logger.Log("[TopCPU] " + _requests.Count + " requests");
        }

        private void addRegionRequest(RequestType type, int regionID, float interest)
        {
            foreach (CPURequest request in _requests)
            {
                if (request.Type == type && request.RegionID == regionID)
                {
                    raiseInterest(request, interest);
                    return;
                }
            }

            CPURequest newRequest = new CPURequest();
            newRequest.Type = type;
            newRequest.RegionID = regionID;
            addRequest(newRequest, interest);
        }

        /// <summary>
        /// Requests without interest (zero, or not a number) are not kept and get the id -1. The
        /// list stays sorted by interest, first come first served among equals.
        /// </summary>
        private int addRequest(CPURequest request, float interest)
        {
            if (!(interest > 0f))
            {
                return -1;
            }

            request.ID = _nextRequestID++;
            request.Interest = interest;
            int index = 0;
            while (index < _requests.Count && _requests[index].Interest >= interest)
            {
                index++;
            }
            _requests.Insert(index, request);
            return request.ID;
        }

        private void raiseInterest(CPURequest request, float interest)
        {
            if (interest > request.Interest)
            {
                _requests.Remove(request);
                addRequest(request, interest);
            }
        }

        /// <summary>
        /// Serves a request by at most one board action; the result tells whether one was done.
        /// finished is set when the request has nothing left to do or cannot be served.
        /// </summary>
        private bool executeRequest(CPURequest request, BoardRulesManager boardRulesManager, out bool finished)
        {
            finished = true;
            switch (request.Type)
            {
                case RequestType.SubUnits:
                    return request.IsAssault ? executeAssault(request, boardRulesManager) : executeSubUnitsGathering(request, boardRulesManager, out finished);
                case RequestType.Recruit:
                    return executeRecruit(request, boardRulesManager);
                case RequestType.Ship:
                    return executeShip(request, boardRulesManager);
                case RequestType.City:
                    return executeCity(request, boardRulesManager);
                case RequestType.Building:
                    return executeBuilding(request, boardRulesManager);
                case RequestType.Defense:
                    return executeDefense(request, boardRulesManager);
            }
            return false;
        }

        /// <summary>
        /// The strongest of our stacks next to the region goes in with every sub-unit that can still
        /// move; a fight goes through the board's HostileUnitEncountered.
        /// </summary>
        private bool executeAssault(CPURequest request, BoardRulesManager boardRulesManager)
        {
            BoardState boardState = boardRulesManager.BoardState;
            CivilizationType civilization = boardRulesManager.GetCurrentPlayer().Civilization;
            Unit target = boardState.UnitForRegion(request.RegionID);
            if (target != null && target.Civilization == civilization)
            {
                return false;
            }

            Unit attacker = null;
            int attackerRegion = 0;
            List<SubUnit> attackers = null;
            float strengthMax = -1f;
            foreach (int neighbour in MapInfo.Instance.GetNeighbours(request.RegionID))
            {
                Unit unit = boardState.UnitForRegion(neighbour);
                if (unit == null || unit.Civilization != civilization)
                {
                    continue;
                }
                List<SubUnit> movers = getMovers(unit, Unit.MAX_SUBUNITS, false, false);
                if (movers.Count == 0)
                {
                    continue;
                }
                // Only a ship attacks at sea; on land the movers go in as an army.
                Unit probe = MapInfo.Instance.IsSea(request.RegionID) ? unit : getProbe(unit, movers);
                if (!boardRulesManager.CanDropUnitToRegion(probe, request.RegionID))
                {
                    continue;
                }
                float strength = unit.UnitStrengthEvaluation(false);
                if (strength > strengthMax)
                {
                    strengthMax = strength;
                    attacker = unit;
                    attackerRegion = neighbour;
                    attackers = movers;
                }
            }

            if (attacker == null)
            {
                return false;
            }

            Logger.Log("[TopCPU] assault from " + attackerRegion + " to " + request.RegionID);
            return moveStep(boardRulesManager, attacker, attackers, request.RegionID);
        }

        /// <summary>
        /// Brings our nearest sub-units one region closer to the requested one, until the request
        /// is met or no unit can come any more.
        /// </summary>
        private bool executeSubUnitsGathering(CPURequest request, BoardRulesManager boardRulesManager, out bool finished)
        {
            finished = true;
            BoardState boardState = boardRulesManager.BoardState;
            CivilizationType civilization = boardRulesManager.GetCurrentPlayer().Civilization;

            Unit present = boardState.UnitForRegion(request.RegionID);
            int presentCount = 0;
            bool personnageMissing = request.WithPersonnage;
            if (present != null && present.Civilization == civilization)
            {
                presentCount = present.SubUnits.Count;
                personnageMissing &= !present.ContainsPersonnage();
            }

            int wanted = Math.Min(Math.Max(request.SubUnitsNumber - presentCount, personnageMissing ? 1 : 0), Unit.MAX_SUBUNITS - presentCount);
            if (wanted <= 0)
            {
                return false;
            }

            Unit[] units = boardState.Units;
            for (int range = 1; range <= _PATHFINDER_RANGE; range++)
            {
                foreach (Unit unit in units)
                {
                    if (unit == present || unit.Civilization != civilization)
                    {
                        continue;
                    }
                    int unitRegion = boardState.RegionForUnit(unit);
                    if (MapInfo.Instance.GetDistanceFromRegionToRegion(unitRegion, request.RegionID) > range)
                    {
                        continue;
                    }
                    List<SubUnit> movers = getMovers(unit, wanted, request.IsGeneral, personnageMissing);
                    if (movers.Count == 0)
                    {
                        continue;
                    }
                    // A ship is searched as itself: the pathfinder lands its cargo where it goes ashore.
                    Unit probe = unit is Ship ? unit : getProbe(unit, movers);
                    int nextRegion = UnitPathfinder.Instance.GetNextRegion(probe, boardState, unitRegion, request.RegionID, range);
                    if (nextRegion == 0 || (unit is Ship && MapInfo.Instance.IsSea(nextRegion) && unit.MovementPoints < 1))
                    {
                        continue;
                    }

                    Logger.Log("[TopCPU] " + movers.Count + " sub-units from " + unitRegion + " to " + nextRegion + " for " + request.RegionID);
                    if (moveStep(boardRulesManager, unit, movers, nextRegion))
                    {
                        finished = false;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }

        private bool executeRecruit(CPURequest request, BoardRulesManager boardRulesManager)
        {
            Unit unit = request.UnitToRecruit;
            List<SubUnit> subUnits = unit.SubUnits;

            // A general alone comes from the VDLM, which must still offer him.
            if (unit is Army && subUnits.Count == 1 && subUnits[0] is General && MapInfo.Instance.VDLMRegions.ContainsKey(request.RecruitRegion))
            {
                VDLM vdlm = boardRulesManager.GetVDLMForRegion(request.RecruitRegion);
                General general = subUnits[0] as General;
                if (vdlm == null || !vdlm.GeneralToSoldList.Contains(general) || !boardRulesManager.CanBuyGeneral(general, vdlm)
                    || !boardRulesManager.CanRecruitSubUnitSetToRegion(request.RecruitRegion, request.RegionID, subUnits, false))
                {
                    return false;
                }
                Logger.Log("[TopCPU] general bought at " + request.RecruitRegion + " for " + request.RegionID);
                boardRulesManager.BuyGeneralToVDLM(unit as Army, request.RecruitRegion, request.RegionID);
                return true;
            }

            if (!boardRulesManager.CanRecruitSubUnitSetToRegion(request.RecruitRegion, request.RegionID, subUnits, unit is Ship))
            {
                return false;
            }
            Logger.Log("[TopCPU] recruit at " + request.RecruitRegion + " for " + request.RegionID);
            boardRulesManager.RecruitUnit(unit, request.RecruitRegion, request.RegionID);
            return true;
        }

        /// <summary>
        /// Sails our nearest ship one region closer (ships move one region a turn), or else recruits one from a city of ours with a
        /// fort next to the region.
        /// </summary>
        private bool executeShip(CPURequest request, BoardRulesManager boardRulesManager)
        {
            BoardState boardState = boardRulesManager.BoardState;
            Player player = boardRulesManager.GetCurrentPlayer();
            Unit present = boardState.UnitForRegion(request.RegionID);
            if (present != null && present.Civilization == player.Civilization)
            {
                return false;
            }

            // An empty ship stands for the sailing ones, so their cargo never leads them ashore.
            Ship probe = new Ship(string.Empty, player.Civilization);
            Unit[] units = boardState.Units;
            for (int range = 1; range <= _PATHFINDER_RANGE; range++)
            {
                foreach (Unit unit in units)
                {
                    if (!(unit is Ship) || unit.Civilization != player.Civilization || unit.MovementPoints < 1)
                    {
                        continue;
                    }
                    // A ship waiting for troops where they want one is only taken for an assault.
                    int unitRegion = boardState.RegionForUnit(unit);
                    if ((request.IsReuse && _reuseShipRegions.Contains(unitRegion))
                        || MapInfo.Instance.GetDistanceFromRegionToRegion(unitRegion, request.RegionID) > range)
                    {
                        continue;
                    }
                    int nextRegion = UnitPathfinder.Instance.GetNextRegion(probe, boardState, unitRegion, request.RegionID, range);
                    if (nextRegion == 0)
                    {
                        continue;
                    }

                    Logger.Log("[TopCPU] ship from " + unitRegion + " to " + nextRegion + " for " + request.RegionID);
                    return boardRulesManager.MoveUnit(unit, nextRegion);
                }
            }

            if (request.IsReuse || present != null)
            {
                return false;
            }

            foreach (int neighbour in MapInfo.Instance.GetNeighbours(request.RegionID))
            {
                City city = ownCity(neighbour, boardRulesManager);
                if (city != null && city.CanRecruitShip())
                {
                    Ship ship = new Ship(string.Empty, player.Civilization);
                    if (boardRulesManager.CanRecruitSubUnitSetToRegion(neighbour, request.RegionID, ship.SubUnits, true))
                    {
                        Logger.Log("[TopCPU] ship recruit at " + neighbour + " for " + request.RegionID);
                        boardRulesManager.RecruitUnit(ship, neighbour, request.RegionID);
                        return true;
                    }
                }
            }
            return false;
        }

        private bool executeCity(CPURequest request, BoardRulesManager boardRulesManager)
        {
            City city = boardRulesManager.GetCityForRegion(request.RegionID);
            if (city.Level == 0)
            {
                if (!boardRulesManager.CanBuildCity(request.RegionID))
                {
                    return false;
                }
                Logger.Log("[TopCPU] city built at " + request.RegionID);
                boardRulesManager.BuildCity(request.RegionID);
                // The scenario may refuse the construction.
                return city.Level > 0;
            }
            if (!boardRulesManager.CanUpgradeCity(request.RegionID))
            {
                return false;
            }
            Logger.Log("[TopCPU] city upgraded at " + request.RegionID);
            boardRulesManager.UpgradeCity(request.RegionID);
            return true;
        }

        private bool executeBuilding(CPURequest request, BoardRulesManager boardRulesManager)
        {
            City city = ownCity(request.RegionID, boardRulesManager);
            if (city == null)
            {
                return false;
            }

            List<BuildingType> affordable = city.GetNoBuildedBuildings().FindAll(building => boardRulesManager.CanBuyBuildingForCity(city, building));
            if (affordable.Count == 0)
            {
                return false;
            }

            BuildingType chosen = affordable[RandomGenerator.Instance.Next(affordable.Count)];
            Logger.Log("[TopCPU] " + chosen + " built at " + request.RegionID);
            boardRulesManager.BuyBuildingAtCity(city, chosen);
            return true;
        }

        private bool executeDefense(CPURequest request, BoardRulesManager boardRulesManager)
        {
            City city = ownCity(request.RegionID, boardRulesManager);
            if (city == null || city.DefenseLevel >= City.MAX_DEFENSE_LEVEL || !boardRulesManager.CanBuyDefensesForCity(city, city.DefenseLevel + 1))
            {
                return false;
            }

            Logger.Log("[TopCPU] defenses raised at " + request.RegionID);
            boardRulesManager.BuyDefensesForCity(city, city.DefenseLevel + 1);
            return true;
        }

        /// <summary>
        /// The built city of the region when the current player holds it, else null.
        /// </summary>
        private City ownCity(int regionID, BoardRulesManager boardRulesManager)
        {
            if (!MapInfo.Instance.IsCitySite(regionID) || boardRulesManager.BoardState.OwnerForRegion(regionID) != boardRulesManager.GetCurrentPlayer())
            {
                return null;
            }
            City city = boardRulesManager.GetCityForRegion(regionID);
            return city.Level > 0 ? city : null;
        }

        /// <summary>
        /// The sub-units of the unit that can still move, at most number of them: with
        /// withPersonnage its personnage first (none without one), then the others, and for a
        /// request that is not a general one its personnage last.
        /// </summary>
        private List<SubUnit> getMovers(Unit unit, int number, bool isGeneral, bool withPersonnage)
        {
            List<SubUnit> movers = new List<SubUnit>();
            Personnage personnage = unit.GetPersonnage();
            if (withPersonnage)
            {
                if (personnage == null || personnage.MovementPoints < 1)
                {
                    return movers;
                }
                movers.Add(personnage);
            }

            foreach (SubUnit subUnit in unit.SubUnits)
            {
                if (movers.Count < number && subUnit.MovementPoints > 0 && !(subUnit is Personnage))
                {
                    movers.Add(subUnit);
                }
            }

            // A general request leaves the personnage with its stack unless it stands alone.
            if (!withPersonnage && personnage != null && personnage.MovementPoints > 0 && movers.Count < number
                && (!isGeneral || movers.Count == 0))
            {
                movers.Add(personnage);
            }
            return movers;
        }

        /// <summary>
        /// A stand-in army of the movers, for the checks of a move that leaves their unit.
        /// </summary>
        private Army getProbe(Unit unit, List<SubUnit> movers)
        {
            Army probe = new Army(string.Empty, unit.Civilization);
            foreach (SubUnit subUnit in movers)
            {
                probe.AddSubUnit(subUnit);
            }
            return probe;
        }

        /// <summary>
        /// One step into a neighbour region: the whole unit moves, a ship sails with its cargo,
        /// or the movers are split off (an army is never emptied by a split).
        /// </summary>
        private bool moveStep(BoardRulesManager boardRulesManager, Unit unit, List<SubUnit> movers, int destinationRegion)
        {
            if (unit is Ship)
            {
                return MapInfo.Instance.IsSea(destinationRegion) ? boardRulesManager.MoveUnit(unit, destinationRegion) : boardRulesManager.SplitUnit(unit, movers, destinationRegion);
            }
            if (movers.Count == unit.SubUnits.Count)
            {
                return boardRulesManager.MoveUnit(unit, destinationRegion);
            }
            return boardRulesManager.SplitUnit(unit, movers, destinationRegion);
        }

        #endregion Private Methods
    }
}
