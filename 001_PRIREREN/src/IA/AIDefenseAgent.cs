/*
 * Requests defending sub-units for one region. An ordinary region asks for as many sub-units as
 * the size of the current player's non-positive influence there, capped at 5. A city region asks
 * for 5 when threatening units are near. Both return true with no request when no defence is
 * needed, and false after a request.
 */
using System;

namespace PRIREREN.IA
{
    public class AIDefenseAgent : AIAgent
    {

        private int _regionID = 0;
        private bool _isCityDefenseAgent = false;

        public AIDefenseAgent(int regionID, bool isCityDefenseAgent, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            this._regionID = regionID;
            this._isCityDefenseAgent = isCityDefenseAgent;

            Logger.Log("[AIDA] creation at " + regionID + ", tendance: " + tendance);
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return this.reinforcing();
        }

        #endregion Public Methods

        #region Private Methods

        private bool reinforcing()
        {
            int unitNum = 1;

            if (!this._isCityDefenseAgent)
            {
                //si passa dalle unità alle influenze per sapere quante unità servono in difesa.
                if (SubStrategicCPUController.Instance.GetCurrentPlayerInfluenceValueForRegion(this._regionID, this._boardRulesManager) > 0)
                {
					 // Positive influence means no reinforcement is requested.
					 return true;
				} 

                // Examples: influence -2.3 has a ceiling of 3 on its absolute value, so 3
                // sub-units; -7 gives 5 after the cap; exactly 0 gives 0.
                unitNum = Math.Min(5, Convert.ToInt32(Math.Ceiling(Math.Abs(SubStrategicCPUController.Instance.GetCurrentPlayerInfluenceValueForRegion(this._regionID, this._boardRulesManager)))));
            }
            else
            {
                //se ci sono nemici attorno alla regione bisogna difedersi?
                if (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(this._regionID, this._boardRulesManager) == 0)
                {
                    return true;
                }

                // Both branches ask for five sub-units, so the capital gets the same count here.
                if (this._boardRulesManager.GetCapitalForCivilization(this._allegedPlayer.Civilization) == this._regionID)
                {
                    unitNum = Convert.ToInt32(5);
                }
                else
                {
                    unitNum = Convert.ToInt32(5);
                }
            }

            int resultID = TopCPUController.Instance.AddSubUnitsRequest(unitNum, this._regionID, this.interestCalculation(), false, false, false);
            return false;
        }

        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;
            if (this._boardRulesManager.GetCapitalForCivilization(this._allegedPlayer.Civilization) == this._regionID)
            {
                tmpTendance *= 1.1f;
            }

            //Controllo se al piu' vicino ci si una civiltà
            bool enemies = false;
            int enemiesNum = 0;
            // Civilizations other than the current player's with non-zero influence count as
            // enemies, and their int values are added up.
            foreach (System.Collections.Generic.KeyValuePair<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> kvp in SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(this._regionID,this._boardRulesManager))
            {
                if (kvp.Value.Key != 0 && kvp.Key != this._boardRulesManager.GetCurrentPlayer().Civilization)
                {
                    enemies = true;
                    enemiesNum += kvp.Value.Value;
                }
            }

            if (enemies)
            {
                tmpTendance *= 1.1f;
            }

			// Example: tendance 1 at the capital, with two enemies of int value 1 each, gives 1 *
			// 1.1 * 1.1 * 1.1 = 1.331.
			if (enemiesNum > 1) {
				tmpTendance *= 1.1f;
			}

            return tmpTendance;
        }

        #endregion Private Methods
    }
}
