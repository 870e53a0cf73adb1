/*
 * Keeps the sub-units whose hit points are below their real maximum, returning them in their
 * original order in a new list. It has no settings, so its XML form is only the type attribute.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class WoundedSubUnitsSelector : UnitSelector, ISerializationViaXML {
        #region constructors
        public WoundedSubUnitsSelector() { }

        public WoundedSubUnitsSelector(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[WoundedSubUnitsSelector] creation via xml, node: " + currentNode.LocalName);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "WoundedSubUnitsSelector";
            ownNode.Attributes.Append(typeAttribute);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine)
        {
            List<SubUnit> retList = new List<SubUnit>();
            foreach (SubUnit sub in listToRefine) {
                // A sub-unit at full health, with hit points equal to the maximum, is dropped. If
                // none is wounded, the result is empty and later selectors or effects receive an
                // empty list.
                if (sub.HitPoints < sub.RealMaxHitPoints) 
                {
                    retList.Add(sub);
                }
            }
            return retList;
        }

        public override string PrintFilter() {
            return "sous-unités endommagées";
        }
        #endregion

    }//class
}//namespace
