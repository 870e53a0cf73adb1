/*
 * Asks for city defences at one region. For a city of level 2 or more with defence level below 6,
 * it files a defence construction request. That request is weighted by the tendance only when this
 * player's unit stands there and other civilizations exert positive influence.
 */
namespace PRIREREN.IA
{
    public class AICityDefenseBuilderAgent : AIAgent
    {

        private int _regionID = 0;

        public AICityDefenseBuilderAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICDBA] creation at " + regionID + ", tendance: " + tendance);
            this._regionID = regionID;
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return this.buildDefensesForCityCity();
        }

        #endregion Public Methods

        #region Private Methods

        private bool buildDefensesForCityCity()
        {
            // Any city above level 0 returns true whether or not a request was made; level 0
            // returns false.
            if (this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level > 0)
            {
                if (this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level >= 2 && this._boardRulesManager.BoardState.CityForRegion(this._regionID).DefenseLevel < 6)
                {
                    TopCPUController.Instance.addDefenseConstructionRequest(this._regionID, this.interestCalculation());
                }
                return true;
            }
            return false;
        }

        private float interestCalculation()
        {
            // Starts at 0, so without this player's unit in the region, or without positive enemy
            // influence, the weight stays 0 even for the capital, since 0 * 1.1 is 0.
            float tmpTendance = 0;

            if (this._boardRulesManager.GetUnitForRegion(this._regionID) != null && this._boardRulesManager.GetUnitForRegion(this._regionID).Civilization == this._allegedPlayer.Civilization)
            {
                System.Collections.Generic.Dictionary<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> influences = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(this._regionID, this._boardRulesManager);

                float allInfluences = 0f;
                foreach (System.Collections.Generic.KeyValuePair<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> kvp in influences)
                {
                    if (kvp.Key != this.AllegedPlayer.Civilization)
                    {
                        allInfluences += kvp.Value.Key;
                    }
                }
                // Mean over all keys but one; for example, other values 0.3 and 0.3 with three
                // keys give 0.3, which is above 0, so the weight becomes the tendance.
                allInfluences /= (influences.Count - 1);

                if (allInfluences > 0)
                {
                    //la regione fa gola ai nemici
                    tmpTendance = this.Tendance;
                }

                if (this._boardRulesManager.GetCapitalForCivilization(this._allegedPlayer.Civilization) == this._regionID)
                {
                    tmpTendance *= 1.1f;
                }
            }
            return tmpTendance;
        }

        #endregion Private Methods
    }
}
