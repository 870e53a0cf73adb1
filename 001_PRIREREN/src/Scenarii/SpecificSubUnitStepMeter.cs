/*
 * Counts how many displacement events move one particular sub-unit and reports the goal reached
 * once a required number is met. The sub-unit is identified by its unique number, matched against
 * the keys of each UnitDisplacementEvent's displaced sub-units. TestPlayState does nothing. The
 * target, the required count and the current count are round-tripped through XML.
 */
using System;
using PRIREREN.Enums;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class SpecificSubUnitStepMeter : ScenarioMeter, ISerializationViaXML
    {
        private int _desiredStepsNumber;
        private int _currentStepsNumber;
        /// <summary>
        /// Unique number of the watched sub-unit, compared with the Key of each displaced entry.
        /// </summary>
        private ulong _target;

        public SpecificSubUnitStepMeter(int desiredStepsNumber, SubUnit target, bool persistant, bool dispensable,List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts)
            : base(persistant, dispensable,texts)
        {
            this._desiredStepsNumber = desiredStepsNumber;
            this._currentStepsNumber = 0;
            //On stocke le numéro unique (qui ne change jamais) plutôt que l'adresse de l'objet.
            this._target = target.SubUnitCurrentUniqueNumber;
        }
        #region XML
        public SpecificSubUnitStepMeter(XmlNode currentNode):base(currentNode) {
            this._target= Convert.ToUInt64(currentNode.Attributes.GetNamedItem("target").InnerText);
            this._desiredStepsNumber= Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredStepNumber").InnerText);
            this._currentStepsNumber= Convert.ToInt32(currentNode.Attributes.GetNamedItem("currentStepNumber").InnerText);
        }

        override public void StaticXMLConvert(XmlDocument baseDocument,XmlNode upperNode) {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument, _scenarioMeterNode);

            XmlAttribute _targetAttribute = baseDocument.CreateAttribute("target");
            _targetAttribute.InnerText = this._target.ToString();
            _scenarioMeterNode.Attributes.Append(_targetAttribute);

            XmlAttribute _desiredStepNumberAttribute = baseDocument.CreateAttribute("desiredStepNumber");
            _desiredStepNumberAttribute.InnerText = this._desiredStepsNumber.ToString();
            _scenarioMeterNode.Attributes.Append(_desiredStepNumberAttribute);

            XmlAttribute _currentStepNumberAttribute = baseDocument.CreateAttribute("currentStepNumber");
            _currentStepNumberAttribute.InnerText = this._currentStepsNumber.ToString();
            _scenarioMeterNode.Attributes.Append(_currentStepNumberAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool _preSuccess = this._success;
            //On rempli l'attribut corresspondant à l'action du joueur
            if (playerAction is UnitDisplacementEvent && 
                (playerAction as UnitDisplacementEvent).DisplacedSubUnits.
                Exists((kvp) => { return kvp.Key == this._target; }))
            {
                // One event adds one step however many entries carry the target key; with
                // desiredStepsNumber 3, the third move of the target returns true.
                this._currentStepsNumber++;
            }
            // Because the step count never decreases, success stays true once met, even when the
            // goal is not persistent.
            this._success = ((this._currentStepsNumber >= this._desiredStepsNumber) || 
                (this._success && this._persistant == true));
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
