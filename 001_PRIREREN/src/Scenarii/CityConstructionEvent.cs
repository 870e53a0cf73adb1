/*
 * Describes building a city in one region. The event is saved as a scenarioEvent element carrying
 * the class name and regionID, and the XML constructor reads it back. Events correspond when the
 * base check passes and the region numbers are equal.
 */
using System;
using System.Linq;

using System.Xml;

namespace PRIREREN.Scenarii
{
    public class CityConstructionEvent : ScenarioEvent, ISerializationViaXML
    {
        private int _regionID;

        public CityConstructionEvent(int regionID)
        {
            _regionID = regionID;
        }
        /// <summary>
        /// regionID must be integer text, or Convert.ToInt32 throws. A missing attribute makes
        /// GetNamedItem return null, and the read then throws.
        /// </summary>
        public CityConstructionEvent(XmlNode currentNode)
        {
            _regionID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
        }

        public int RegionID
        {
            get
            {
                return _regionID;
            }
        }

        //ISerializationViaXML////////////////////////////////////////////////
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "CityConstructionEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("regionID");
            attribute.InnerText = _regionID.ToString();
            thisNode.Attributes.Append(attribute);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // There is no wildcard here: region 0 matches only region 0, unlike in the defense
            // construction event.
            return base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CityConstructionEvent).RegionID;
        }
    }
}
