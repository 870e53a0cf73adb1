/*
 * Tracks whether enough of a civilization's listed items have been destroyed for a failure
 * condition to hold. Two lists share the state: item IDs still counted as available, and IDs
 * already found in the inventory of the capital's holder. TestPlayState moves IDs from the first
 * list to the second without changing their combined count. TestPlayerAction drops destroyed IDs
 * and recomputes success from that combined count, so only destruction can flip the result. Both
 * lists and the counters round-trip through XML attributes and id child elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class SpoilsOfWarItemsFailureMeter : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// Item IDs that still count toward the total; an ID leaves this list when it is destroyed
        /// or when it is registered.
        /// </summary>
        private List<int> _authorizedItemsIDList;
        /// <summary>
        /// IDs seen in the capital inventory; they keep counting toward the total after leaving the
        /// first list.
        /// </summary>
        private List<int> _registeredItems;
        /// <summary>
        /// The meter succeeds when remaining plus registered IDs fall below this number.
        /// </summary>
        private int _requiredItemsQuantity;
        private CivilizationType _workingCivilization;

        public SpoilsOfWarItemsFailureMeter(List<int> authorizedItemsIDList, int requiredItemsQuantity,
            CivilizationType workingCivilization, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            _authorizedItemsIDList = authorizedItemsIDList;
            _registeredItems = new List<int>();
            _requiredItemsQuantity = requiredItemsQuantity;
            _workingCivilization = workingCivilization;
        }

        /// <summary>
        /// Expects the requiredItemsQte and civilization attributes and both list nodes as
        /// StaticXMLConvert writes them; each child's text is parsed as one integer.
        /// </summary>
        public SpoilsOfWarItemsFailureMeter(XmlNode currentNode)
            : base(currentNode)
        {
            _requiredItemsQuantity = Convert.ToInt32(currentNode.Attributes.GetNamedItem("requiredItemsQte").InnerText);
            _workingCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);

            this._authorizedItemsIDList = new List<int>();
            XmlNode authorizedItemsNode = currentNode.SelectSingleNode("authorizedItemsNode");
            for (XmlNode idNode = authorizedItemsNode.FirstChild; idNode != null; idNode = idNode.NextSibling)
            {
                _authorizedItemsIDList.Add(Convert.ToInt32(idNode.InnerText));
            }

            this._registeredItems = new List<int>();
            XmlNode registeredItemsNode = currentNode.SelectSingleNode("registeredItemsNode");
            for (XmlNode idNode = registeredItemsNode.FirstChild; idNode != null; idNode = idNode.NextSibling)
            {
                _registeredItems.Add(Convert.ToInt32(idNode.InnerText));
            }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode meterNode = baseDocument.CreateNode(XmlNodeType.Element, "SpoilsOfWarItemsFailureMeter", string.Empty);

            // Base meter attributes go onto the same element first, then this meter's own
            // attributes and lists.
            scenarioMeterXMLCreation(baseDocument, meterNode);
            
            XmlAttribute civilizationAttribute = baseDocument.CreateAttribute("civilization");
            civilizationAttribute.InnerText = ((int)_workingCivilization).ToString();
            meterNode.Attributes.Append(civilizationAttribute);

            XmlAttribute requiredItemsQteAttribute = baseDocument.CreateAttribute("requiredItemsQte");
            requiredItemsQteAttribute.InnerText = _requiredItemsQuantity.ToString();
            meterNode.Attributes.Append(requiredItemsQteAttribute);

            XmlNode authorizedItemsNode = baseDocument.CreateNode(XmlNodeType.Element, "authorizedItemsNode", string.Empty);
            for (int idPosition = 0; idPosition < _authorizedItemsIDList.Count; idPosition++)
            {
                XmlElement idElement = baseDocument.CreateElement("id");
                idElement.InnerText = _authorizedItemsIDList[idPosition].ToString();
                authorizedItemsNode.AppendChild(idElement);
            }
            meterNode.AppendChild(authorizedItemsNode);

            XmlNode registeredItemsNode = baseDocument.CreateNode(XmlNodeType.Element, "registeredItemsNode", string.Empty);
            for (int idPosition = 0; idPosition < _registeredItems.Count; idPosition++)
            {
                XmlElement idElement = baseDocument.CreateElement("id");
                idElement.InnerText = _registeredItems[idPosition].ToString();
                registeredItemsNode.AppendChild(idElement);
            }
            meterNode.AppendChild(registeredItemsNode);

            upperNode.AppendChild(meterNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // The earlier state is kept so that the call reports only a change from false to true.
            bool currentSuccess = _success;
            if (playerAction is ItemDestructionEvent
                && _authorizedItemsIDList.Contains((playerAction as ItemDestructionEvent).ItemID))
            {
                // Remove drops a single occurrence, so a duplicated ID still counts once more
                // after one destruction.
                _authorizedItemsIDList.Remove((playerAction as ItemDestructionEvent).ItemID);
            }
            // Example: three IDs listed, none registered, required 3; destroying one leaves 2 + 0
            // < 3, so success turns true and the method returns true. With persistant set, an
            // earlier success is kept whatever the counts.
            _success = (_authorizedItemsIDList.Count + _registeredItems.Count) < _requiredItemsQuantity
                || (_success && _persistant);

            if (!currentSuccess && _success) { return true; }
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            int capitalCityID = boardRulesManager.GetCapitalForCivilization(_workingCivilization);
            // A capital ID of zero is treated as no capital, and nothing is registered.
            if (capitalCityID != 0)
            {
                Unit capitalUnit = boardRulesManager.GetUnitForRegion(capitalCityID);
                if (capitalUnit != null && capitalUnit.GetPersonnage() != null)
                {
                    for (int itemIndex = 0; itemIndex < capitalUnit.GetPersonnage().ItemInventory.Length; itemIndex++)
                    {
                        if (capitalUnit.GetPersonnage().ItemInventory[itemIndex] != null
                            && _authorizedItemsIDList.Contains(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID)
                            && !_registeredItems.Contains(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID))
                        {
                            // Registering keeps the sum unchanged, and this method never touches
                            // _success, so it always returns false.
                            _registeredItems.Add(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID);
                            _authorizedItemsIDList.Remove(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID);
                        }
                    }
                }
            }
            return false;
        }
    }
}
