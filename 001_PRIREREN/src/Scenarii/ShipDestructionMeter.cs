/*
 * Counts fights won by one civilization against ships of another, and reports the goal reached
 * when the count meets a limit. Only TestPlayerAction does work: each FightSolvedEvent whose loser
 * is a Ship, whose winner belongs to the destroyer side and whose loser belongs to the ships'
 * owner adds one. TestPlayState never changes state. The count is stored in XML alongside the
 * limit and both civilizations.
 */
using System;
using System.Xml;
using PRIREREN.Enums;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    public class ShipDestructionMeter : ScenarioMeter,ISerializationViaXML
    {
        private int _topLimit;
        /// <summary>
        /// Ships destroyed so far; it starts at zero in the direct constructor and only grows, so
        /// once the limit is met the goal stays reached even without the persistent flag.
        /// </summary>
        private int _value;
        private CivilizationType _destructer;
        private CivilizationType _shipsOwner;


        /// <summary>
        /// Unlike most meters here, persistent and dispensable default to true and texts to null.
        /// </summary>
        public ShipDestructionMeter(int topLimit, CivilizationType destructer, CivilizationType destroyedShipOwner, bool persistant = true, bool dispensable = true, List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable,texts)
        {
            this._topLimit = topLimit;
            this._destructer = destructer;
            this._shipsOwner = destroyedShipOwner;
        }
        #region XML
        public ShipDestructionMeter(XmlNode currentNode):base(currentNode) {
            this._topLimit = Convert.ToInt32(currentNode.Attributes.GetNamedItem("topLimit").InnerText);
            this._value = Convert.ToInt32(currentNode.Attributes.GetNamedItem("value").InnerText);
            this._destructer = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("destructer").InnerText);
            this._shipsOwner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("shipsOwner").InnerText);
        }

        override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument, _scenarioMeterNode);

            XmlAttribute _topLimitAttribute = baseDocument.CreateAttribute("topLimit");
            _topLimitAttribute.InnerText = this._topLimit.ToString();
            _scenarioMeterNode.Attributes.Append(_topLimitAttribute);

            XmlAttribute _valueAttribute = baseDocument.CreateAttribute("value");
            _valueAttribute.InnerText = this._value.ToString();
            _scenarioMeterNode.Attributes.Append(_valueAttribute);

            XmlAttribute _destructerAttribute = baseDocument.CreateAttribute("destructer");
            _destructerAttribute.InnerText = ((int)this._destructer).ToString();
            _scenarioMeterNode.Attributes.Append(_destructerAttribute);

            XmlAttribute _shipsOwnerAttribute = baseDocument.CreateAttribute("shipsOwner");
            _shipsOwnerAttribute.InnerText = ((int)this._shipsOwner).ToString();
            _scenarioMeterNode.Attributes.Append(_shipsOwnerAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool _preSuccess = this._success;
            if (playerAction is FightSolvedEvent&&(playerAction as FightSolvedEvent).Loser is Ship
                &&(playerAction as FightSolvedEvent).Winner.Civilization==this._destructer&&
                (playerAction as FightSolvedEvent).Loser.Civilization==this._shipsOwner)
            {
                this._value++;
            }
            // Recomputed on every event, not only matching ones; with topLimit 2, the second
            // matching fight makes this true and the method returns true that once, while later
            // calls return false.
            this._success = (this._value >= this._topLimit);
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            // Board state plays no part in this goal.
            return false;
        }
    }
}
