/*
 * A data-free scenario event whose XML element holds only the type attribute. It inherits the base
 * IsCorresponding and PrintEvent, so any other instance of exactly this type corresponds and
 * prints as the class name.
 */
using System.Linq;
using System.Xml;



namespace PRIREREN.Scenarii
{
	public class SplitRequestingEvent : ScenarioEvent, ISerializationViaXML
	{
		public SplitRequestingEvent()
		{
		}

		public SplitRequestingEvent(XmlNode currentNode)
		{
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "SplitRequestingEvent";
			scenarioEvent.Attributes.Append(eventType);

			upperNode.AppendChild(scenarioEvent);
		}
	}

}
