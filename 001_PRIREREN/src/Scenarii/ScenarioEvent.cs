/*
 * Defines the common base for scenario events: every event can write itself as XML, be compared
 * with another event, and print a short label. Matching starts from an exact runtime-type check
 * that each subclass extends with its own fields. CreateEventFromType is the reading side: it
 * turns a scenarioEvent node into the subclass named by its type attribute, which each subclass's
 * StaticXMLConvert writes.
 */
using System;
using System.Xml;


using PRIREREN.Scenarii;

namespace PRIREREN.Scenarii
{
	public abstract class ScenarioEvent : ISerializationViaXML
	{

		protected ScenarioEvent()
		{
		}

		/// <summary>
		/// Each implementation appends a scenarioEvent element to upperNode, with a type attribute
		/// that CreateEventFromType must recognise to read it back.
		/// </summary>
		public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);

		/// <summary>
		/// Requires exact runtime type equality, not assignability. Subclasses call this first and
		/// compare their fields only afterwards, which makes their "as" casts non-null. A null
		/// testedEvent throws when GetType is called on it.
		/// </summary>
		public virtual bool IsCorresponding(ScenarioEvent testedEvent)
		{
			return GetType() == testedEvent.GetType();
		}

		public virtual string PrintEvent() {
			return GetType().Name;
		}

		/// <summary>
		/// Chooses the class by comparing the type attribute's text with each listed name, then
		/// calls that class's XmlNode constructor, which parses its own attributes. For example,
		/// "CityUpgradeEvent" yields new CityUpgradeEvent(goalNode). Each string must equal the
		/// name written by that class's StaticXMLConvert, and a new event type needs its own branch
		/// here to be readable. A missing type attribute makes GetNamedItem return null, and the
		/// read throws.
		/// </summary>
		public static ScenarioEvent CreateEventFromType(XmlNode goalNode) {
			string eventType = goalNode.Attributes.GetNamedItem("type").InnerText;
			ScenarioEvent newEvent = null;

			if (eventType.CompareTo("BoardStartingEvent") == 0) {
				newEvent = new BoardStartingEvent(goalNode);
			}
            else if (eventType.CompareTo("CityBuildingConstructionEvent") == 0) {
                newEvent = new CityBuildingConstructionEvent(goalNode);
            }
            else if (eventType.CompareTo("CityConstructionEvent") == 0) {
                newEvent = new CityConstructionEvent(goalNode);
            }
            else if (eventType.CompareTo("CityDefenseConstructionEvent") == 0) {
                newEvent = new CityDefenseConstructionEvent(goalNode);
            }
			else if (eventType.CompareTo("CitySelectionEvent") == 0) {
				newEvent = new CitySelectionEvent(goalNode);
			}
			else if (eventType.CompareTo("CityUnitShoppingEvent") == 0) {
				newEvent = new CityUnitShoppingEvent(goalNode);
			}
			else if (eventType.CompareTo("CityUpgradeEvent") == 0) {
				newEvent = new CityUpgradeEvent(goalNode);
			}
            else if (eventType.CompareTo("CivilizationWipedEvent") == 0) {
                newEvent = new CivilizationWipedEvent(goalNode);
            }
			else if (eventType.CompareTo("FightingAutoResolverEvent") == 0) {
				newEvent = new FightingAutoResolverEvent(goalNode);
			}
			else if (eventType.CompareTo("FightingRetreatEvent") == 0) {
				newEvent = new FightingRetreatEvent(goalNode);
			}
			else if (eventType.CompareTo("GameStartingEvent") == 0) {
				newEvent = new GameStartingEvent(goalNode);
			}
			else if (eventType.CompareTo("HostileEncounteringAtRegionEvent") == 0) {
				newEvent = new HostileEncounteringAtRegionEvent(goalNode);
			}
			else if (eventType.CompareTo("ItemDestructionEvent") == 0) {
				newEvent = new ItemDestructionEvent(goalNode);
			}
			else if (eventType.CompareTo("ItemTradingEvent") == 0) {
				newEvent = new ItemTradingEvent(goalNode);
			}
			else if (eventType.CompareTo("PlayerPlayEvent") == 0) {
				newEvent = new PlayerPlayEvent(goalNode);
			}
            else if (eventType.CompareTo("PuzzleStartingEvent") == 0) {
                newEvent = new PuzzleStartingEvent(goalNode);
            }
			else if (eventType.CompareTo("RecruitOrderedEvent") == 0) {
				newEvent = new RecruitOrderedEvent(goalNode);
			}
			else if (eventType.CompareTo("RegionSelectionEvent") == 0) {
				newEvent = new RegionSelectionEvent(goalNode);
			}
			else if (eventType.CompareTo("SpecialLocationItemRecuperationEvent") == 0) {
				newEvent = new SpecialLocationItemRecuperationEvent(goalNode);
			}
			else if (eventType.CompareTo("SplitRequestingEvent") == 0) {
				newEvent = new SplitRequestingEvent(goalNode);
			}
			else if (eventType.CompareTo("StrategicEventPullingEvent") == 0) {
				newEvent = new StrategicEventPullingEvent(goalNode);
			}
			else if (eventType.CompareTo("SubUnitExecutedEvent") == 0) {
				newEvent = new SubUnitExecutedEvent(goalNode);
			}
			else if (eventType.CompareTo("TerritoryTakingEvent") == 0) {
				newEvent = new TerritoryTakingEvent(goalNode);
			}
			else if (eventType.CompareTo("TokenMovingEvent") == 0) {
				newEvent = new TokenMovingEvent(goalNode);
			}
			else if (eventType.CompareTo("TurnEndingEvent") == 0) {
				newEvent = new TurnEndingEvent(goalNode);
			}
			else if (eventType.CompareTo("UnitDisplacementEvent") == 0) {
				newEvent = new UnitDisplacementEvent(goalNode);
			}
			else if (eventType.CompareTo("UnitRecruitEvent") == 0) {
				newEvent = new UnitRecruitEvent(goalNode);
			}
			else if (eventType.CompareTo("UnitSelectionOnRegionEvent") == 0) {
				newEvent = new UnitSelectionOnRegionEvent(goalNode);
			}
			else if (eventType.CompareTo("UnitSplitEvent") == 0) {
				newEvent = new UnitSplitEvent(goalNode);
			}
			else if (eventType.CompareTo("WindowRelatedEvent") == 0) {
				newEvent = new WindowRelatedEvent(goalNode);
			}
			else {
				// An unrecognised type name is reported by throwing rather than by returning null,
				// so callers never receive a null event from this method.
				throw new Exception("[ScenarioEvent] " + eventType + " is not a referenced event type");
			}

			return newEvent;
		}
	}
}
