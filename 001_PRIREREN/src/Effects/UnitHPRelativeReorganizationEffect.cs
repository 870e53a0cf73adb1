/*
 * Reorders one side's sub-units by hit points, ascending or descending, by sorting that unit's
 * sub-unit list in place. The side and the order come from the constructor or from the "onEnnemy"
 * and "asc" XML attributes. StaticXMLConvert writes them back with the shared effect data.
 * PrintEffect describes the order, the side and any unit selectors.
 */
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class UnitHPRelativeReorganizationEffect : Effect, ISerializationViaXML {
        private bool _ascendentOrder;
        private bool _applyOnEnnemyUnit;

        #region constructors
        //constructor with parameters
        public UnitHPRelativeReorganizationEffect(bool ascendantOrder, bool applyOnEnnemyUnit) {
            _ascendentOrder = ascendantOrder;
            _applyOnEnnemyUnit = applyOnEnnemyUnit;
        }

        //constructor for xml parser
        public UnitHPRelativeReorganizationEffect(XmlNode currentNode)
            : base(currentNode) {
            Logger.Log("[UnitHPRelativeReorganizationEffect] creation via xml, node: " + currentNode.LocalName);
            // "1" means ascending; any other text gives descending.
            _ascendentOrder = currentNode.Attributes.GetNamedItem("asc").InnerText.CompareTo("1") == 0 ? true : false;
            _applyOnEnnemyUnit = currentNode.Attributes.GetNamedItem("onEnnemy").InnerText.CompareTo("1") == 0 ? true : false;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "UnitHPRelativeReorganizationEffect";
            ownNode.Attributes.Append(typeAttribute);
            XmlAttribute attributeTwo = baseDocument.CreateAttribute("onEnnemy");
            attributeTwo.InnerText = _applyOnEnnemyUnit ? "1" : "0";
            ownNode.Attributes.Append(attributeTwo);
            XmlAttribute attributeOne = baseDocument.CreateAttribute("asc");
            attributeOne.InnerText = _ascendentOrder ? "1" : "0";
            ownNode.Attributes.Append(attributeOne);
            EffectXMLCreation(baseDocument, ownNode);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override string PrintEffect() {
            string retString = "Réorganisation d'armée selon PV appliquée sur:";
            retString += _applyOnEnnemyUnit ? "ennemis" : "alliés";
            retString += ", ordre: ";
            retString += _ascendentOrder ? "ascendant" : "descendant";
            retString += ", sur: ";
            if (_unitSelectors.Count > 0) {
                foreach (UnitSelector sub in _unitSelectors) {
                    retString += "\t" + sub.PrintFilter() + "\n";
                }
            }
            else {
                retString += "\ttout le monde" + "\n";
            }
            return retString;
        }

        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            Unit targetUnit = _applyOnEnnemyUnit ? waitingUnit : playingUnit;
            // Sorting in place changes the order that any code reading targetUnit.SubUnits later
            // sees. The comparison returns only -1 or 1, never 0, so equal hit points are not
            // treated as ties.
            targetUnit.SubUnits.Sort(delegate(SubUnit x, SubUnit y)
            {
                if (_ascendentOrder)
                {
                    // Ascending: with 5 and 9 hit points, 5 - 9 is negative, so 5 sorts first,
                    // giving 5, 9.
                    if ((x.HitPoints - y.HitPoints) < 0)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;     
                    }
                }
                else
                {
                    // Descending swaps the operands: for x at 9 and y at 5, 5 - 9 is negative, so
                    // 9 sorts first, giving 9, 5.
                    if ((y.HitPoints - x.HitPoints) < 0)
                    {
                        return -1;
                    }
                    else {
                        return 1;
                    }                     
                }
            });
            // Returns null once the list has been sorted.
            return null;
        }//Commit()
        #endregion
    }//class
}//namespace
