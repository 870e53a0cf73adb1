/*
 * Records a scenario event that stands for pulling a strategic event by its numeric identifier,
 * and round-trips that identifier through a scenarioEvent XML element. The first constructor
 * builds it from game data and the second rebuilds it from the element that StaticXMLConvert
 * writes. IsCorresponding then tests a live event against the stored one.
 */
using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class StrategicEventPullingEvent : ScenarioEvent, ISerializationViaXML
    {
        // Identifier for which the event should be pulled (from the game)
        private int _eventID;

        public StrategicEventPullingEvent(int eventID)
        {
            this._eventID = eventID;
        }

        public StrategicEventPullingEvent(XmlNode currentNode)
        {
            // Expects the eventID attribute written by StaticXMLConvert. If it is absent,
            // GetNamedItem returns null and reading InnerText throws; non-numeric text makes
            // Convert.ToInt32 throw.
            this._eventID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("eventID").InnerText);
        }

        public int EventID
        {
            get { return this._eventID; }
        }



        // ISerialization implementation part

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "StrategicEventPullingEvent";
            // The type attribute names the class, which tells this element apart from other events
            // that share the scenarioEvent tag.
            currentNode.Attributes.Append(evtTypeNode);

            XmlAttribute targetEvtNode = baseDocument.CreateAttribute("eventID");
            targetEvtNode.InnerText = this._eventID.ToString();
            currentNode.Attributes.Append(targetEvtNode);

            upperNode.AppendChild(currentNode);
        }



        // Specific event implementation

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                StrategicEventPullingEvent scenEvent = testedEvent as StrategicEventPullingEvent;

                // No wildcard value applies here, unlike the zero rule of other events: identifier
                // 0 matches only 0.
                return base.IsCorresponding(testedEvent) && this._eventID == scenEvent.EventID;
            }
            else
                return false;
        }
    }
}
