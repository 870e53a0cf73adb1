/*
 * An item-trading scenario event holding an item ID and a flag for the direction of the
 * transaction. Both values are written as attributes of a scenarioEvent element, with the flag as
 * "1" or "0", and both are parsed back by the XmlNode constructor. Two events correspond only when
 * both values are equal.
 */
using System;
using System.Linq;
using System.Xml;



namespace PRIREREN.Scenarii
{
	public class ItemTradingEvent : ScenarioEvent, ISerializationViaXML
	{
		private int			_itemID;
		private bool		_isPersonnageToVDLMTransaction;

		public ItemTradingEvent(int itemID, bool isPersonnageToVdlmTransaction)
		{
			_itemID = itemID;
			_isPersonnageToVDLMTransaction = isPersonnageToVdlmTransaction;
		}

		public ItemTradingEvent(XmlNode currentNode)
		{
			_itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
			// Only the exact text "1" reads as true. "0", "true" or any other text reads as false,
			// which agrees with the "1"/"0" written by StaticXMLConvert.
			_isPersonnageToVDLMTransaction = (currentNode.Attributes.GetNamedItem("isPersonnageToVDLMTransaction").InnerText.CompareTo("1") == 0);
		}

		public int			ItemID
		{
			get {  return _itemID; }
		}
		
		
		public bool			IsPersonnageToVDLMTransaction
		{
			get {  return _isPersonnageToVDLMTransaction; }
		}
		



		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
			XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "ItemTradingEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute itemID = baseDocument.CreateAttribute("itemID"); itemID.InnerText = _itemID.ToString();
			scenarioEvent.Attributes.Append(itemID);
			// The flag is written as "1" or "0" rather than as bool.ToString(), because the reader
			// tests for "1".
			XmlAttribute isPersonnageToVDLMTransaction = baseDocument.CreateAttribute("isPersonnageToVDLMTransaction"); isPersonnageToVDLMTransaction.InnerText = _isPersonnageToVDLMTransaction ? "1" : "0";
			scenarioEvent.Attributes.Append(isPersonnageToVDLMTransaction);

			upperNode.AppendChild(scenarioEvent);
		}
		

		/// <summary>
		/// The direction flag and the item ID must both be equal, so the same item traded the other
		/// way does not correspond.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& _isPersonnageToVDLMTransaction == (testedEvent as ItemTradingEvent).IsPersonnageToVDLMTransaction
				&& _itemID  == (testedEvent as ItemTradingEvent).ItemID;
		}
	}

}
