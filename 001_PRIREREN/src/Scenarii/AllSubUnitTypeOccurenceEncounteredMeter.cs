using System;
using System.Xml;
using PRIREREN.Enums;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Counts distinct sub-units of a given type name seen in the owner's armies. Ids are
    /// remembered, so a sub-unit that is destroyed still counts.
    /// </summary>
    public class AllSubUnitTypeOccurenceEncounteredMeter : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// We watch for the existence of all sub unit of this type
        /// possibly belonging to the army we are watching 
        /// </summary>
        private string _desiredSubUnitType;
        /// <summary>
        /// The number that we must reach
        /// </summary>
        private int _desiredSubUnitsNumber;
        /// <summary>
        /// The army we are watching
        /// </summary>
        private CivilizationType _owner;
        /// <summary>
        /// Have we already encountered the unit number precised in
        /// the constructor
        /// </summary>
        private List<ulong> _encounteredSubUnitOccurence;

        /// <summary>
        /// It has to be declared that way in a constructor
        /// and passe a typeof(ThedesiredClass) as arg:
        /// public TheConstructor(ToImport myArg){
        ///    doSomethingWith(typeof(myArg))
        /// }
        /// We cannot call the constructor in another manner. So we
        /// must finally modify the constructors lest it always calls
        /// constructors in the manner above.
        /// </summary>
        public AllSubUnitTypeOccurenceEncounteredMeter(Type desiredSubUnitType, int desiredSubUnitsNumber, CivilizationType owner,  bool persistant, bool dispensable,List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable,texts)
        {
            // Only the type's short Name is kept. Two classes with the same name in different
            // namespaces therefore count as the same type.
            this._encounteredSubUnitOccurence = new List<ulong>();
            this._desiredSubUnitsNumber = desiredSubUnitsNumber;
            this._desiredSubUnitType = desiredSubUnitType.Name;
            this._owner = owner;
        }
        #region XML

        public AllSubUnitTypeOccurenceEncounteredMeter(XmlNode currentNode):base(currentNode)
        {
            this._desiredSubUnitsNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredSubUnitNumber").InnerText);
            this._desiredSubUnitType = currentNode.Attributes.GetNamedItem("desiredSubUnitType").InnerText;
            this._owner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);

            this._encounteredSubUnitOccurence = new List<ulong>();
            // The "occurences" node is required on load; a missing node makes FirstChild throw.
            XmlNode _occurencesNode = currentNode.SelectSingleNode("occurences");
            for (XmlNode _currentOccurence = _occurencesNode.FirstChild; _currentOccurence != null; _currentOccurence = _currentOccurence.NextSibling)
            {
                _encounteredSubUnitOccurence.Add(Convert.ToUInt64(_currentOccurence.InnerText));
            }
        }

        override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument, _scenarioMeterNode);
            XmlAttribute _ownerAttribute = baseDocument.CreateAttribute("owner");
            _ownerAttribute.InnerText = ((int)this._owner).ToString();
            _scenarioMeterNode.Attributes.Append(_ownerAttribute);

            XmlAttribute _desiredSubUnitTypeAttribute = baseDocument.CreateAttribute("desiredSubUnitType");
            _desiredSubUnitTypeAttribute.InnerText = this._desiredSubUnitType;
            _scenarioMeterNode.Attributes.Append(_desiredSubUnitTypeAttribute);

            XmlAttribute _desiredSubUnitsNumberAttribute = baseDocument.CreateAttribute("desiredSubUnitNumber");
            _desiredSubUnitsNumberAttribute.InnerText = this._desiredSubUnitsNumber.ToString();
            _scenarioMeterNode.Attributes.Append(_desiredSubUnitsNumberAttribute);

            XmlNode _occurencesNode = baseDocument.CreateNode(XmlNodeType.Element, "occurences", string.Empty);
            foreach (ulong _currentUniqueNumber in this._encounteredSubUnitOccurence)
            {
                XmlElement _currentOccurenceElement = baseDocument.CreateElement("occurence");
                _currentOccurenceElement.InnerText = _currentUniqueNumber.ToString();
                _occurencesNode.AppendChild(_currentOccurenceElement);
            }

            _scenarioMeterNode.AppendChild(_occurencesNode);
            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // This meter never reacts to events; it advances only in TestPlayState.
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool _preSuccess = this._success;
            //On rempli l'attribut corresspondant à l'action du joueur
            Unit[] _armies=boardRulesManager.BoardState.Units;
            foreach(Unit _currentArmy in _armies)
            {
                if(_currentArmy.Civilization==this._owner)
                {
                    foreach(SubUnit _currentSubUnit in _currentArmy.SubUnits)
                    {
                        // The Contains check keeps each unique number counted once, so repeated
                        // board scans do not inflate the total.
                        if(_currentSubUnit.GetType().Name.CompareTo(this._desiredSubUnitType)==0 && 
                            !this._encounteredSubUnitOccurence.Contains(_currentSubUnit.SubUnitCurrentUniqueNumber))
                        {
                            this._encounteredSubUnitOccurence.Add(_currentSubUnit.SubUnitCurrentUniqueNumber);
                        }
                    }
                }
            }

            // Because seen ids are never removed, the count never drops. Once success is reached
            // it stays reached even when not persistent. A desired number of 0 or less succeeds on
            // the first check.
            this._success = (this._encounteredSubUnitOccurence.Count >= this._desiredSubUnitsNumber || (this._success && this._persistant == true));
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }
    }
}
