/*
 * Describes a civilization building a defense of some level in a region's city. The event is saved
 * as three integer attributes on a scenarioEvent element and rebuilt by the XML constructor.
 * Matching is looser than for the other city events: region and defense level each accept 0 on
 * either side as a wildcard, while the constructor civilization must always be equal.
 */
using System;
using System.Linq;

using PRIREREN.Enums;

using System.Xml;

namespace PRIREREN.Scenarii
{
    public class CityDefenseConstructionEvent : ScenarioEvent, ISerializationViaXML
    {
        private int _regionID;
        private CivilizationType _constructor;
        private int _defenseLevel;

        public CityDefenseConstructionEvent(int regionID, CivilizationType constructor, int defenseLevel)
        {
            _regionID = regionID;
            _constructor = constructor;
            _defenseLevel = defenseLevel;
        }
        /// <summary>
        /// The level attribute is named defLevel, and that name must stay the same as in
        /// StaticXMLConvert. All three values are parsed with Convert.ToInt32, and the constructor
        /// number is cast to CivilizationType without a check.
        /// </summary>
        public CityDefenseConstructionEvent(XmlNode currentNode)
        {
            _regionID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            _constructor = (CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("constructor").InnerText);
            _defenseLevel = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("defLevel").InnerText);
        }

        public int RegionID
        {
            get
            {
                return _regionID;
            }
        }
        public CivilizationType Constructor
        {
            get
            {
                return _constructor;
            }
        }
        public int DefenseLevel
        {
            get
            {
                return _defenseLevel;
            }
        }

        //ISerializationViaXML////////////////////////////////////////////////
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "CityDefenseConstructionEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("regionID");
            attribute.InnerText = _regionID.ToString();
            thisNode.Attributes.Append(attribute);
            XmlAttribute constructor = baseDocument.CreateAttribute("constructor");
            constructor.InnerText = ((int)_constructor).ToString();
            thisNode.Attributes.Append(constructor);
            XmlAttribute defenseLevel = baseDocument.CreateAttribute("defLevel");
            defenseLevel.InnerText = _defenseLevel.ToString();
            thisNode.Attributes.Append(defenseLevel);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // Worked example: a stored event (region 0, Rome, level 2) matches a tested event
                // (region 14, Rome, level 2), because region 0 is a wildcard. It does not match
                // (region 14, Rome, level 3) or (region 14, Egypte, level 2). With level 0 on
                // either side, any level passes, but the constructor is never a wildcard.
                return (base.IsCorresponding(testedEvent) && (_regionID == (testedEvent as CityDefenseConstructionEvent).RegionID || _regionID == 0 || (testedEvent as CityDefenseConstructionEvent).RegionID == 0) && (_defenseLevel == (testedEvent as CityDefenseConstructionEvent).DefenseLevel || _defenseLevel == 0 || (testedEvent as CityDefenseConstructionEvent).DefenseLevel == 0) && _constructor == (testedEvent as CityDefenseConstructionEvent).Constructor);
            }
            return false;
        }

        public override string PrintEvent()
        {
            // Only the type and the region are printed, so two events that differ in level or
            // constructor produce the same text.
            return this.GetType().Name + " at " + _regionID;
        }
    }
}
