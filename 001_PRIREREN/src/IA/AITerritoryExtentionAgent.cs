/*
 * Pushes the AI to take a land region by asking TopCPUController for one sub-unit there each step,
 * until the region belongs to the agent player. The request's interest starts from the tendance
 * and is scaled by the region's income, city site, neighbour count, contact with the player's
 * regions, threat from the strategic influence map and whether it is the civilization's VDLM
 * region. Sea regions always get zero interest.
 */
using PRIREREN.Enums;

namespace PRIREREN.IA
{
    public class AITerritoryExtentionAgent : AIAgent
    {
        private int _regionID;

        public AITerritoryExtentionAgent(int regionID, Player allegedPlayer, float tendance) : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AITEA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0f)
            {
                return true;
            }

            return reachTerritory();
        }

        private bool reachTerritory()
        {
            // Ownership by the agent player is the only condition that ends this agent, apart from
            // a zero tendance.
            if (_boardRulesManager.BoardState.OwnerForRegion(_regionID) == _allegedPlayer)
            {
                return true;
            }
            else
            {
                int toAskSoldiers = 1;
                Logger.Log("[AITEA] requesting " + toAskSoldiers + " at " + _regionID);
                TopCPUController.Instance.AddSubUnitsRequest(toAskSoldiers, _regionID, interestCalculation(), false, true, false);
            }

            return false;
        }

        private float interestCalculation()
        {
            float ret = Tendance;

            if(MapInfo.Instance.IsSea(_regionID))
            {
                return 0f;
            }

            int[] neighbours = MapInfo.Instance.GetNeighbours(_regionID);

            // Income adds a thousandth per point. Example with tendance 0.5 and income 200: 0.6,
            // then 0.66 for a city site, 0.726 for more than one neighbour, 0.7986 for a bordering
            // owned region and 0.71874 if threatened.
            ret *= 1f + System.Convert.ToSingle(MapInfo.Instance.GetRegionIncome(_regionID)) / 1000f;

            if(MapInfo.Instance.IsCitySite(_regionID))
            {
                ret *= 1.1f;
            }

            if(neighbours.Length > 1)
            {
                ret *= 1.1f;
            }

            bool isConnected = false;
            for(int i = 0; i < neighbours.Length; i++)
            {
                if(_boardRulesManager.BoardState.OwnerForRegion(neighbours[i]) != null && _boardRulesManager.BoardState.OwnerForRegion(neighbours[i]) == _allegedPlayer)
                {
                    isConnected = true;
                }
            }

            if(isConnected)
            {
                ret *= 1.1f;
            }

            // Reads the influence map as last built by InfluenceMapCalculation; any unit of
            // another civilization counted there for this region lowers the interest by 10%.
            if (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(_regionID, _boardRulesManager) > 0)
            {
                ret *= 0.9f;
            }

            if (MapInfo.Instance.GetVDLMRegionForCivilization(_allegedPlayer.Civilization) == _regionID)
            {
                ret *= 1.1f;
            }

            return ret;
        }
    }
}
