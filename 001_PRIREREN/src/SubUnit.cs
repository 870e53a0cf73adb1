/*
 * Abstract base for a combat sub-unit. It keeps per-instance state (movement, hit points, power
 * points, experience and several multipliers) and reads its static stats from SubUnitInfo, keyed
 * by civilization and concrete type. Experience maps to levels 0 to 3, which scale max hit points,
 * attack and AI weight. A strike fires when power points are full, or when it is forced. Its
 * effects are committed in stack order, secondary effects are pushed on, and power points then
 * fall back to the personnage bonus. A fight goes OnBeginFight, then strikes, then OnEndFight.
 * SubUnitXmlCreation writes the attributes that the XML constructor reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN
{
    public abstract class SubUnit : ISerializationViaXML
    {
        #region level thresholding
        /// <summary> ex points trehashold for level 1.</summary>
        private const int _level1Threshold = 1500;
        /// <summary> ex points trehashold for level 2.</summary>
        private const int _level2Threshold = 5000;
        /// <summary> ex points trehashold for level 3.</summary>
        private const int _level3Threshold = 10000;
        #endregion

        /// <summary>this is a way to identify all subunits on the board.</summary>
        private ulong _subUnitCurrentUniqueNumber;
        /// <summary>movement points bonus wished when a card is played</summary>
        private int _movementPointsBonus;
        /// <summary>multiply the upkeep of unit, to reduce his price by tax card for example</summary>
        private float _upkeepMultiplicator = 1.0f;
        /// <summary>multiply the city defence by this value - this is used for Etienne Marcel personnage</summary>
        private float _cityDefenseMultiplicator = 1.0f;
        /// <summary>Multiply earned PP on this unit by this value (X1 X2 X4...)</summary>
        private int _earnedPPMultiplicator = 1;
        /// <summary>this is this subUnit strike effects (this can be set by an other method to alter unit effects)</summary>
        private List<Effect> _strikeEffects;
        /// <summary>Civilization of the subUnit</summary>
        private CivilizationType _civilization;
        /// <summary>how many movement point this sub unit as (3 min for land sub unit and 1 min for ship)</summary>
        protected int _movementPoints;
        /// <summary>souvbunit hit points (capped by the MaxHitPoints stored in the general sub unit)</summary>
        protected float _hitPoints;
        /// <summary>souvbunit PowerPoints (capped by the MaxPP stored in the general sub unit</summary>
        protected float _currentPowerPoints;
        /// <summary>subUnit experience points (written in range of 0 - 10000)</summary>
        private int _expPoints;
        ///<summary>times the unit's Strike are used this turn</summary>
        private int _fightUseTimes;

        #region constructors
        protected SubUnit(CivilizationType civilization)
        {
            _civilization = civilization;
            // Civilization must already be set, because MaxMovementPoints looks up by it. The
            // movement bonus is still 0 here, so this is the base maximum.
            _movementPoints = this.MaxMovementPoints;
            _expPoints = 0;
            _currentPowerPoints = 0;
            // The unique number is a random non-zero value. The XML constructor restores it
            // instead, so identity survives save and load.
            _subUnitCurrentUniqueNumber = RandomGenerator.Instance.GetNonZeroULongValue();
        }

        /// <summary>
        /// Reads the attributes that SubUnitXmlCreation writes. GetNamedItem returns null for a
        /// missing attribute, so any absent attribute makes the InnerText access throw.
        /// </summary>
        protected SubUnit(XmlNode currentNode)
        {
            Logger.Log("[SubUnit] creation via xml, node: " + currentNode.LocalName);
            _upkeepMultiplicator = Convert.ToSingle(currentNode.Attributes.GetNamedItem("upkeepMultiplicator").InnerText);
            _movementPointsBonus = Convert.ToInt32(currentNode.Attributes.GetNamedItem("MPbonus").InnerText);
            // The effects child is optional. When it is absent, _strikeEffects stays null,
            // matching the writer, which emits the node only for a non-null list.
            XmlNode strikeEffectsNode = currentNode.SelectSingleNode("effects");
            if (strikeEffectsNode != null)
            {
                _strikeEffects = new List<Effect>();
                for (XmlNode currentStrikeEffectNode = strikeEffectsNode.FirstChild; currentStrikeEffectNode != null; currentStrikeEffectNode = currentStrikeEffectNode.NextSibling)
                {
                    // Children not named "effect" are ignored.
                    if (currentStrikeEffectNode.LocalName.CompareTo("effect") == 0)
                    {
                        Effect tmpEffect = null;
                        string effectKind = currentStrikeEffectNode.Attributes.GetNamedItem("type").InnerText;
                        // Dispatches on the type attribute to the matching effect constructor. An
                        // unknown type throws and aborts the whole load.
                        if (effectKind.CompareTo("DefenseBonusEffect") == 0)
                        {
                            tmpEffect = new DefenseBonusEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("ForceToStrikeEffect") == 0)
                        {
                            tmpEffect = new ForceToStrikeEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("HealthVariationEffect") == 0)
                        {
                            tmpEffect = new HealthVariationEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("OneStepAheadForPersonnageEffect") == 0)
                        {
                            tmpEffect = new OneStepAheadForPersonnageEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("PowerPointVariationEffect") == 0)
                        {
                            tmpEffect = new PowerPointVariationEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("ReplayInPuzzleEffect") == 0)
                        {
                            tmpEffect = new ReplayInPuzzleEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("TwicePPEarnedEffect") == 0)
                        {
                            tmpEffect = new TwicePPEarnedEffect(currentStrikeEffectNode);
                        }
                        else if (effectKind.CompareTo("UnitHPRelativeReorganizationEffect") == 0)
                        {
                            tmpEffect = new UnitHPRelativeReorganizationEffect(currentStrikeEffectNode);
                        }
                        else
                        {
                            throw new Exception("[subUnit] unknow effect type for xml loading: " + effectKind);
                        }

                        _strikeEffects.Add(tmpEffect);
                    }
                }
            }
            // Civilization is stored as the integer value of the enum.
            _civilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civ").InnerText);
            _movementPoints = Convert.ToInt32(currentNode.Attributes.GetNamedItem("MP").InnerText);
            _hitPoints = Convert.ToSingle(currentNode.Attributes.GetNamedItem("HP").InnerText);
            _currentPowerPoints = Convert.ToSingle(currentNode.Attributes.GetNamedItem("PP").InnerText);
            _expPoints = Convert.ToInt32(currentNode.Attributes.GetNamedItem("XP").InnerText);
            _cityDefenseMultiplicator = Convert.ToSingle(currentNode.Attributes.GetNamedItem("cityDefenseMultiplicator").InnerText);
            _earnedPPMultiplicator = Convert.ToInt32(currentNode.Attributes.GetNamedItem("earnedPPMultiplicator").InnerText);
            _subUnitCurrentUniqueNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("id").InnerText);

        }
        #endregion

        #region static xml definition
        public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);
        #endregion

        public ulong SubUnitCurrentUniqueNumber
        {
            get { return _subUnitCurrentUniqueNumber; }
        }

        public virtual string Name
        {
            // Name and NamePath are looked up by the runtime type, so each concrete subclass gets
            // its own entry in the table.
            get { return SubUnitInfo.Instance.Name(this.Civilization, this.GetType()); }
        }

        public virtual string NamePath
        {
            get { return SubUnitInfo.Instance.NamePath(this.Civilization, this.GetType()); }
        }

        public abstract TokenType RequiredToken { get; }
        public abstract int BattleRank { get; }
        public virtual int MaxMovementPoints
        {
            // The per-turn bonus is added on top of the table value. resetBonus clears it on the
            // next turn.
            get { return SubUnitInfo.Instance.MaxMovementPoints(this.Civilization, this.GetType()) + _movementPointsBonus; }
        }
        public virtual int MaxHitPoints
        {
            get { return SubUnitInfo.Instance.MaxHitPoints(this.Civilization, this.GetType()); }
        }
        public virtual int MaxPowerPoints
        {
            get { return SubUnitInfo.Instance.MaxPowerPoints(this.Civilization, this.GetType()); }
        }
        public virtual int Cost
        {
            get { return SubUnitInfo.Instance.Cost(this.Civilization, this.GetType()); }
        }

        public virtual int UpKeep
        {
            // The product is rounded by Convert.ToInt32 to the nearest integer, with halves going
            // to even. An upkeep of 5 with a multiplier of 0.5 gives 2.5, which rounds to 2.
            get { return Convert.ToInt32(SubUnitInfo.Instance.Upkeep(this.Civilization, this.GetType()) * _upkeepMultiplicator); }
        }

        public float UpkeepMultiplicator
        {
            // Write-only. resetBonus restores it to 1 at each board or ship turn.
            set { _upkeepMultiplicator = value; }
        }

        public virtual int Desertion
        {
            get { return SubUnitInfo.Instance.Desertion(this.Civilization, this.GetType()); }
        }

        public virtual string Description
        {
            get
            {
                string result = SubUnitInfo.Instance.Description(this.Civilization, this.GetType());
                // When the table has no text, placeholder text is shown instead.
                return (result != string.Empty) ? result : "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vivamus laoreet risus vitae sem dapibus suscipit. Cras in neque et leo auctor fermentum ac ac mi. Vestibulum eget lacus lorem, eu accumsan lectus.";
            }
        }

        public virtual string DescriptionPath
        {
            get { return SubUnitInfo.Instance.DescriptionPath(this.Civilization, this.GetType()); }
        }

        /// <summary> bonus movemnet point for this sub unit, useful for puting this unit faster from board to islands</summary>
        public int MovementPointsBonus
        {
            get { return _movementPointsBonus; }
            set { _movementPointsBonus = value; }
        }

        ///<summary>get strike effect list from database </summary>
        ///<returns>This is the base implementation for all subUnit, so return static strikeEffects declared in csv</returns>
        public virtual IList<Effect> StrikeEffects
        {
            get
            {
                // Effects declared in the table take precedence. The instance list is used only
                // when the table list is empty, and it can be null then.
                IList<Effect> staticStrikeEffect = SubUnitInfo.Instance.StrikeEffects(this.Civilization, this.GetType());
                if (staticStrikeEffect.Count != 0)
                    return staticStrikeEffect;
                return _strikeEffects;
            }
            set
            {
                // The value is cast to List<Effect>, so any other IList implementation throws
                // InvalidCastException, while null is accepted.
                _strikeEffects = (List<Effect>)value;
            }
        }
        protected void AddStrikeEffect(Effect effect)
        {
            // Created on first use, so a sub-unit without effects keeps a null list and writes no
            // effects node.
            if (_strikeEffects == null)
            {
                _strikeEffects = new List<Effect>();
            }
            _strikeEffects.Add(effect);
        }

        public CivilizationType Civilization
        {
            get { return _civilization; }
        }

        #region level logic
        public int Level
        {
            get
            {
                // Experience below 1500 is level 0, below 5000 level 1, below 10000 level 2,
                // otherwise level 3. For example, 4999 is level 1. AddExp caps experience at
                // 10000, so level 3 is reached only at the cap.
                if (_expPoints < _level1Threshold)
                {
                    return 0;
                }
                else if (_expPoints < _level2Threshold)
                {
                    return 1;
                }
                else if (_expPoints < _level3Threshold)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }
        }

        public int GraphicMedianLevel
        {
            get
            {
                // Each level is split at a midpoint: 750 is half of 1500, 3250 is halfway from
                // 1500 to 5000, and 7500 is halfway from 5000 to 10000. This gives values 0 to 6.
                if (_expPoints < _level1Threshold)
                {
                    return (_expPoints < 750) ? 0 : 1;
                }
                else if (_expPoints < _level2Threshold)
                {
                    return (_expPoints < 3250) ? 2 : 3; 
                }
                else if (_expPoints < _level3Threshold)
                {
                    return (_expPoints < 7500) ? 4 : 5;
                }
                else
                {
                    return 6;
                }
            }
        }
        #endregion

        /// <summary>the sub unit movement points </summary>
        public int MovementPoints
        {
            get { return _movementPoints; }
            set { _movementPoints = value; }
        }

        /// <summary>subUnit hitPoints, cannot be greater than unitMaxHitPoints</summary>
        public float HitPoints
        {
            get
            {
                return _hitPoints;
            }
            set
            {
                // Clamped to the range 0 to RealMaxHitPoints. That maximum depends on the current
                // Level, so set experience before hit points when restoring state.
                _hitPoints = Math.Min(Math.Max(value, 0.0f), RealMaxHitPoints);
            }
        }

        /// <summary>  a double representation allowing recovering </summary>
        public virtual float CurrentPowerPoints
        {
            // There is no setter. Power points change only through AddPowerPoints, SetPowerPoints
            // and the internal reset.
            get { return _currentPowerPoints; }
        }

        /// <summary> set or get the experience point of this subUnit</summary>
        public int ExpPoints
        {
            get
            {
                return _expPoints;
            }
            set
            {
                // Unlike AddExp, this setter stores the value without clamping.
                _expPoints = value;
            }
        }

        public float CityDefenseMultiplicator
        {
            get { return _cityDefenseMultiplicator; }
            set { _cityDefenseMultiplicator = value; }
        }

        public int FightUseTimes
        {
            get { return _fightUseTimes; }
        }

        public void AddExp(int gainValue)
        {
            // Clamped to the range 0 to 10000. For example, 9800 + 500 gives 10000, and 200 - 500
            // gives 0.
            _expPoints = Math.Max(0, Math.Min(_expPoints + gainValue, _level3Threshold));
        }

        public bool IsDead
        {
            get { return _hitPoints <= 0; }
        }

        public virtual bool CanStrike
        {
            // True once power points reach the maximum, which is the same test useStrikeEffects
            // uses for an unforced strike.
            get { return _currentPowerPoints >= MaxPowerPoints; }
        }

        public int RealMaxHitPoints
        {
            get
            {
                // Levels 1, 2 and 3 add 25%, 50% and 75% of the base, rounded with halves to even.
                // With a base of 10, level 1 adds 2.5, which rounds to 2, for 12. Level 3 adds
                // 7.5, which rounds to 8, for 18.
                switch (Level)
                {
                    case 0:
                        return MaxHitPoints;
                    case 1:
                        return (MaxHitPoints + Convert.ToInt32(Convert.ToDouble(MaxHitPoints) * 0.25));
                    case 2:
                        return (MaxHitPoints + Convert.ToInt32(Convert.ToDouble(MaxHitPoints) * 0.5));
                    case 3:
                        return (MaxHitPoints + Convert.ToInt32(Convert.ToDouble(MaxHitPoints) * 0.75));
                    default:
                        return MaxHitPoints;
                }
            }
        }

        public float AttackMultiplicator
        {
            get
            {
                // Level only yields 0 to 3, so the default of 0 is never returned.
                switch (Level)
                {
                    case 0:
                        return 1.0f;
                    case 1:
                        return 1.1f;
                    case 2:
                        return 1.25f;
                    case 3:
                        return 1.5f;
                    default:
                        return 0;
                }
            }
        }

        #region protected methodes
        protected void SubUnitXmlCreation(XmlDocument baseDocument, XmlNode currentNode)
        {
            // Every attribute read by the XML constructor is written here. Only the instance list
            // _strikeEffects is serialized, not the table effects returned by StrikeEffects.
            XmlAttribute upkeepMultiplicatorAttribute = baseDocument.CreateAttribute("upkeepMultiplicator");
            upkeepMultiplicatorAttribute.InnerText = _upkeepMultiplicator.ToString();
            currentNode.Attributes.Append(upkeepMultiplicatorAttribute);
            XmlAttribute mpBonusAttribute = baseDocument.CreateAttribute("MPbonus");
            mpBonusAttribute.InnerText = _movementPointsBonus.ToString();
            currentNode.Attributes.Append(mpBonusAttribute);
            if (_strikeEffects != null)
            {
                XmlNode effectsNode = baseDocument.CreateNode(XmlNodeType.Element, "effects", string.Empty);
                foreach (Effect effect in _strikeEffects)
                {
                    effect.StaticXMLConvert(baseDocument, effectsNode);
                }
                currentNode.AppendChild(effectsNode);
            }
            XmlAttribute civilizationAttribute = baseDocument.CreateAttribute("civ");
            civilizationAttribute.InnerText = ((int)_civilization).ToString();
            currentNode.Attributes.Append(civilizationAttribute);
            XmlAttribute movementPointsAttribute = baseDocument.CreateAttribute("MP");
            movementPointsAttribute.InnerText = _movementPoints.ToString();
            currentNode.Attributes.Append(movementPointsAttribute);
            XmlAttribute healthPointsAttribute = baseDocument.CreateAttribute("HP");
            healthPointsAttribute.InnerText = _hitPoints.ToString();
            currentNode.Attributes.Append(healthPointsAttribute);
            XmlAttribute powerPointsAttribute = baseDocument.CreateAttribute("PP");
            powerPointsAttribute.InnerText = _currentPowerPoints.ToString();
            currentNode.Attributes.Append(powerPointsAttribute);
            XmlAttribute xpPointsAttribute = baseDocument.CreateAttribute("XP");
            xpPointsAttribute.InnerText = _expPoints.ToString();
            currentNode.Attributes.Append(xpPointsAttribute);
            XmlAttribute cityDefenseMultiplicatorAttribute = baseDocument.CreateAttribute("cityDefenseMultiplicator");
            cityDefenseMultiplicatorAttribute.InnerText = _cityDefenseMultiplicator.ToString();
            currentNode.Attributes.Append(cityDefenseMultiplicatorAttribute);
            XmlAttribute earnedPPMultiplicatorAttribute = baseDocument.CreateAttribute("earnedPPMultiplicator");
            earnedPPMultiplicatorAttribute.InnerText = _earnedPPMultiplicator.ToString();
            currentNode.Attributes.Append(earnedPPMultiplicatorAttribute);
            XmlAttribute subUnitIdAttribute = baseDocument.CreateAttribute("id");
            subUnitIdAttribute.InnerText = _subUnitCurrentUniqueNumber.ToString();
            currentNode.Attributes.Append(subUnitIdAttribute);
        }
        #endregion

        #region public methods

        /// <summary>this method must be called to decrease the movement point of the unit.</summary>
        public void DoMove()
        {
            _movementPoints--;
            // Movement points never go below 0, however often DoMove is called.
            _movementPoints = Math.Max(0, _movementPoints);
        }

        public void DoNextBoardTurn()
        {
            // The refill uses MaxMovementPoints while the bonus still applies, and only then is
            // the bonus cleared. Swapping these calls would drop the bonus from the refill.
            _movementPoints = this.MaxMovementPoints;
            resetBonus();
        }

        public void DoNextOnShipTurn()
        {
            // On a ship, each turn gets a fixed 1 movement point, regardless of stats or bonus.
            _movementPoints = 1;
            resetBonus();
        }

        private void resetBonus()
        {
            _upkeepMultiplicator = 1.0f;
            _movementPointsBonus = 0;
        }

        public void DoubleEarnedPP()
        {
            // The doubling lasts until OnEndFight restores the multiplier to 1. It affects
            // AddPowerPoints only.
            _earnedPPMultiplicator = 2;
        }

        ///<summary>play subUnit effects, calling the effect method Commit</summary>
        ///<param name="playingUnit">the unit owning this subUnit.</param>
        ///<param name="waitingUnit">the opposing unit.</param>
        ///<param name="burnPowerPoints">should set PP to 0 when strike is played</param>
        public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> ForceStrike(Unit playingUnit, Unit waitingUnit, bool burnPowerPoints)
        {
            // A forced strike skips the full-power test, and the caller chooses whether power
            // points are burned.
            return useStrikeEffects(playingUnit, waitingUnit, true, burnPowerPoints);
        }

        public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> PerformStrike(Unit playingUnit, Unit waitingUnit)
        {
            // A normal strike fires only with full power points, and it always burns them
            // afterwards.
            return useStrikeEffects(playingUnit, waitingUnit, false, true);
        }

        protected IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> useStrikeEffects(Unit playingUnit, Unit waitingUnit, bool forceStrike, bool burnPowerPoints)
        {
            // The use count is increased even when the strike does not fire.
            _fightUseTimes++;

            IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> report = new List<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>>();
            // The report always starts with this sub-unit and an empty list. Effects receive the
            // report in Commit and can add to it, so it is returned even when nothing fired.
            report.Add(new KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>(this, new List<KeyValuePair<SubUnit, float>>()));

            if (forceStrike || _currentPowerPoints >= this.MaxPowerPoints)
            {
                // The effects are copied to a work list so that pushing secondary effects does not
                // change the StrikeEffects list.
                List<Effect> effectExecutionList = new List<Effect>();

                if (StrikeEffects != null)
                foreach (Effect e in StrikeEffects)
                {
                    effectExecutionList.Add(e);
                }

                // Works like a stack: the last effect is committed first. Any secondary effects it
                // returns are appended and run next, before the remaining original effects. The
                // loop ends only once no more secondary effects are produced, and Commit must
                // return a non-null list because Count is read.
                while (effectExecutionList.Count > 0)
                {
                    Effect effect = effectExecutionList[effectExecutionList.Count - 1];
                    IList<Effect> secondaryEffects = effect.Commit(playingUnit, waitingUnit, report);
                    if (secondaryEffects.Count > 0)
                    {
                        effectExecutionList.AddRange(secondaryEffects);
                    }
                    effectExecutionList.Remove(effect);
                }

                if (burnPowerPoints)
                {
                    // Burning sets power points to 0, or to the personnage bonus when one applies.
                    resetPowerPoints(playingUnit);
                }
            }
            return report;
        }

        private void resetPowerPoints(Unit owner)
        {
            _currentPowerPoints = 0.0f;
            Personnage personnage = owner.GetPersonnage();
            if (personnage != null)
            {
                // An empty filter gives the bonus to every sub-unit type. Otherwise, only the
                // listed concrete types get it.
                if (personnage.PowerBonusSUFilter.Count == 0 || personnage.PowerBonusSUFilter.Contains(this.GetType()))
                {
                    _currentPowerPoints = owner.GetPersonnage().PowerBonus;
                }
            }
        }

        ///<summary>Reset subUnit state, call this bevor a fight begin</summary>
        ///<param name="owner">the unit owning this subUnit</param>
        public virtual void OnBeginFight(Unit owner)
        {
            // Fights begin with power points at 0 or at the personnage bonus, and with no strikes
            // counted.
            resetPowerPoints(owner);
            _fightUseTimes = 0;
        }

        public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> FirstStrike(Unit playingUnit, Unit waitingUnit)
        {
            // The base class has no first strike and returns an empty report. Subclasses can
            // override this.
            return new List<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>>();
        }

        ///<summary>Say fight is end for this subUnit and make movement point down to 0</summary>
        public virtual void OnEndFight(bool wasAttacker)
        {
            // After a fight, the sub-unit cannot move again this turn, and the city defence and
            // earned power-point multipliers are reset.
            _currentPowerPoints = 0;
            _movementPoints = 0;
            _cityDefenseMultiplicator = 1.0f;
            _earnedPPMultiplicator = 1;
        }

        ///<summary>Add power points to subUnit, negative value are allowed</summary>
        ///<param name="PPToAdd">Value to add to the subUnit PP value</param>
        public virtual void AddPowerPoints(int PPToAdd)
        {
            // The added amount is multiplied by the earned multiplier and the result is clamped to
            // the range 0 to MaxPowerPoints. With 3 current, +2 to add, a multiplier of 2 and a
            // maximum of 6, the sum is 3 + 4 = 7, which is stored as 6. The += inside is
            // overwritten by the clamp.
            _currentPowerPoints = Math.Min(Math.Max(_currentPowerPoints += PPToAdd * _earnedPPMultiplicator, 0.0f), this.MaxPowerPoints);
        }

        ///<summary>Set power points to subUnit, negative value are allowed</summary>
        ///<param name="value">Value to affect to the subUnit PP value</param>
        public virtual void SetPowerPoints(float value)
        {
            // Clamped in the same way as AddPowerPoints, but without the earned multiplier.
            _currentPowerPoints = Math.Min(Math.Max(value, 0.0f), this.MaxPowerPoints);
        }

        public virtual void KillThisSubUnit()
        {

        }

        public virtual string PrintSubUnitCapabilities(bool displayEffects)
        {
            string result = string.Empty;

            result += this.Civilization.ToString() + " " + this.GetType().Name + ", " + this.Name + "\n";
            result += "\tVie: " + this.MaxHitPoints + "/" + this.RealMaxHitPoints + ", PP: " + this.CurrentPowerPoints + "/" + this.MaxPowerPoints + ", exPP: " + this.ExpPoints + ", last fight uses: " + _fightUseTimes + "\n";

            if (displayEffects)
            {
                // This reads StrikeEffects without a null check, unlike the damage methods below.
                foreach (Effect strikeEffect in this.StrikeEffects)
                {
                    result += strikeEffect.PrintEffect() + "\n";
                }
            }

            return result;
        }

        ///<summary>this methods return an KeyValuePair, key is the sum of the damages, value is a sorted list of the lines that were targeted by this unit</summary>
        public KeyValuePair<float, List<int>> GetDamagesStatsAndRow()
        {
            float theDamages, theDamagesSum = 0.0f;
            List<int> rowsAffected = new List<int>();

            // The damage sum includes every HealthVariationEffect, whatever its selectors are.
            // Lines from LineNumberSelector are added without duplicates.
            if (this.StrikeEffects != null && this.StrikeEffects.Count > 0)
            {
                foreach (Effect strikeEffect in this.StrikeEffects)
                {
                    if (strikeEffect is HealthVariationEffect)
                    {
                        theDamages = (strikeEffect as HealthVariationEffect).HealthVariationValue;
                        theDamagesSum += theDamages;
                        foreach (UnitSelector unitSelector in strikeEffect.UnitSelectors)
                        {
                            if (unitSelector is LineNumberSelector)
                            {
                                int affectedLine = (unitSelector as LineNumberSelector).Line;
                                if (rowsAffected.IndexOf(affectedLine) == -1)
                                {
                                    rowsAffected.Add(affectedLine);
                                }
                            }
                            else if (unitSelector is WeakestSubUnitSelector)
                            {
                                // A weakest-sub-unit selector replaces the row list with a lone
                                // -1, but line selectors met later can still add rows after it.
                                rowsAffected = new List<int>();
                                rowsAffected.Add(-1);
                            }
                        }
                    }
                }
            }

            // Sorted ascending, so a -1 marker always comes first.
            rowsAffected.Sort();
            return new KeyValuePair<float, List<int>>(theDamagesSum, rowsAffected);
        }

        ///<summary>this method return an KeyValuePair, key is the sum of the damages, value is the number of damage effects</summary>
        public KeyValuePair<float, int> GetDamagesStats()
        {
            float theDamages, theDamagesSum = 0.0f;
            int damagesEffectsCount = 0;

            if (this.StrikeEffects != null && this.StrikeEffects.Count > 0)
            {
                foreach (Effect strikeEffect in this.StrikeEffects)
                {
                    if (strikeEffect is HealthVariationEffect)
                    {
                        damagesEffectsCount++;
                        theDamages = (strikeEffect as HealthVariationEffect).HealthVariationValue;
                        theDamagesSum += theDamages;
                    }
                }
            }
            
            // With no health effects, this returns (0, 0), the same as the fallback below.
            if (damagesEffectsCount > 0)
            {
                return new KeyValuePair<float, int>(theDamagesSum, damagesEffectsCount);
            }

            return new KeyValuePair<float, int>(0.0f, 0);
        }

        public virtual float GetStrengthEvaluation()
        {
            KeyValuePair<float, int> DamagesStats = this.GetDamagesStats();
            // Only a negative net health variation counts as strength, and it is returned as that
            // negative sum. A zero or positive sum gives 0.
            if (DamagesStats.Key >= 0.0f)
            {
                return 0.0f;
            }
            return DamagesStats.Key;
        }

        public virtual float GetHealingEvaluation()
        {
            KeyValuePair<float, int> DamagesStats = this.GetDamagesStats();
            // Only a positive net health variation counts as healing. A sub-unit whose effects
            // both damage and heal reports just the sign of the net sum.
            if (DamagesStats.Key <= 0.0f)
            {
                return 0.0f;
            }
            return DamagesStats.Key;
        }

        protected SubUnit deepCopy(SubUnit target)
        {
            target.MovementPoints = this.MovementPoints;
            // Experience is copied before hit points, so the hit-point clamp uses the copied
            // level. Power points are clamped against the target's own MaxPowerPoints.
            target.ExpPoints = this.ExpPoints;
            target.SetPowerPoints(this.CurrentPowerPoints);
            target.HitPoints = this.HitPoints;
            target.CityDefenseMultiplicator = this.CityDefenseMultiplicator;
            // The effect list reference is passed as-is, not duplicated, so both sub-units share
            // it. Civilization, unique number, movement bonus and the upkeep and power-point
            // multipliers are not copied.
            target.StrikeEffects = this.StrikeEffects;
            return target;
        }

        public abstract SubUnit Clone();

        ///<summary> for AI purpose</summary>
        public virtual int GetSubUnitExperienceWeight()
        {
            // Scales Cost by 1, 1.1, 1.2 or 1.4 for levels 0 to 3, then rounds. A cost of 25 at
            // level 2 gives 30.
            float experienceMultiplicator = 1;
            if (Level == 1)
            {
                experienceMultiplicator = 1.1f;
            }
            if (Level == 2)
            {
                experienceMultiplicator = 1.2f;
            }
            if (Level == 3)
            {
                experienceMultiplicator = 1.4f;
            }
            return Convert.ToInt32(Cost * experienceMultiplicator);
        }
        #endregion
    }
}
