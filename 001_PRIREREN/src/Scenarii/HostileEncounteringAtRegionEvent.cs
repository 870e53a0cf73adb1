/*
 * Marks a hostile encounter in one region, as a scenario event that stores only the region ID. The
 * ID is written as a regionID attribute and parsed back by the XmlNode constructor. Matching
 * compares that ID exactly.
 */
using System;
using System.Linq;
using System.Xml;




namespace PRIREREN.Scenarii
{
	public class HostileEncounteringAtRegionEvent : ScenarioEvent, ISerializationViaXML
	{
		private int			_regionID;

		public HostileEncounteringAtRegionEvent(int regionID)
		{
			_regionID = regionID;
		}

		public HostileEncounteringAtRegionEvent(XmlNode currentNode)
		{
			// A missing attribute makes GetNamedItem return null and throws; non-numeric text
			// throws from Convert.ToInt32.
			_regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
		}

		public int			RegionID
		{
			get {  return _regionID; }
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
			XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "HostileEncounteringAtRegionEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute regionID = baseDocument.CreateAttribute("regionID"); regionID.InnerText = _regionID.ToString();
			scenarioEvent.Attributes.Append(regionID);

			upperNode.AppendChild(scenarioEvent);
		}
		
		/// <summary>
		/// Unlike CityUpgradeEvent and RegionSelectionEvent, region 0 is no wildcard here, so the
		/// two IDs must be equal.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& _regionID  == (testedEvent as HostileEncounteringAtRegionEvent).RegionID;
		}
	}

}
