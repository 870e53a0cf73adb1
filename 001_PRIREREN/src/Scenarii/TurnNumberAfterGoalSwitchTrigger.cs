/*
 * Delays a success until a number of turns after another goal first succeeds, then fires it on the
 * owner's turn. The goal is kept both as an object and as its unique number. After loading from
 * XML only the number is known, so both test methods look the goal up through the scenario before
 * using it. TestPlayState records the turn on which the goal was first seen successful and sets
 * success. TestPlayerAction clears the per-turn flag at each turn end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// This meter will trigger a SUCCESS event after a determined number of turn has past since the linked goal has been reached;
    /// the persistant option will prevent a potential flip back to false after the first successful test.
    /// </summary>
    public class TurnNumberAfterGoalSwitchTrigger : ScenarioMeter, ISerializationViaXML
    {
        private int _turnNumber;
        /// <summary>
        /// Turn on which the goal was first seen successful; zero until then.
        /// </summary>
        private int _startingTurn;
        private ScenarioGoal _goal;
        private ulong _goalNumber;
        private CivilizationType _owner;
        /// <summary>
        /// Set once the owner's turn has been evaluated after the delay; each TurnEndingEvent
        /// clears it.
        /// </summary>
        private bool _turnStarted;
        /// <summary>
        /// Latched when the goal succeeds, so the starting turn is recorded only once.
        /// </summary>
        private bool _goalHasBeenReached;

        public TurnNumberAfterGoalSwitchTrigger(ScenarioGoal goal, int turnNumber, CivilizationType owner, bool persistant = true, bool dispensable = true, List<Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
            _turnNumber = turnNumber;
            _owner = owner;
            _goal = goal;
            _goalNumber = goal.ScenarioGoalCurrentUniqueNumber;
            _turnStarted = false;
            _startingTurn = 0;
            _goalHasBeenReached = false;
        }

        public TurnNumberAfterGoalSwitchTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            _turnNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("turnNumber").InnerText);
            _startingTurn = Convert.ToInt32(currentNode.Attributes.GetNamedItem("startingTurn").InnerText);

            // Resolved from _goalNumber on the first test.
            _goal = null;
            _goalNumber = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("linkedGoal").InnerText);

            _owner = (CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);

            // Flags are stored as 1 or 0; any other text reads as false.
            _turnStarted = (currentNode.Attributes.GetNamedItem("turnStarted").InnerText.CompareTo("1") == 0);

            _goalHasBeenReached = (currentNode.Attributes.GetNamedItem("goalHasBeenReached").InnerText.CompareTo("1") == 0);
        }

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode metricEvaluatorNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter",
                    string.Empty);

            scenarioMeterXMLCreation(baseDocument, metricEvaluatorNode);

            XmlAttribute turnNumberAttribute = baseDocument.CreateAttribute("turnNumber");
            turnNumberAttribute.InnerText = _turnNumber.ToString();
            metricEvaluatorNode.Attributes.Append(turnNumberAttribute);

            XmlAttribute startingTurnAttribute = baseDocument.CreateAttribute("startingTurn");
            startingTurnAttribute.InnerText = _startingTurn.ToString();
            metricEvaluatorNode.Attributes.Append(startingTurnAttribute);

            XmlAttribute linkedGoalAttribute = baseDocument.CreateAttribute("linkedGoal");
            linkedGoalAttribute.InnerText = _goalNumber.ToString();
            metricEvaluatorNode.Attributes.Append(linkedGoalAttribute);

            XmlAttribute ownerAttribute = baseDocument.CreateAttribute("owner");
            ownerAttribute.InnerText = ((int)_owner).ToString();
            metricEvaluatorNode.Attributes.Append(ownerAttribute);

            XmlAttribute turnStartedAttribute = baseDocument.CreateAttribute("turnStarted");
            turnStartedAttribute.InnerText = (_turnStarted)?"1":"0";
            metricEvaluatorNode.Attributes.Append(turnStartedAttribute);

            XmlAttribute goalHasBeenReachedAttribute = baseDocument.CreateAttribute("goalHasBeenReached");
            goalHasBeenReachedAttribute.InnerText = (_goalHasBeenReached)?"1":"0";
            metricEvaluatorNode.Attributes.Append(goalHasBeenReachedAttribute);

            upperNode.AppendChild(metricEvaluatorNode);
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // The lookup is repeated here because this method may be the first call after loading.
            if (_goal == null)
            {
                _goal = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_goalNumber);
            }
                
            if (playerAction is TurnEndingEvent)
            {
                _turnStarted = false;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            if (_goal == null)
            {
                _goal = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_goalNumber);
            }
            bool currentSuccess = _success;

            // The starting turn comes from the first test that sees the goal successful, not from
            // the exact turn the goal was reached.
            if (!_goalHasBeenReached && _goal.Success)
            {
                _goalHasBeenReached = true;
                _startingTurn = boardRulesManager.BoardState.CurrentTurn; 
            }

            // Example: the goal is first seen on turn 4 and _turnNumber is 2. From turn 6, on the
            // owner's turn while the goal still succeeds, the first test sets success. Later tests
            // in that same turn reset it unless persistant, because _turnStarted is now true.
            if (boardRulesManager.GetCurrentPlayer().Civilization == _owner
                && ((boardRulesManager.BoardState.CurrentTurn - _startingTurn) >= _turnNumber)
                && _goal.Success)
            {
                _success = !(_turnStarted) || (_success && _persistant);
                // Marks the turn as handled until the next TurnEndingEvent clears the flag.
                _turnStarted = true;
            }

            if (!currentSuccess && _success) { return true; }
            return false;
        }
    }
}
