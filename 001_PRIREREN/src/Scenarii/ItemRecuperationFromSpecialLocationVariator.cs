/*
 * Swaps the item gained from a special location. When a SpecialLocationItemRecuperationEvent
 * reports the configured original item, the item with the substitution ID goes into the
 * BoardRulesManager's temporary storage for variation. The two IDs are saved as attributes of a
 * scenarioVariator element, beside the nested releaser event.
 */
using System;
using System.Xml;

namespace PRIREREN.Scenarii
{
	public class ItemRecuperationFromSpecialLocationVariator : ScenarioVariator, ISerializationViaXML
	{
		private int _originalItemID;
		private int _substitutionItemID;
		
		public ItemRecuperationFromSpecialLocationVariator(ScenarioEvent releaser, int originalItemID, int substitutionItemID) : base(releaser)
		{
			_releaser = releaser;
			_originalItemID = originalItemID;
			_substitutionItemID = substitutionItemID;
		}
		
		public ItemRecuperationFromSpecialLocationVariator(XmlNode currentNode) : base(currentNode)
		{
			// Both IDs come back from the attributes StaticXMLConvert writes; if either is
			// missing, this constructor throws.
			_originalItemID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("originalItemID").InnerText);
			_substitutionItemID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("substitutionItemID").InnerText);
			_releaser = ScenarioEvent.CreateEventFromType(currentNode.SelectSingleNode("scenarioEvent"));
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioVariator", string.Empty);
			_releaser.StaticXMLConvert(baseDocument,nodeToAdd);
			XmlAttribute variatorType = baseDocument.CreateAttribute("type");
			variatorType.InnerText = "ItemRecuperationFromSpecialLocationVariator";
			nodeToAdd.Attributes.Append(variatorType);
			XmlAttribute originalItemIDAtt = baseDocument.CreateAttribute("originalItemID");
			originalItemIDAtt.InnerText = _originalItemID.ToString();
			nodeToAdd.Attributes.Append(originalItemIDAtt);
			XmlAttribute substitutionItemIDAtt = baseDocument.CreateAttribute("substitutionItemID");
			substitutionItemIDAtt.InnerText = _substitutionItemID.ToString();
			nodeToAdd.Attributes.Append(substitutionItemIDAtt);
			upperNode.AppendChild(nodeToAdd);
		}
		
		public override void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager)
		{
			// The match rests only on the event's runtime type and its ItemID; the stored
			// _releaser is not consulted here. For example, with _originalItemID 12, an event
			// reporting item 12 stores the substitution item, while one reporting item 13 leaves
			// the storage untouched.
			if ((releaser is SpecialLocationItemRecuperationEvent)&&(((SpecialLocationItemRecuperationEvent)releaser).ItemID == _originalItemID))
			{
				boardRulesManager.TmpItemStorageForVariation = PRIREREN.ItemsInfo.Instance.GetItemFromID(_substitutionItemID);
			}
		}
	}
}
