/*
 * Wraps one scenario event so that incoming events can be matched against it: IsCorrespondingEvent
 * hands each event the stored one to compare. The restrictor saves itself as a scenarioRestrictor
 * element whose child is the event's own XML, and reads that back through the scenarioEvent child.
 */
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class ScenarioRestrictor : ISerializationViaXML
    {
        protected ScenarioEvent _linkedEvent;

        public ScenarioRestrictor(ScenarioEvent notAllowedEvent)
        {
            _linkedEvent = notAllowedEvent;
        }

        public ScenarioRestrictor(XmlNode currentNode)
        {
            XmlNode eventNode = currentNode.SelectSingleNode("scenarioEvent");
            _linkedEvent = ScenarioEvent.CreateEventFromType(eventNode);
        }

        public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode restrictorNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioRestrictor",
                    string.Empty);

            _linkedEvent.StaticXMLConvert(baseDocument, restrictorNode);

            upperNode.AppendChild(restrictorNode);
        }

        public virtual bool IsCorrespondingEvent(ScenarioEvent scenarioEvent)
        {
            return scenarioEvent.IsCorresponding(_linkedEvent);
        }
    }
}
