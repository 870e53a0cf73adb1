/*
 * Records that an item was recovered, with the recovering character's unique number and that
 * character's civilization, as a scenario event. Only the character's number is kept, not the
 * object itself, so the event serializes as plain attributes and can be compared after reloading.
 * The number is written as recuperatorID and read back as a ulong. Matching requires an equal item
 * and civilization and treats a recuperator of 0 as a wildcard.
 */
using System;
using System.Linq;
using System.Xml;


using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class SpecialLocationItemRecuperationEvent : ScenarioEvent, ISerializationViaXML
	{
        private int                 _itemID;
        /// <summary>
        /// Holds the recovering character's unique number. 0 stands for no character and matches
        /// any recuperator in IsCorresponding.
        /// </summary>
        private ulong               _recuperator;
        private CivilizationType    _recuperatorCivilization;

        public SpecialLocationItemRecuperationEvent(int itemID, Personnage recuperator, CivilizationType civilization)
        {
            _itemID = itemID;
            // A null character becomes 0, which turns this event into one that matches any
            // recuperator.
            _recuperator = (recuperator == null) ? 0 : recuperator.SubUnitCurrentUniqueNumber;
            _recuperatorCivilization = civilization;
        }

        public SpecialLocationItemRecuperationEvent(XmlNode currentNode)
        {
            _itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
            _recuperatorCivilization = (CivilizationType) Convert.ToInt32(currentNode.Attributes.GetNamedItem("recuperatorCivilization").InnerText);
            // The attribute name "recuperatorID" differs from the field name; it must stay in step
            // with StaticXMLConvert. Convert.ToUInt64 rejects negative text by throwing.
            _recuperator = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("recuperatorID").InnerText);
        }

		public int			ItemID
		{
            get { return _itemID; }
		}

		public ulong		Recuperator
		{
            get { return _recuperator; }
		}

        public CivilizationType RecuperatorCivilization
		{
            get { return _recuperatorCivilization; }
		}

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "SpecialLocationItemRecuperationEvent";
			scenarioEvent.Attributes.Append(eventType);
			XmlAttribute itemID = baseDocument.CreateAttribute("itemID"); itemID.InnerText = _itemID.ToString();
			scenarioEvent.Attributes.Append(itemID);
            XmlAttribute civilization = baseDocument.CreateAttribute("recuperatorCivilization"); civilization.InnerText = ((int)_recuperatorCivilization).ToString();
			scenarioEvent.Attributes.Append(civilization);
			XmlAttribute recuperator = baseDocument.CreateAttribute("recuperatorID"); recuperator.InnerText = _recuperator.ToString();
			scenarioEvent.Attributes.Append(recuperator);

			upperNode.AppendChild(scenarioEvent);
		}

		/// <summary>
		/// The item ID and civilization must be equal, while a recuperator of 0 on either side
		/// matches any. With item 4 and civilization X, recuperators 0 and 91 correspond, but 17
		/// and 91 do not.
		/// </summary>
		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			return base.IsCorresponding(testedEvent)
				&& _itemID  == (testedEvent as SpecialLocationItemRecuperationEvent).ItemID
                && (_recuperator == (testedEvent as SpecialLocationItemRecuperationEvent).Recuperator
                    || _recuperator == 0
                    || (testedEvent as SpecialLocationItemRecuperationEvent).Recuperator == 0)
                && _recuperatorCivilization  == (testedEvent as SpecialLocationItemRecuperationEvent).RecuperatorCivilization;
		}
	}

}
