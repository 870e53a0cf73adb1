/*
 * Holds one step of a scenario: goals and defeat conditions kept as AND-of-OR lists of
 * ScenarioGoal, restrictors and authorizations that filter player actions, and variators that
 * react to scenario events. The XML constructor rebuilds a step from the element StaticXMLConvert
 * writes, choosing each goal and variator class from its "type" attribute. Both sides carry the
 * optional step_done delegate as base64 BinaryFormatter bytes, read back through StepDoneBinder.
 * During play, CheckTriggersForValidity and CheckSwitchesForValidity walk the goals, then the
 * defeat conditions, and report which ones fired, while Success and Failure fold the lists into
 * one verdict; a read of Success that yields true also runs step_done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using static PRIREREN.Scenarii.Scenario;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Built either empty, to be filled through the Add methods, or from an XML "step" element;
	/// every list field is non-null after either constructor.
	/// </summary>
	public class ScenarioStep : ISerializationViaXML
	{
        /// <summary>
        /// Outer list is an AND, each inner list an OR: the step succeeds when every inner list
        /// holds at least one goal that is Success or Dispensable. Example: [[a],[b,c]] needs a,
        /// plus b or c.
        /// </summary>
        List<List<ScenarioGoal>> _goals;

        public List<List<ScenarioGoal>> Goals
        {
            get { return _goals; }
        }

        /// <summary>
        /// Same AND-of-OR shape as _goals. An empty outer list means the step can never fail,
        /// because Failure returns false before looking at anything.
        /// </summary>
        List<List<ScenarioGoal>> _defeatConditions;

        public List<List<ScenarioGoal>> DefeatConditions
        {
            get { return _defeatConditions; }
        }

        /// <summary>
        /// Blacklist, consulted by CheckRestrictorsForAuthorization only while
        /// _useWhiteRestrictionList is false; any match refuses the action.
        /// </summary>
        List<ScenarioRestrictor> _restrictors;
        /// <summary>
        /// Whitelist of the same type, consulted only while _useWhiteRestrictionList is true; an
        /// action passes only if one of these matches it.
        /// </summary>
        List<ScenarioRestrictor> _authorizations;

        /// <summary>
        /// Receives every scenario event passed to LookForVariations, in list order.
        /// </summary>
        List<ScenarioVariator> _variators;

        /// <summary>
        /// Optional callback for when the step is done; it is null by default and stays null unless
        /// set here, by set_step_done or from the XML "step_done" node.
        /// </summary>
        public Func<bool> step_done = null;
        /// <summary>
        /// Private alias over the public field: reading or writing either one touches the same
        /// delegate.
        /// </summary>
        Func<bool> step_done_ { get { return step_done; } set { step_done = value; } }

        public void set_step_done(Func<bool> func)
        {
            step_done_ = func;
        }

        /// <summary>
        /// Runs the callback by hand and discards its bool result; does nothing when no callback is
        /// set.
        /// </summary>
        public void simulateStepDone()
        {
            if (step_done_ != null)
            {
                step_done_();
            }
        }

        /// <summary>
        /// Chooses which list CheckRestrictorsForAuthorization uses. It only becomes true through
        /// UseWhiteRestrictionList or an XML attribute equal to "1".
        /// </summary>
        bool _useWhiteRestrictionList = false;

        /// <summary>
        /// Folds _goals as an AND of ORs. Example: [[g1],[g2,g3]] with g1 Success, g2 neither and
        /// g3 Dispensable gives true &amp;&amp; (false || true) = true. Throws when there are no
        /// goals or when any inner list is empty, so a step must be given goals before this is
        /// read.
        /// </summary>
        public bool Success
        {
            get
            {
                bool res = true;
                if (_goals.Count > 0)
                {
                    foreach (List<ScenarioGoal> goalsORList in _goals)
                    {
                        if (goalsORList.Count > 0)
                        {
                            bool orResult = false;
                            foreach (ScenarioGoal subGoal in goalsORList)
                            {
                                // Once orResult is true, || skips the rest, so later goals in the
                                // same OR list are not read for this call.
                                orResult = orResult || (subGoal.Success || subGoal.Dispensable);
                            }
                            res = res && orResult;
                        }
                        else
                        {
                            throw new Exception("[ScenarioStep] empty subList found in goals list");
                        }
                    }
                }
                else
                {
                    throw new Exception("[ScenarioStep] missing goals for scenario step");
                }
                // Runs on every read that returns true, not only the first, and its bool result is
                // ignored; code that reads Success several times runs the callback each time.
                if (res && step_done_ != null)
                {
                    step_done_();
                }
                return res;
            }
        }

        /// <summary>
        /// Folds _defeatConditions the same way as Success folds _goals, with the same per-goal
        /// test (Success or Dispensable). Example: [[d1],[d2,d3]] with d1 Success and d3
        /// Dispensable gives true. No defeat conditions gives false rather than an exception.
        /// </summary>
        public bool Failure
        {
            get
            {
                bool res = false;
                if (_defeatConditions.Count > 0)
                {
                    // Starts at true only when at least one OR list exists, so each list can AND
                    // into it; with no lists the result stays false.
                    res = true;
                    foreach (List<ScenarioGoal> defeatsORList in _defeatConditions)
                    {
                        if (defeatsORList.Count > 0)
                        {
                            bool orResult = false;
                            foreach (ScenarioGoal subGoal in defeatsORList)
                            {
                                orResult = orResult || (subGoal.Success || subGoal.Dispensable);
                            }
                            res = res && orResult;
                        }
                        else
                        {
                            // An empty OR list could never be satisfied, so it is rejected here
                            // instead of silently making Failure false.
                            throw new Exception("[ScenarioStep] empty subList found in defeat conditions list");
                        }
                    }
                }
                return res;
            }
        }

        string _label = string.Empty;

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        /// <summary>
        /// Writes a "step" element with the label and a 1/0 flag as attributes, plus children
        /// goals, defeats, restrictors, authorizations, variators and, when a callback is set,
        /// step_done. Each goal, restrictor and variator appends its own element under the node
        /// passed to it. The names used here must match what the XML constructor looks up.
        /// </summary>
        public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode Converted_node = baseDocument.CreateNode(XmlNodeType.Element, "step", String.Empty);
            XmlAttribute theAttribute = baseDocument.CreateAttribute("label");
            theAttribute.InnerText = _label;
            Converted_node.Attributes.Append(theAttribute);
            theAttribute = baseDocument.CreateAttribute("useWhiteRestrictionList");
            // Written as "1" or "0" because the reader treats exactly "1" as true and anything
            // else as false.
            theAttribute.InnerText = _useWhiteRestrictionList ? "1" : "0";
            Converted_node.Attributes.Append(theAttribute);
            XmlNode goalsNode = baseDocument.CreateNode(XmlNodeType.Element, "goals", String.Empty);
            int n = _goals.Count;
            for (int i = 0; i < n; i++)
            {
                // Each inner OR list gets its own ORList element, so the grouping survives a round
                // trip; an empty list is written as an empty ORList and reloads as an empty list.
                XmlNode subListNode = baseDocument.CreateNode(XmlNodeType.Element, "ORList", String.Empty);
                int m = _goals[i].Count;
                for (int j = 0; j < m; j++)
                {
                    _goals[i][j].StaticXMLConvert(baseDocument, subListNode);
                }
                goalsNode.AppendChild(subListNode);
            }
            Converted_node.AppendChild(goalsNode);
            XmlNode defeatsNode = baseDocument.CreateNode(XmlNodeType.Element, "defeats", String.Empty);
            n = _defeatConditions.Count;
            for (int i = 0; i < n; i++)
            {
                XmlNode subListNode = baseDocument.CreateNode(XmlNodeType.Element, "ORList", String.Empty);
                int m = _defeatConditions[i].Count;
                for (int j = 0; j < m; j++)
                {
                    _defeatConditions[i][j].StaticXMLConvert(baseDocument, subListNode);
                }
                defeatsNode.AppendChild(subListNode);
            }
            Converted_node.AppendChild(defeatsNode);
            XmlNode restrictorsNode = baseDocument.CreateNode(XmlNodeType.Element, "restrictors", String.Empty);
            n = _restrictors.Count;
            for (int i = 0; i < n; i++)
            {
                _restrictors[i].StaticXMLConvert(baseDocument, restrictorsNode);
            }
            Converted_node.AppendChild(restrictorsNode);
            XmlNode authsNode = baseDocument.CreateNode(XmlNodeType.Element, "authorizations", String.Empty);
            n = _authorizations.Count;
            for (int i = 0; i < n; i++)
            {
                _authorizations[i].StaticXMLConvert(baseDocument, authsNode);
            }
            Converted_node.AppendChild(authsNode);
            XmlNode variatorsNode = baseDocument.CreateNode(XmlNodeType.Element, "variators", String.Empty);
            n = _variators.Count;
            for (int i = 0; i < n; i++)
            {
                _variators[i].StaticXMLConvert(baseDocument, variatorsNode);
            }
            Converted_node.AppendChild(variatorsNode);
            // The step element is attached before the optional step_done child is added; the child
            // still ends up in the tree because it is appended to the same node object.
            upperNode.AppendChild(Converted_node);

            // The delegate is stored with BinaryFormatter, which records the target method and
            // target object; Serialize throws if the target object is not serializable.
            if (step_done_ != null)
            {
                MemoryStream mem = new MemoryStream();
                BinaryFormatter bin = new BinaryFormatter();
                bin.Serialize(mem, step_done_);
                XmlNode step_done_node = baseDocument.CreateNode(XmlNodeType.Element, "step_done", String.Empty);
                // Base64 turns the formatter's bytes into text that can sit inside an XML element.
                step_done_node.InnerText = Convert.ToBase64String(mem.ToArray());
                mem.Close();
                mem.Dispose();
                mem = null;
                bin = null;
                Converted_node.AppendChild(step_done_node);
            }
        }

        /// <summary>
        /// All five lists start empty; Success throws until at least one goal is added.
        /// </summary>
        public ScenarioStep()
        {
            _goals = new List<List<ScenarioGoal>>();
            _defeatConditions = new List<List<ScenarioGoal>>();
            _restrictors = new List<ScenarioRestrictor>();
            _authorizations = new List<ScenarioRestrictor>();
            _variators = new List<ScenarioVariator>();
        }

        /// <summary>
        /// Expects attributes label and useWhiteRestrictionList and child elements goals, defeats,
        /// restrictors, authorizations and variators. A missing attribute or child makes the
        /// InnerText or FirstChild access throw NullReferenceException; only step_done may be
        /// absent.
        /// </summary>
        public ScenarioStep(XmlNode currentNode)
        {
            _label = currentNode.Attributes.GetNamedItem("label").InnerText;
            // Only the exact text "1" enables the whitelist; "0", "true" or any other text leaves
            // it off.
            _useWhiteRestrictionList = currentNode.Attributes.GetNamedItem("useWhiteRestrictionList").InnerText.CompareTo("1") == 0;
            _goals = new List<List<ScenarioGoal>>();
            XmlNode goalsNode = currentNode.SelectSingleNode("goals");
            // Each child of goals is one OR list, and each of its children one goal, mirroring the
            // ORList nesting that StaticXMLConvert writes.
            for (XmlNode subListNode = goalsNode.FirstChild; subListNode != null; subListNode = subListNode.NextSibling)
            {
                List<ScenarioGoal> goalsORList = new List<ScenarioGoal>();
                for (XmlNode goalNode = subListNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                {
                    // The concrete goal class is chosen from the node's "type" attribute; an
                    // unknown name throws and aborts loading the whole step.
                    goalsORList.Add(CreateScenarioGoalFromType(goalNode));
                }
                _goals.Add(goalsORList);
            }
            _defeatConditions = new List<List<ScenarioGoal>>();
            XmlNode defeatsNode = currentNode.SelectSingleNode("defeats");
            for (XmlNode subListNode = defeatsNode.FirstChild; subListNode != null; subListNode = subListNode.NextSibling)
            {
                List<ScenarioGoal> defeatsORList = new List<ScenarioGoal>();
                for (XmlNode goalNode = subListNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                {
                    defeatsORList.Add(CreateScenarioGoalFromType(goalNode));
                }
                _defeatConditions.Add(defeatsORList);
            }
            _restrictors = new List<ScenarioRestrictor>();
            XmlNode restrictorsNode = currentNode.SelectSingleNode("restrictors");
            for (XmlNode restrictorNode = restrictorsNode.FirstChild; restrictorNode != null; restrictorNode = restrictorNode.NextSibling)
            {
                _restrictors.Add(new ScenarioRestrictor(restrictorNode));
            }
            _authorizations = new List<ScenarioRestrictor>();
            XmlNode authsNode = currentNode.SelectSingleNode("authorizations");
            for (XmlNode authNode = authsNode.FirstChild; authNode != null; authNode = authNode.NextSibling)
            {
                _authorizations.Add(new ScenarioRestrictor(authNode));
            }
            _variators = new List<ScenarioVariator>();
            XmlNode variatorsNode = currentNode.SelectSingleNode("variators");
            for (XmlNode variatorNode = variatorsNode.FirstChild; variatorNode != null; variatorNode = variatorNode.NextSibling)
            {
                // Only two variator type names are recognized; any other name throws, so a new
                // variator class also needs a branch here.
                String variator_type_name = variatorNode.Attributes.GetNamedItem("type").InnerText;
                ScenarioVariator variator_object = null;
                if (variator_type_name.CompareTo("EventInsertionAtTurnVariator") == 0)
                {
                    variator_object = new EventInsertionAtTurnVariator(variatorNode);
                }
                else if (variator_type_name.CompareTo("ItemRecuperationFromSpecialLocationVariator") == 0)
                {
                    variator_object = new ItemRecuperationFromSpecialLocationVariator(variatorNode);
                }
                else
                {
                    throw new Exception("[ScenarioStep] " + variator_type_name + " is not a recognized type of scenario variator");
                }
                _variators.Add(variator_object);
            }
            // Optional: when absent the callback stays null and Success runs nothing.
            XmlNode step_done_node = currentNode.SelectSingleNode("step_done");
            if (step_done_node != null)
            {
                byte[] step_done_bytes = Convert.FromBase64String(step_done_node.InnerText);
                MemoryStream mem = new MemoryStream(step_done_bytes);
                BinaryFormatter bin = new BinaryFormatter();
                // The binder is set before Deserialize so every type name in the stream goes
                // through StepDoneBinder.BindToType before it is loaded.
                bin.Binder = new StepDoneBinder();
                // The cast throws InvalidCastException if the stored object is not a Func<bool>.
                step_done_ = (Func<bool>)bin.Deserialize(mem);
                mem.Close();
                mem.Dispose();
                mem = null;
                bin = null;
            }
        }

        /// <summary>
        /// Wraps the goal in a one-element OR list, so it becomes mandatory for Success unless it
        /// is Dispensable.
        /// </summary>
        public void AddSingleGoal(ScenarioGoal goal)
        {
            List<ScenarioGoal> singleGoalORList = new List<ScenarioGoal>();
            singleGoalORList.Add(goal);
            _goals.Add(singleGoalORList);
        }

        /// <summary>
        /// Stores the given list itself, so later changes the caller makes to it show up in this
        /// step; an empty list makes Success throw.
        /// </summary>
        public void AddGoalORList(List<ScenarioGoal> goalsORList)
        {
            _goals.Add(goalsORList);
        }

        /// <summary>
        /// Same wrapping as AddSingleGoal, for defeat conditions: this one condition alone then
        /// decides its AND term of Failure.
        /// </summary>
        public void AddSingleDefeatCondition(ScenarioGoal DefeatCondition)
        {
            List<ScenarioGoal> singleDefeatConditionORList = new List<ScenarioGoal>();
            singleDefeatConditionORList.Add(DefeatCondition);
            _defeatConditions.Add(singleDefeatConditionORList);
        }

        /// <summary>
        /// Stores the caller's list itself; an empty list makes Failure throw.
        /// </summary>
        public void AddDefeatConditionORList(List<ScenarioGoal> DefeatConditionsORList)
        {
            _defeatConditions.Add(DefeatConditionsORList);
        }

        public void AddRestrictor(ScenarioRestrictor restrictor)
        {
            _restrictors.Add(restrictor);
        }

        public void AddAuthorization(ScenarioRestrictor authorization)
        {
            _authorizations.Add(authorization);
        }

        public void AddVariator(ScenarioVariator variator)
        {
            _variators.Add(variator);
        }

        /// <summary>
        /// Passes the event and board manager to each variator in insertion order; the Count check
        /// only skips the loop when there are none.
        /// </summary>
        public void LookForVariations(BoardRulesManager boardRulesManager, ScenarioEvent scenarioEvent)
        {
            if (_variators.Count > 0)
            {
                foreach (ScenarioVariator variator in _variators)
                {
                    variator.ReceiveScenarioEvent(scenarioEvent, boardRulesManager);
                }
            }
        }

        /// <summary>
        /// Returns (ParticularID, ReachingTexts) for every goal, then every defeat condition, whose
        /// check passes now. Universal triggers need no manager; board triggers and meters are
        /// tested only when boardRulesManager is non-null, puzzle triggers only when
        /// puzzleRuleManager is. At most one goal with a visible effect is reported per call,
        /// across both lists. Example: visible g1 fires, so a later visible g2 is not tested at
        /// all, while a non-visible g3 is still tested.
        /// </summary>
        public List<KeyValuePair<int, List<DialogDefinition>>> CheckTriggersForValidity(BoardRulesManager boardRulesManager, PRIREREN.RuleManagers.PuzzleRuleManager puzzleRuleManager)
        {
            List<KeyValuePair<int, List<DialogDefinition>>> triggered_goals = new List<KeyValuePair<int, List<DialogDefinition>>>();
            // Shared by both loops, so a visible goal that fires also keeps every visible defeat
            // condition from being tested in this call.
            bool immuable_effect_triggered = false;
            foreach (List<ScenarioGoal> goalsORList in _goals)
            {
                foreach (ScenarioGoal goalElement in goalsORList)
                {
                    // A universal trigger is handled only here; the else branch, and so the board,
                    // meter and puzzle tests, is for every other goal.
                    if (goalElement is ScenarioUniversalTrigger)
                    {
                        // Once a visible effect has fired, only goals without a visible effect are
                        // tested.
                        if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                        {
                            if ((goalElement as ScenarioUniversalTrigger).CheckForTriggerValidity())
                            {
                                triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                if (goalElement.HasVisibleEffect)
                                {
                                    immuable_effect_triggered = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (boardRulesManager != null)
                        {
                            // The board-trigger test and the meter test are separate ifs, so a
                            // goal matching both types is tested and reported by each.
                            if (goalElement is ScenarioBoardTrigger)
                            {
                                if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                                {
                                    if ((goalElement as ScenarioBoardTrigger).CheckForBoardTriggerValidity(boardRulesManager))
                                    {
                                        triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                        if (goalElement.HasVisibleEffect)
                                        {
                                            immuable_effect_triggered = true;
                                        }
                                    }
                                }
                            }
                            if (goalElement is ScenarioMeter)
                            {
                                if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                                {
                                    if ((goalElement as ScenarioMeter).TestPlayState(boardRulesManager))
                                    {
                                        triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                        if (goalElement.HasVisibleEffect)
                                        {
                                            immuable_effect_triggered = true;
                                        }
                                    }
                                }
                            }
                        }
                        // Puzzle triggers are tested whether or not boardRulesManager is null, as
                        // long as a puzzle manager is given.
                        if (puzzleRuleManager != null && goalElement is ScenarioPuzzleTrigger)
                        {
                            if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                            {
                                if ((goalElement as ScenarioPuzzleTrigger).CheckForPuzzleTriggerValidity(puzzleRuleManager))
                                {
                                    triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                    if (goalElement.HasVisibleEffect)
                                    {
                                        immuable_effect_triggered = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Same per-type dispatch as the goals loop; defeat conditions are reported in the same
            // list, after the goals, with no marker telling them apart.
            if (_defeatConditions.Count > 0)
            {
                foreach (List<ScenarioGoal> goalsORList in _defeatConditions)
                {
                    foreach (ScenarioGoal goalElement in goalsORList)
                    {
                        if (goalElement is ScenarioUniversalTrigger)
                        {
                            if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                            {
                                if ((goalElement as ScenarioUniversalTrigger).CheckForTriggerValidity())
                                {
                                    triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                    if (goalElement.HasVisibleEffect)
                                    {
                                        immuable_effect_triggered = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (boardRulesManager != null)
                            {
                                if (goalElement is ScenarioBoardTrigger)
                                {
                                    if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                                    {
                                        if ((goalElement as ScenarioBoardTrigger).CheckForBoardTriggerValidity(boardRulesManager))
                                        {
                                            triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                            if (goalElement.HasVisibleEffect)
                                            {
                                                immuable_effect_triggered = true;
                                            }
                                        }
                                    }
                                }
                                if (goalElement is ScenarioMeter)
                                {
                                    if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                                    {
                                        if ((goalElement as ScenarioMeter).TestPlayState(boardRulesManager))
                                        {
                                            triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                            if (goalElement.HasVisibleEffect)
                                            {
                                                immuable_effect_triggered = true;
                                            }
                                        }
                                    }
                                }
                            }
                            if (puzzleRuleManager != null && goalElement is ScenarioPuzzleTrigger)
                            {
                                if (!immuable_effect_triggered || !goalElement.HasVisibleEffect)
                                {
                                    if ((goalElement as ScenarioPuzzleTrigger).CheckForPuzzleTriggerValidity(puzzleRuleManager))
                                    {
                                        triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, goalElement.ReachingTexts));
                                        if (goalElement.HasVisibleEffect)
                                        {
                                            immuable_effect_triggered = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return triggered_goals;
        }

        /// <summary>
        /// Tests every ScenarioSwitch and ScenarioMeter in goals, then defeat conditions, against
        /// one player action and returns (ParticularID, ReachingTexts) for each match. Unlike
        /// CheckTriggersForValidity, there is no visible-effect limit, so several entries can come
        /// back from a single action.
        /// </summary>
        public List<KeyValuePair<int, List<DialogDefinition>>> CheckSwitchesForValidity(ScenarioEvent playerAction)
        {
            List<KeyValuePair<int, List<DialogDefinition>>> triggered_goals = new List<KeyValuePair<int, List<DialogDefinition>>>();
            foreach (List<ScenarioGoal> goalsORList in _goals)
            {
                foreach (ScenarioGoal goalElement in goalsORList)
                {
                    if (goalElement is ScenarioSwitch)
                    {
                        if ((goalElement as ScenarioSwitch).TestPlayerAction(playerAction))
                        {
                            triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, (goalElement as ScenarioSwitch).ReachingTexts));
                        }
                    }
                    // Separate if from the switch test: a goal that is both a switch and a meter
                    // is tested twice and can appear twice in the result.
                    if (goalElement is ScenarioMeter)
                    {
                        if ((goalElement as ScenarioMeter).TestPlayerAction(playerAction))
                        {
                            triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, (goalElement as ScenarioMeter).ReachingTexts));
                        }
                    }
                }
            }
            if (_defeatConditions.Count > 0)
            {
                foreach (List<ScenarioGoal> goalsORList in _defeatConditions)
                {
                    foreach (ScenarioGoal goalElement in goalsORList)
                    {
                        if (goalElement is ScenarioSwitch)
                        {
                            if ((goalElement as ScenarioSwitch).TestPlayerAction(playerAction))
                            {
                                triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, (goalElement as ScenarioSwitch).ReachingTexts));
                            }
                        }
                        if (goalElement is ScenarioMeter)
                        {
                            if ((goalElement as ScenarioMeter).TestPlayerAction(playerAction))
                            {
                                triggered_goals.Add(new KeyValuePair<int, List<DialogDefinition>>(goalElement.ParticularID, (goalElement as ScenarioMeter).ReachingTexts));
                            }
                        }
                    }
                }
            }
            return triggered_goals;
        }

        /// <summary>
        /// Decides whether a player action is allowed. Blacklist mode: allowed unless some
        /// restrictor matches, so no restrictors allows everything. Whitelist mode: allowed only if
        /// some authorization matches, so no authorizations refuses everything.
        /// </summary>
        public bool CheckRestrictorsForAuthorization(ScenarioEvent playerAction)
        {
            bool result = true;
            if (!_useWhiteRestrictionList)
            {
                // Count() runs IsCorrespondingEvent on every restrictor, even after a match has
                // been found.
                if ((from restrictor in _restrictors where restrictor.IsCorrespondingEvent(playerAction) select restrictor).Count() > 0)
                {
                    result = false;
                }
            }
            else
            {
                bool orResult = false;
                foreach (ScenarioRestrictor restrictor in _authorizations)
                {
                    // Once a match is found, || skips IsCorrespondingEvent for the remaining
                    // authorizations.
                    orResult = orResult || restrictor.IsCorrespondingEvent(playerAction);
                }
                result = result && orResult;
            }
            return result;
        }

        /// <summary>
        /// One-way switch: nothing in this class turns the whitelist mode back off.
        /// </summary>
        public void UseWhiteRestrictionList()
        {
            _useWhiteRestrictionList = true;
        }

        /// <summary>
        /// Returns the first goal, searching goals before defeat conditions, whose unique number
        /// equals goalID, or null when none does; a number repeated in both lists resolves to the
        /// goal.
        /// </summary>
        public ScenarioGoal GetScenarioGoalForNumberFromStep(ulong goalID)
        {
            foreach (List<ScenarioGoal> goalsORList in _goals)
            {
                foreach (ScenarioGoal goalElement in goalsORList)
                {
                    if (goalElement.ScenarioGoalCurrentUniqueNumber == goalID)
                    {
                        return goalElement;
                    }
                }
            }
            if (_defeatConditions.Count > 0)
            {
                foreach (List<ScenarioGoal> goalsORList in _defeatConditions)
                {
                    foreach (ScenarioGoal goalElement in goalsORList)
                    {
                        if (goalElement.ScenarioGoalCurrentUniqueNumber == goalID)
                        {
                            return goalElement;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Maps the "type" attribute to a concrete goal class and builds it from the same node. The
        /// name must equal one of the strings tested here, with matching case; any other name
        /// throws, so each new goal class needs its own branch.
        /// </summary>
        private ScenarioGoal CreateScenarioGoalFromType(XmlNode goalNode)
        {
            String goal_type_name = goalNode.Attributes.GetNamedItem("type").InnerText;
            ScenarioGoal goal_object = null;

            if (goal_type_name.CompareTo("AllSubUnitTypeOccurenceEncounteredMeter")  == 0)
            {
                goal_object = new AllSubUnitTypeOccurenceEncounteredMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("ComeBackAfterPuzzleSwitchTrigger")  == 0)
            {
                goal_object = new ComeBackAfterPuzzleSwitchTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("DelayedCityNumberDetentionMeter")  == 0)
            {
                goal_object = new DelayedCityNumberDetentionMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("ShipDestructionMeter")  == 0)
            {
                goal_object = new ShipDestructionMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("ShipsRecruitedMeter")  == 0)
            {
                goal_object = new ShipsRecruitedMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("SpecialLocationReachingWithSpecificSubUnitSwitchTrigger")  == 0)
            {
                goal_object = new SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("SpecificSubUnitStepMeter")  == 0)
            {
                goal_object = new SpecificSubUnitStepMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("SpoilsOfWarItemsFailureMeter")  == 0)
            {
                goal_object = new SpoilsOfWarItemsFailureMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("SpoilsOfWarSpecificItemsMeter")  == 0)
            {
                goal_object = new SpoilsOfWarSpecificItemsMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("SubUnitKillSubUnitSwitchTrigger")  == 0)
            {
                goal_object = new SubUnitKillSubUnitSwitchTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("TurnNumberAfterGoalSwitchTrigger")  == 0)
            {
                goal_object = new TurnNumberAfterGoalSwitchTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("UnitTypeRecruitMeter")  == 0)
            {
                goal_object = new UnitTypeRecruitMeter(goalNode);   
            }
            else if (goal_type_name.CompareTo("TerritoryTakingWithPersonnageSwitch")  == 0)
            {
                goal_object = new TerritoryTakingWithPersonnageSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("TerritoryTakingWithSubUnitSwitch")  == 0)
            {
                goal_object = new TerritoryTakingWithSubUnitSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("ExtendedUnitDisplacmentSwitch")  == 0)
            {
                goal_object = new ExtendedUnitDisplacmentSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("ImmuableItemRecuperatorSwitch")  == 0)
            {
                goal_object = new ImmuableItemRecuperatorSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("ItemTransportationSwitch")  == 0)
            {
                goal_object = new ItemTransportationSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("ParticularSubUnitDisplacmentSwitch")  == 0)
            {
                goal_object = new ParticularSubUnitDisplacmentSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("ScenarioSwitch")  == 0)
            {
                goal_object = new ScenarioSwitch(goalNode);   
            }
            else if (goal_type_name.CompareTo("CanStrikePuzzleTrigger")  == 0)
            {
                goal_object = new CanStrikePuzzleTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CityAtLevelTrigger")  == 0)
            {
                goal_object = new CityAtLevelTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CityBuildingNumberOnBoardTrigger")  == 0)
            {
                goal_object = new CityBuildingNumberOnBoardTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CityBuildingPresenceTrigger")  == 0)
            {
                goal_object = new CityBuildingPresenceTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CityDefenseAtLevelTrigger")  == 0)
            {
                goal_object = new CityDefenseAtLevelTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CivilizationWipedTrigger")  == 0)
            {
                goal_object = new CivilizationWipedTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("CombinativeAccomplishedGoalsTrigger")  == 0)
            {
                goal_object = new CombinativeAccomplishedGoalsTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("GameRunningTrigger")  == 0)
            {
                goal_object = new GameRunningTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("ItemDisponibilityAtSpecialLocationTrigger")  == 0)
            {
                goal_object = new ItemDisponibilityAtSpecialLocationTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("ItemPossessionTrigger")  == 0)
            {
                goal_object = new ItemPossessionTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("ItemsBroughtBackAtRegionTrigger")  == 0)
            {
                goal_object = new ItemsBroughtBackAtRegionTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("MonsterDefeatedTrigger")  == 0)
            {
                goal_object = new MonsterDefeatedTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("OscillatorTrigger")  == 0)
            {
                goal_object = new OscillatorTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("OwnedMegalopolisNumberTrigger")  == 0)
            {
                goal_object = new OwnedMegalopolisNumberTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("PermutativeAccomplishedGoalsTrigger")  == 0)
            {
                goal_object = new PermutativeAccomplishedGoalsTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("ScenarioGoalAccomplishedTrigger")  == 0)
            {
                goal_object = new ScenarioGoalAccomplishedTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("SubUnitPresenceAtTerritoryTrigger")  == 0)
            {
                goal_object = new SubUnitPresenceAtTerritoryTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("SubUnitTypePresenceAtTerritoryTrigger")  == 0)
            {
                goal_object = new SubUnitTypePresenceAtTerritoryTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("TerritoriesOwnedNumberTrigger")  == 0)
            {
                goal_object = new TerritoriesOwnedNumberTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("TerritoryDominationAtTurnTrigger")  == 0)
            {
                goal_object = new TerritoryDominationAtTurnTrigger(goalNode);   
            }
            else if (goal_type_name.CompareTo("TerritoryOwnershipTrigger") == 0)
            {
                goal_object = new TerritoryOwnershipTrigger(goalNode);
            }
            else if (goal_type_name.CompareTo("UnitsNumberOnBoardTrigger") == 0)
            {
                goal_object = new UnitsNumberOnBoardTrigger(goalNode);
            }
            else
            {
                throw new Exception("[ScenarioStep] " + goal_type_name + " is not a recognized goal type");
            }
            return goal_object;
        }

        /// <summary>
        /// A saved step_done holds a delegate to one of the game's own methods: the binder lets the
        /// formatter build the delegate's holders and the game's own classes, and refuses the rest.
        /// </summary>
        class StepDoneBinder : SerializationBinder
        {
            /// <summary>
            /// Type names accepted from mscorlib: the holders the formatter writes in place of a
            /// delegate and of the method it points to.
            /// </summary>
            static readonly string[] _delegateHolders = { "System.DelegateSerializationHolder",
                "System.DelegateSerializationHolder+DelegateEntry", "System.Reflection.MemberInfoSerializationHolder" };

            /// <summary>
            /// Lets through only the three holder types from mscorlib and any type from the
            /// assembly that holds ScenarioStep. Any other type, for example System.String from
            /// mscorlib, throws SerializationException and aborts Deserialize.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Parsing the full assembly name keeps only its simple name, so version, culture
                // and key token do not affect the check.
                string assembly = new AssemblyName(assemblyName).Name;
                if (!(assembly == "mscorlib" && Array.IndexOf(_delegateHolders, typeName) >= 0)
                    && assembly != typeof(ScenarioStep).Assembly.GetName().Name)
                {
                    throw new SerializationException("[ScenarioStep] step_done may not hold a " + typeName);
                }
                // throwOnError is true, so a name that passes the check but cannot be loaded
                // throws here instead of returning null.
                return Type.GetType(typeName + ", " + assemblyName, true);
            }
        }
	}
}
