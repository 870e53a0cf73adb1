/*
 * Changes the power points of selected sub-units on one side of a fight. The change either adds to
 * the points or replaces them, and the value is read as an absolute amount or as a percentage.
 * Commit chooses the side, passes its sub-unit list through each unit selector in turn, then
 * applies the change to whatever remains. The four settings come from the constructor or from the
 * "PPVV", "onEnnemy", "percents" and "set" attributes, and StaticXMLConvert writes them back under
 * those names alongside the shared effect data.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    public class PowerPointVariationEffect : Effect, ISerializationViaXML {
        /// <summary>
        /// Signed amount or percentage; a negative value lowers points in add mode.
        /// </summary>
        private int _powerPointVariationValue;
        private bool _applyOnEnnemyUnit;
        private bool _usePercents;
        private bool _setInsteadOfAdd;

        #region constructors
        //constructor with parameters
        public PowerPointVariationEffect(int powerPointVariationValue, bool applyOnEnnemyUnit, bool usePercents, bool setInsteadOfAdd) {
            _powerPointVariationValue = powerPointVariationValue;
            _applyOnEnnemyUnit = applyOnEnnemyUnit;
            _usePercents = usePercents;
            _setInsteadOfAdd = setInsteadOfAdd;
        }

        //constructor for xml parser
        public PowerPointVariationEffect(XmlNode currentNode) : base(currentNode) {
            Logger.Log("[PowerPointVariationEffect] creation via xml, node: " + currentNode.LocalName);
            // Convert.ToInt32 throws on non-numeric text, so a bad PPVV value stops the effect
            // from loading.
            _powerPointVariationValue = Convert.ToInt32(currentNode.Attributes.GetNamedItem("PPVV").InnerText);
            _applyOnEnnemyUnit = currentNode.Attributes.GetNamedItem("onEnnemy").InnerText.CompareTo("1") == 0 ? true : false;
            _usePercents = currentNode.Attributes.GetNamedItem("percents").InnerText.CompareTo("1") == 0 ? true : false;
            _setInsteadOfAdd = currentNode.Attributes.GetNamedItem("set").InnerText.CompareTo("1") == 0 ? true : false; ;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode) {
            XmlNode ownNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);
            XmlAttribute typeAttribute = baseDocument.CreateAttribute("type");
            typeAttribute.InnerText = "PowerPointVariationEffect";
            ownNode.Attributes.Append(typeAttribute);
            XmlAttribute attributeOne = baseDocument.CreateAttribute("PPVV");
            attributeOne.InnerText = _powerPointVariationValue.ToString();
            ownNode.Attributes.Append(attributeOne);
            XmlAttribute attributeTwo = baseDocument.CreateAttribute("onEnnemy");
            attributeTwo.InnerText = _applyOnEnnemyUnit ? "1" : "0";
            ownNode.Attributes.Append(attributeTwo);
            XmlAttribute attributePercents = baseDocument.CreateAttribute("percents");
            attributePercents.InnerText = _usePercents ? "1" : "0";
            ownNode.Attributes.Append(attributePercents);
            XmlAttribute attributeSet = baseDocument.CreateAttribute("set");
            attributeSet.InnerText = _setInsteadOfAdd ? "1" : "0";
            ownNode.Attributes.Append(attributeSet);
            EffectXMLCreation(baseDocument, ownNode);
            upperNode.AppendChild(ownNode);
        }
        #endregion

        #region interface methods implementation
        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
            // The waiting unit is targeted when the flag is set, otherwise the playing unit.
            Unit targetUnit = _applyOnEnnemyUnit ? waitingUnit : playingUnit;
            IList<SubUnit> targetList = targetUnit.SubUnits;
            // A side with no sub-units is skipped entirely, so no selector is called with an empty
            // starting list.
            if (targetUnit.SubUnits.Count > 0) {
                //filter target list
                foreach (UnitSelector selector in _unitSelectors) {
                    // Each selector receives the previous selector's output, so order matters. A
                    // wounded filter followed by a line filter picks by position among the wounded
                    // only. With no selectors, every sub-unit of the side is affected.
                    targetList = selector.FilterSubUnitList(targetList);
                }
                //add/set power points
                foreach (SubUnit sub in targetList) {
                    if (_setInsteadOfAdd == false) {
                        // In add mode with percents, that share of the current points is added:
                        // 40 PP at value 50 gives 60, and at -50 gives 20.
                        if (_usePercents) {
                            // The 100f divisor makes this float arithmetic, so a result such as 33
                            // * 150 / 100 = 49.5 reaches SetPowerPoints unrounded.
                            sub.SetPowerPoints((sub.CurrentPowerPoints * (100 + _powerPointVariationValue)) / 100f);
                        }//percents
                        else {
                            // Absolute add mode goes through AddPowerPoints instead of computing a
                            // new total here.
                            sub.AddPowerPoints(_powerPointVariationValue);
                        }//without using percents
                    }
                    else {
                        // In set mode with percents, the points become that share of the current
                        // ones: 40 PP at value 50 gives 20.
                        if (_usePercents) {
                            sub.SetPowerPoints((sub.CurrentPowerPoints * _powerPointVariationValue) / 100f);
                        }//percents
                        else {
                            // Absolute set mode gives every selected sub-unit the same value
                            // regardless of its current points.
                            sub.SetPowerPoints(_powerPointVariationValue);
                        }//without using percents
                    }
                }
            }
            return null;
        }//Commit()

        public override string PrintEffect() {
            string retString = "Variation de PP ";
            retString += _setInsteadOfAdd ? "appliquée" : "ajoutée";
            retString += " sur ";
            retString += _applyOnEnnemyUnit ? "ennemis" : "alliés";
            retString += ", valeur:" + _powerPointVariationValue;
            retString += ", sur:\n";
            // Each selector's description goes on its own tab-indented line; with none, the text
            // says the effect applies to everyone.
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
        #endregion
    }//class
}//namespace
