using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    /// <summary>
    /// Keeps the single sub-unit with the lowest hit points among the wounded.
    /// </summary>
    public class WeakestSubUnitSelector : UnitSelector, ISerializationViaXML {
        #region constructors

        public WeakestSubUnitSelector() { }

        public WeakestSubUnitSelector(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[WeakestSubUnitSelector] creation via xml, node: " + currentNode.LocalName);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "WeakestSubUnitSelector";
            ownNode.Attributes.Append(typeAttribute);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
            SubUnit selectedSub = null;
            float HPMin = 0f;
            foreach (SubUnit sub in listToRefine) {
                // The first sub-unit is taken as a fallback, even at full health; a later wounded
                // one replaces it when lower or when the current pick is unwounded. If nothing is
                // wounded, the first sub-unit is returned.
                if (selectedSub == null || sub.HitPoints < sub.RealMaxHitPoints && (sub.HitPoints < HPMin || selectedSub.HitPoints >= selectedSub.RealMaxHitPoints)) {
                    selectedSub = sub;
                    HPMin = sub.HitPoints;
                }
            }
            IList<SubUnit> retList = new List<SubUnit>();
            // An empty input adds a null entry, so callers get a one-element list holding null.
            retList.Add(selectedSub);
            return retList;
        }

        public override string PrintFilter() {
            return "sous-unité la plus faible";
        }
        #endregion

    }//class
}//namespace
