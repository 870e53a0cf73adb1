/*
 * Reduces a list to one sub-unit picked at random, drawing from the shared generator under the
 * RandomSubUnitSelector seed type. It has no settings, so its XML form is only the type attribute.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Effects {
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class RandomSubUnitSelector : UnitSelector, ISerializationViaXML {
        #region constructors
        public RandomSubUnitSelector() { }

        public RandomSubUnitSelector(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[RandomSubUnitSelector] creation via xml, node: " + currentNode.LocalName);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "RandomSubUnitSelector";
            ownNode.Attributes.Append(typeAttribute);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<PRIREREN.SubUnit> FilterSubUnitList(IList<PRIREREN.SubUnit> listToRefine) {
            //No stat to deal
            List<PRIREREN.SubUnit> retList = new List<PRIREREN.SubUnit>();
            // The draw is bounded by the list count, and the result holds exactly one sub-unit.
            retList.Add(listToRefine[RandomGenerator.Instance.Next(RandomSeedType.RandomSubUnitSelector, listToRefine.Count)]);
            return retList;
        }

        public override string PrintFilter() {
            return "sous-unité aléatoire";
        }
        #endregion

    }//
}//namespace
