/*
 * Describes the end of a given turn for a playing civilization. The values are saved as turn and
 * playingCiv attributes on a scenarioEvent element and reloaded by the XmlNode constructor, and
 * IsCorresponding tests a live turn end against them.
 */
using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class TurnEndingEvent : ScenarioEvent, ISerializationViaXML
    {
        // The associated turn
        private int _turnNumber;

        // The playing civilization upon which this event is active
        private CivilizationType _playingCivilization;

        

        public TurnEndingEvent(int turnNumber, CivilizationType playingCivilization)
        {
            this._turnNumber = turnNumber;
            this._playingCivilization = playingCivilization;
        }

        public TurnEndingEvent(XmlNode currentNode)
        {
            this._turnNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("turn").InnerText);
            // The civilization is written as its integer enum value and cast back here.
            this._playingCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("playingCiv").InnerText);
        }


        public int TurnNumber
        {
            get { return this._turnNumber; }
        }

        public CivilizationType PlayingCivilization
        {
            get { return this._playingCivilization; }
        }




        #region Specific Event Implementation

        #region ISerialization implementation

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "TurnEndingEvent";
            currentNode.Attributes.Append(evtTypeNode);

            // Turn number attribute
            XmlAttribute turnEndNode = baseDocument.CreateAttribute("turn");
            turnEndNode.InnerText = this._turnNumber.ToString();
            currentNode.Attributes.Append(turnEndNode);

            // Playing civilization
            XmlAttribute playingCivilization = baseDocument.CreateAttribute("playingCiv");
            playingCivilization.InnerText = ((int)this._playingCivilization).ToString();
            currentNode.Attributes.Append(playingCivilization);

            upperNode.AppendChild(currentNode);
        }
        #endregion


        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Its members are read only after base.IsCorresponding returns true, since &&
            // short-circuits.
            TurnEndingEvent scenEvent = testedEvent as TurnEndingEvent;

            // Turn 0 on either side acts as a wildcard, while the civilization must match exactly.
            // A stored event for turn 0 and civilization C matches the end of turn 7 for C. A
            // stored turn 3 does not match turn 7, and neither matches a turn end by another
            // civilization.
            return base.IsCorresponding(testedEvent) &&
                (this.TurnNumber == scenEvent.TurnNumber || this.TurnNumber == 0 || scenEvent.TurnNumber == 0) &&
                this._playingCivilization == scenEvent.PlayingCivilization;
        }

        #endregion
    }
}
