/*
 * Recruits a general for the player at its VDLM region. When the VDLM listed for the civilization
 * still offers generals, the agent first asks for one sub-unit to move to _vdlmRegion. Once this
 * player's unit stands there, it builds an army holding a randomly chosen general and files a
 * recruit request on the VDLM region or the first suitable neighbour.
 */
using System;

namespace PRIREREN.IA
{
    public class AIGeneralRecruitAgent : AIAgent
    {

        private int _vdlmRegion = 0;

        public AIGeneralRecruitAgent(int VDLMRegion, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            this._vdlmRegion = VDLMRegion;
            Logger.Log("[AIGRA] creation at " + this._vdlmRegion + ", tendance: " + tendance);
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }
            return this.areGeneralsLeft();
        }

        #endregion Public Methods

        #region Private Methods

        private bool areGeneralsLeft()
        {
            // The VDLM is found through MapInfo's region for the civilization, not through
            // _vdlmRegion.
            VDLM vdlm = this._boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(AllegedPlayer.Civilization));
            if (vdlm.GeneralToSoldList.Count > 0)
            {
                return this.gotoVDLM();
            }

            return false;
        }

        private bool gotoVDLM()
        {
            // Recruiting needs this player's unit on the VDLM region; until then, one sub-unit is
            // requested there with the fifth flag set, and false is returned.
            if (this._boardRulesManager.GetUnitForRegion(this._vdlmRegion) != null && this._boardRulesManager.GetUnitForRegion(this._vdlmRegion).Civilization == this.AllegedPlayer.Civilization)
            {
                return this.createUnitToRecruit();
            }
            TopCPUController.Instance.AddSubUnitsRequest(1, this._vdlmRegion, this.interestCalculation(), false, true, false);
            return false;
        }

        private bool createUnitToRecruit()
        {
            Army unitToRecruit = new Army(String.Empty, this.AllegedPlayer.Civilization);
            VDLM vdlm = this._boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(this.AllegedPlayer.Civilization));

            if (vdlm.GeneralToSoldList.Count > 0)
            {
                unitToRecruit.AddSubUnit(vdlm.GeneralToSoldList[RandomGenerator.Instance.Next(vdlm.GeneralToSoldList.Count)]);
                return this.findRegionToRecruit(unitToRecruit);
            }
            return false;
        }

        private bool findRegionToRecruit(Unit unitToRecruit)
        {
            int[] neighbours = MapInfo.Instance.GetNeighbours(this._vdlmRegion);
            //cerco un sito libero dove schierare
            if (this._boardRulesManager.CanDropUnitToRegion(unitToRecruit, this._vdlmRegion))
            {
                // The VDLM region itself is tried before any neighbour.
                TopCPUController.Instance.AddRecruitRequest(unitToRecruit, this._vdlmRegion, this._vdlmRegion, this.interestCalculation());
                return true;
            }

            for (int i = 0; i < neighbours.Length; i++)
            {
                int neighId = neighbours[i];
                Player owner = this._boardRulesManager.BoardState.OwnerForRegion(neighId);
                Unit unit = this._boardRulesManager.GetUnitForRegion(neighId);
                if (this._boardRulesManager.CanDropUnitToRegion(unitToRecruit, neighId))
                {
                    // A neighbour qualifies when it is owned by this player, or unowned with no
                    // unit or one of this civilization; the first match in neighbour order wins.
                    if (owner == this.AllegedPlayer || (owner == null && (unit == null || unit.Civilization == this.AllegedPlayer.Civilization)))
                    {
                        TopCPUController.Instance.AddRecruitRequest(unitToRecruit, this._vdlmRegion, neighId, this.interestCalculation());
                        return true;
                    }
                }
            }
            return false;
        }

        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;

            int ownedRegions = this._boardRulesManager.GetOwnedRegionsNumberForPlayer(this._allegedPlayer);
            int gNum = (this._boardRulesManager.GetGeneralListForPlayer(this._allegedPlayer).Count + 1);

            // The integer divisions happen before conversion: 25 owned regions and 1 general give
            // gNum 2, then 25/10=2, 2/2=1 and 1/10=0.1, so the factor is 1.1. With fewer than 10
            // owned regions the factor is 1.
            tmpTendance *= (1 + (Convert.ToSingle(ownedRegions / 10 / gNum) / 10));

            return tmpTendance;
        }

        #endregion Private Methods
    }
}
