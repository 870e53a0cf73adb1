/*
 * Describes buying a sub-unit whose type is given as a string name. The Rome scenario passes
 * typeof(Mythique).Name. The name is saved in the SUType attribute of a scenarioEvent element, and
 * an empty name on either side matches any purchase.
 */
using System;
using System.Linq;

using PRIREREN.SubUnits;

using System.Xml;

namespace PRIREREN.Scenarii
{
    public class CityUnitShoppingEvent : ScenarioEvent, ISerializationViaXML
    {
        string _subUnitType;

        public CityUnitShoppingEvent(string subUnitType)
        {
            _subUnitType = subUnitType;
        }
        /// <summary>
        /// The name is taken as raw text with no parsing, so it stays exactly the saved string,
        /// including an empty one.
        /// </summary>
        public CityUnitShoppingEvent(XmlNode currentNode)
        {
            _subUnitType = currentNode.Attributes.GetNamedItem("SUType").InnerText;
        }

		public string SubUnitType
        {
            get
            {
                return _subUnitType;
            }
        }

        //ISerializationViaXML////////////////////////////////////////////////
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "CityUnitShoppingEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("SUType");
            attribute.InnerText = _subUnitType;
            thisNode.Attributes.Append(attribute);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Example: a stored "" matches a tested "Mythique", and a stored "Mythique" matches
            // "Mythique" but not "Infanterie". Non-empty names are compared with String.CompareTo,
            // which is culture-sensitive rather than ordinal.
            return base.IsCorresponding(testedEvent) && (_subUnitType.Length == 0 || (testedEvent as CityUnitShoppingEvent).SubUnitType.Length == 0 || _subUnitType.CompareTo((testedEvent as CityUnitShoppingEvent).SubUnitType) == 0);
        }
    }
}
