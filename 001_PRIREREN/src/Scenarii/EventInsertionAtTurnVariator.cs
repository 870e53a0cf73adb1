/*
 * Reacts to a scenario event by switching the board's current event. When an incoming event
 * corresponds to the stored releaser, the strategic event with the stored number is installed on
 * the BoardRulesManager. The variator round-trips through a scenarioVariator XML element: its
 * nested scenarioEvent child carries the releaser and its eventNumber attribute carries the
 * number.
 */
using System;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class EventInsertionAtTurnVariator : ScenarioVariator, ISerializationViaXML
	{
		private int _eventNumber;
		
		public EventInsertionAtTurnVariator(ScenarioEvent releaser, int eventNumber) : base(releaser)
		{
			_releaser = releaser;
			_eventNumber = eventNumber;
		}
		
		public EventInsertionAtTurnVariator(XmlNode currentNode) : base(currentNode)
		{
			// Reads the eventNumber attribute that StaticXMLConvert writes; a missing attribute or
			// a non-numeric value makes this constructor throw.
			_eventNumber = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("eventNumber").InnerText);
			_releaser = ScenarioEvent.CreateEventFromType(currentNode.SelectSingleNode("scenarioEvent"));
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioVariator", string.Empty);
			_releaser.StaticXMLConvert(baseDocument,nodeToAdd);
			XmlAttribute variatorType = baseDocument.CreateAttribute("type");
			variatorType.InnerText = "EventInsertionAtTurnVariator";
			nodeToAdd.Attributes.Append(variatorType);
			XmlAttribute eventNumberAtt = baseDocument.CreateAttribute("eventNumber");
			eventNumberAtt.InnerText = _eventNumber.ToString();
			nodeToAdd.Attributes.Append(eventNumberAtt);
			upperNode.AppendChild(nodeToAdd);
		}
		
		public override void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager)
		{
			// A match is judged by IsCorresponding on the incoming event, so the incoming event's
			// class decides what counts as corresponding.
			if (releaser.IsCorresponding(_releaser))
			{
				boardRulesManager.CurrentEvent = StrategicEventInfo.Instance.GetEvent(_eventNumber);
			}
		}
	}
}
