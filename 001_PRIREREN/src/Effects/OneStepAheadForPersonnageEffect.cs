/*
 * Moves the Personnage sub-unit of either the acting or the waiting unit one place toward the
 * front of that unit's sub-unit list by swapping it with its neighbour. A flag picks the side; it
 * comes from the constructor or the "onEnnemy" XML attribute. StaticXMLConvert saves the flag back
 * together with the shared effect data.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class OneStepAheadForPersonnageEffect : Effect, ISerializationViaXML {
        private bool _applyOnEnnemyUnit;

        #region constructors
        //constructor with parameters
        public OneStepAheadForPersonnageEffect(bool applyOnEnnemyUnit) {
            _applyOnEnnemyUnit = applyOnEnnemyUnit;
        }

        //constructor for xml parser
        public OneStepAheadForPersonnageEffect(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[OneStepAheadForPersonnageEffect] creation via xml, node: " + currentNode.LocalName);
            // Only "1" targets the enemy side; any other text targets the playing unit.
            _applyOnEnnemyUnit = currentNode.Attributes.GetNamedItem("onEnnemy").InnerText.CompareTo("1") == 0 ? true : false;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "OneStepAheadForPersonnageEffect";
            ownNode.Attributes.Append(typeAttribute);
            XmlAttribute attributeOne = baseDocument.CreateAttribute("onEnnemy");
            attributeOne.InnerText = _applyOnEnnemyUnit ? "1" : "0";
            ownNode.Attributes.Append(attributeOne);
            EffectXMLCreation(baseDocument, ownNode);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
            // A true flag targets the waiting unit, otherwise the playing unit.
            Unit targetUnit = _applyOnEnnemyUnit ? waitingUnit : playingUnit;
            // With a single sub-unit there is nowhere to move, so the swap is skipped.
            if (targetUnit.SubUnits.Count > 1) {
                Personnage sub = targetUnit.GetPersonnage();
                if (sub != null) {
                    //find the index of the personnage
                    int idx = 0;
                    // The loop keeps the last matching index. If the Personnage is already at
                    // index 0, idx stays 0 and nothing changes.
                    for (int i = 0; i < targetUnit.SubUnits.Count; i++) {
                        if (targetUnit.SubUnits[i] == sub) {
                            idx = i;
                        }
                    }
                    //more forward
                    if (idx != 0) {
                        // Swaps with the previous slot, so sub-units [A, B, P] become [A, P, B].
                        targetUnit.SubUnits[idx] = targetUnit.SubUnits[idx - 1];
                        targetUnit.SubUnits[idx - 1] = sub;
                    }
                }
            }
            // Returns null; the list arguments other than the units are not read.
            return null;
        }//Commit

        public override string PrintEffect() {
            string retString = "Fait avancer d'un rang le personnage de l'unité ";
            retString += _applyOnEnnemyUnit ? "ennemie" : "alliée";
            return retString;
        }
        #endregion
    }//class
}//namespace
