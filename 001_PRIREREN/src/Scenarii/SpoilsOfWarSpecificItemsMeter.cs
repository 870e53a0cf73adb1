/*
 * Counts how many listed items the holder in a civilization's capital has carried in its
 * inventory, and succeeds once that count reaches the required quantity. The two lists are shared:
 * TestPlayState moves IDs from the ID list to the registered list as it sees them, and
 * TestPlayerAction removes destroyed IDs from the ID list so they can no longer be registered.
 * Only TestPlayState updates success. Both lists and the counters are saved and restored through
 * XML attributes and id child elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class SpoilsOfWarSpecificItemsMeter : ScenarioMeter, ISerializationViaXML
    {
        private List<int> _authorizedItemsIDList;
        /// <summary>
        /// IDs found in the capital inventory; this class never removes an ID from this list, so it
        /// stays counted even if the item later leaves the inventory.
        /// </summary>
        private List<int> _registeredItems;
        /// <summary>
        /// The meter succeeds once this many IDs are registered.
        /// </summary>
        private int _requiredItemsQuantity;
        private CivilizationType _workingCivilization;

        public SpoilsOfWarSpecificItemsMeter(List<int> authorizedItemsIDList, int requiredItemsQuantity,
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
        public SpoilsOfWarSpecificItemsMeter(XmlNode currentNode)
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
            XmlNode meterNode = baseDocument.CreateNode(XmlNodeType.Element, "SpoilsOfWarSpecificItemsMeter"
                    , string.Empty);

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
            // Destruction only shrinks the remaining list; success waits for the next
            // TestPlayState, so this call always returns false.
            if (playerAction is ItemDestructionEvent
                && _authorizedItemsIDList.Contains((playerAction as ItemDestructionEvent).ItemID))
            {
                // An ID destroyed before it is seen in the capital can never be registered, which
                // can leave too few IDs to reach the required count.
                _authorizedItemsIDList.Remove((playerAction as ItemDestructionEvent).ItemID);
            }
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            // The earlier result is compared at the end so that only a change from false to true
            // returns true.
            bool currentSuccess = _success;

            int capitalCityID = boardRulesManager.GetCapitalForCivilization(_workingCivilization);
            // A capital ID of zero is taken as no capital; success is still recomputed below, so
            // an earlier persistent success is kept.
            if (capitalCityID != 0)
            {
                Unit capitalUnit = boardRulesManager.GetUnitForRegion(capitalCityID);
                if (capitalUnit != null && capitalUnit.GetPersonnage() != null)
                {
                    for (int itemIndex = 0; itemIndex < capitalUnit.GetPersonnage().ItemInventory.Length; itemIndex++)
                    {
                        // The not-yet-registered check keeps an item that is still held from being
                        // counted again on later calls.
                        if (capitalUnit.GetPersonnage().ItemInventory[itemIndex] != null
                            && _authorizedItemsIDList.Contains(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID)
                            && !_registeredItems.Contains(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID))
                        {
                            _registeredItems.Add(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID);
                            _authorizedItemsIDList.Remove(capitalUnit.GetPersonnage().ItemInventory[itemIndex].ItemID);
                        }
                    }
                }
            }
            // Example: IDs {5,7,9}, required 2; the capital holder carries 5 and 9, registered
            // becomes {5,9}, and 2 >= 2 makes success true. If it was false before, the call
            // returns true.
            _success = (_registeredItems.Count) >= _requiredItemsQuantity
                || (_success && _persistant);

            if (!currentSuccess && _success) { return true; }
            return false;
        }
    }
}
