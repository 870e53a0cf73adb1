/*
 * Records that the board is starting, with a flag for whether it follows a puzzle. The flag is
 * saved in a scenarioEvent XML element whose type attribute names the class, and it is read back
 * from that element. Matching adds a flag comparison to the base check.
 */
using System;
using System.Linq;


using System.Xml;

namespace PRIREREN.Scenarii
{
	public class BoardStartingEvent : ScenarioEvent, ISerializationViaXML
    {
        private bool _returnFromPuzzle;

		public BoardStartingEvent(bool returnFromPuzzle)
		{
			_returnFromPuzzle = returnFromPuzzle;
		}
        /// <summary>
        /// Reads the attribute that StaticXMLConvert writes. Only the exact text "1" gives true, so
        /// "0", "true" or any other text gives false. If the attribute is missing, GetNamedItem
        /// returns null and the read throws.
        /// </summary>
        public BoardStartingEvent(XmlNode currentNode)
        {
            _returnFromPuzzle = currentNode.Attributes.GetNamedItem("returnFromPuzzle").InnerText.CompareTo("1")==0;
        }

		public bool ReturnFromPuzzle
		{
			get
			{
				return _returnFromPuzzle;
			}
		}

        //ISerializationViaXML////////////////////////////////////////////////
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode thisNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute importantAttribute = baseDocument.CreateAttribute("type");
            importantAttribute.InnerText = "BoardStartingEvent";
            thisNode.Attributes.Append(importantAttribute);
            XmlAttribute attribute = baseDocument.CreateAttribute("returnFromPuzzle");
            attribute.InnerText = _returnFromPuzzle? "1":"0";
            thisNode.Attributes.Append(attribute);

            upperNode.AppendChild(thisNode);
        }
        //////////////////////////////////////////////////////////////////

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // The && short-circuits, so the cast and the flag comparison run only after the base
            // check has passed.
            return base.IsCorresponding(testedEvent) && _returnFromPuzzle == (testedEvent as BoardStartingEvent).ReturnFromPuzzle;
        }

	}
}
