/*
 * A region-selection scenario event that stores one region ID. The ID is written as a regionID
 * attribute and read back by the XmlNode constructor. During matching, region 0 on either side
 * acts as a wildcard.
 */
using System;
using System.Linq;
using System.Xml;



namespace PRIREREN.Scenarii
{
	public class RegionSelectionEvent : ScenarioEvent, ISerializationViaXML
	{
		private int			_regionID;

		public RegionSelectionEvent(int regionID)
		{
			_regionID = regionID;
		}

		public RegionSelectionEvent(XmlNode currentNode)
		{
			_regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
		}

		public int			RegionID
		{
			get {  return _regionID; }
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "RegionSelectionEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute regionID = baseDocument.CreateAttribute("regionID"); regionID.InnerText = _regionID.ToString();
			scenarioEvent.Attributes.Append(regionID);

			upperNode.AppendChild(scenarioEvent);
		}
		
		/// <summary>
		/// Region 0 on either side matches any region: 0 against 12 corresponds, 5 against 12 does
		/// not. The base exact-type check keeps the casts from yielding null.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& (_regionID  == (testedEvent as RegionSelectionEvent).RegionID
                || (_regionID == 0)
                || ((testedEvent as RegionSelectionEvent).RegionID == 0));
		}
	}

}
