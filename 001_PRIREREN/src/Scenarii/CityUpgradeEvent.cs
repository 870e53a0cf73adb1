/*
 * Records that a region's city was upgraded by a given civilization, as a scenario event that is
 * written to a scenarioEvent XML element, read back from one, and matched against other events.
 * The value constructor and the XmlNode constructor fill the same two fields. StaticXMLConvert
 * writes them under the attribute names the XmlNode constructor reads, so a written event reads
 * back with equal values.
 */
using System;
using System.Linq;
using System.Xml;


using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class CityUpgradeEvent : ScenarioEvent, ISerializationViaXML
	{
        private int			_regionID;
        private CivilizationType _upgrader;

        public CityUpgradeEvent(int regionID, CivilizationType upgrader)
        {
            _regionID = regionID;
            _upgrader = upgrader;
        }

        public CityUpgradeEvent(XmlNode currentNode)
        {
            // If the attribute is missing, GetNamedItem returns null and this line throws;
            // non-numeric text throws from Convert.ToInt32.
            _regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            // The civilization is stored as its integer value, and the enum cast accepts any
            // integer, including one that names no member.
            _upgrader = (CivilizationType) Convert.ToInt32(currentNode.Attributes.GetNamedItem("upgrader").InnerText);
        }

		public int			RegionID
		{
			get {  return _regionID; }
		}
		
		
		public CivilizationType Upgrader
		{
			get {  return _upgrader; }

		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "CityUpgradeEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute regionID = baseDocument.CreateAttribute("regionID"); regionID.InnerText = _regionID.ToString();
			scenarioEvent.Attributes.Append(regionID);
            // The enum is written as an int so that the text matches the integer cast made by the
            // XmlNode constructor.
            XmlAttribute upgrader = baseDocument.CreateAttribute("upgrader"); upgrader.InnerText = ((int)_upgrader).ToString();
			scenarioEvent.Attributes.Append(upgrader);

			upperNode.AppendChild(scenarioEvent);
		}
		
		/// <summary>
		/// A region ID of 0 on either side matches any region, but the upgrader must be equal: (0,
		/// X) matches (7, X) and not (7, Y). The casts cannot yield null once the base exact-type
		/// check has passed.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
            return base.IsCorresponding(testedEvent)
                && (_regionID == (testedEvent as CityUpgradeEvent).RegionID
                    || _regionID == 0
                    || (testedEvent as CityUpgradeEvent).RegionID == 0)
                && _upgrader == (testedEvent as CityUpgradeEvent).Upgrader;
		}

		public override string PrintEvent() {
			return this.GetType().Name + " at " + _regionID;
		}
	}

}
