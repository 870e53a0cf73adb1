/*
 * Raises one city's level and buildings. For levels 1 to 4, it files a city request below level 4
 * and a building request from level 3 while fewer than five buildings stand. Each request is
 * weighted by the tendance, raised 10% for the capital and 10% when the other civilizations' mean
 * influence is not positive.
 */
namespace PRIREREN.IA
{
    public class AICityUpgradeAgent : AIAgent
    {

        private int _regionID = 0;

        public AICityUpgradeAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICUA] creation at " + regionID + ", tendance: " + tendance);
            this._regionID = regionID;
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return this.upgradeValidity();
        }

        #endregion Public Methods

        #region Private Methods

        #region City Upgrade

        public bool upgradeValidity()
        {
            // Level 0 and levels above 4 return false without any request.
            if (this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level <= 4 && this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level > 0)
            {
                return this.upgradeCity();
            }
            return false;
        }

        private bool upgradeCity()
        {
            if (this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level < 4)
            {
                TopCPUController.Instance.addCityRequest(this._regionID, this.interestCalculation());
            }

            // At level 3 both requests are filed, each with its own interestCalculation call.
            if (this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level >= 3 && this._boardRulesManager.BoardState.CityForRegion(this._regionID).GetBuildingsNumber() < 5)
            {
                TopCPUController.Instance.addBuildingConstructionRequest(this._regionID, this.interestCalculation());
            }

            // Returns true even when neither request applies, for example at level 4 with five
            // buildings.
            return true;
        }

        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;

            if (this._boardRulesManager.GetCapitalForCivilization(this._allegedPlayer.Civilization) == this._regionID)
            {
                tmpTendance *= 1.1f;
            }

            System.Collections.Generic.Dictionary<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> influences = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(this._regionID, this._boardRulesManager);

            float allInfluences = 0f;
            foreach (System.Collections.Generic.KeyValuePair<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> kvp in influences)
            {
                if (kvp.Key != this.AllegedPlayer.Civilization)
                {
                    allInfluences += kvp.Value.Key;
                }
            }
            // Divides by one less than the entry count; a capital with mean influence 0 gets 1.1 *
            // 1.1 = 1.21 times the tendance.
            allInfluences /= (influences.Count - 1);

            if (allInfluences <= 0)
            {
                //Il sito è disponibile
                tmpTendance *= 1.1f;
            }

            return tmpTendance;
        }

        #endregion City Upgrade

        #endregion Private Methods
    }
}
