/*
 * Describes constructing a BuildingType in the city of a region. Both values are stored as
 * integers in a scenarioEvent XML element so the XML constructor can rebuild the event. Two events
 * correspond when the base check passes and both region and building are equal; neither value has
 * a wildcard.
 */
using System;
using System.Linq;

using PRIREREN.Enums;

using System.Xml;

namespace PRIREREN.Scenarii
{
    public class CityBuildingConstructionEvent : ScenarioEvent, ISerializationViaXML
    {
        private int _regionID;
        private BuildingType _building;

        public CityBuildingConstructionEvent(int regionID, BuildingType building)
        {
            _regionID = regionID;
            _building = building;
        }
        /// <summary>
        /// Both attributes must hold integer text, as StaticXMLConvert writes them. Convert.ToInt32
        /// throws on other text, and the building number is cast back without checking that it is a
        /// defined BuildingType member.
        /// </summary>
        public CityBuildingConstructionEvent(XmlNode currentNode)
        {
            _regionID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            _building = (BuildingType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("building").InnerText);
        }

        public int RegionID
        {
            get
            {
                return _regionID;
            }
        }
		public BuildingType Building
		{
			get
			{
				return _building;
			}
		}

        //ISerializationViaXML////////////////////////////////////////////////
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "CityBuildingConstructionEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("regionID");
            attribute.InnerText = _regionID.ToString();
            thisNode.Attributes.Append(attribute);
            XmlAttribute building = baseDocument.CreateAttribute("building");
            // The enum is saved as its underlying integer; for example, a member with value 2 is
            // written as "2". Renumbering BuildingType therefore changes what saved files mean.
            building.InnerText = ((int)_building).ToString();
            thisNode.Attributes.Append(building);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // Reached only when the outer base check succeeded. Region and building must both
                // match exactly.
                return (base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CityBuildingConstructionEvent).RegionID && _building == (testedEvent as CityBuildingConstructionEvent).Building);
            }
            return false;
        }

		public override string PrintEvent()
		{
			// Gives text such as "CityBuildingConstructionEvent at 12" for region 12; the building
			// is left out.
			return this.GetType().Name + " at " + _regionID;
		}
    }
}
