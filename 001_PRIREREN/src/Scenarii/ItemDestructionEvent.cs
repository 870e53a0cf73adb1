/*
 * An item-destruction scenario event that stores one item ID. The ID round-trips through an itemID
 * attribute on a scenarioEvent element. Two events match only when their IDs are equal.
 */
using System;
using System.Linq;
using System.Xml;



namespace PRIREREN.Scenarii
{
	public class ItemDestructionEvent : ScenarioEvent, ISerializationViaXML
	{
		private int			_itemID;

		public ItemDestructionEvent(int itemID)
		{
			// Only this constructor logs. Events rebuilt from XML are created without a log entry.
			Logger.Log("[ITemDestructionEvent] creation for item " + itemID);

			_itemID = itemID;
		}

		public ItemDestructionEvent(XmlNode currentNode)
		{
			_itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
		}

		public int			ItemID
		{
			get {  return _itemID; }
		}
		
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
			XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "ItemDestructionEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute itemID = baseDocument.CreateAttribute("itemID"); itemID.InnerText = _itemID.ToString();
			scenarioEvent.Attributes.Append(itemID);

			upperNode.AppendChild(scenarioEvent);
		}
		

		/// <summary>
		/// No wildcard applies: item 0 matches only item 0.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& _itemID  == (testedEvent as ItemDestructionEvent).ItemID;
		}
	}

}
