/*
 * Adds a health amount to selected sub-units of the playing or waiting unit, or sets their health
 * to that amount, and records each real change in the caller's damage list. Commit calls the
 * protected commit with personnage bonuses turned on. commit scales damage by city, personnage and
 * item defense multipliers and passes any damage left over to the next sub-unit in line. When the
 * damage comes from a playing sub-unit's strike effects, it also adds an extra bonus hit on the
 * same line. These extra amounts are returned as InnerHelperClass effects, which call commit with
 * bonuses turned off, so a follow-up hit never creates another bonus hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using PRIREREN.SubUnits;

namespace PRIREREN.Effects
{
    /** this kind of effect will enable healthVariation on target
     * this means a loss of health or a gain of health
     * 
     * putting a negative value will cause healt loss
     * */
    public class HealthVariationEffect : Effect, ISerializationViaXML
    {
        //for serialization purposes
        private float _healthVariationValue;
        /// <summary>
        /// True targets the waiting unit's sub-units; false targets the playing unit's.
        /// </summary>
        private bool _applyOnEnnemyUnit;
        /// <summary>
        /// True assigns the value straight to HitPoints, with no defense scaling, overflow or bonus
        /// hits.
        /// </summary>
        private bool _setInsteadOfAdd;

        /** basic constructor
         * */
        public HealthVariationEffect(float healthVariationValue, bool applyOnEnnemyUnit, bool setInsteadOfAdd)
        {
            _healthVariationValue = healthVariationValue;
            _applyOnEnnemyUnit = applyOnEnnemyUnit;
            _setInsteadOfAdd = setInsteadOfAdd;
        }


        /** xml constructor
		 * 
		 * */
        public HealthVariationEffect(XmlNode currentNode)
            : base(currentNode)
        {
            Logger.Log("[HealthVariationEffect] creation via xml, node: " + currentNode.LocalName);

            // HVV is parsed with the current culture; the two flags are true only for the exact
            // text "1".
            _healthVariationValue = Convert.ToSingle(currentNode.Attributes.GetNamedItem("HVV").InnerText);
            _applyOnEnnemyUnit = currentNode.Attributes.GetNamedItem("onEnnemy").InnerText.CompareTo("1") == 0;
            _setInsteadOfAdd = currentNode.Attributes.GetNamedItem("set").InnerText.CompareTo("1") == 0;
        }

        /** get healthPointsValueVariation
         * 
         */
        public float HealthVariationValue
        {
            get { return _healthVariationValue; }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode currentNode = baseDocument.CreateNode(XmlNodeType.Element, "effect", string.Empty);

            XmlAttribute effectTypeAttribute = baseDocument.CreateAttribute("type");
            effectTypeAttribute.InnerText = "HealthVariationEffect";
            currentNode.Attributes.Append(effectTypeAttribute);

            XmlAttribute effectHVVAttribute = baseDocument.CreateAttribute("HVV");
            effectHVVAttribute.InnerText = _healthVariationValue.ToString();
            currentNode.Attributes.Append(effectHVVAttribute);

            XmlAttribute onEnnemyAttribute = baseDocument.CreateAttribute("onEnnemy");
            onEnnemyAttribute.InnerText = _applyOnEnnemyUnit ? "1" : "0";
            currentNode.Attributes.Append(onEnnemyAttribute);

            XmlAttribute setAttribute = baseDocument.CreateAttribute("set");
            setAttribute.InnerText = _setInsteadOfAdd ? "1" : "0";
            currentNode.Attributes.Append(setAttribute);

            EffectXMLCreation(baseDocument, currentNode);
            
            upperNode.AppendChild(currentNode);
        }

        /** the same function than the one implemented in this class
         * but this time you can take care of the personnage bonuses or not
         * this is usefull because you have to call this function multiple time if you enabled 
         * the personnage bonuses
         * 
         * so, in the HVE dedicated to the effect, you disable it
         * 
         * */
        protected List<Effect> commit(Unit playingUnit, Unit waitingUnit, bool takeCareOfPersonnageBonus, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            // Collects the follow-up effects created here (overflow damage and strike-bonus hits)
            // for the caller to apply later.
            List<Effect> newEffects = new List<Effect>();

            Unit targetUnit = this._applyOnEnnemyUnit ? waitingUnit : playingUnit;
            IList<SubUnit> filteredSubUnitList = targetUnit.SubUnits;
            // An empty target unit produces no changes, no records and an empty returned list.
            if (targetUnit.SubUnits.Count > 0)
            {
                foreach (UnitSelector us in this._unitSelectors)
                {
                    filteredSubUnitList = us.FilterSubUnitList(filteredSubUnitList);
                }
                // Loops over the unit's own order rather than over the filtered list, so i is the
                // sub-unit's line and i+1 or i can be used to aim follow-up hits; a sub-unit
                // listed twice by the filters is still hit once.
                for (int i = 0; i < targetUnit.SubUnits.Count; i++)
                {
                    if (filteredSubUnitList.Contains(targetUnit.SubUnits[i]))
                    {

                        if (!this._setInsteadOfAdd)
                        {
                            float realHealthPointsBefore = targetUnit.SubUnits[i].HitPoints;

                            // Healing keeps a multiplier of 1; only damage (negative values) is
                            // scaled by defense.
                            float defenseBonus = 1;
                            if (_healthVariationValue < 0)
                            {
                                // Starts from the city multiplier, then multiplies in the
                                // personnage bonus when its filter is empty or holds the
                                // sub-unit's runtime type. Example: city 0.8 and personnage 0.5
                                // give 0.4.
                                defenseBonus = targetUnit.SubUnits[i].CityDefenseMultiplicator;
                                if (targetUnit.GetPersonnage() != null)
                                {
                                    Personnage defender = targetUnit.GetPersonnage();

                                    if (defender.DefenseBonusSUFilter.Count == 0 || defender.DefenseBonusSUFilter.Contains(targetUnit.SubUnits[i].GetType()))
                                    {
                                        defenseBonus *= defender.DefenseBonus;
                                    }
                                    // Integer division, so only the first third of the inventory
                                    // is checked; for a length of 9 that is slots 0 to 2.
                                    for (int j = 0; j < defender.ItemInventory.Length / 3; j++)
                                    {
                                        if (defender.ItemInventory[j] != null)
                                        {
                                            if (defender.ItemInventory[j].DefenseBonusSUFilter.Count == 0 ||
                                                defender.ItemInventory[j].DefenseBonusSUFilter.Contains(targetUnit.SubUnits[i].GetType()))
                                            {
                                                defenseBonus *= defender.ItemInventory[j].DefenseBonus;
                                            }
                                        }
                                    }
                                }
                            }
                            // With defenseBonus 0.4, a value of -10 becomes -4 actual damage.
                            float realHealthPointsAdded = _healthVariationValue * defenseBonus;

                            // Damage that goes beyond the current hit points spills over only if a
                            // sub-unit follows this one. Example: HP 3 and added -4 give
                            // (-4+3)/0.4 = -2.5. Dividing by defenseBonus removes this sub-unit's
                            // scaling, so the next sub-unit's own defense applies when the helper
                            // commits.
                            if (realHealthPointsAdded < 0 && realHealthPointsBefore < -realHealthPointsAdded && i < targetUnit.SubUnits.Count - 1)
                            {
                                InnerHelperClass hve = new InnerHelperClass((realHealthPointsAdded + realHealthPointsBefore) / defenseBonus, _applyOnEnnemyUnit, _setInsteadOfAdd);
                                // Built with i+1, the line after the current sub-unit; the helper
                                // keeps _applyOnEnnemyUnit, so it hits the same side.
                                LineNumberSelector ns = new LineNumberSelector(i+1, true);//because it's innerHelperClass, we can't use realHealthPointsAdded
                                hve.AddSelector(ns);

                                newEffects.Add(hve);
                            }

                            //we borrowed it up there
                            if (takeCareOfPersonnageBonus && _healthVariationValue < 0)
                            {
                                ///////////////////////////////////
                                //personnage bonus treatments//////
                                ///////////////////////////////////
                                if (playingUnit.GetPersonnage() != null)
                                {
                                    Personnage p = playingUnit.GetPersonnage();

                                    SubUnit currentSubUnitOwner = null;
                                    bool isFromAPersonnageItem = false;

                                    List<Effect> effectOwneeEffectList = new List<Effect>();

                                    // Finds the playing sub-unit whose StrikeEffects holds this
                                    // exact instance; if several hold it, the last one found wins.
                                    foreach (SubUnit currentSU in playingUnit.SubUnits)
                                    {
                                        if (currentSU.StrikeEffects.Contains(this))
                                        {
                                            effectOwneeEffectList = (List<Effect>)currentSU.StrikeEffects;
                                            currentSubUnitOwner = currentSU;
                                        }
                                    }

                                    //reduce chance of buff to happen multiple times
                                    if (p != null)
                                    {
                                        // Effects held in the begin-fight or manual-use lists of
                                        // the first third of the inventory get no bonus hit.
                                        for (int j = 0; j < p.ItemInventory.Length / 3; j++)
                                        {
                                            if (p.ItemInventory[j] != null)
                                            {
                                                if (
                                                    p.ItemInventory[j].BeginFightEffects.Contains(this) ||
                                                    p.ItemInventory[j].ManualUseEffects.Contains(this)
                                                )
                                                {
                                                    isFromAPersonnageItem = true;
                                                }
                                            }
                                        }
                                    }
                                    if (!isFromAPersonnageItem)
                                    {

                                        //if we're here, then we're gonna buff/curse this unit, since we may even not have any targets yet
                                        if (currentSubUnitOwner == null)
                                        {
                                            // Reached only when the effect is not from an item and
                                            // no playing sub-unit holds it in its StrikeEffects.
                                            throw new Exception("[HealthVariationEffect] this effect is owned by nobody whereas it should never happens!\nplayingUnit:" + playingUnit.PrintUnit() + "\ncibledUnit:" + targetUnit.PrintUnit());
                                        }

                                        // Adds up the negative values of all
                                        // HealthVariationEffects on the owner, this one included.
                                        // Because this value is below zero, proportion is never
                                        // zero. Example: this -6 and another -4 give -10.
                                        float proportion = 0f;
                                        foreach (Effect currentEffect in effectOwneeEffectList)
                                        {
                                            if (currentEffect is HealthVariationEffect)
                                            {
                                                proportion += ((HealthVariationEffect)currentEffect)._healthVariationValue < 0 ? ((HealthVariationEffect)currentEffect)._healthVariationValue : 0;
                                            }
                                        }

                                        //we need to know this thing to have the right targets count thing
                                        float buffOrDebuffRatio = _healthVariationValue / proportion;

                                        //compute the real buff efficiency
                                        float buffEfficiency = 0;
                                        if (p.StrikeBonusSUFilter.Count == 0 || p.StrikeBonusSUFilter.Contains(currentSubUnitOwner.GetType()))
                                        {
                                            buffEfficiency += p.StrikeBonus;
                                        }
                                        for (int j = 0; j < p.ItemInventory.Length / 3; j++)
                                        {
                                            if (p.ItemInventory[j] != null)
                                            {
                                                if (!p.ItemInventory[j].StrikeBonusOnlyForShip || (p.ItemInventory[j].StrikeBonusOnlyForShip && playingUnit is Ship))
                                                {
                                                    buffEfficiency += (((float)proportion) * p.ItemInventory[j].StrikeBonusAdditionnalMultiplicator);
                                                }
                                            }
                                        }

                                        //the additionnal buff should be computed in the same way than a normal attack
                                        InnerHelperClass buffEffect = new InnerHelperClass(buffEfficiency * buffOrDebuffRatio, _applyOnEnnemyUnit, _setInsteadOfAdd);
                                        // The bonus hit is aimed at line i, the sub-unit just hit.
                                        LineNumberSelector ns = new LineNumberSelector(i, true);
                                        buffEffect.AddSelector(ns);
                                        newEffects.Add(buffEffect);
                                    }
                                }
                            }//if

                            // The change is measured around the assignment, so the record holds
                            // what HitPoints actually changed by, whatever the setter does.
                            float realHealthPoints = targetUnit.SubUnits[i].HitPoints;
                            targetUnit.SubUnits[i].HitPoints += realHealthPointsAdded;
                            realHealthPoints = targetUnit.SubUnits[i].HitPoints - realHealthPoints;
                            if (realHealthPoints != 0)
                            {
                                if (targetUnit.SubUnits[i].HitPoints <= 0)
                                {
                                    // A sub-unit brought to zero or below is recorded as losing
                                    // its full RealMaxHitPoints.
                                    realHealthPoints = -targetUnit.SubUnits[i].RealMaxHitPoints;
                                }
                                // Adds to the last entry of authorTargetDamagesList, so the caller
                                // must already have added an author entry; if the list is empty,
                                // the indexer throws ArgumentOutOfRangeException.
                                authorTargetDamagesList[authorTargetDamagesList.Count - 1].Value.Add(new KeyValuePair<SubUnit, float>(targetUnit.SubUnits[i], realHealthPoints));
                            }
                        }
                        else
                        {
                            float realHealthPointsBefore = targetUnit.SubUnits[i].HitPoints;
                            // Set mode takes no account of defense, overflow or bonuses.
                            targetUnit.SubUnits[i].HitPoints = _healthVariationValue;
                            float realHealthPoints = targetUnit.SubUnits[i].HitPoints - realHealthPointsBefore;
                            if (realHealthPoints != 0)
                            {
                                if (targetUnit.SubUnits[i].HitPoints <= 0)
                                {
                                    realHealthPoints = -targetUnit.SubUnits[i].RealMaxHitPoints;
                                }
                                authorTargetDamagesList[authorTargetDamagesList.Count - 1].Value.Add(new KeyValuePair<SubUnit, float>(targetUnit.SubUnits[i], realHealthPoints));
                            }
                        }//if reset or set the stat to the effect ones
                    }//if the subUnit is in the list of subUnit that should be affected
                }//for each subUnit we check if it should be affected
            }//if the unit is not empty, to avoid a crash
            
            return newEffects;
        }

        /** i overrided this function because i wanted to be sure that the personnage gets the benefits of its effect
         * 
         * */
        public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> affectedTargets)
        {
            // Top-level entry point, with personnage bonus hits turned on.
            return commit(playingUnit, waitingUnit, true, affectedTargets);
        }

        public override string PrintEffect()
        {
            // French display text built from the flags and the value, then the selectors one per
            // line, or "tout le monde" when there are none.
            string ret = "Variation de santé ";
            ret += _setInsteadOfAdd ? "appliquée" : "ajoutée";
            ret += " sur ";
            ret += _applyOnEnnemyUnit ? "ennemis" : "alliés";
            ret += ", valeur:" + _healthVariationValue + ", sur:\n";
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

        /** this inner helper class will enable the personnage to have his bonuses applied to each calculated defense/attack point
         * it commits without taking care of the personnage bonuses again
         * */
        private class InnerHelperClass : HealthVariationEffect
        {
            /// <summary>
            /// Private, so only commit in this class creates these helpers.
            /// </summary>
            public InnerHelperClass(float healthVariationValue, bool applyOnEnnemyUnit, bool setInsteadOfAdd)
                : base(healthVariationValue, applyOnEnnemyUnit, setInsteadOfAdd)
            { }

            public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
            {
                // Passing false prevents further bonus hits; overflow follow-ups can still be
                // created.
                return commit(playingUnit, waitingUnit, false, authorTargetDamagesList);
            }
        }
    }//HealthVariationEffect


}//namespace
