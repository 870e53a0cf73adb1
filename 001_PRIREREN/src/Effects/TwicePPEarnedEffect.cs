/*
 * Doubles the power points each sub-unit of the acting unit earns, by calling DoubleEarnedPP on
 * every one of them when committed. It has no settings, so its XML form is only the type attribute
 * plus shared effect data.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class TwicePPEarnedEffect : Effect, ISerializationViaXML {
        #region constructors	
        //constructor with parameters
        public TwicePPEarnedEffect() {
        }

        //constructor for xml parser
        public TwicePPEarnedEffect(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[TwicePPEarnedEffect] creation via xml, node: " + currentNode.LocalName);
        }

        #endregion

        #region interface methods implementation
        public override string PrintEffect() {
            string retString = "double le nombre de points de pouvoir gagnés ";
            return retString;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "TwicePPEarnedEffect";
            ownNode.Attributes.Append(typeAttribute);
            EffectXMLCreation(baseDocument, ownNode);
            upperNode.AppendChild(ownNode);
        }

        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            // Every sub-unit of the playing unit is affected. Unit selectors are not consulted
            // here, and the waiting unit is untouched.
            foreach (SubUnit sub in playingUnit.SubUnits) {
                sub.DoubleEarnedPP();
            }
                return null;
        }
        #endregion
    }//class
}//namespace
