/*
 * Describes a split of sub units between two regions by a civilization, reusing the displacement
 * base with the splitter as mover and the split sub units as the displaced list. It adds no state,
 * so the XmlNode constructor and StaticXMLConvert repeat the base format under the type name
 * UnitSplitEvent. Matching is inherited from UnitDisplacementEvent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    public class UnitSplitEvent : UnitDisplacementEvent, ISerializationViaXML
    {
        /// <summary>
        /// The civilization comes last here but is passed to the base as mover, ahead of the sub
        /// unit list. A personnage among the split sub units sets the displaced inventory.
        /// </summary>
        public UnitSplitEvent(int regionFrom, int regionTo, List<SubUnit> splittedSubUnits, CivilizationType splitter)
            :
            base(regionFrom, regionTo, splitter, splittedSubUnits)
        {
        }

        /// <summary>
        /// Starts from the parameterless base constructor and parses the same attributes and
        /// optional displacedSUList as the base XmlNode constructor, so both must change together.
        /// The list stays null when the element is absent, and the inventory is never set.
        /// </summary>
        public UnitSplitEvent(XmlNode currentNode)
        {
            this._regionFrom = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionFrom").InnerText);
            this._regionTo = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionTo").InnerText);
            this._mover = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("mover").InnerText);
            XmlNode displacedSubUnits = currentNode.SelectSingleNode("displacedSUList");

            if (displacedSubUnits != null)
            {
                this._displacedSubUnits = new List<KeyValuePair<ulong, string>>();

                for (XmlNode currentChild = displacedSubUnits.FirstChild; currentChild != null; currentChild = currentChild.NextSibling)
                {
                    this._displacedSubUnits.Add(new KeyValuePair<ulong, string>(Convert.ToUInt64(currentChild.InnerText), currentChild.Attributes.GetNamedItem("type").InnerText));
                }
            }
        }

        /// <summary>
        /// Produces the same output as the base method except for the type attribute, which tells a
        /// reloaded element apart from a plain displacement.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "UnitSplitEvent";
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

            // Omitted when the list is null, so a null list stays null after a round trip.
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
    }
}
