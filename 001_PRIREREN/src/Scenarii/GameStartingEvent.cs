/*
 * A scenario event that carries no data. Its XML element holds only the type attribute, and its
 * XmlNode constructor reads nothing, so every instance is interchangeable.
 */
using System.Linq;
using System.Xml;


namespace PRIREREN.Scenarii
{
	public class GameStartingEvent : ScenarioEvent, ISerializationViaXML
	{
		public GameStartingEvent()
		{
		}

		public GameStartingEvent(XmlNode currentNode)
		{
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "GameStartingEvent";
			scenarioEvent.Attributes.Append(eventType);

			upperNode.AppendChild(scenarioEvent);
		}

		/// <summary>
		/// With no fields to compare, any other instance of exactly this type corresponds and any
		/// other type does not.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent)
		{
			if (base.IsCorresponding(testedEvent))
			{
				return base.IsCorresponding(testedEvent);
			}
			else
			{
				return false;
			}
		}
	}

}
