/*
 * Tracks a scenario goal that is met when the player moves a unit in a way that matches a stored
 * displacement event. The constructor checks what kind of event is linked. TestPlayerAction
 * compares each player action with that event by origin, destination and mover, and latches
 * success so that only the first match is reported. StaticXMLConvert writes the goal data and the
 * linked event under one element.
 */
using System;
using System.Collections.Generic;
using static PRIREREN.Scenarii.Scenario;

namespace PRIREREN.Scenarii
{
    public class ExtendedUnitDisplacmentSwitch : ScenarioSwitch, ISerializationViaXML
	{
		public ExtendedUnitDisplacmentSwitch (ScenarioEvent linkedEvent, bool dispensable, List<DialogDefinition> texts) : base (linkedEvent, dispensable, texts)
		{
            // Only a UnitDisplacementEvent that is neither a UnitSplitEvent nor a UnitRecruitEvent
            // is accepted; any other event throws.
            if (!(linkedEvent is UnitDisplacementEvent) || linkedEvent is UnitSplitEvent || linkedEvent is UnitRecruitEvent)
            {
                throw new Exception("[ParticularSubUnitDisplacmentSwitch] this switch can only be builded with a UnitDisplacmentEvent!");
            }
		}

        public ExtendedUnitDisplacmentSwitch(System.Xml.XmlNode currentNode)
            : base(currentNode)
        {
        }

        public override void StaticXMLConvert(System.Xml.XmlDocument baseDocument, System.Xml.XmlNode upperNode)
        {
            System.Xml.XmlNode Converted_node = baseDocument.CreateNode(System.Xml.XmlNodeType.Element, "scenarioSwitch", String.Empty);
            // The goal data is written first, then the linked event is nested in the same element.
            scenarioGoalXmlCreation(baseDocument, Converted_node);
            _linkedEvent.StaticXMLConvert(baseDocument, Converted_node);
            upperNode.AppendChild(Converted_node);
        }

		public override bool TestPlayerAction (ScenarioEvent playerAction)
		{
            // Kept so the method can tell whether this call is the one that first turns success
            // on.
            bool old_success_value = _success;
            bool can_check_if_unit_is_unit_displacement_event = (playerAction is UnitDisplacementEvent || playerAction is UnitSplitEvent || playerAction is UnitRecruitEvent);
		    if(can_check_if_unit_is_unit_displacement_event) {
                // A region of 0 on either side acts as a wildcard: a linked RegionFrom of 0
                // against an action RegionFrom of 5 still passes.
                can_check_if_unit_is_unit_displacement_event &= (_linkedEvent as UnitDisplacementEvent).RegionFrom == (playerAction as UnitDisplacementEvent).RegionFrom || ((_linkedEvent as UnitDisplacementEvent).RegionFrom == 0 || (playerAction as UnitDisplacementEvent).RegionFrom == 0);
            }
            if(can_check_if_unit_is_unit_displacement_event) {
                can_check_if_unit_is_unit_displacement_event &= (_linkedEvent as UnitDisplacementEvent).RegionTo == (playerAction as UnitDisplacementEvent).RegionTo || ((_linkedEvent as UnitDisplacementEvent).RegionTo == 0 || (playerAction as UnitDisplacementEvent).RegionTo == 0);
            }
            if(can_check_if_unit_is_unit_displacement_event) {
                // The mover must match exactly, with no wildcard.
                can_check_if_unit_is_unit_displacement_event &= (_linkedEvent as UnitDisplacementEvent).Mover == (playerAction as UnitDisplacementEvent).Mover;
            }
            // Success is sticky: once true, later actions that don't match leave it true.
            _success = _success || can_check_if_unit_is_unit_displacement_event;
            // Returns true only on the false-to-true change, so a second matching action returns
            // false.
            if (!old_success_value && _success) {
                return true;
            }
            return false;
		}
	}
}
