/*
 * A scenario event that carries no data. Its XML element holds only the type attribute, and its
 * XmlNode constructor reads nothing, so every instance is interchangeable.
 */
using System.Linq;
using System.Xml;


namespace PRIREREN.Scenarii
{
	public class FightingAutoResolverEvent : ScenarioEvent, ISerializationViaXML
	{
		public FightingAutoResolverEvent()
		{
		}

		public FightingAutoResolverEvent(XmlNode currentNode)
		{
		}

		/// <summary>
		/// With no fields to compare, any other instance of exactly this type corresponds and any
		/// other type does not.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent)
		{
			if (base.IsCorresponding(testedEvent)) {
				return base.IsCorresponding(testedEvent);
			}
			else {
				return false;
			}
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
			XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "FightingAutoResolverEvent";
			scenarioEvent.Attributes.Append(eventType);

			upperNode.AppendChild(scenarioEvent);
		}
	}

}
