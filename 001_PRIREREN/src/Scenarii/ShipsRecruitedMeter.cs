/*
 * Counts ship recruitments made by one civilization and reports the goal reached when the count
 * meets a limit. TestPlayerAction inspects each UnitRecruitEvent and TestPlayState does nothing.
 * The count and the limit are saved to and read from XML with the owner.
 */
using System;
using System.Xml;
using PRIREREN.Enums;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    public class ShipsRecruitedMeter : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// Compris : l'objectif est atteint dès que la valeur atteint cette limite.
        /// </summary>
        private int _topLimit;
        /// <summary>
        /// Recruitments counted so far; it starts at zero and only grows, so the goal stays reached
        /// once the limit is met.
        /// </summary>
        private int _value;
        private CivilizationType _owner;


        public ShipsRecruitedMeter(int topLimit,CivilizationType owner, bool persistant, bool dispensable, List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts)
            : base(persistant, dispensable,texts)
        {
            this._topLimit = topLimit;
            this._owner = owner;
        }
        #region XML
        public ShipsRecruitedMeter(XmlNode currentNode):base(currentNode) {
            this._topLimit = Convert.ToInt32(currentNode.Attributes.GetNamedItem("topLimit").InnerText);
            this._value = Convert.ToInt32(currentNode.Attributes.GetNamedItem("value").InnerText);
            this._owner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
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

            XmlAttribute _ownerAttribute = baseDocument.CreateAttribute("owner");
            _ownerAttribute.InnerText = ((int)this._owner).ToString();
            _scenarioMeterNode.Attributes.Append(_ownerAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool _preSuccess = this._success;
            if (playerAction is UnitRecruitEvent)//Le test ne sera jamais vrai sauf dans ce cas.
            {
                // A recruitment with an empty container key is passed over without further checks.
                if ((playerAction as UnitRecruitEvent).Container.Key.Length > 0)
                {
                    // Only a container key of exactly "Ship" counts, and only when the recruiting
                    // side given by Mover is the owner.
                    if ((playerAction as UnitRecruitEvent).Container.Key.CompareTo("Ship") == 0 &&
                        (playerAction as UnitRecruitEvent).Mover == this._owner)
                    {
                        this._value++;
                    }
                }
            }
            // Inclusive test: with topLimit 3, the third counted recruitment sets success and
            // returns true, and later events return false because _preSuccess is then true. A
            // topLimit of zero or less makes the first event of any kind report success.
            this._success =(this._value>= this._topLimit);
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            return false;
        }
    }
}
