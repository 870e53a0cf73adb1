/*
 * Records that a given sub unit was executed, keeping only the sub unit's unique number. The event
 * can be saved to and reloaded from a scenarioEvent XML element, and later compared with live
 * events.
 */
using System;
using System.Xml;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class SubUnitExecutedEvent : ScenarioEvent, ISerializationViaXML
	{
        // Identifier of the subunit that has been executed
        private ulong _subUnit;
		
		public SubUnitExecutedEvent (SubUnit subUnit)
		{
            // Only the unique number is kept, not the SubUnit reference, and this is the value
            // written to the subUnitID attribute.
            this._subUnit = subUnit.SubUnitCurrentUniqueNumber;
        }

        public SubUnitExecutedEvent (XmlNode currentNode)
		{
            // Parsed with Convert.ToUInt64, so negative or non-numeric text throws.
            this._subUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("subUnitID").InnerText);
        }

        public ulong SubUnit
        {
            get { return this._subUnit; }
        }




        // ISerialization implementation part

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "SubUnitExecutedEvent";
            currentNode.Attributes.Append(evtTypeNode);

            XmlAttribute sourceOwner = baseDocument.CreateAttribute("subUnitID");
            sourceOwner.InnerText = this._subUnit.ToString();
            currentNode.Attributes.Append(sourceOwner);

            upperNode.AppendChild(currentNode);
        }


        // Specific event implementation

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                SubUnitExecutedEvent scenEvent = testedEvent as SubUnitExecutedEvent;

                // Zero on either side acts as a wildcard. A stored 0 matches sub unit 42 and 42
                // matches a tested 0, while 42 against 17 fails.
                return base.IsCorresponding(testedEvent) && (this._subUnit == scenEvent.SubUnit || this._subUnit == 0 || scenEvent.SubUnit == 0);
            }
            else
                return false;
        }
    }
}
