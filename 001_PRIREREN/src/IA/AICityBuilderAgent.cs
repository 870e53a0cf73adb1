/*
 * Works toward founding a city at one region. When this player's unit stands on a level-0 city and
 * ContainsPersonnage is true for it, a city request is filed at the raw tendance. Otherwise one
 * sub-unit is requested there, weighted by a value that grows with the ratio of owned regions to
 * available cities.
 */
using System;
using PRIREREN.Enums;
using System.Collections.Generic;

namespace PRIREREN.IA
{
    public class AICityBuilderAgent : AIAgent
    {

        private int _regionID = 0;

        public AICityBuilderAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICBA] creation at " + regionID + ", tendance: " + tendance);
            this._regionID = regionID;
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return this.unitPresenceControl();
        }

        public bool unitPresenceControl()
        {
            // The region needs a city entry, since its Level is read without a null check.
            if (this._boardRulesManager.BoardState.UnitForRegion(this._regionID) != null && this._boardRulesManager.BoardState.UnitForRegion(this._regionID).Civilization == this.AllegedPlayer.Civilization && this._boardRulesManager.BoardState.CityForRegion(this._regionID).Level == 0 && this._boardRulesManager.BoardState.UnitForRegion(this._regionID).ContainsPersonnage())
            {
                // One sub-unit with movement points above zero is enough to build.
                foreach (SubUnit child in this._boardRulesManager.BoardState.UnitForRegion(this._regionID).SubUnits)
                {
                    if (child.MovementPoints > 0)
                    {
                        return this.buildCity();
                    }
                }
            }

            // Also reached when the unit is present but every sub-unit has used its movement;
            // among these agents, only this request sets the last flag.
            TopCPUController.Instance.AddSubUnitsRequest(1, this._regionID, this.interestCalculation(), false, false, true);

            return false;
        }

        #endregion Public Methods

        #region Private Methods

        private bool buildCity()
        {
            //Sottometto la richiesta di costruzione
            TopCPUController.Instance.addCityRequest(this._regionID, this.Tendance);
            return true;
        }

        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;

            // Si considerano le influenze delle civiltà diverse da quella dell'agente
            Dictionary<CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> influences = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(this._regionID, this._boardRulesManager);

            float allInfluences = 0f;
            foreach (System.Collections.Generic.KeyValuePair<CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> kvp in influences)
            {
                if (kvp.Key != this.AllegedPlayer.Civilization)
                {
                    allInfluences += kvp.Value.Key;
                }
            }
            // Dividing by one less than the entry count turns the sum of the other civilizations'
            // values into their mean when this civilization is one of the keys; for example,
            // others at 0.4 and -0.2 with three keys give 0.1.
            allInfluences /= (influences.Count - 1);

            if (allInfluences <= 0)
            {
                //Il sito è disponibile
                tmpTendance *= 1.1f;
            }

            // Incremento o decremento l'interesse a seconda del rapporto delle città e delle regioni possedute
            // Se le città invece sono di meno allora si continua a cercare di fondarne di nuove
            List<int> ownedRegions = this._boardRulesManager.GetCurrentOwnedRegions();
            int availableCitiesNum = SubEconomicCPUController.Instance.getAvailableCitiesList(this._boardRulesManager.BoardState, false).Count;

            // Example: tendance 1, mean at most 0, 6 owned regions and 2 available cities give 1 *
            // 1.1 * (1 + 6/3) = 3.3.
            tmpTendance *= 1 + (Convert.ToSingle(ownedRegions.Count) / (Convert.ToSingle(availableCitiesNum) + 1));
            
            return tmpTendance;
        }

        #endregion Private Methods
    }
}
