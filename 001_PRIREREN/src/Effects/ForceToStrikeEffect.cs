/*
 * Makes the sub-units of one side strike outside their normal turn, either the playing unit's own
 * sub-units or the waiting unit's. Commit picks the side from the enemy flag, passes its sub-units
 * through every selector in order, calls ForceStrike on each one that remains and appends the
 * author/target/damage records it returns to the caller's list. The three flags are written to and
 * read from XML as "1"/"0" attributes next to the base class's selectors, and PrintEffect builds a
 * French description from them.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using PRIREREN.SubUnits;
using PRIREREN.Effects;

namespace PRIREREN.Effects
{
    /** this kinda effect will act like the subUnit/unit wanted had struck this turn
     * */
    public class ForceToStrikeEffect : Effect, ISerializationViaXML
    {
        //for serialization purposes
        private bool _applyOnEnnemyUnit;
        /// <summary>
        /// Passed to ForceStrike to say whether the strike spends power points.
        /// </summary>
        private bool _burnPowerPoints;
        /// <summary>
        /// When true, Commit does nothing unless the waiting unit is a MonsterUnit, whichever side
        /// is targeted.
        /// </summary>
        private bool _onlyAgainstMonsters;

        /** basic constructor
         * 
         * */
        public ForceToStrikeEffect(bool applyOnEnnemyUnit, bool burnPowerPoints, bool onlyAgainstMonsters)
        {
            _applyOnEnnemyUnit = applyOnEnnemyUnit;
            _burnPowerPoints = burnPowerPoints;
            _onlyAgainstMonsters = onlyAgainstMonsters;
        }

        /** xml constructor
		 * 
		 * */
        public ForceToStrikeEffect(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[ForceToStrikeEffect] creation via xml, node: " + currentNode.LocalName);

            // Only the exact text "1" reads as true; any other text, "true" included, loads as
            // false.
            _applyOnEnnemyUnit = currentNode.Attributes.GetNamedItem("onEnnemy").InnerText.CompareTo("1") == 0;
            _burnPowerPoints = currentNode.Attributes.GetNamedItem("burnPP").InnerText.CompareTo("1") == 0;
            _onlyAgainstMonsters = currentNode.Attributes.GetNamedItem("onlyMonsters").InnerText.CompareTo("1") == 0;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);

            XmlAttribute effectTypeAttribute = baseDocument.CreateAttribute("type");
            effectTypeAttribute.InnerText = "ForceToStrikeEffect";
            currentNode.Attributes.Append(effectTypeAttribute);

            XmlAttribute effectOnEnnemyAttribute = baseDocument.CreateAttribute("onEnnemy");
            effectOnEnnemyAttribute.InnerText = _applyOnEnnemyUnit ? "1" : "0";
            currentNode.Attributes.Append(effectOnEnnemyAttribute);

            XmlAttribute efectBurnPPAttribute = baseDocument.CreateAttribute("burnPP");
            efectBurnPPAttribute.InnerText = _burnPowerPoints ? "1" : "0";
            currentNode.Attributes.Append(efectBurnPPAttribute);

            XmlAttribute effectOnlyMonsterAttribute = baseDocument.CreateAttribute("onlyMonsters");
            effectOnlyMonsterAttribute.InnerText = _onlyAgainstMonsters ? "1" : "0";
            currentNode.Attributes.Append(effectOnlyMonsterAttribute);

            EffectXMLCreation(baseDocument, currentNode);
            
            upperNode.AppendChild(currentNode);
        }

        public override string PrintEffect()
        {
            // French display text; the selectors are listed one per line, or "tout le monde" when
            // none narrow the target.
            string ret = "Déclencheur d'attaque appliqué sur ";
            ret += this._applyOnEnnemyUnit ? "ennemis" : "alliés";
            ret += this._burnPowerPoints ? ", consomme " : ",  ne consomme pas ";
            ret += " les points de pouvoir, sur:";
            if (this._unitSelectors.Count > 0)
            {
                foreach (UnitSelector us in this._unitSelectors)
                {
                    ret = ret + "\t" + us.PrintFilter() + "\n";
                }
            }
            else
            {
                ret += "\ttout le monde\n";
            }
            return ret;
        }

        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            // ForceStrike still receives playingUnit and waitingUnit in this order, whichever
            // side's sub-units are striking.
            Unit targetUnit = this._applyOnEnnemyUnit ? waitingUnit : playingUnit;
            IList<SubUnit> filteredList = targetUnit.SubUnits;
            // This reduces to: the effect is not monster-only, or the waiting unit is a
            // MonsterUnit.
            if (!this._onlyAgainstMonsters || (this._onlyAgainstMonsters && waitingUnit is MonsterUnit))
            {
                if (targetUnit.SubUnits.Count > 0)
                {
                    // The selectors are chained, so each one filters the list returned by the one
                    // before it.
                    foreach (UnitSelector us in this._unitSelectors)
                    {
                        filteredList = us.FilterSubUnitList(filteredList);
                    }
                    foreach (SubUnit currentSU in filteredList)
                    {
                        // Each returned pair is an author sub-unit with its list of (target,
                        // damage) entries; they are copied into the caller's list, so forced
                        // strikes report in the same list as the effect that triggered them.
                        IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList2 = currentSU.ForceStrike(playingUnit, waitingUnit, this._burnPowerPoints);
                        if (authorTargetDamagesList2.Count > 0)
                        {
                            foreach (KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> item in authorTargetDamagesList2)
                            {
                                authorTargetDamagesList.Add(item);
                            }
                        }
                    }
                }
            }
            // Returns null; the results of the strikes reach the caller only through
            // authorTargetDamagesList.
            return null;
        }
    }
}
