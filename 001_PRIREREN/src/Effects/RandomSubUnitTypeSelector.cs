/*
 * Picks one required token type at random from those present in the list and keeps every sub-unit
 * needing that token. The draw is made among distinct types, not among sub-units. The selector has
 * no settings to save beyond its type attribute.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Effects {
    public class RandomSubUnitTypeSelector : UnitSelector, ISerializationViaXML {
        #region constructors
        public RandomSubUnitTypeSelector() { }

        public RandomSubUnitTypeSelector(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[RandomSubUnitTypeSelector] creation via xml, node: " + currentNode.LocalName);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "unitSelector", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "RandomSubUnitTypeSelector";
            ownNode.Attributes.Append(typeAttribute);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<PRIREREN.SubUnit> FilterSubUnitList(IList<PRIREREN.SubUnit> listToRefine) {
            //find available types
            List<TokenType> tokenList = new List<TokenType>();
            foreach (PRIREREN.SubUnit sub in listToRefine) {
                // Contains keeps each token type once, so with tokens A, A, A and B the draw has
                // two candidates, A and B, not four.
                if (!tokenList.Contains(sub.RequiredToken)) {
                    tokenList.Add(sub.RequiredToken);
                }
            }
            //choose on available token type
            TokenType chosenTokenType = tokenList[RandomGenerator.Instance.Next(tokenList.Count)];
            List<PRIREREN.SubUnit> retList = new List<PRIREREN.SubUnit>();
            //filter list with previously chosen token type
            foreach (PRIREREN.SubUnit sub in listToRefine) {
                // Every sub-unit with the drawn type is returned, so the result can hold several
                // entries; in the example above, drawing A returns three.
                if (sub.RequiredToken == chosenTokenType) {
                    retList.Add(sub);
                }
            }
            return retList;
        }

        public override string PrintFilter() {
            return "type d'unité au hasard";
        }
        #endregion

    }//class
}//namespace 
