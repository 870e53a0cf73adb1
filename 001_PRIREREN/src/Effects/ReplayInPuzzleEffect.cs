/*
 * Grants the acting unit an extra puzzle turn when committed. It carries no settings of its own,
 * so its XML form holds only its type plus the shared effect data written by EffectXMLCreation.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class ReplayInPuzzleEffect : Effect, ISerializationViaXML {
        #region constructors
        //constructor with parameters
        public ReplayInPuzzleEffect() {
        }

        //constructor for xml parser
        public ReplayInPuzzleEffect(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[ReplayInPuzzleEffect] creation via xml, node: " + currentNode.LocalName);
        }

        #endregion

        #region interface methods implementation
        public override string PrintEffect() {
            string retString = "alloue un tour de puzzle supplémentaire ";
            return retString;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "ReplayInPuzzleEffect";
            ownNode.Attributes.Append(typeAttribute);
            // Base data is added to ownNode before it is attached, so the node is complete when it
            // joins the parent.
            EffectXMLCreation(baseDocument, ownNode);
            upperNode.AppendChild(ownNode);
        }

        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
            // Acts on the playing unit; the waiting unit and the damage list are not read, and
            // null is returned.
            playingUnit.AddReplayForPuzzle();
            return null;
        }
        #endregion
    }//class
}//namespace
