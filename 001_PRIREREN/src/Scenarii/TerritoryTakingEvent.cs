/*
 * Describes a region being taken by a civilization, optionally naming the taking unit, its sub
 * units, whether it carries a personnage and the previous owning player. Units and players are
 * reduced to their unique numbers at construction, with 0 meaning none, so the event holds no live
 * references. StaticXMLConvert writes these values as attributes plus an optional takerSU child
 * list, and the XmlNode constructor reads them back. IsCorresponding compares region,
 * civilization, taker and previous owner, treating 0 as a wildcard.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class TerritoryTakingEvent : ScenarioEvent, ISerializationViaXML
    {
        // The civilization that claimed the territory
        private CivilizationType _takingCivilization;

        // The previously associated player, if any
        private ulong _previousOwner;

        // The region that has been taken
        private int _regionID;

        // The unit's identifier that has taken the region
        private ulong _takerUnit;

        // The list of sub units that are taking the region
        private List<ulong> _takerSubUnits;

        // Does the taker contain a personnage ?
        private bool _takerContainsPersonnage;

        

        /// <summary>
        /// Without a taker unit, the taker number is 0, the personnage flag is false and the sub
        /// unit list stays null. Without a previous owner, its number is 0, which IsCorresponding
        /// later treats as a wildcard.
        /// </summary>
        public TerritoryTakingEvent(CivilizationType civilization, int regionID, Unit takerUnit = null, Player previousOwner = null)
        {
            this._takingCivilization = civilization;
            this._regionID = regionID;
            this._takerUnit = takerUnit == null ? 0 : takerUnit.UnitCurrentUniqueNumber;
            this._previousOwner = previousOwner == null ? 0 : previousOwner.PlayerCurrentUniqueNumber;
            this._takerContainsPersonnage = takerUnit == null ? false : takerUnit.GetPersonnage() != null;

            if (takerUnit != null)
            {
                this._takerSubUnits = new List<ulong>();
                // Copies the unique number of each sub unit into a new list, so later changes to
                // the unit's sub units do not alter this list.
                foreach (SubUnit takerSU in takerUnit.SubUnits)
                    this._takerSubUnits.Add(takerSU.SubUnitCurrentUniqueNumber);
            }
        }

        public TerritoryTakingEvent(XmlNode currentNode)
        {
            this._takingCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("takingCiv").InnerText);
            this._regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
            this._takerUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("takerUnit").InnerText);
            this._previousOwner = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("prevOwner").InnerText);
            // Only the exact text 1 gives true; any other text, including true, gives false.
            this._takerContainsPersonnage = currentNode.Attributes.GetNamedItem("takerContainsPersonnage").InnerText.CompareTo("1") == 0;

            // The takerSU element is optional: when it is absent the list stays null, as for an
            // event built without a taker. Every child node is parsed as a number, whatever its
            // name.
            XmlNode takerSUNode = currentNode.SelectSingleNode("takerSU");

            if (takerSUNode != null)
            {
                this._takerSubUnits = new List<ulong>();

                for (XmlNode currentChild = takerSUNode.FirstChild; currentChild != null; currentChild = currentChild.NextSibling)
                {
                    this._takerSubUnits.Add(Convert.ToUInt64(currentChild.InnerText));
                }
            }
        }
        

        


        public CivilizationType TakingCivilization
        {
            get { return this._takingCivilization; }
        }

        public ulong PreviousOwner
        {
            get { return this._previousOwner; }
        }

        public int RegionID
        {
            get { return this._regionID; }
        }

        public ulong TakerUnit 
        {
            get { return this._takerUnit; }
        }

        public List<ulong> TakerSubUnits
        {
            get { return this._takerSubUnits; }
        }

        public bool TakerContainsPersonnage
        {
            get { return this._takerContainsPersonnage; }
        }




        // ISerialization implementation part

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "TerritoryTakingEvent";
            currentNode.Attributes.Append(evtTypeNode);

             // Taking civ
            XmlAttribute takingCiv = baseDocument.CreateAttribute("takingCiv");
            // Stored as the enum's integer value, which the XmlNode constructor casts back.
            takingCiv.InnerText = ((int)this._takingCivilization).ToString();
            currentNode.Attributes.Append(takingCiv);

            // region id
            XmlAttribute region = baseDocument.CreateAttribute("regionID");
            region.InnerText = this._regionID.ToString();
            currentNode.Attributes.Append(region);

            // The taker id
            XmlAttribute takerNode = baseDocument.CreateAttribute("takerUnit");
            takerNode.InnerText = this._takerUnit.ToString();
            currentNode.Attributes.Append(takerNode);

            // The previous owner id
            XmlAttribute prevOwnerNode = baseDocument.CreateAttribute("prevOwner");
            prevOwnerNode.InnerText = this._previousOwner.ToString();
            currentNode.Attributes.Append(prevOwnerNode);

            XmlAttribute takerCSNode = baseDocument.CreateAttribute("takerContainsPersonnage");
            takerCSNode.InnerText = this._takerContainsPersonnage ? "1" : "0";
            currentNode.Attributes.Append(takerCSNode);

            // Units taking the region
            if (this._takerSubUnits != null)
            {
                XmlNode subUnitsNode = baseDocument.CreateNode(XmlNodeType.Element, "takerSU", string.Empty);

                for (int i = 0; i < this._takerSubUnits.Count; i++)
                {
                    XmlElement subUnit = baseDocument.CreateElement("SU");
                    subUnit.InnerText = this._takerSubUnits[i].ToString();

                    subUnitsNode.AppendChild(subUnit);
                }

                currentNode.AppendChild(subUnitsNode);
            }

            upperNode.AppendChild(currentNode);
        }


        // Specific event implementation

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                TerritoryTakingEvent scenEvent = testedEvent as TerritoryTakingEvent;

                // Region, taker unit and previous owner each pass when equal or when either side
                // is 0, while the civilization must be identical. The taker's sub unit list and
                // personnage flag are not compared. For example, a stored event with region 0,
                // civilization C, taker 0 and previous owner 0 matches any taking by C. A stored
                // region 5 rejects a taking of region 6 by C.
                return (this._regionID == scenEvent.RegionID || this._regionID == 0 || scenEvent.RegionID == 0) &&
                    (this._takingCivilization == scenEvent.TakingCivilization) &&
                    (this._takerUnit == scenEvent.TakerUnit || this._takerUnit == 0 || scenEvent.TakerUnit == 0 && true) &&
                    (this._previousOwner == scenEvent.PreviousOwner || this._previousOwner == 0 || scenEvent.PreviousOwner == 0);
            }
            else
                return false;
        }
    }
}
