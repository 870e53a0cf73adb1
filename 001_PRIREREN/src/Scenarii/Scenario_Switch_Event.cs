/*
 * Scenario switches are goals that latch once a player action matches. ScenarioSwitch holds a
 * linked ScenarioEvent and serializes it as a child of a scenarioSwitch element. Its subclasses
 * replace TestPlayerAction with checks on unit moves, item carrying, territory taking and item
 * recovery, and each adds its own XML attributes. Sub-units and characters are held by their
 * SubUnitCurrentUniqueNumber rather than by reference, so they can be saved and compared against
 * event data. No TestPlayerAction here sets _success back to false, and each returns true only on
 * the call that first sets it.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class ScenarioSwitch : ScenarioGoal, ISerializationViaXML
    {
        /// <summary>
        /// The event that player actions are matched against. It is set by the parameter
        /// constructor or read from a scenarioEvent child node, and stays null when the XML has
        /// none.
        /// </summary>
        protected ScenarioEvent _linkedEvent;

        public ScenarioSwitch(ScenarioEvent linkedEvent, bool dispensable = true, List<Scenario.DialogDefinition> texts = null)
            : base(dispensable, texts)
        {
            _linkedEvent = linkedEvent;
        }

        public ScenarioSwitch(XmlNode currentNode)
            : base(currentNode)
        {
            // Reads only the first scenarioEvent child; ScenarioEvent.CreateEventFromType chooses
            // which event subtype to build.
            XmlNode eventNode = currentNode.SelectSingleNode("scenarioEvent");
            if (eventNode != null)
                _linkedEvent = ScenarioEvent.CreateEventFromType(eventNode);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);
            // Calls into _linkedEvent with no null test, so this path needs a linked event; two
            // subclasses below guard the call.
            _linkedEvent.StaticXMLConvert(baseDocument, switchNode);
            upperNode.AppendChild(switchNode);
        }

        /// <summary>
        /// Default matching succeeds when the linked event's IsCorresponding accepts the action.
        /// Example: the first matching call returns true, and every later call returns false even
        /// when the action matches again.
        /// </summary>
        public virtual bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool temp = _success;

            _success = _success || _linkedEvent.IsCorresponding(playerAction);
            
            if (!temp && _success)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Succeeds when a chosen character moves into a target region either carrying a given item or
    /// with an empty inventory.
    /// </summary>
    public class ItemTransportationSwitch : ScenarioSwitch, ISerializationViaXML
    {
        private ulong _keeper = 0;
        private int _itemID = 0;
        private int _targetRegion = 0;
        private bool _useForEmptyInventory;


        public ItemTransportationSwitch(
            SubUnits.Personnage keeper, 
            int itemID, 
            int targetRegion, 
            bool useForEmptyInventory,
            ScenarioEvent linkedEvent, 
            bool dispensable,
            List<Scenario.DialogDefinition> texts)
            : base(linkedEvent, dispensable, texts)
        {
            // Stores only the character's unique number, so keeper must not be null here.
            _keeper = keeper.SubUnitCurrentUniqueNumber;
            _itemID = itemID;
            _useForEmptyInventory = useForEmptyInventory;
            _targetRegion = targetRegion;
        }

        public ItemTransportationSwitch(XmlNode currentNode)
            : base (currentNode)
        {
            _keeper = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("keeper").InnerText);
            _itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
            _targetRegion = Convert.ToInt32(currentNode.Attributes.GetNamedItem("region").InnerText);
            // A flag is true only when the stored text is exactly "1", matching the "1" or "0"
            // that StaticXMLConvert writes.
            _useForEmptyInventory = currentNode.Attributes.GetNamedItem("emptyInventory").InnerText.CompareTo("1") == 0;
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);
            // The linked event is optional for this switch, so it is written only when present.
            if (_linkedEvent != null) _linkedEvent.StaticXMLConvert(baseDocument, switchNode);

            XmlAttribute keeper = baseDocument.CreateAttribute("keeper");
            keeper.InnerText = _keeper.ToString();

            switchNode.Attributes.Append(keeper);

            XmlAttribute itemID = baseDocument.CreateAttribute("itemID");
            itemID.InnerText = _itemID.ToString();

            switchNode.Attributes.Append(itemID);

            XmlAttribute region = baseDocument.CreateAttribute("region");
            region.InnerText = _targetRegion.ToString();

            switchNode.Attributes.Append(region);

            XmlAttribute emptyInventory = baseDocument.CreateAttribute("emptyInventory");
            emptyInventory.InnerText = _useForEmptyInventory ? "1" : "0";

            switchNode.Attributes.Append(emptyInventory);
            
            upperNode.AppendChild(switchNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool temp = _success;
            // The action must be a UnitDisplacementEvent, must list the keeper's number among the
            // DisplacedSubUnits keys and must end in _targetRegion; otherwise _success is left as
            // it was. _linkedEvent is not consulted here.
            if(playerAction is UnitDisplacementEvent
                && (playerAction as UnitDisplacementEvent).DisplacedSubUnits.Exists(kvp=>{return kvp.Key == _keeper;})
                && (playerAction as UnitDisplacementEvent).RegionTo == _targetRegion)
            {
               

                // Empty mode succeeds when every inventory slot is null, which also holds for a
                // zero-length inventory.
                if (_useForEmptyInventory)
                {
                    bool empty = true;
                    for (int i = 0; i < (playerAction as UnitDisplacementEvent).DisplacedInventory.Length; ++i)
                    {
                        if ((playerAction as UnitDisplacementEvent).DisplacedInventory[i] != null)
                        {
                            empty = false;
                        }
                    }
                    _success = (_success || (empty));
                }
                else
                {
                    // Item mode succeeds when any non-null slot holds _itemID; the null test runs
                    // first, so empty slots are skipped.
                    bool scenarioInventory = false;
                    for (int i = 0; i < (playerAction as UnitDisplacementEvent).DisplacedInventory.Length; ++i)
                    {
                        if ((playerAction as UnitDisplacementEvent).DisplacedInventory[i] != null
                            && (playerAction as UnitDisplacementEvent).DisplacedInventory[i].ItemID == _itemID)
                            scenarioInventory = true;
                    }
                    _success = (_success || (scenarioInventory));
                }
              
            }
            

            if (!temp && _success)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Matches unit moves on whether a chosen sub-unit is present or absent, and on the start
    /// region, end region and mover of the linked event.
    /// </summary>
    public class ParticularSubUnitDisplacmentSwitch : ScenarioSwitch, ISerializationViaXML
    {
        private ulong _targetedSubUnit = 0;
        private bool _mustContainTargetedSubUnit;

        public ParticularSubUnitDisplacmentSwitch(SubUnit targetedSubUnit, bool mustContainTargetedSubUnit, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts = null)
            : base(linkedEvent, dispensable, texts)
        {
            // Accepts as the linked event only a UnitDisplacementEvent that is not a
            // UnitSplitEvent. TestPlayerAction reads RegionFrom, RegionTo and Mover from this
            // event.
            if (!(linkedEvent is UnitDisplacementEvent) || (linkedEvent is UnitSplitEvent))
                throw new Exception("[ParticularSubUnitDisplacmentSwitch] this switch can only be builded with a UnitDisplacmentEvent!");
            _targetedSubUnit = targetedSubUnit.SubUnitCurrentUniqueNumber;
            _mustContainTargetedSubUnit = mustContainTargetedSubUnit;
        }

        public ParticularSubUnitDisplacmentSwitch(XmlNode currentNode)
            : base (currentNode)
        {
            _targetedSubUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("target").InnerText);
            _mustContainTargetedSubUnit = currentNode.Attributes.GetNamedItem("mustContainsTarget").InnerText.CompareTo("1") == 0;
        }

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);
            _linkedEvent.StaticXMLConvert(baseDocument, switchNode);

            XmlAttribute subUnitUniqueID = baseDocument.CreateAttribute("target");
            subUnitUniqueID.InnerText = _targetedSubUnit.ToString();

            switchNode.Attributes.Append(subUnitUniqueID);

            XmlAttribute mustContains = baseDocument.CreateAttribute("mustContainsTarget");
            mustContains.InnerText = _mustContainTargetedSubUnit ? "1" : "0";

            switchNode.Attributes.Append(mustContains);

            upperNode.AppendChild(switchNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool temp = _success;

            // Each following block runs only if the previous test passed, so a failed test skips
            // the remaining reads.
            bool playerActionTest = playerAction is UnitDisplacementEvent ||
                playerAction is UnitSplitEvent;

            if (playerActionTest)
            {
                // Presence of the target is compared with _mustContainTargetedSubUnit: when the
                // flag is false, the move passes only if the target is not among the displaced
                // sub-units. A null DisplacedSubUnits list fails this test.
                playerActionTest = playerActionTest && (playerAction as UnitDisplacementEvent).DisplacedSubUnits != null 
                    && ((playerAction as UnitDisplacementEvent).DisplacedSubUnits.Exists(kvp => { return kvp.Key == _targetedSubUnit; }) 
                    == _mustContainTargetedSubUnit);
            }

            if (playerActionTest)
            {
                // Region 0 on either side acts as a wildcard. Example: a linked RegionFrom of 0
                // with an action RegionFrom of 7 passes, 5 with 7 fails, and 5 with 5 passes.
                playerActionTest = playerActionTest && ((_linkedEvent as UnitDisplacementEvent).RegionFrom == (playerAction as UnitDisplacementEvent).RegionFrom
                    || ((_linkedEvent as UnitDisplacementEvent).RegionFrom == 0 || (playerAction as UnitDisplacementEvent).RegionFrom == 0));
            }

            if (playerActionTest)
            {
                playerActionTest = playerActionTest && ((_linkedEvent as UnitDisplacementEvent).RegionTo == (playerAction as UnitDisplacementEvent).RegionTo
                    || ((_linkedEvent as UnitDisplacementEvent).RegionTo == 0 || (playerAction as UnitDisplacementEvent).RegionTo == 0));
            }

            if (playerActionTest)
            {
                // The mover must be equal; there is no wildcard for it.
                playerActionTest = playerActionTest && ((_linkedEvent as UnitDisplacementEvent).Mover == (playerAction as UnitDisplacementEvent).Mover);
            }

            _success = _success || playerActionTest; 



            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Succeeds when the linked event accepts a territory taking made by a unit that contains one
    /// followed sub-unit.
    /// </summary>
    public class TerritoryTakingWithSubUnitSwitch : ScenarioSwitch, ISerializationViaXML
    {
        private ulong _followedSubUnit = 0;

        public TerritoryTakingWithSubUnitSwitch(SubUnit subUnit, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts)
            : base(linkedEvent, dispensable, texts)
        {
            _followedSubUnit = subUnit.SubUnitCurrentUniqueNumber;
        }

        public TerritoryTakingWithSubUnitSwitch(XmlNode currentNode)
            : base(currentNode)
        {
            // followedSU holds the unique number that StaticXMLConvert writes; if the attribute is
            // missing, the read throws.
            _followedSubUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("followedSU").InnerText);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);
            _linkedEvent.StaticXMLConvert(baseDocument, switchNode);

            XmlAttribute subUnitUniqueID = baseDocument.CreateAttribute("followedSU");
            subUnitUniqueID.InnerText = _followedSubUnit.ToString();

            switchNode.Attributes.Append(subUnitUniqueID);

            upperNode.AppendChild(switchNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool temp = _success;

            // IsCorresponding is tested first, so the TerritoryTakingEvent fields are read only
            // after it passes. A TakerUnit of 0 never matches.
            _success = _success || (_linkedEvent.IsCorresponding(playerAction)
                && ((playerAction as TerritoryTakingEvent).TakerUnit != 0
                && (playerAction as TerritoryTakingEvent).TakerSubUnits.Exists((su) => { return su == _followedSubUnit; })));

            if (!temp && _success)
                return true;
            return false;
        }
    }
    /// <summary>
    /// Reacts to an item being recovered at a special location, matching either one specific
    /// recuperator or a whole civilization.
    /// </summary>
    public class ImmuableItemRecuperatorSwitch : ScenarioSwitch, ISerializationViaXML
    {
        private ulong _recuperator = 0;
        private CivilizationType _recuperatorCivilization;
        private int _itemID = 0;
        private bool _mustBeRecuperator;

        public ImmuableItemRecuperatorSwitch(
            SubUnits.Personnage recuperator,
            CivilizationType recuperatorCivilization,
            int itemID,
            bool mustBeRecuperator,
            ScenarioEvent linkedEvent,
            bool dispensable,
            List<Scenario.DialogDefinition> texts)
            : base(linkedEvent, dispensable, texts)
        {
            // A null recuperator is stored as 0, which makes TestPlayerAction compare
            // civilizations instead of the recuperator's number.
            _recuperator = recuperator != null ? recuperator.SubUnitCurrentUniqueNumber : 0;
            _itemID = itemID;
            _mustBeRecuperator = mustBeRecuperator;
            _recuperatorCivilization = recuperatorCivilization;
        }

        public ImmuableItemRecuperatorSwitch(XmlNode currentNode)
            : base(currentNode)
        {
            _mustBeRecuperator = currentNode.Attributes.GetNamedItem("mustBeRecuperator").InnerText.CompareTo("1") == 0;
            _recuperatorCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);
            _itemID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
            _recuperator = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("recuperator").InnerText);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);
            if (_linkedEvent != null) _linkedEvent.StaticXMLConvert(baseDocument, switchNode);

            XmlAttribute mustBeKeeper = baseDocument.CreateAttribute("mustBeRecuperator");
            mustBeKeeper.InnerText = _mustBeRecuperator ? "1" : "0";

            switchNode.Attributes.Append(mustBeKeeper);

            XmlAttribute keeperCiviliaztion = baseDocument.CreateAttribute("civilization");
            keeperCiviliaztion.InnerText = ((int)_recuperatorCivilization).ToString();

            switchNode.Attributes.Append(keeperCiviliaztion);

            XmlAttribute itemID = baseDocument.CreateAttribute("itemID");
            itemID.InnerText = _itemID.ToString();

            switchNode.Attributes.Append(itemID);

            XmlAttribute recuperator = baseDocument.CreateAttribute("recuperator");
            recuperator.InnerText = _recuperator.ToString();

            switchNode.Attributes.Append(recuperator);

            upperNode.AppendChild(switchNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // Actions of any other type return false without touching _success.
            if (playerAction is SpecialLocationItemRecuperationEvent)
            {
                Logger.Log("dtc?");
                bool temp = _success;
                bool testAction = true;

                testAction = (playerAction as SpecialLocationItemRecuperationEvent).ItemID == _itemID;

                // The match result is compared with _mustBeRecuperator. When the flag is true, the
                // chosen recuperator or civilization must have taken the item; when it is false,
                // someone else must have. Example: with _recuperator 0, civilization A and the
                // flag false, a recovery of the item by civilization B gives testAction true.
                if (_recuperator == 0)
                    testAction &= ((playerAction as SpecialLocationItemRecuperationEvent).RecuperatorCivilization == _recuperatorCivilization) == _mustBeRecuperator;
                else
                    testAction &= ((playerAction as SpecialLocationItemRecuperationEvent).Recuperator == _recuperator) == _mustBeRecuperator;

                // The OR keeps an earlier success, so a later non-matching recovery cannot undo
                // it.
                _success = _success || testAction;
                if (!temp && _success)
                    return true;
            }

            return false;
        }
    }
    /// <summary>
    /// Succeeds when the linked event accepts a territory taking made by the given civilization
    /// with a unit whose personnage presence equals the flag.
    /// </summary>
    public class TerritoryTakingWithPersonnageSwitch : ScenarioSwitch, ISerializationViaXML
    {
        private bool _mustContainsPersonnage;
        private CivilizationType _linkedCivilization;

        public TerritoryTakingWithPersonnageSwitch(
            bool mustContainsPersonnage,
            CivilizationType linkedCivilization,
            ScenarioEvent linkedEvent,
            bool dispensable,
            List<Scenario.DialogDefinition> texts)
            : base(linkedEvent, dispensable, texts)
        {
            _mustContainsPersonnage = mustContainsPersonnage;
            _linkedCivilization = linkedCivilization;
        }

        public TerritoryTakingWithPersonnageSwitch(XmlNode currentNode)
            : base(currentNode)
        {
            _mustContainsPersonnage = currentNode.Attributes.GetNamedItem("mustContainsPersonnage").InnerText.CompareTo("1") == 0;
            _linkedCivilization = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civilization").InnerText);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode switchNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioSwitch", string.Empty);
            scenarioGoalXmlCreation(baseDocument, switchNode);

            _linkedEvent.StaticXMLConvert(baseDocument, switchNode);

            XmlAttribute mustContainsPersonnage = baseDocument.CreateAttribute("mustContainsPersonnage");
            mustContainsPersonnage.InnerText = _mustContainsPersonnage ? "1" : "0";

            switchNode.Attributes.Append(mustContainsPersonnage);

            XmlAttribute linkedCivilization = baseDocument.CreateAttribute("civilization");
            linkedCivilization.InnerText = ((int)_linkedCivilization).ToString();

            switchNode.Attributes.Append(linkedCivilization);

            upperNode.AppendChild(switchNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool temp = _success;
            
            // When _mustContainsPersonnage is false, the taking unit must not contain a
            // personnage. A TakerUnit of 0 never matches, and IsCorresponding is checked before
            // any field is read.
            _success = _success || (_linkedEvent.IsCorresponding(playerAction)
                && ((playerAction as TerritoryTakingEvent).TakerUnit != 0
                && (playerAction as TerritoryTakingEvent).TakerContainsPersonnage == _mustContainsPersonnage 
                && (playerAction as TerritoryTakingEvent).TakingCivilization == _linkedCivilization));

            if (!temp && _success)
                return true;
            return false;
            
        }
    }
}
