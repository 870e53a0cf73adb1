/*
 * Decides, for one target region, whether to gather the player's units in a neighbouring region or
 * to launch an assault on the target. NextStep calls pileUpUnits, which compares the usable
 * neighbours from getRefinedNeighbourRegions with the unit in the target. It then either calls
 * launchAssault or asks TopCPUController for five sub-units at the strongest neighbour.
 * interestCalculation raises the tendance by 10% for each advantage of the target.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.IA
{
    public class AIAssaultAgent : AIAgent
    {

        /// <summary>
        /// The target region; its neighbours are the staging areas.
        /// </summary>
        private int _regionID = 0;

        public AIAssaultAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            this._regionID = regionID;

            Logger.Log("[AIAA] creation at " + regionID + ", tendance: " + tendance);
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return pileUpUnits();
        }

        #endregion Public Methods

        #region Private Methods

        private bool pileUpUnits()
        {
            // Staging candidates: non-enemy neighbours, whether or not they hold a unit.
            List<int> neighbours = this.getRefinedNeighbourRegions(false);

            String strRegions = String.Empty;

            foreach (int id in neighbours)
            {
                strRegions += id + " ";
            }

            if (neighbours.Count > 0)
            {
                // Strength of whatever unit sits in the target, evaluated with the true flag; zero
                // when the target is empty.
                float defensiveStrength = (this._boardRulesManager.BoardState.UnitForRegion(this._regionID) != null ? this._boardRulesManager.BoardState.UnitForRegion(this._regionID).UnitStrengthEvaluation(true) : 0);
                // Defaults to the first candidate, which stays the choice if no candidate holds a
                // unit.
                int strongestRegion = neighbours[0];
                // Starts at 0 with a >= test, so any neighbouring unit, even one of strength 0,
                // can become strongest, and ties go to the later region.
                float strengthMax = 0;
                // Starts at 5 and only drops, so it stays 5 when each neighbouring unit has at
                // least five sub-units or when there is none.
                int minSubUnits = 5;

                foreach (int neigh in neighbours)
                {
                    if (this._boardRulesManager.BoardState.UnitForRegion(neigh) != null)
                    {
                        if (this._boardRulesManager.BoardState.UnitForRegion(neigh).UnitStrengthEvaluation(false) >= strengthMax)
                        {
                            strengthMax = this._boardRulesManager.BoardState.UnitForRegion(neigh).UnitStrengthEvaluation(false);
                            strongestRegion = neigh;
                        }

                        if (this._boardRulesManager.BoardState.UnitForRegion(neigh).SubUnits.Count < minSubUnits)
                        {
                            minSubUnits = this._boardRulesManager.BoardState.UnitForRegion(neigh).SubUnits.Count;
                        }
                    }
                }

                // The checks run in order and the first match launches; here the strongest
                // neighbour at least matches the defender, for example attack 3.5 against defence
                // 3.0.
                if (this._boardRulesManager.BoardState.UnitForRegion(this._regionID) != null && this._boardRulesManager.BoardState.UnitForRegion(strongestRegion) != null && defensiveStrength <= this._boardRulesManager.BoardState.UnitForRegion(strongestRegion).UnitStrengthEvaluation(false))
                {
                    Logger.Log("[AIAA] start assault at " + this._regionID + " with strength domination, defense: " + defensiveStrength + ", attack: " + this._boardRulesManager.BoardState.UnitForRegion(strongestRegion).UnitStrengthEvaluation(false));

                    //lancio il processo di assalto
                    return this.launchAssault();
                }

                // An empty target goes straight to launchAssault, which returns false if no
                // neighbour holds a unit.
                if (this._boardRulesManager.BoardState.UnitForRegion(this._regionID) == null)
                {
                    //attacco la regione incustodita
                    return this.launchAssault();
                }

                // Only taken when some neighbour holds a unit, so launchAssault has a candidate.
                if (minSubUnits == 5 && this._boardRulesManager.BoardState.UnitForRegion(strongestRegion) != null)
                {
                    Logger.Log("[AIAA] start assault at " + this._regionID + " with engorged periphery");
                    return this.launchAssault();
                }

                // A strongest neighbour holding exactly five sub-units also launches.
                if (this._boardRulesManager.BoardState.UnitForRegion(strongestRegion) != null && this._boardRulesManager.BoardState.UnitForRegion(strongestRegion).SubUnits.Count == 5)
                {
                    Logger.Log("[AIAA] start assault at " + this._regionID + " with maximum strength reached");
                    return this.launchAssault();
                }

                // Fires when region id times current turn times the civilization's enum value is
                // divisible by 3 (for example 4*6*2=48), the strongest neighbour has at least
                // three sub-units, and owned sub-units divided by owned regions is at least 2.
                if (((this._regionID * this._boardRulesManager.BoardState.CurrentTurn * (int)this.AllegedPlayer.Civilization) % 3) == 0 && this._boardRulesManager.BoardState.UnitForRegion(strongestRegion) != null && this._boardRulesManager.BoardState.UnitForRegion(strongestRegion).SubUnits.Count >= 3 && (this._boardRulesManager.GetOwnedSubUnitsNumber(this._allegedPlayer.Civilization) / this._boardRulesManager.GetOwnedRegionsNumberForPlayer(this._allegedPlayer)) >= 2)
                {
                    Logger.Log("[AIAA] start assault at " + this._regionID + " because timeout");
                    return this.launchAssault();
                }

                // No trigger matched: ask for five sub-units at the staging region and report
                // false.
                TopCPUController.Instance.AddSubUnitsRequest(5, strongestRegion, this.interestCalculation(), false, false, false);
            }

            // Also reached when there is no candidate neighbour, in which case no request is made.
            return false;
        }

        /// <summary>
        /// Only neighbours holding a unit are kept, so neighbours[0] has a unit to seed the
        /// maximum. The strongest one (the first on ties, since the test is strict &gt;) sets how
        /// many sub-units are requested for the target, with 1.5 times the interest and the first
        /// flag true. Zero sub-units returns false.
        /// </summary>
        private bool launchAssault()
        {
            List<int> neighbours = this.getRefinedNeighbourRegions(true);

            if (neighbours.Count > 0)
            {
                float strengthMax = this._boardRulesManager.BoardState.UnitForRegion(neighbours[0]).UnitStrengthEvaluation(false);
                int numberOfSubunitsMax = this._boardRulesManager.BoardState.UnitForRegion(neighbours[0]).SubUnits.Count;

                foreach (int neigh in neighbours)
                {
                    if (this._boardRulesManager.BoardState.UnitForRegion(neigh) != null && this._boardRulesManager.BoardState.UnitForRegion(neigh).UnitStrengthEvaluation(false) > strengthMax)
                    {
                        strengthMax = this._boardRulesManager.BoardState.UnitForRegion(neigh).UnitStrengthEvaluation(false);
                        numberOfSubunitsMax = this._boardRulesManager.BoardState.UnitForRegion(neigh).SubUnits.Count;
                    }
                }

                if (numberOfSubunitsMax > 0)
                {
                    TopCPUController.Instance.AddSubUnitsRequest(numberOfSubunitsMax, this._regionID, this.interestCalculation() * 1.5f, true, false, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Multiplies the tendance by 1.1 for each of four properties of the target: owned by a
        /// playing civilization, a city site, a capital, and this civilization's VDLM region. All
        /// four give 1.1^4, about 1.4641 times.
        /// </summary>
        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;

            //Se la regione è in mano a un'altra civiltà giocante
            if (this._boardRulesManager.BoardState.OwnerForRegion(this._regionID) != null && this._boardRulesManager.BoardState.IsPlayingCivilization(this._boardRulesManager.BoardState.OwnerForRegion(this._regionID).Civilization))
            {
                tmpTendance *= 1.1f;
            }
            //Se ha un sito di città
            if (MapInfo.Instance.IsCitySite(this._regionID))
            {
                tmpTendance *= 1.1f;
            }
            //Se è attorno ad una capitale
            if (this._boardRulesManager.IsCapital(this._regionID))
            {
                tmpTendance *= 1.1f;
            }
            //Se è attorno al VDLM
            if (MapInfo.Instance.GetVDLMRegionForCivilization(this._allegedPlayer.Civilization) == (this._regionID))
            {
                tmpTendance *= 1.1f;
            }

            return tmpTendance;
        }

        /// <summary>
        /// Keeps a neighbour only if all of these hold: it is owned by this player or is unowned
        /// sea; it holds no unit or one of this civilization; it faces at most one threatening
        /// unit; it holds a unit when onlyRegionsWithUnits is set. When it holds a unit, the
        /// pathfinder must also return a non-zero next region from it toward the target.
        /// </summary>
        private List<int> getRefinedNeighbourRegions(bool onlyRegionsWithUnits)
        {
            int[] neighbours = MapInfo.Instance.GetNeighbours(this._regionID);
            List<int> tmpNeighbours = new List<int>();

            for (int i = 0; i < neighbours.Length; i++)
            {
                //prendo le info di ogni regione
                int region_id = neighbours[i];
                Player neighPlayer = this._boardRulesManager.BoardState.OwnerForRegion(region_id);
                Unit neighUnit = this._boardRulesManager.BoardState.UnitForRegion(region_id);

                //selezione le regioni non nemiche piu' interessanti per l'assalto
                if (neighPlayer == null || neighPlayer == this._allegedPlayer)
                {
                    // Unowned land is dropped here, while unowned sea passes.
                    if (neighPlayer != null || MapInfo.Instance.IsSea(region_id))
                    {
                        if (neighUnit == null || neighUnit.Civilization == this._allegedPlayer.Civilization)
                        {
                            if (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(region_id,this._boardRulesManager) <= 1)
                            {
                                if (neighUnit != null || !onlyRegionsWithUnits)
                                {
                                    if (neighUnit == null || UnitPathfinder.Instance.GetNextRegion(neighUnit, this._boardRulesManager.BoardState, region_id, this._regionID, 1) != 0)
                                    {
                                        tmpNeighbours.Add(region_id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return tmpNeighbours;
        }

        #endregion Private Methods
    }
}
