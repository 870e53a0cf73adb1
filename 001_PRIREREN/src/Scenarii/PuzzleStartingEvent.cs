/*
 * A scenario event keyed by a puzzle type string, which is stored and written exactly as given,
 * with no numeric conversion. The string is saved as a puzzleType attribute and read back
 * unchanged. Matching compares the two strings.
 */
using System;
using System.Linq;
using System.Xml;



namespace PRIREREN.Scenarii
{
	public class PuzzleStartingEvent : ScenarioEvent, ISerializationViaXML
	{
        private string _puzzleType;

        public string PuzzleType
        {
            get { return _puzzleType; }
        }

        public PuzzleStartingEvent(string puzzleType)
        {
            _puzzleType = puzzleType;
        }

        public PuzzleStartingEvent(XmlNode currentNode)
        {
            // The attribute text is kept as-is, so surrounding whitespace or letter case becomes
            // part of the key.
            _puzzleType = currentNode.Attributes.GetNamedItem("puzzleType").InnerText;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "PuzzleStartingEvent";
            scenarioEvent.Attributes.Append(eventType);
            XmlAttribute civilization = baseDocument.CreateAttribute("puzzleType"); civilization.InnerText = _puzzleType;
            scenarioEvent.Attributes.Append(civilization);

            upperNode.AppendChild(scenarioEvent);
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent) {
            if (base.IsCorresponding(testedEvent)) {
                // CompareTo returns 0 when the strings compare equal under its culture-sensitive
                // comparison. An empty string gets no wildcard treatment here, unlike the empty
                // container in RecruitOrderedEvent.
                return _puzzleType.CompareTo((testedEvent as PuzzleStartingEvent).PuzzleType) == 0;
            }
            else {
                return false;
            }
        }
	}

}
