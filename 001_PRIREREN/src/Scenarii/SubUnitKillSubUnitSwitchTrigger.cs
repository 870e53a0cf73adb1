/*
 * Watches fight results for one sub-unit killing another, keeping both only as unique numbers.
 * From each FightSolvedEvent, TestPlayerAction records the numbers of the losing casualties and of
 * the winner's sub-units, replacing the lists from the previous fight. TestPlayState then checks
 * whether the target is among those casualties and the killer among those winners. The lists are
 * saved as lastLoserSU and lastKillerSU child nodes only when they exist, and they stay null after
 * loading when those nodes are absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class SubUnitKillSubUnitSwitchTrigger : ScenarioMeter, ISerializationViaXML
    {
        /// <summary>
        /// Unique number of the killing sub-unit; a value of zero skips the check in TestPlayState.
        /// </summary>
        private ulong _killer;
        private ulong _target;
        /// <summary>
        /// Sub-unit numbers on the winning side of the latest fight; null until a fight is seen or
        /// loaded.
        /// </summary>
        private List<ulong> _lastWinner;
        /// <summary>
        /// Casualty numbers of the losing side in the latest fight; null until a fight is seen or
        /// loaded.
        /// </summary>
        private List<ulong> _lastLoserSubUnits;

        public SubUnitKillSubUnitSwitchTrigger(SubUnit killer, SubUnit target, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts)
            : base(persistant, dispensable, texts)
        {
            // Only the unique numbers are stored, and they are also what the XML holds.
            _killer = killer.SubUnitCurrentUniqueNumber;
            _target = target.SubUnitCurrentUniqueNumber;
        }

        public SubUnitKillSubUnitSwitchTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _target = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("target").InnerText);
            _killer = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("killer").InnerText);
            {
                XmlNode loserSubUnits = currentNode.SelectSingleNode("lastLoserSU");
                if (loserSubUnits != null)
                {
                    _lastLoserSubUnits = new List<ulong>();
                    for (XmlNode tempSubUnit = loserSubUnits.FirstChild; tempSubUnit != null; tempSubUnit = tempSubUnit.NextSibling)
                    {
                        _lastLoserSubUnits.Add(Convert.ToUInt64(tempSubUnit.InnerText));
                    }
                }
            }
            {
                XmlNode winnerSubUnits = currentNode.SelectSingleNode("lastKillerSU");
                if (winnerSubUnits != null)
                {
                    _lastWinner = new List<ulong>();
                    for (XmlNode tempSubUnit = winnerSubUnits.FirstChild; tempSubUnit != null; tempSubUnit = tempSubUnit.NextSibling)
                    {
                        _lastWinner.Add(Convert.ToUInt64(tempSubUnit.InnerText));
                    }
                }
            }
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // The element is named scenarioMeter, not after this class.
            XmlNode metricEvaluatorNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter",
                    string.Empty);

            scenarioMeterXMLCreation(baseDocument, metricEvaluatorNode);

            XmlAttribute targetAttribute = baseDocument.CreateAttribute("target");
            targetAttribute.InnerText = _target.ToString();
            metricEvaluatorNode.Attributes.Append(targetAttribute);

            XmlAttribute killerAttribute = baseDocument.CreateAttribute("killer");
            killerAttribute.InnerText = _killer.ToString();
            metricEvaluatorNode.Attributes.Append(killerAttribute);

            // Null lists are not written, and the XML constructor mirrors this by leaving them
            // null when their node is missing.
            if (_lastLoserSubUnits != null)
            {
                XmlNode loserSubUnitsNode = baseDocument.CreateNode(XmlNodeType.Element, "lastLoserSU",
                    string.Empty);
                for (int altitudePosition = 0; altitudePosition < _lastLoserSubUnits.Count; altitudePosition++)
                {
                    XmlElement subUnitElement = baseDocument.CreateElement("loserSU");
                    subUnitElement.InnerText = _lastLoserSubUnits[altitudePosition].ToString();
                    loserSubUnitsNode.AppendChild(subUnitElement);
                }
                metricEvaluatorNode.AppendChild(loserSubUnitsNode);
            }

            if (_lastWinner != null)
            {
                XmlNode winnerSubUnitsNode = baseDocument.CreateNode(XmlNodeType.Element, "lastKillerSU",
                    string.Empty);
                for (int altitudePosition = 0; altitudePosition < _lastWinner.Count; altitudePosition++)
                {
                    XmlElement subUnitElement = baseDocument.CreateElement("winnerSU");
                    subUnitElement.InnerText = _lastWinner[altitudePosition].ToString();
                    winnerSubUnitsNode.AppendChild(subUnitElement);
                }
                metricEvaluatorNode.AppendChild(winnerSubUnitsNode);
            }

            upperNode.AppendChild(metricEvaluatorNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is FightSolvedEvent)
            {
                // The lists are rebuilt for every fight, so only the most recent fight is ever
                // tested.
                _lastLoserSubUnits = new List<ulong>();
                foreach(SubUnit subUnit in (playerAction as FightSolvedEvent).LoserCasualties)
                {
                    _lastLoserSubUnits.Add(subUnit.SubUnitCurrentUniqueNumber);
                }
                _lastWinner = new List<ulong>();
                foreach(SubUnit subUnit in (playerAction as FightSolvedEvent).Winner.SubUnits)
                {
                    _lastWinner.Add(subUnit.SubUnitCurrentUniqueNumber);
                }
            }
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool currentSuccess = _success;

            // Before any fight is recorded, or with a zero killer, success is left as it was.
            if (_killer != 0
                && _lastLoserSubUnits != null)
            {
                // Example: target 12 among the latest casualties and killer 4 among the winner's
                // sub-units makes success true. The lists persist until the next fight, so
                // repeated calls keep that result; a later fight without the kill makes it false
                // unless persistant.
                _success = _lastLoserSubUnits.Contains(_target)
                    && _lastWinner.Contains(_killer)
                    ||
                (_success && _persistant);
            }

            if (!currentSuccess && _success) { return true; }
            return false;
        }
    }
}
