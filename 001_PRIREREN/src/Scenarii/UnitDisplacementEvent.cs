/*
 * Describes a move of sub units from one region to another by a civilization, and is the base of
 * the recruit and split events, which share its protected fields. Each sub unit is reduced to its
 * unique number and runtime type name. A personnage's item inventory is also kept, but only in
 * memory, since neither StaticXMLConvert nor the XmlNode constructor handles it. IsCorresponding
 * matches regions with 0 as a wildcard, requires the same mover, and compares how many sub units
 * of each type name appear.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN.Scenarii
{
    public class UnitDisplacementEvent : ScenarioEvent, ISerializationViaXML
    {
        protected int _regionFrom;

        protected int _regionTo;

        protected CivilizationType _mover;

        // Key: unique number of the subunit; Value: type name of the subunit
        protected List<KeyValuePair<ulong, string>> _displacedSubUnits;

        protected Item[] _displacedInventory;

        

        /// <summary>
        /// Leaves every field at its default. The XmlNode constructors of UnitRecruitEvent and
        /// UnitSplitEvent use it and fill the protected fields themselves.
        /// </summary>
        public UnitDisplacementEvent()
        {
        }

        public UnitDisplacementEvent(int regionFrom, int regionTo, CivilizationType mover, List<SubUnit> displacedSubUnits = null)
        {
            this._regionFrom = regionFrom;
            this._regionTo = regionTo;
            this._mover = mover;

            // A null sub unit list keeps both the list and the inventory null, which
            // IsCorresponding treats as matching any set of sub units.
            this._displacedSubUnits = displacedSubUnits == null ? null : new List<KeyValuePair<ulong, string>>();
            this._displacedInventory = null;

            if (this._displacedSubUnits != null)
            {
                int nb = displacedSubUnits.Count;

                for (int i = 0; i < nb; i++)
                {
                    // GetType().Name gives the runtime class name, so each subclass of SubUnit is
                    // recorded under its own name.
                    this._displacedSubUnits.Add(new KeyValuePair<ulong,string>(displacedSubUnits[i].SubUnitCurrentUniqueNumber, displacedSubUnits[i].GetType().Name ));

                    // With several personnages in the list, the inventory of the last one is kept;
                    // with none it stays null.
                    if (displacedSubUnits[i] is Personnage)
                        this._displacedInventory = (displacedSubUnits[i] as Personnage).ItemInventory;
                }
            }
        }

        public UnitDisplacementEvent(XmlNode currentNode)
        {
            this._regionFrom = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionFrom").InnerText);
            this._regionTo = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionTo").InnerText);
            this._mover = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("mover").InnerText);
            // The displacedSUList child is optional, and the list stays null when it is absent.
            // Each child's text is the unique number and its type attribute is the type name. The
            // inventory is not set here and stays null.
            XmlNode displacedSubUnits = currentNode.SelectSingleNode("displacedSUList");

            if (displacedSubUnits != null)
            {
                this._displacedSubUnits = new List<KeyValuePair<ulong, string>>();

                for (XmlNode currentChild = displacedSubUnits.FirstChild; currentChild != null; currentChild = currentChild.NextSibling)
                {
                    this._displacedSubUnits.Add(new KeyValuePair<ulong, string>(Convert.ToUInt64(currentChild.InnerText), currentChild.Attributes.GetNamedItem("type").InnerText  ) );
                }
            }
        }


        public int RegionFrom
        {
            get { return this._regionFrom; }
        }

        public int RegionTo
        {
            get { return this._regionTo; }
        }

        public CivilizationType Mover
        {
            get { return this._mover; }
        }

        // KeyValuePair<Number of the subunit in the gameplay, type name> 
        public List<KeyValuePair<ulong, string>> DisplacedSubUnits
        {
            get { return this._displacedSubUnits; }
        }

        public Item[] DisplacedInventory
        {
            get { return this._displacedInventory;  }
        }

        


        
        // ISerialization implementation part

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "UnitDisplacementEvent";
            currentNode.Attributes.Append(evtTypeNode);

            XmlAttribute nodeRegionFrom = baseDocument.CreateAttribute("regionFrom");
            nodeRegionFrom.InnerText = this._regionFrom.ToString();
            currentNode.Attributes.Append(nodeRegionFrom);

            XmlAttribute nodeRegionTo = baseDocument.CreateAttribute("regionTo");
            nodeRegionTo.InnerText = this._regionTo.ToString();
            currentNode.Attributes.Append(nodeRegionTo);

            XmlAttribute moverNode = baseDocument.CreateAttribute("mover");
            moverNode.InnerText = ((int)this._mover).ToString();
            currentNode.Attributes.Append(moverNode);

            // Skipped when the list is null, so a null list reloads as null and an empty list as
            // an empty one.
            if (this._displacedSubUnits != null)
            {
                XmlNode subUnitsNode = baseDocument.CreateNode(XmlNodeType.Element, "displacedSUList", string.Empty);

                for (int i = 0; i < this._displacedSubUnits.Count; i++)
                {
                    XmlElement subUnit = baseDocument.CreateElement("displacedSU");
                    subUnit.InnerText = this._displacedSubUnits[i].Key.ToString(); //<- Key represents unique number in this case
                    XmlAttribute typeInnerNode = baseDocument.CreateAttribute("type");
                    typeInnerNode.InnerText = this._displacedSubUnits[i].Value; //<- Value represents type name in this case
                    subUnit.Attributes.Append(typeInnerNode);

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
                UnitDisplacementEvent scenEvent = testedEvent as UnitDisplacementEvent;

                // Each region passes when equal or when either side is 0; the mover must always be
                // identical.
                if (this._regionTo != scenEvent._regionTo && this._regionTo != 0 && scenEvent._regionTo != 0)
                    return false;
                if (this.RegionFrom != scenEvent._regionFrom && this.RegionFrom != 0 && scenEvent.RegionFrom != 0)
                    return false;
                if (this.Mover != scenEvent._mover)
                    return false;
                // Sub units are compared only when both sides have a list. If either is null, the
                // event matches once the region and mover checks pass.
                if (this.DisplacedSubUnits != null && scenEvent.DisplacedSubUnits != null)
                {
                    if (this.DisplacedSubUnits.Count != scenEvent.DisplacedSubUnits.Count)
                        return false;

                    foreach (KeyValuePair<ulong, string> su in this._displacedSubUnits)
                    {
                        // For each entry on this side, the number of entries with the same type
                        // name must be equal on both sides; unique numbers are ignored. With equal
                        // totals, this means both lists hold the same type names the same number
                        // of times. For example, A, A, B against A, B, B fails because A appears
                        // twice against once, while A, B against B, A passes.
                        if (this._displacedSubUnits.FindAll(subUnit => subUnit.Value.CompareTo(su.Value) == 0).Count != scenEvent.DisplacedSubUnits.FindAll(subUnit => subUnit.Value.CompareTo(su.Value) == 0).Count)
                            return false;
                    }
                }
                else
                    return true;
            }
            else
                return false;

            return true;
        }
    }
}
