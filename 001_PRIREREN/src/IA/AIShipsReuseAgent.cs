/*
 * Keeps a ship stationed in a sea region: each step the agent is done once any Ship stands there,
 * and otherwise it asks TopCPUController for a ship at that region. The request's interest rises
 * with the number of the player's own sub-units on the surrounding land regions. It drops to zero
 * when there are none.
 */
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.IA
{
    public class AIShipsReuseAgent : AIAgent
    {
        private int _regionID;

        public AIShipsReuseAgent(int regionID, Player allegedPlayer, float tendance) : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AISRA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0f)
            {
                return true;
            }

            return shipReuse();
        }

        private bool shipReuse()
        {
            // A Ship of any civilization satisfies this check, not only one of the agent player.
            if (_boardRulesManager.GetUnitForRegion(_regionID) != null && _boardRulesManager.GetUnitForRegion(_regionID) is Ship)
            {
                return true;
            }
            else
            {
                Logger.Log("[AISRA] requesting ship at " + _regionID);
                TopCPUController.Instance.AddShipRequest(_regionID, interestCalculation(), true);
            }

            return false;
        }

        private float interestCalculation()
        {
            float ret = Tendance;
            int[] neighbourRegions = MapInfo.Instance.GetNeighbours(_regionID);
            List<int> testedRegions = new List<int>();
            for (int i = 0; i < neighbourRegions.Length; i++)
            {
                testedRegions.Add(neighbourRegions[i]);
            }

            testedRegions.Add(_regionID);
            // Removing sea regions also removes the region itself when it is sea, so only adjacent
            // land regions are scored.
            testedRegions.RemoveAll(region => MapInfo.Instance.IsSea(region));

            int regionsUnitsScore = 0;
            foreach (int i in testedRegions)
            {
                if (_boardRulesManager.GetUnitForRegion(i) != null &&
                    _boardRulesManager.GetUnitForRegion(i).Civilization == _allegedPlayer.Civilization)
                {
                    regionsUnitsScore += _boardRulesManager.GetUnitForRegion(i).SubUnits.Count;
                }
            }

            if(regionsUnitsScore > 0)
            {
                // Adds one fifth of a sub-unit per scored land region: 4 own sub-units over 2 land
                // regions with tendance 0.6 gives 0.6 × (1 + 4 / 10) = 0.84. A positive score
                // needs at least one scored region, so the divisor is never zero.
                ret *= 1f + System.Convert.ToSingle(regionsUnitsScore) / System.Convert.ToSingle(testedRegions.Count * 5);
            }
            else
            {
                // With no own sub-units nearby the interest is zero, and shipReuse still places
                // its request with that value.
                ret = 0f;
            }

            return ret;
        }
    }
}
