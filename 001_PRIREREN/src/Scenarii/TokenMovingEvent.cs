/*
 * Describes a token of a given type being moved by a playing civilization, with a flag that lets
 * any token type satisfy the event. StaticXMLConvert saves the values as integer and 1/0
 * attributes on a scenarioEvent element, and the XmlNode constructor reloads them. IsCorresponding
 * uses them to test live moves against the stored one.
 */
using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii 
{
    public class TokenMovingEvent : ScenarioEvent, ISerializationViaXML
    {
        // The associated token type
        private TokenType _associatedTokenType;

        // True if this event is completed when all token have been moving
        private bool _allTokenWillDo;

        // The playing civilization upon which this event is active
        private CivilizationType _playingCivilization;

        
        public TokenMovingEvent(TokenType tokenType, bool allTokenWillDo, CivilizationType playingCivilization)
        {
            this._associatedTokenType = tokenType;
            this._playingCivilization = playingCivilization;
            this._allTokenWillDo = allTokenWillDo;
        }

        public TokenMovingEvent(XmlNode currentNode)
        {
            this._associatedTokenType = (TokenType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("token").InnerText);
            this._playingCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("playingCiv").InnerText);
            // The atwd attribute is true only for the exact text 1, mirroring the 1 or 0 that
            // StaticXMLConvert writes.
            this._allTokenWillDo = currentNode.Attributes.GetNamedItem("atwd").InnerText.CompareTo("1") == 0;
        }



        public TokenType AssociatedTokenType
        {
            get { return this._associatedTokenType; }
        }

        public bool AllTokenWillDo
        {
            get { return this._allTokenWillDo; }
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
            evtTypeNode.InnerText = "TokenMovingEvent";
            currentNode.Attributes.Append(evtTypeNode);

            // Associated Token Type attribute
            XmlAttribute tokenTypeNode = baseDocument.CreateAttribute("token");
            // Token type and civilization are saved as their integer enum values.
            tokenTypeNode.InnerText = ((int)this._associatedTokenType).ToString();
            currentNode.Attributes.Append(tokenTypeNode);

            // Playing civilization
            XmlAttribute playingCivilization = baseDocument.CreateAttribute("playingCiv");
            playingCivilization.InnerText = ((int)this._playingCivilization).ToString();
            currentNode.Attributes.Append(playingCivilization);

            // All Token Will Do
            XmlAttribute allTokenWillDo = baseDocument.CreateAttribute("atwd");
            allTokenWillDo.InnerText = this._allTokenWillDo ? "1" : "0";
            currentNode.Attributes.Append(allTokenWillDo);

            upperNode.AppendChild(currentNode);
        }
        #endregion


        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // The as cast can give null. Its members are read only after base.IsCorresponding
            // returns true, because && short-circuits.
            TokenMovingEvent scenEvent = testedEvent as TokenMovingEvent;

            // The token type check is waived when either side has the all-tokens flag set, but the
            // civilization must always match. For example, a stored event for type T with the flag
            // set matches a move of type U by the same civilization. Without the flag on either
            // side, T against U fails.
            return base.IsCorresponding(testedEvent) && 
                (this._associatedTokenType == scenEvent.AssociatedTokenType || this._allTokenWillDo || scenEvent.AllTokenWillDo) &&
                this._playingCivilization == scenEvent.PlayingCivilization;
        }

        #endregion
    }
}
