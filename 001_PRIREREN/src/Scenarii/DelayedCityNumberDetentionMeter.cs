/*
 * Reaches a goal once a civilization has kept at least a minimum number of cities through a given
 * number of its own turn ends. TestPlayState recounts the owned cities and resets the turn counter
 * whenever the count falls short. TestPlayerAction advances the counter at each of the owner's
 * turn ends, using the count left by the latest TestPlayState. Both counters are saved in and
 * restored from XML, so a streak in progress survives reloading.
 */
using System;
using System.Xml;
using PRIREREN.Enums;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    public class DelayedCityNumberDetentionMeter : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// Number of qualifying turn ends required; compared with _currentTurnDuration in
        /// TestPlayState.
        /// </summary>
        private int _turnDuration;
        /// <summary>
        /// Turn ends counted in the current unbroken streak; set back to zero whenever the city
        /// count drops below the minimum.
        /// </summary>
        private int _currentTurnDuration;
        private int _minimalCityNumber;
        /// <summary>
        /// City count from the most recent TestPlayState, read by TestPlayerAction; it starts at
        /// zero, so no turn end counts before the first TestPlayState unless the minimum is zero or
        /// less.
        /// </summary>
        private int _currentCityNumber;
        private CivilizationType _owner;

        public DelayedCityNumberDetentionMeter(int turnDuration, int minimalCityNumber, CivilizationType owner, 
            bool persistant, bool dispensable,List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts)
            : base(persistant, dispensable,texts)
        {
            this._turnDuration = turnDuration;
            this._minimalCityNumber = minimalCityNumber;
            this._owner = owner;
            this._currentTurnDuration = 0;
            this._currentCityNumber = 0;
        }
        #region XML
        public DelayedCityNumberDetentionMeter(XmlNode currentNode):base(currentNode) {
            this._turnDuration = Convert.ToInt32(currentNode.Attributes.GetNamedItem("turnDuration").InnerText);
            this._minimalCityNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("minimalCityNumber").InnerText);
            this._owner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
            this._currentTurnDuration = Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentTurnDuration").InnerText);
            this._currentCityNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentCityNumber").InnerText);
        }

        override public void StaticXMLConvert(XmlDocument baseDocument,XmlNode upperNode) {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument,_scenarioMeterNode);

            XmlAttribute _turnDurationAttribute = baseDocument.CreateAttribute("turnDuration");
            _turnDurationAttribute.InnerText = this._turnDuration.ToString();
            _scenarioMeterNode.Attributes.Append(_turnDurationAttribute);

            XmlAttribute _currentTurnDurationAttribute = baseDocument.CreateAttribute("currentTurnDuration");
            _currentTurnDurationAttribute.InnerText = this._currentTurnDuration.ToString();
            _scenarioMeterNode.Attributes.Append(_currentTurnDurationAttribute);

            XmlAttribute _minimalCityNumberAttribute = baseDocument.CreateAttribute("minimalCityNumber");
            _minimalCityNumberAttribute.InnerText = this._minimalCityNumber.ToString();
            _scenarioMeterNode.Attributes.Append(_minimalCityNumberAttribute);

            XmlAttribute _currentCityNumberAttribute = baseDocument.CreateAttribute("currentCityNumber");
            _currentCityNumberAttribute.InnerText = this._currentCityNumber.ToString();
            _scenarioMeterNode.Attributes.Append(_currentCityNumberAttribute);

            XmlAttribute _ownerAttribute = baseDocument.CreateAttribute("owner");
            _ownerAttribute.InnerText = ((int)this._owner).ToString();
            _scenarioMeterNode.Attributes.Append(_ownerAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <summary>
        /// Test the method for a precise player action.
        /// </summary>
        /// <returns>True if an action had happened.</returns> 
        override public bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // Counts only when the ending turn belongs to the owner and the last city count meets
            // the minimum; with turnDuration 3 and minimalCityNumber 2, holding two cities across
            // three owner turn ends brings the counter to 3.
            if(playerAction is TurnEndingEvent&&
                (playerAction as TurnEndingEvent).PlayingCivilization==this._owner&&this._currentCityNumber>=this._minimalCityNumber)
            {
                this._currentTurnDuration++;
            }
            return false;
        }

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool _preSuccess = this._success;
            this._currentCityNumber = 0;

            // Regions are walked from 1 to RegionCount inclusive; a region counts only if it is a
            // city site owned by the owner and its city has a level above zero.
            for(int i=1;i<=MapInfo.Instance.RegionCount;i++)
            {
                if(MapInfo.Instance.IsCitySite(i)&&boardRulesManager.BoardState.
                    OwnerForRegion(i)!=null&&boardRulesManager.BoardState.
                    OwnerForRegion(i).Civilization==this._owner&&boardRulesManager.GetCityForRegion(i).
                    Level>0
                    )
                {
                    this._currentCityNumber++;
                }
            }

            if (this._currentCityNumber < this._minimalCityNumber)
            {
                // Falling below the minimum breaks the streak, so the required turns must be held
                // again from zero.
                this._currentTurnDuration = 0;
            }


            // Success also needs the owner to be the current player, so a counter that has met the
            // target is only reported during the owner's turn; a persistent goal stays reached
            // afterwards.
            this._success = ((this._currentTurnDuration >= this._turnDuration && boardRulesManager.GetCurrentPlayer().Civilization == this._owner)
                || (this._success && this._persistant == true));
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }
    }
}
