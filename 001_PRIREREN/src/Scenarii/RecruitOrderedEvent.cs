/*
 * Records a recruitment order (the region, the recruiting civilization, the container unit's type
 * name and the recruited sub-units' type names) as a scenario event. Units are reduced to their
 * type names when the event is built, so matching compares kinds of unit, not instances.
 * StaticXMLConvert writes three attributes and, when a list exists, a recruitedSU child of SUType
 * elements; the XmlNode constructor reads the same shape back. IsCorresponding treats region 0, an
 * empty container name and a null sub-unit list as wildcards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;


using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class RecruitOrderedEvent : ScenarioEvent, ISerializationViaXML
	{
        private int                 _recruitRegion;
        /// <summary>
        /// Holds the container's type name, or "" when no container was given. An empty name
        /// matches any container in IsCorresponding.
        /// </summary>
        private string              _container;
        private CivilizationType    _recruiter;
        /// <summary>
        /// Type names of the recruited sub-units, with duplicates kept. Null means that no list was
        /// recorded, which skips the list comparison when matching.
        /// </summary>
        private List<string>        _recruitedSubUnits;

        public RecruitOrderedEvent(int recruitRegion, List<SubUnit> recruitedSubUnits, CivilizationType recruiter, Unit container)
        {
            _container = container == null?"":container.GetType().Name;
            _recruitRegion = recruitRegion;
            // A null input stays null rather than becoming an empty list. This keeps "no list"
            // (matches any list) apart from "empty list" (matches only an empty list, since any
            // other list differs in count).
            _recruitedSubUnits = recruitedSubUnits == null ? null : new List<string>();
            if (_recruitedSubUnits != null) {
                for (int i = 0, count = recruitedSubUnits.Count; i < count; i++) {
                    _recruitedSubUnits.Add(recruitedSubUnits[i].GetType().Name);
                }
            }
            _recruiter = recruiter;
        }

        public RecruitOrderedEvent(XmlNode currentNode)
        {
            _recruiter = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("recruiter").InnerText);
            _container = currentNode.Attributes.GetNamedItem("container").InnerText; 
            _recruitRegion = Convert.ToInt32(currentNode.Attributes.GetNamedItem("recruitRegion").InnerText);
            _recruitedSubUnits = null;
            // The recruitedSU child exists only when StaticXMLConvert had a non-null list to
            // write, so a null list survives the round trip as null.
            XmlNode subUnitContainer = currentNode.SelectSingleNode("recruitedSU");
            if (subUnitContainer != null) {
                _recruitedSubUnits = new List<string>();
                // Every child's text is taken in document order, whatever the child's element
                // name.
                for (XmlNode currentSubUnit = subUnitContainer.FirstChild; currentSubUnit != null; currentSubUnit = currentSubUnit.NextSibling) {
                    _recruitedSubUnits.Add(currentSubUnit.InnerText);
                }
            }
		}

		public int                  RecruitRegion
		{
            get { return _recruitRegion; }
		}

		public string               Container
		{
            get { return _container; }
		}

        public CivilizationType     Recruiter
		{
            get { return _recruiter; }
		}

        public List<string>         RecruitedSubUnits
        {
            get { return _recruitedSubUnits; }
        }

		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode scenarioEvent = baseDocument.CreateNode(XmlNodeType.Element, "scenarioEvent", string.Empty);
            XmlAttribute eventType = baseDocument.CreateAttribute("type"); eventType.InnerText = "RecruitOrderedEvent";
			scenarioEvent.Attributes.Append(eventType);
            XmlAttribute recruiter = baseDocument.CreateAttribute("recruiter"); recruiter.InnerText = ((int)_recruiter).ToString(); ;
			scenarioEvent.Attributes.Append(recruiter);
			XmlAttribute recruitRegion = baseDocument.CreateAttribute("recruitRegion"); recruitRegion.InnerText = _recruitRegion.ToString();
			scenarioEvent.Attributes.Append(recruitRegion);
			XmlAttribute container = baseDocument.CreateAttribute("container"); container.InnerText = _container;
			scenarioEvent.Attributes.Append(container);
			
            // The container element is omitted for a null list. An empty list still writes an
            // empty recruitedSU element, so it reads back as an empty list rather than as null.
            if (_recruitedSubUnits != null) {
                XmlNode recruitedSUContainer = baseDocument.CreateNode(XmlNodeType.Element, "recruitedSU", string.Empty) as XmlNode;
                for (int i = 0; i < _recruitedSubUnits.Count; i++) {
					XmlElement suBlock = baseDocument.CreateElement("SUType");
					suBlock.InnerText = _recruitedSubUnits[i];
					recruitedSUContainer.AppendChild(suBlock);
				}
				scenarioEvent.AppendChild(recruitedSUContainer);
			}

			upperNode.AppendChild(scenarioEvent);
		}

		public override bool IsCorresponding(ScenarioEvent testedEvent) {
			if (base.IsCorresponding(testedEvent)) {
				// Region 0 on either side is a wildcard: regions 3 and 0 pass, while 3 and 4 fail.
				if (_recruitRegion !=(testedEvent as RecruitOrderedEvent).RecruitRegion
				    && _recruitRegion != 0
				    && (testedEvent as RecruitOrderedEvent).RecruitRegion != 0) {
					return false;
				}
                if (_recruiter != (testedEvent as RecruitOrderedEvent).Recruiter) {
					return false;
				}
                // When both lists exist, they must hold the same names the same number of times,
                // in any order. For ["A","A","B"] against ["A","B","B"], both counts are 3, but
                // "A" occurs twice against once, so the events do not correspond. Equal totals
                // plus equal counts for each of this list's names make the two lists equal as
                // multisets.
                if (_recruitedSubUnits != null && (testedEvent as RecruitOrderedEvent).RecruitedSubUnits != null) {
                    if (_recruitedSubUnits.Count != (testedEvent as RecruitOrderedEvent).RecruitedSubUnits.Count) {
						return false;
					}
                    foreach (string su in _recruitedSubUnits) {
						if (_recruitedSubUnits.FindAll(
                            delegate(string subUnit)
                            {
                                return subUnit.CompareTo(su) == 0;
                            }).Count != (testedEvent as RecruitOrderedEvent).RecruitedSubUnits.FindAll(
                            delegate(string subUnit)
                            {
                                return subUnit.CompareTo(su) == 0;
                            }).Count) {
							return false;
						}
					}
				}
                // An empty container name on either side matches any container. Otherwise the
                // names must compare equal.
                if (_container.Length > 0 && (testedEvent as RecruitOrderedEvent).Container.Length > 0 && _container.CompareTo((testedEvent as RecruitOrderedEvent).Container) != 0) {
					return false;
				}
				return true;
			}
			else {
				return false;
			}
		}
	}

}
