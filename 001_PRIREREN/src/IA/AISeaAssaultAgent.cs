/*
 * Drives one AI agent aimed at a region through a sea assault, turning the state of the adjacent
 * sea regions into ship requests sent to TopCPUController. Each step it collects the sea
 * neighbours that are empty or hold the agent player's own unit. If one of them already holds an
 * allied Ship, it asks for a ship at the target region itself with a 1.5 times interest and
 * reports the step as done. Otherwise it asks for a ship at a randomly picked candidate neighbour
 * and returns false. The interest grows with the size of the unit standing in the target region.
 */
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.IA
{
    public class AISeaAssaultAgent : AIAgent
    {
        /// <summary>
        /// Target region of the assault; every neighbour check and every request is computed from
        /// it.
        /// </summary>
        private int _regionID;

        public AISeaAssaultAgent(int regionID, Player allegedPlayer, float tendance) : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AISAA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            // Returning true reports the agent as finished, so a zero tendance ends it without
            // placing any request.
            if (Tendance == 0f)
            {
                return true;
            }

            return GetShip();
        }

        private bool GetShip()
        {
            List<int> neighbourRegions = getRefinedNeighbourRegions(false);
            if (neighbourRegions.Count > 0)
            {
                List<int> alliedShipRegion = new List<int>();
                foreach (int i in neighbourRegions)
                {
                    // Only ships of the agent player's civilization count here; foreign-held
                    // neighbours were already left out by getRefinedNeighbourRegions, so this step
                    // only drops armies and empty regions.
                    if (_boardRulesManager.BoardState.UnitForRegion(i) != null && _boardRulesManager.BoardState.UnitForRegion(i) is Ship &&
                        _boardRulesManager.BoardState.UnitForRegion(i).Civilization == _allegedPlayer.Civilization)
                    {
                        alliedShipRegion.Add(i);
                    }
                }

                if (alliedShipRegion.Count > 0)
                {
                    return launchAssault();
                }
                else
                {
                    // With no allied ship adjacent, one candidate sea neighbour is picked at
                    // random and a ship is requested there at the plain interest, and GetShip
                    // returns false.
                    TopCPUController.Instance.AddShipRequest(neighbourRegions[RandomGenerator.Instance.Next(neighbourRegions.Count)], interestCalculation(), false);
                }
            }
            else
            {
                Logger.Log("[AISAA] can't start assault at " + _regionID + ", no valid neighbour found");
            }

            return false;
        }

        private bool launchAssault()
        {
            // Passing true also drops empty sea regions, leaving only neighbours held by the
            // player's own civilization; an allied-ship region found in GetShip always passes this
            // filter, so the list is non-empty whenever GetShip calls this method.
            List<int> neighbourRegions = getRefinedNeighbourRegions(true);
            if (neighbourRegions.Count > 0)
            {
                Logger.Log("[AISAA] launch assault at" + _regionID + ", tendance: " + (interestCalculation() * 1.5f));
                // Example: tendance 0.5 and a target unit with 3 sub-units give 0.5 × 1.3 × 1.5 =
                // 0.975 as the request interest.
                TopCPUController.Instance.AddShipRequest(_regionID, interestCalculation() * 1.5f, false);
                return true;
            }
            else
            {
                Logger.Log("[AISAA] can't start assault at " + _regionID + ", no ship found");
            }
            

            return false;
        }

        private float interestCalculation()
        {
            float ret = Tendance;
            if (_boardRulesManager.GetUnitForRegion(_regionID) != null )
            {
                // Adds 10% per sub-unit of whatever unit occupies the target region, whatever its
                // civilization; an empty target region leaves the plain tendance.
                ret *= 1f + 0.1f * _boardRulesManager.GetUnitForRegion(_regionID).SubUnits.Count;
            }

            return ret;
        }

        /// <summary>
        /// Returns the sea neighbours of the target region that are empty or held by the agent
        /// player's civilization, and with onlyRegionsWithUnits set the empty ones are dropped too.
        /// Land neighbours and sea regions held by other civilizations are never returned.
        /// </summary>
        private List<int> getRefinedNeighbourRegions(bool onlyRegionsWithUnits)
        {
            int[] neighbourRegions = MapInfo.Instance.GetNeighbours(_regionID);
            List<int> ret = new List<int>();

            for(int i = 0; i < neighbourRegions.Length; i++)
            {
                int tmpNeighbour = neighbourRegions[i];
                if(MapInfo.Instance.IsSea(tmpNeighbour))
                {
                    if(_boardRulesManager.GetUnitForRegion(tmpNeighbour) == null || _boardRulesManager.GetUnitForRegion(tmpNeighbour).Civilization == _allegedPlayer.Civilization)
                    {
                        if (!onlyRegionsWithUnits || _boardRulesManager.GetUnitForRegion(tmpNeighbour) != null)
                        {
                            ret.Add(tmpNeighbour);
                        }
                    }
                }
            }

            return ret;
        }
    }
}
