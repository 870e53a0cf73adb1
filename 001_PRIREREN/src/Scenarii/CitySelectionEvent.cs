/*
 * Describes the selection of a region's city. The event is saved as a scenarioEvent element with
 * the class name as type and a regionID attribute, and the XML constructor rebuilds it. Events
 * correspond when the base check passes and the regions are exactly equal.
 */
using System;
using System.Linq;


using System.Xml;

namespace PRIREREN.Scenarii
{
    public class CitySelectionEvent : ScenarioEvent, ISerializationViaXML
    {
        private int _regionID;

        public CitySelectionEvent(int regionID)
        {
            _regionID = regionID;
        }
        /// <summary>
        /// regionID must be integer text; Convert.ToInt32 throws on anything else.
        /// </summary>
        public CitySelectionEvent(XmlNode currentNode)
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
            importantAttribute.InnerText = "CitySelectionEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("regionID");
            attribute.InnerText = _regionID.ToString();
            thisNode.Attributes.Append(attribute);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The region must match exactly; 0 has no wildcard meaning here.
                return (base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CitySelectionEvent).RegionID);
            }
            return false;
        }

		public override string PrintEvent()
		{
			// Yields, for example, "CitySelectionEvent at 5" for region 5.
			return this.GetType().Name + " at " + _regionID;
		}

    }
}
