/*
 * A scenario event that names the civilization whose play it records. The civilization is written
 * as its integer value in a civilization attribute and cast back on reading. Matching requires the
 * same runtime type and an equal civilization.
 */
using System;
using System.Linq;
using System.Xml;



using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class PlayerPlayEvent : ScenarioEvent, ISerializationViaXML
	{
		private CivilizationType		_civilization;

		public PlayerPlayEvent(CivilizationType civilization)
		{
			_civilization = civilization;
		}

		public PlayerPlayEvent(XmlNode currentNode)
		{
            // Any integer casts to the enum, even one that names no member.
            _civilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);
		}

        public CivilizationType Civilization
		{
			get {  return _civilization; }
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "PlayerPlayEvent";
			scenarioEvent.Attributes.Append(eventType);
            XmlAttribute civilization = baseDocument.CreateAttribute("civilization"); civilization.InnerText = ((int)_civilization).ToString();
			scenarioEvent.Attributes.Append(civilization);

			upperNode.AppendChild(scenarioEvent);
		}
		
		/// <summary>
		/// No civilization value acts as a wildcard, so the two must be equal.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& _civilization  == (testedEvent as PlayerPlayEvent).Civilization;
		}
	}

}
