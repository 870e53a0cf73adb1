/*
 * Reaches a goal when the watched civilization moves units into a given special location while it
 * is occupied, judged by whether one particular sub-unit is among the moved ones. TestPlayState
 * must run to refresh whether the location holds anything, since TestPlayerAction only weighs
 * displacements while that flag is set. The sub-unit is tracked by its unique number, not by
 * reference, so the goal survives saving and reloading. The number, region, flags and owner all go
 * through XML.
 */
using System;
using PRIREREN.Enums;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class SpecialLocationReachingWithSpecificSubUnitSwitchTrigger : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// L'unité à décortiquer à partir des template oubliés.
        /// </summary>
        private ulong _targetedSubUnit;
        /// <summary>
        /// Est-ce que notre cible doit être obligatoirement dans une armée? 
        /// true pour oui, false pour non (unité locale d'un monstre possible).
        /// </summary>
        private bool _subUnitMustBeInArmy;
        /// <summary>
        /// Region de ce qui nous intéresse
        /// </summary>
        private int _monsterRegion;
        /// <summary>
        /// L'objectif n'est valide que si l'unité de monstre est présente.
        /// </summary>
        private bool _monsterIsPresent;
        /// <summary>
        /// Only displacements whose Mover equals this civilization are weighed.
        /// </summary>
        private CivilizationType _unitOwner;

        public SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(SubUnit targetedSubUnit, CivilizationType unitOwner,bool subUnitMustBeInArmy, int monsterRegion,
            bool persistant = true, bool dispensable = true,List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable,texts)
        {
            // Only the unique number is kept, so the SubUnit object is not needed afterwards and
            // the value can be written to XML.
            this._targetedSubUnit = targetedSubUnit.SubUnitCurrentUniqueNumber;
            this._subUnitMustBeInArmy = subUnitMustBeInArmy;
            this._monsterRegion = monsterRegion;
            this._monsterIsPresent = false;
            this._unitOwner = unitOwner;
        }
        #region XML
        public SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(XmlNode currentNode):base(currentNode) {
            this._targetedSubUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("targetedSubUnit").InnerText);
            this._subUnitMustBeInArmy = (currentNode.Attributes.GetNamedItem("subUnitMustBeInArmy").
                InnerText.CompareTo("1") == 0);
            this._monsterRegion = Convert.ToInt32(currentNode.Attributes.GetNamedItem("monsterRegion").InnerText);
            this._monsterIsPresent = (currentNode.Attributes.GetNamedItem("monsterIsPresent").
                InnerText.CompareTo("1") == 0);
            this._unitOwner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("unitOwner").InnerText);
        }

        override public void StaticXMLConvert(XmlDocument baseDocument,XmlNode upperNode) {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument, _scenarioMeterNode);

            XmlAttribute _targetedSubUnitAttribute = baseDocument.CreateAttribute("targetedSubUnit");
            _targetedSubUnitAttribute.InnerText = this._targetedSubUnit.ToString();
            _scenarioMeterNode.Attributes.Append(_targetedSubUnitAttribute);

            XmlAttribute _subUnitMustBeInArmyAttribute = baseDocument.CreateAttribute("subUnitMustBeInArmy");
            _subUnitMustBeInArmyAttribute.InnerText = this._subUnitMustBeInArmy ? "1" : "0";
            _scenarioMeterNode.Attributes.Append(_subUnitMustBeInArmyAttribute);

            XmlAttribute _monsterRegionAttribute = baseDocument.CreateAttribute("monsterRegion");
            _monsterRegionAttribute.InnerText = this._monsterRegion.ToString();
            _scenarioMeterNode.Attributes.Append(_monsterRegionAttribute);

            XmlAttribute _monsterIsPresentAttribute = baseDocument.CreateAttribute("monsterIsPresent");
            _monsterIsPresentAttribute.InnerText = this._monsterIsPresent ? "1" : "0";
            _scenarioMeterNode.Attributes.Append(_monsterIsPresentAttribute);

            XmlAttribute _unitOwnerAttribute = baseDocument.CreateAttribute("unitOwner");
            _unitOwnerAttribute.InnerText = ((int)this._unitOwner).ToString();
            _scenarioMeterNode.Attributes.Append(_unitOwnerAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // Events that fail the region, presence or mover test leave success untouched.
            bool _preSuccess = this._success;
            //On rempli l'attribut corresspondant à l'action du joueur
            if (playerAction is UnitDisplacementEvent && (playerAction as UnitDisplacementEvent).RegionTo == this._monsterRegion &&
                this._monsterIsPresent == true &&(playerAction as UnitDisplacementEvent).Mover==this._unitOwner)
            {
                // Compares whether the target is among the displaced sub-unit keys with
                // _subUnitMustBeInArmy. When that is true, the move succeeds only if the target is
                // among them; when it is false, the move succeeds only if the target is not among
                // them. A move that does not match clears success unless the goal is persistent
                // and already reached.
                this._success = ((playerAction as UnitDisplacementEvent).DisplacedSubUnits.
                    Exists((kvp) => { return kvp.Key == this._targetedSubUnit; }) == this._subUnitMustBeInArmy ||
                    (this._success && this._persistant == true));
            }
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            // The monster counts as present whenever the special location in that region is not
            // empty; this flag gates TestPlayerAction and is saved with the goal.
            this._monsterIsPresent = !boardRulesManager.BoardState.IsSpecialLocationEmpty(this._monsterRegion);
            return false;
        }
    }
}
