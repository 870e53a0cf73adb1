/*
 * Describes a civilization being wiped out, as a scenario event that round-trips through a
 * scenarioEvent XML element with one integer civilization attribute. It matches another event only
 * when both have the same runtime type and name the same civilization.
 */
using System;
using System.Linq;
using System.Xml;



using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class CivilizationWipedEvent : ScenarioEvent, ISerializationViaXML
	{
		private CivilizationType	_civilization;

		public CivilizationWipedEvent(CivilizationType civilization)
		{
			_civilization = civilization;
		}

		public CivilizationWipedEvent(XmlNode currentNode)
		{
            // Reads back the integer that StaticXMLConvert writes under the same attribute name;
            // any integer casts, even one that names no enum member.
            _civilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);
		}

        public CivilizationType Civilization
		{
			get {  return _civilization; }
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "CivilizationWipedEvent";
			scenarioEvent.Attributes.Append(eventType);
            XmlAttribute civilizationDestructor = baseDocument.CreateAttribute("civilization"); civilizationDestructor.InnerText = ((int)_civilization).ToString();
			scenarioEvent.Attributes.Append(civilizationDestructor);

			upperNode.AppendChild(scenarioEvent);
		}

		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			// The base check requires the same runtime type, which is why the cast below cannot be
			// null. The civilization must then be equal, because no value acts as a wildcard here.
			if (base.IsCorresponding(testedEvent)) {
				return base.IsCorresponding(testedEvent)
					&& _civilization == (testedEvent as CivilizationWipedEvent).Civilization;
			}
			else {
				return false;
			}
		}

		public override string PrintEvent() {
			return this.GetType().Name + " on " + _civilization;
		}
	}

}
