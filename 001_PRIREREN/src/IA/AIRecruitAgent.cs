/*
 * Recruits one unit at a city region and places it toward a chosen destination. Unless a ship is
 * wanted, it builds an army with one randomly chosen sub-unit type the city can recruit.
 * findRegionToRecruit then files a recruit request for the destination, the city, or a suitable
 * neighbour, in that order. interestCalculation weighs land recruits by enemy influence around the
 * city, and ship recruits by how many sub-units each existing ship would carry.
 */
using System;

namespace PRIREREN.IA
{
    public class AIRecruitAgent : AIAgent
    {
        #region Private Constants 

        /// <summary>
        /// Sub-units per ship, used as the threshold when weighing another ship.
        /// </summary>
        private const int _SUBUNITS_NUMBER_PER_SHIP = 15;
        #endregion

        private int _cityRegion;
        private int _destinationAfterRecruiting;
        /// <summary>
        /// When true, a Ship is recruited and the city's recruitable list is ignored.
        /// </summary>
        private bool _tryShipRecruit;

        public AIRecruitAgent(int cityRegion, int destinationAfterRecruiting, bool tryShipRecruit, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            this._cityRegion = cityRegion;
            this._destinationAfterRecruiting = destinationAfterRecruiting;
            this._tryShipRecruit = tryShipRecruit;
        }

        #region Public Methods

        public override bool NextStep()
        {
            if (this.Tendance == 0)
            {
                return true;
            }

            return this.createUnitToRecruit();
        }

        #endregion Public Methods

        #region Private Methods

        private bool createUnitToRecruit()
        {
            // Read before the ship check, so the city region needs a city entry even when a ship
            // is recruited.
            System.Collections.Generic.IList<System.Type> recruitableUnits = this._boardRulesManager.GetCityForRegion(this._cityRegion).GetRecruitableUnits();

            if (this._tryShipRecruit)
            {
                return this.findRegionToRecruit(new Ship(String.Empty,this._allegedPlayer.Civilization));
            }
            else if (recruitableUnits.Count > 0)
            {
                Army recruit = new Army("AIRA", this.AllegedPlayer.Civilization);
                // Each recruitable type needs a constructor taking a CivilizationType. It is built
                // for AllegedPlayer's civilization, the same one the army uses.
                recruit.AddSubUnit((SubUnit)recruitableUnits[RandomGenerator.Instance.Next(recruitableUnits.Count)].GetConstructor(new Type[] { typeof(PRIREREN.Enums.CivilizationType) }).Invoke(new object[] { this.AllegedPlayer.Civilization }));
                return this.findRegionToRecruit(recruit);
            }
            return false;
        }

        //cerca la prima regione vuota e interessante e assegna l'unità da reclutare al task
        private bool findRegionToRecruit(Unit unitToRecruit)
        {
            int[] neighbours = MapInfo.Instance.GetNeighbours(this._cityRegion);
            bool findOnDestination = false;
            for (int i = 0; i < neighbours.Length; i++)
            {
                // ORs over all neighbours, so it is true when the destination is adjacent to the
                // city.
                findOnDestination |= (neighbours[i] == this._destinationAfterRecruiting);
            }

            //cerco il sito dove schierare l'unità
            if (findOnDestination || this._destinationAfterRecruiting == this._cityRegion)
            {
                //decido il sito per il reclutamento
                //prima verifico se è libero: se lo è posso reclutarci l'unità
                if (this._boardRulesManager.CanDropUnitToRegion(unitToRecruit, this._destinationAfterRecruiting))
                {
                    // Each request names the city as source and the chosen region as placement,
                    // and recomputes the interest.
                    TopCPUController.Instance.AddRecruitRequest(unitToRecruit, this._cityRegion, this._destinationAfterRecruiting, this.interestCalculation());

                    return true;
                }
                else if (this._boardRulesManager.CanDropUnitToRegion(unitToRecruit, this._cityRegion))
                {
                    TopCPUController.Instance.AddRecruitRequest(unitToRecruit, this._cityRegion, this._cityRegion, this.interestCalculation());
                    return true;
                }
                //Se non è libera cerco una città libera attorno

                for (int i = 0; i < neighbours.Length; i++)
                {
                    int neighId = neighbours[i];
                    if (this._boardRulesManager.CanDropUnitToRegion(unitToRecruit, neighId))
                    {
                        // A neighbour qualifies when owned by this player, or unowned with no unit
                        // or one of this civilization; the first match wins.
                        if (this._boardRulesManager.BoardState.OwnerForRegion(neighId) == this.AllegedPlayer || (this._boardRulesManager.BoardState.OwnerForRegion(neighId) == null && (this._boardRulesManager.GetUnitForRegion(neighId) == null || this._boardRulesManager.GetUnitForRegion(neighId).Civilization == this.AllegedPlayer.Civilization)))
                        {
                            TopCPUController.Instance.AddRecruitRequest(unitToRecruit, this._cityRegion, neighId, this.interestCalculation());
                            return true;
                        }
                    }
                }
            }
            // Also reached when the destination is neither the city nor next to it, with no
            // request made.
            return false;
        }

        // Se la regione è una che ha interesse a contenere le minacce (le presenze di altri giocatori)
        // allora la tendenza viene aumentata.
        private float interestCalculation()
        {
            float tmpTendance = this.Tendance;

            // Si considerano le influenze delle civiltà diverse da quella dell'agente
            System.Collections.Generic.Dictionary<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> influences = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(this._cityRegion, this._boardRulesManager);

            float allInfluences = 0f;
            foreach (System.Collections.Generic.KeyValuePair<PRIREREN.Enums.CivilizationType, System.Collections.Generic.KeyValuePair<float, int>> kvp in influences)
            {
                if (kvp.Key != this.AllegedPlayer.Civilization)
                {
                    allInfluences += kvp.Value.Key;
                }
            }
            // Mean of the other civilizations' values when this civilization is one of the keys.
            allInfluences /= (influences.Count - 1);

            if (!this._tryShipRecruit)
            {
                // Example: a mean of 0.5 gives 1 * 1.5; at the capital this becomes 1.65, and is
                // then replaced by twice the plain tendance, 2, because the mean is positive.
                tmpTendance *= (1 + allInfluences);

                if (this._boardRulesManager.GetCapitalForCivilization(this._allegedPlayer.Civilization) == this._cityRegion)
                {
                    tmpTendance *= 1.1f;
                    if (allInfluences > 0)
                    {
                        tmpTendance = this.Tendance * 2;
                    }
                }
            }
            else
            {
                int curPlayerUnitsNum = 0;
                int curPlayerShipNum = 0;

                // Counts every sub-unit of this civilization, including those in ships, and counts
                // each Ship unit once.
                foreach (Unit u in this._boardRulesManager.BoardState.Units)
                {
                    if (u.Civilization == this._allegedPlayer.Civilization)
                    {
                        curPlayerUnitsNum += u.SubUnits.Count;
                        if (u is Ship)
                        {
                            curPlayerShipNum++;
                        }
                    }
                }

                // Having no ship yet raises interest; otherwise it rises only with at least 15
                // sub-units per ship. For example, 40 sub-units and 2 ships give 40/15=2 and
                // 2/2=1, while 20 and 2 give 0 and zero interest.
                if (curPlayerShipNum == 0)
                {
                    tmpTendance *= 1.1f;
                }
                else if ((curPlayerUnitsNum / _SUBUNITS_NUMBER_PER_SHIP / curPlayerShipNum) > 0)
                {
                    tmpTendance *= 1.1f;
                }
                else
                {
                    // Zero interest when there are too few sub-units per ship.
                    tmpTendance = 0;
                }
            }

            return tmpTendance;
        }

        #endregion Private Methods
    }
}
