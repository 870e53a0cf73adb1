/*
 * Describes sub units recruited into a region, reusing the displacement base with the recruiter as
 * mover and the recruited sub units as the displaced list. It adds a container: the type name and
 * civilization of the unit receiving the recruits. An empty name means no container and comes with
 * the Barbare civilization. The XmlNode constructor repeats the base parsing and reads an optional
 * container element, and StaticXMLConvert writes both. Matching is inherited unchanged from
 * UnitDisplacementEvent, so the container plays no part in it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    public class UnitRecruitEvent : UnitDisplacementEvent, ISerializationViaXML
    {
        private KeyValuePair<string, CivilizationType> _container;

        /// <summary>
        /// The sub unit list comes before the civilization here, but it is passed to the base as
        /// its optional last argument.
        /// </summary>
        public UnitRecruitEvent(int regionFrom, int regionTo, List<SubUnit> recruitedSubUnits, CivilizationType recruiter, Unit container = null)
            :
            base(regionFrom, regionTo, recruiter, recruitedSubUnits)
        {
            // With no container, the name is empty and the civilization is Barbare.
            // StaticXMLConvert decides from the name alone whether to write a container.
            if (container == null)
                this._container = new KeyValuePair<string, CivilizationType>(String.Empty, CivilizationType.Barbare);
            else
                this._container = new KeyValuePair<string, CivilizationType>(container.GetType().Name, container.Civilization);
        }

        /// <summary>
        /// Starts from the base class's parameterless constructor and fills its protected fields
        /// with the same parsing as the base XmlNode constructor, so a format change there must be
        /// repeated here. The displaced inventory is left null.
        /// </summary>
        public UnitRecruitEvent(XmlNode currentNode)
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

            // Container
            XmlNode container = currentNode.SelectSingleNode("container");

            // When the container element is missing, the same empty-name, Barbare value as the
            // live no-container case is used, so a round trip keeps that distinction.
            if (container != null)
            {
                this._container = new KeyValuePair<string, CivilizationType>(container.InnerText, (CivilizationType)Convert.ToInt32(container.Attributes.GetNamedItem("civ").InnerText));
            }
            else
            {
                this._container = new KeyValuePair<string, CivilizationType>(String.Empty, CivilizationType.Barbare);
            }
        }

        public KeyValuePair<string, CivilizationType> Container
        {
            get { return this._container; }
        }


        /// <summary>
        /// Writes the same attributes and displacedSUList as the base method, under its own type
        /// name, followed by the optional container element.
        /// </summary>
        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);

            // event type attribute
            XmlAttribute evtTypeNode = baseDocument.CreateAttribute("type");
            evtTypeNode.InnerText = "UnitRecruitEvent";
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

            // Container
            if (this._container.Key.Length > 0)
            {
                XmlElement container = baseDocument.CreateElement("container");
                container.InnerText = this._container.Key;

                XmlAttribute containerCiv = baseDocument.CreateAttribute("civ");
                containerCiv.InnerText = ((int)this._container.Value).ToString();
                container.Attributes.Append(containerCiv);

                currentNode.AppendChild(container);
            }

            upperNode.AppendChild(currentNode);
        }
    }
}
