/*
 * Runs one mission as an ordered list of steps and keeps its progress in an index that walks
 * through them. Game events go to ReceiveScenarioEvent and periodic checks go to
 * UpdateTriggersAndCallbacks; both ask the current step for success or failure. Success moves the
 * index forward, failure stops the scenario, and passing the last step ends it as a win, which
 * raises events, updates the save manager and calls subclass hooks. Goal notifications are queued
 * in lists that other methods drain one at a time. The whole state, including nested dialog,
 * window and goal definitions, is written to XML by ScenarioXMLCreation and read back by the
 * XmlNode constructors, which look up the same element and attribute names.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Abstract base for missions: subclasses supply StaticXMLConvert and may override
    /// executeCallbacks and onScenarioFinished, while this class owns step progression, goal
    /// bookkeeping and the end-of-mission sequence.
    /// </summary>
    public abstract class Scenario : ISerializationViaXML
    {
        /// <summary>
        /// Steps in play order; _currentObjectiveIndex points into this list, and an index equal to
        /// Count means no step is active and every step-driven method does nothing.
        /// </summary>
        private List<ScenarioStep> _objectives;

        /// <summary>
        /// Set only by the XML constructor or by subclasses; the code-built constructor leaves it
        /// at the enum's default value.
        /// </summary>
        protected CivilizationType _humanCivilization;
        /// <summary>
        /// Source of the main and annex goal containers used by the display getters and by
        /// OverrideScenario; it must be non-null before ScenarioXMLCreation runs, because that
        /// method dereferences it.
        /// </summary>
        protected QuestWindowDefinition _currentEnteringWindowDefinition;
        /// <summary>
        /// Starts false and turns true only through SetEnteringWindowAsDisplayed; it is saved as
        /// "1" or "0".
        /// </summary>
        private bool _enteringWindowDisplayed;

        /// <summary>
        /// Moves forward only in validScenarioStep and jumps straight to Count in OverrideScenario;
        /// steps below it count as done in GetStepLabelsForDisplay.
        /// </summary>
        private int _currentObjectiveIndex;

        /// <summary>
        /// Passed to ScenarioWon handlers on a win and saved through its own StaticXMLConvert, so
        /// it must also be set before saving.
        /// </summary>
        protected MissionClearedWindowDefinition _victoryWindowDefinition;

        /// <summary>
        /// Chooses the win bookkeeping in nviOnScenarioFinished: the free-mission trophy when true,
        /// the campaign mission mark and trophy when false.
        /// </summary>
        protected bool _isFreeMode;
        /// <summary>
        /// True after construction and cleared only by stopScenario; while it is false, the
        /// step-driven public methods skip their work and CheckRestrictorsForAuthorization always
        /// allows the action.
        /// </summary>
        protected bool _isRunning;

        protected bool _puzzleTokenMoveActivation;

        protected bool _saveEnabled;

        /// <summary>
        /// Goal ids reported since the last callback pass, filled by both ReceiveScenarioEvent and
        /// UpdateTriggersAndCallbacks and emptied after executeCallbacks runs, so each id reaches
        /// that hook once.
        /// </summary>
        protected List<int> _accomplishedGoalsIDs;
        /// <summary>
        /// Queue of (goal label, success) pairs added by markGoalAsTerminated and drained from the
        /// front by DisplayDispensableGoalsNotifications.
        /// </summary>
        private List<KeyValuePair<string, bool>> _accomplishedDispensableGoals;
        /// <summary>
        /// Queue of goal labels added by unhideGoal; it is drained before the terminated-goal
        /// queue.
        /// </summary>
        private List<string> _unlockedDispensableGoals;

        /// <summary>
        /// Optional template whose prefixes, character, name and side are reused for every
        /// restrictor warning; it is dereferenced when a refused action must be reported to the
        /// player, so it has to be set in that case.
        /// </summary>
        protected RestrictorDialogDefinition _restrictorWarningPreface;

        /// <summary>
        /// Both constructors overwrite this default.
        /// </summary>
        private Difficulty _difficulty = Difficulty.Medium;

        private string _missionTitleLocalizationID;

        /// <summary>
        /// Stays null when no regions are given; the XML constructor stores an int array here, so
        /// Add or Remove through this interface throws NotSupportedException.
        /// </summary>
        protected ICollection<int> _regionsOfInterest;

        /// <summary>
        /// Stays -1 until a subclass or the XML data sets it; it is the id passed to
        /// MarkMissionAsFinished after a campaign win.
        /// </summary>
        protected int _scenarioID = -1;

        /// <summary>
        /// The Key is saved as the "orientation" attribute and the Value as the element text of
        /// "soundtrack".
        /// </summary>
        protected KeyValuePair<int, int> _startupSoundtrack = new KeyValuePair<int, int>(0, 0);

        /// <summary>
        /// One-shot flag: set when a save is restored past the first step and cleared by the first
        /// ReceiveScenarioEvent call after that.
        /// </summary>
        protected bool simulate_previous_step_;

        /// <summary>
        /// ScenarioXMLCreation writes all base-class fields, so an implementation can call it to
        /// put them under its own node.
        /// </summary>
        public abstract void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode);

        /// <summary>
        /// Code-built mission: progress starts at step 0, the scenario is running and every goal
        /// list is empty, while civilization, window definitions and mode flags are left for the
        /// subclass to set.
        /// </summary>
        public Scenario(Difficulty difficulty, string missionTitleLocalizationID)
        {
            _difficulty = difficulty;
            _objectives = new List<ScenarioStep>();
            _currentObjectiveIndex = 0;
            _isRunning = true;
            _accomplishedGoalsIDs = new List<int>();
            _enteringWindowDisplayed = false;
            _missionTitleLocalizationID = missionTitleLocalizationID;
            _accomplishedDispensableGoals = new List<KeyValuePair<string, bool>>();
            _unlockedDispensableGoals = new List<string>();

            simulate_previous_step_ = false;
        }

        /// <summary>
        /// Reverse of ScenarioXMLCreation. Required children are read with SelectSingleNode and no
        /// null check, so a missing one throws NullReferenceException; only
        /// restrictorDialogDefinition and regionsOfInterest are optional. Each boolean is true only
        /// when its text is exactly "1", so "true" or "01" read as false.
        /// </summary>
        public Scenario(XmlNode currentNode)
        {
            Logger.Log("[Scenario] creation via xml, node: " + currentNode.LocalName);
            _objectives = new List<ScenarioStep>();

            // The civilization is stored as a plain int and cast back without range checking.
            _humanCivilization = (CivilizationType)Convert.ToInt32(currentNode.SelectSingleNode("humanCivilization").InnerText);
            _currentEnteringWindowDefinition = new QuestWindowDefinition(currentNode.SelectSingleNode("questWindowDefinition"));
            _enteringWindowDisplayed = currentNode.SelectSingleNode("enteringWindowDisplayed").InnerText.CompareTo("1") == 0;
            _currentObjectiveIndex = Convert.ToInt32(currentNode.SelectSingleNode("currentObjectivesIndex").InnerText);
            _victoryWindowDefinition = new MissionClearedWindowDefinition(currentNode.SelectSingleNode("MissionClearedWindowDefinition"));

            _isFreeMode = currentNode.SelectSingleNode("isFreeMode").InnerText.CompareTo("1") == 0;
            _isRunning = currentNode.SelectSingleNode("running").InnerText.CompareTo("1") == 0;
            _puzzleTokenMoveActivation = currentNode.SelectSingleNode("puzzleTokenMoveActivation").InnerText.CompareTo("1") == 0;
            _saveEnabled = currentNode.SelectSingleNode("saveEnabled").InnerText.CompareTo("1") == 0;
            _accomplishedGoalsIDs = new List<int>();
            // Walks every child of accomplishedGoalsID but keeps only elements named "goal", so
            // other node kinds such as whitespace or comments are skipped.
            for (XmlNode idNode = currentNode.SelectSingleNode("accomplishedGoalsID").FirstChild; idNode != null; idNode = idNode.NextSibling)
            {
                if (idNode.LocalName.CompareTo("goal") == 0)
                {
                    _accomplishedGoalsIDs.Add(Convert.ToInt32(idNode.InnerText));
                }
            }
            _accomplishedDispensableGoals = new List<KeyValuePair<string, bool>>();
            for (XmlNode idNode = currentNode.SelectSingleNode("accomplishedDispensableGoalsID").FirstChild; idNode != null; idNode = idNode.NextSibling)
            {
                if (idNode.LocalName.CompareTo("goal") == 0)
                {
                    // The "name" attribute carries the goal label and the element text carries the
                    // success flag, matching what ScenarioXMLCreation writes.
                    _accomplishedDispensableGoals.Add(new KeyValuePair<string, bool>(idNode.Attributes.GetNamedItem("name").InnerText, idNode.InnerText.CompareTo("1") == 0));
                }
            }
            _unlockedDispensableGoals = new List<string>();
            for (XmlNode idNode = currentNode.SelectSingleNode("unlockedDispensableGoalsID").FirstChild; idNode != null; idNode = idNode.NextSibling)
            {
                if (idNode.LocalName.CompareTo("goal") == 0)
                {
                    _unlockedDispensableGoals.Add(idNode.InnerText);
                }
            }
            XmlNode restrictorDialogDefinitionNode = currentNode.SelectSingleNode("restrictorDialogDefinition");
            if (restrictorDialogDefinitionNode != null)
            {
                _restrictorWarningPreface = new RestrictorDialogDefinition(restrictorDialogDefinitionNode);
            }

            // Same numeric cast as the civilization; an out-of-range number still produces a
            // Difficulty value.
            _difficulty = (Difficulty)Convert.ToInt32(currentNode.SelectSingleNode("difficulty").InnerText);
            _missionTitleLocalizationID = currentNode.SelectSingleNode("missionTitle").InnerText;

            XmlNode regionsOfInterestNode = currentNode.SelectSingleNode("regionsOfInterest");
            if (regionsOfInterestNode != null)
            {
                List<int> regionsOfInterestList = new List<int>();
                for (XmlNode idNode = regionsOfInterestNode.FirstChild; idNode != null; idNode = idNode.NextSibling)
                {
                    if (idNode.LocalName.CompareTo("region") == 0)
                    {
                        regionsOfInterestList.Add(Convert.ToInt32(idNode.InnerText));
                    }
                }
                // Converted to an array, so the restored collection has a fixed size.
                _regionsOfInterest = regionsOfInterestList.ToArray();
            }

            _scenarioID = Convert.ToInt32(currentNode.SelectSingleNode("scenarioID").InnerText);

            XmlNode startupSoundtrackNode = currentNode.SelectSingleNode("soundtrack");
            // The "orientation" attribute becomes the Key and the element text becomes the Value,
            // for example <soundtrack orientation="1">3</soundtrack> gives (1, 3).
            _startupSoundtrack = new KeyValuePair<int, int>(
                Convert.ToInt32(startupSoundtrackNode.Attributes.GetNamedItem("orientation").InnerText),
                Convert.ToInt32(startupSoundtrackNode.InnerText));

            XmlNode stepsNode = currentNode.SelectSingleNode("steps");
            _objectives = new List<ScenarioStep>();
            // Starts at the first "step" child and then takes every following sibling in document
            // order, so the file order is the play order.
            for (XmlNode idNode = stepsNode.SelectSingleNode("step"); idNode != null; idNode = idNode.NextSibling)
            {
                ScenarioStep scenarioStep = new ScenarioStep(idNode);
                _objectives.Add(scenarioStep);
            }

            // A restored index above zero means earlier steps already passed; for example, a save
            // at index 2 makes the first later event call simulateStepDone on step 1 before step 2
            // handles that event.
            if (_currentObjectiveIndex > 0){
                simulate_previous_step_ = true;
            }

        }

        /// <summary>
        /// Returns the live list, so a subclass that edits it changes what the index points at.
        /// </summary>
        protected List<ScenarioStep> getSteps()
        {
            return _objectives;
        }

        public CivilizationType HumanCivilization
        {
            get
            {
                return _humanCivilization;
            }
        }

        public QuestWindowDefinition CurrentEnteringWindowDefinition
        {
            get
            {
                return _currentEnteringWindowDefinition;
            }
        }

        public bool EnteringWindowDisplayed
        {
            get
            {
                return _enteringWindowDisplayed;
            }
        }

        public int CurrentObjectiveIndex
        {
            get
            {
                return _currentObjectiveIndex;
            }
        }

        public bool IsFreeMode
        {
            get
            {
                return _isFreeMode;
            }
        }

        public bool PuzzleTokenMoveActivation
        {
            get
            {
                return _puzzleTokenMoveActivation;
            }
        }

        public bool SaveEnabled
        {
            get
            {
                return _saveEnabled;
            }
        }

        public Difficulty Difficulty
        {
            get
            {
                return _difficulty;
            }
        }

        public string MissionTitleLocalizationID
        {
            get
            {
                return _missionTitleLocalizationID;
            }
        }

        /// <summary>
        /// Returns null when no regions were set or loaded.
        /// </summary>
        public ICollection<int> GetRegionsOfInterest()
        {
            return _regionsOfInterest;
        }

        public int ScenarioID
        {
            get
            {
                return _scenarioID;
            }
        }

        public KeyValuePair<int, int> StartupSoundtrack
        {
            get
            {
                return _startupSoundtrack;
            }
        }

        /// <summary>
        /// ScenarioWon and ScenarioLost are raised in nviOnScenarioFinished;
        /// GoalAccomplishmentNotified in ReceiveScenarioEvent and UpdateTriggersAndCallbacks; the
        /// two dispensable-goal events in DisplayDispensableGoalsNotifications;
        /// ScenarioRestrictorFailed in CheckRestrictorsForAuthorization.
        /// </summary>
        public event ScenarioWonHandler ScenarioWon;
        public event ScenarioLostHandler ScenarioLost;
        public event GoalAccomplishmentNotifiedHandler GoalAccomplishmentNotified;
        public event DispensableGoalUnlockedHandler DispensableGoalUnlocked;
        public event DispensableGoalTerminatedHandler DispensableGoalTerminated;
        public event ScenarioRestrictorFailedHandler ScenarioRestrictorFailed;

        #region public methods

        /// <summary>
        /// Extra win callback that gets the scenario itself; it is called only on a win, after the
        /// ScenarioWon handlers and the save-manager updates, and it is not saved to XML.
        /// </summary>
        public delegate void ScenarioFinishedDelegate(Scenario self);
        ScenarioFinishedDelegate victory_event_;
        public void set_victory_event(ScenarioFinishedDelegate del){
            victory_event_ = del;
        }

        /// <summary>
        /// Kept only in memory: it is neither saved by ScenarioXMLCreation nor restored by the XML
        /// constructor.
        /// </summary>
        int opponents_count_;
        public void set_opponents_count(int count){
            opponents_count_ = count;
        }
        public int opponents_count(){
            return opponents_count_;
        }

        /// <summary>
        /// Writes the base state as children of currentNode, using the same element names the XML
        /// constructor reads. The restrictor dialog and the regions are written only when non-null,
        /// which the reader treats as optional, and the steps come last.
        /// </summary>
        protected void ScenarioXMLCreation(XmlDocument baseDocument, XmlNode currentNode)
        {
            XmlElement humanCivilizationNode = baseDocument.CreateElement("humanCivilization");
            humanCivilizationNode.InnerText = ((int)_humanCivilization).ToString();
            currentNode.AppendChild(humanCivilizationNode);
            // Writes its own questWindowDefinition child; it throws if the entering window was
            // never set.
            _currentEnteringWindowDefinition.StaticXMLConvert(baseDocument, currentNode);
            XmlElement enteringWindowDisplayedNode = baseDocument.CreateElement("enteringWindowDisplayed");
            enteringWindowDisplayedNode.InnerText = _enteringWindowDisplayed ? "1" : "0";
            currentNode.AppendChild(enteringWindowDisplayedNode);
            XmlElement currentObjectivesIndexNode = baseDocument.CreateElement("currentObjectivesIndex");
            currentObjectivesIndexNode.InnerText = _currentObjectiveIndex.ToString();
            currentNode.AppendChild(currentObjectivesIndexNode);
            _victoryWindowDefinition.StaticXMLConvert(baseDocument, currentNode);
            XmlElement isFreeModeNode = baseDocument.CreateElement("isFreeMode");
            isFreeModeNode.InnerText = _isFreeMode ? "1" : "0";
            currentNode.AppendChild(isFreeModeNode);
            XmlElement runningNode = baseDocument.CreateElement("running");
            runningNode.InnerText = _isRunning ? "1" : "0";
            currentNode.AppendChild(runningNode);
            XmlElement puzzleTokenMoveActivationNode = baseDocument.CreateElement("puzzleTokenMoveActivation");
            puzzleTokenMoveActivationNode.InnerText = _puzzleTokenMoveActivation ? "1" : "0";
            currentNode.AppendChild(puzzleTokenMoveActivationNode);
            XmlElement saveEnabledNode = baseDocument.CreateElement("saveEnabled");
            saveEnabledNode.InnerText = _saveEnabled ? "1" : "0";
            currentNode.AppendChild(saveEnabledNode);
            // The empty namespace URI keeps this element in the same no-namespace form that
            // CreateElement gives the other children.
            XmlNode accomplishedGoalsIDNode = baseDocument.CreateNode(XmlNodeType.Element, "accomplishedGoalsID", string.Empty);
            foreach (int accomplishedGoalID in _accomplishedGoalsIDs)
            {
                XmlElement goalNode = baseDocument.CreateElement("goal");
                goalNode.InnerText = accomplishedGoalID.ToString();
                accomplishedGoalsIDNode.AppendChild(goalNode);
            }
            currentNode.AppendChild(accomplishedGoalsIDNode);
            XmlNode accomplishedDispensableGoalsIDNode = baseDocument.CreateNode(XmlNodeType.Element, "accomplishedDispensableGoalsID", string.Empty);
            foreach (KeyValuePair<string, bool> accomplishedDispensableGoalInfo in _accomplishedDispensableGoals)
            {
                XmlElement goalNode = baseDocument.CreateElement("goal");
                XmlAttribute nameAttribute = baseDocument.CreateAttribute("name");
                nameAttribute.InnerText = accomplishedDispensableGoalInfo.Key;
                goalNode.Attributes.Append(nameAttribute);
                goalNode.InnerText = accomplishedDispensableGoalInfo.Value ? "1" : "0";
                accomplishedDispensableGoalsIDNode.AppendChild(goalNode);
            }
            currentNode.AppendChild(accomplishedDispensableGoalsIDNode);
            XmlNode unlockedDispensableGoalsIDNode = baseDocument.CreateNode(XmlNodeType.Element, "unlockedDispensableGoalsID", string.Empty);
            foreach (string unlockedDispensableGoalInfo in _unlockedDispensableGoals)
            {
                XmlElement goalNode = baseDocument.CreateElement("goal");
                goalNode.InnerText = unlockedDispensableGoalInfo;
                unlockedDispensableGoalsIDNode.AppendChild(goalNode);
            }
            currentNode.AppendChild(unlockedDispensableGoalsIDNode);
            // Written only when present; the XML constructor leaves the field null when the
            // element is absent.
            if (_restrictorWarningPreface != null)
            {
                _restrictorWarningPreface.StaticXMLConvert(baseDocument, currentNode);
            }
            XmlElement difficultyNode = baseDocument.CreateElement("difficulty");
            difficultyNode.InnerText = ((int)_difficulty).ToString();
            currentNode.AppendChild(difficultyNode);
            XmlElement missionTitleNode = baseDocument.CreateElement("missionTitle");
            missionTitleNode.InnerText = MissionTitleLocalizationID;
            currentNode.AppendChild(missionTitleNode);
            // An empty but non-null collection still writes an empty regionsOfInterest element,
            // which reloads as an empty array rather than null.
            if (_regionsOfInterest != null)
            {
                XmlNode regionsOfInterestNode = baseDocument.CreateNode(XmlNodeType.Element, "regionsOfInterest", string.Empty);
                foreach (int regionOfInterest in _regionsOfInterest)
                {
                    XmlElement regionNode = baseDocument.CreateElement("region");
                    regionNode.InnerText = regionOfInterest.ToString();
                    regionsOfInterestNode.AppendChild(regionNode);
                }
                currentNode.AppendChild(regionsOfInterestNode);
            }
            XmlElement scenarioIDNode = baseDocument.CreateElement("scenarioID");
            scenarioIDNode.InnerText = _scenarioID.ToString();
            currentNode.AppendChild(scenarioIDNode);

            XmlElement startupSoundtrackNode = baseDocument.CreateElement("soundtrack");
            XmlAttribute attribut = baseDocument.CreateAttribute("orientation");
            attribut.InnerText = _startupSoundtrack.Key.ToString();
            startupSoundtrackNode.Attributes.Append(attribut);
            startupSoundtrackNode.InnerText = _startupSoundtrack.Value.ToString();
            currentNode.AppendChild(startupSoundtrackNode);

            // Each step appends its own node under "steps" in list order; the XML constructor
            // reads siblings back in the same order.
            XmlNode stepsNode = baseDocument.CreateNode(XmlNodeType.Element, "steps", string.Empty);
            int objectivesCount = _objectives.Count;
            for (int scenarioObjectiveIndex = 0; scenarioObjectiveIndex < objectivesCount; scenarioObjectiveIndex++)
            {
                _objectives[scenarioObjectiveIndex].StaticXMLConvert(baseDocument, stepsNode);
            }
            currentNode.AppendChild(stepsNode);
        }

        /// <summary>
        /// Event-driven path: the current step checks its switches against the event. On success
        /// the index moves forward; on failure the scenario stops. Goals that the step reports as
        /// reached are then raised and recorded.
        /// </summary>
        public void ReceiveScenarioEvent(ScenarioEvent scenarioEvent)
        {
            if(simulate_previous_step_){
                simulate_previous_step_ = false;
                // Index minus one is never negative here, because the flag is set only when the
                // restored index is above zero.
                _objectives[_currentObjectiveIndex - 1].simulateStepDone();
            }
            if (_currentObjectiveIndex < _objectives.Count && _isRunning)
            {
                ScenarioStep currentStep = _objectives[_currentObjectiveIndex];
                // Each pair is a goal id and the dialogs to show for it.
                List<KeyValuePair<int, List<DialogDefinition>>> scenarioGoalSet = currentStep.CheckSwitchesForValidity(scenarioEvent);
                // Success is checked before Failure, so a step that reports both counts as a
                // success.
                if (currentStep.Success)
                {
                    Logger.Log("[Scenario] scenario success on switch");
                    validScenarioStep(currentStep);
                }
                else if (currentStep.Failure)
                {
                    Logger.Log("[Scenario] scenario failure on switch");
                    stopScenario();
                }
                // The index is re-checked after validation, so goals reported on the call that
                // completes the last step are neither raised nor recorded: with 3 steps at index
                // 2, success makes it 3 and this block is skipped.
                if (scenarioGoalSet.Count > 0 && _currentObjectiveIndex < _objectives.Count)
                {
                    foreach (KeyValuePair<int, List<DialogDefinition>> goalIDInfo in scenarioGoalSet)
                    {
                        GoalAccomplishmentNotified(goalIDInfo.Value);
                        _accomplishedGoalsIDs.Add(goalIDInfo.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Steps run in the order they are added.
        /// </summary>
        public void AddScenarioStep(ScenarioStep scenarioStep)
        {
            _objectives.Add(scenarioStep);
        }

        /// <summary>
        /// Polling counterpart of ReceiveScenarioEvent: the current step checks its triggers
        /// against the board and puzzle managers, with the same success, failure and goal handling,
        /// then runs pending subclass callbacks.
        /// </summary>
        public void UpdateTriggersAndCallbacks(BoardRulesManager boardRulesManager, PRIREREN.RuleManagers.PuzzleRuleManager puzzleRuleManager)
        {
            if (_currentObjectiveIndex < _objectives.Count && _isRunning)
            {
                ScenarioStep currentStep = _objectives[_currentObjectiveIndex];
                List<KeyValuePair<int, List<DialogDefinition>>> scenarioGoalSet = currentStep.CheckTriggersForValidity(boardRulesManager, puzzleRuleManager);
                if (currentStep.Success)
                {
                    Logger.Log("[Scenario] scenario success on triggers");
                    validScenarioStep(currentStep);
                }
                else if (currentStep.Failure)
                {
                    Logger.Log("[Scenario] scenario failure on triggers");
                    stopScenario();
                }
                if (scenarioGoalSet.Count > 0 && _currentObjectiveIndex < _objectives.Count)
                {
                    foreach (KeyValuePair<int, List<DialogDefinition>> goalIDInfo in scenarioGoalSet)
                    {
                        GoalAccomplishmentNotified(goalIDInfo.Value);
                        _accomplishedGoalsIDs.Add(goalIDInfo.Key);
                    }
                }
                // Pending ids also include those added by ReceiveScenarioEvent since the last
                // pass; with a null board manager they stay queued until a later call passes one.
                if (_accomplishedGoalsIDs.Count > 0 && boardRulesManager != null)
                {
                    nviExecuteCallbacks(boardRulesManager);
                }
            }
        }

        /// <summary>
        /// Returns true when no step is active or the scenario has stopped; otherwise the current
        /// step decides. A refusal with notifyPlayer raises a warning whose text is the localized
        /// label of the current step, with prefixes, character, name and side taken from
        /// _restrictorWarningPreface.
        /// </summary>
        public bool CheckRestrictorsForAuthorization(ScenarioEvent testedEvent, bool notifyPlayer)
        {
            bool result = true;
            if (_currentObjectiveIndex < _objectives.Count && _isRunning)
            {
                // The false branch can only come from here, so the indexing into _objectives below
                // always refers to a valid step.
                result = result && _objectives[_currentObjectiveIndex].CheckRestrictorsForAuthorization(testedEvent);
            }
            if (!result && notifyPlayer)
            {
                Logger.Log("[Scenario] " + testedEvent.PrintEvent() + " is not valid action");
                ScenarioRestrictorFailed(new RestrictorDialogDefinition(LocalizationManager.Instance.GetString(_objectives[_currentObjectiveIndex].Label),
                                                                        _restrictorWarningPreface.ErrorPrefixe,
                                                                        _restrictorWarningPreface.Character,
                                                                        _restrictorWarningPreface.Name,
                                                                        _restrictorWarningPreface.LeftPosition));
            }
            return result;
        }

        /// <summary>
        /// Forwards the call to the active step only, with the same guards as the other step-driven
        /// methods.
        /// </summary>
        public void LookForVariations(BoardRulesManager boardRulesManager, ScenarioEvent scenarioEvent)
        {
            if (_currentObjectiveIndex < _objectives.Count && _isRunning)
            {
                _objectives[_currentObjectiveIndex].LookForVariations(boardRulesManager, scenarioEvent);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Advances past the given step, which must be the current one, and ends the scenario as a
        /// win once the index reaches the step count: with 2 steps, validating index 1 makes it 2
        /// and triggers the win.
        /// </summary>
        private void validScenarioStep(ScenarioStep currentStep)
        {
            Logger.Log("[Scenario] scenario step validation");
            if (currentStep != _objectives[_currentObjectiveIndex])
            {
                // Reference check that the step fetched by the caller is still the one at the
                // index.
                throw new Exception("[Scenario] unidentified error while validating scenario step");
            }
            _currentObjectiveIndex++;
            // The _isRunning check keeps a stopped scenario from also reporting a win.
            if (_currentObjectiveIndex >= _objectives.Count && _isRunning)
            {
                Logger.Log("[ScenariiManager] sending end of scenario signal");
                nviOnScenarioFinished(true);
            }
        }

        /// <summary>
        /// Running is cleared before the finish sequence, so every step-driven method is already
        /// inert when the loss handlers run.
        /// </summary>
        private void stopScenario()
        {
            _isRunning = false;
            nviOnScenarioFinished(false);
        }
        #endregion

        /// <summary>
        /// Empties the step list but leaves the index unchanged; with an index of 0 and no steps,
        /// every guard that compares the index with Count becomes false.
        /// </summary>
        public void Clear()
        {
            _objectives.Clear();
        }

        /// <summary>
        /// Returns (done, raw label) for each step with a non-empty label; done means the step lies
        /// before the current index, so at index 2 steps 0 and 1 are marked done. Labels are not
        /// localized here.
        /// </summary>
        public List<KeyValuePair<bool, string>> GetStepLabelsForDisplay()
        {
            List<KeyValuePair<bool, string>> labelsList = new List<KeyValuePair<bool, string>>();
            for (int index = 0; index < _objectives.Count; index++)
            {
                if (_objectives[index].Label.Length > 0)
                {
                    labelsList.Add(new KeyValuePair<bool, string>(index < _currentObjectiveIndex, _objectives[index].Label));
                }
            }
            return labelsList;
        }

        /// <summary>
        /// Finish sequence. A win raises ScenarioWon, records either the free-mission trophy for
        /// the difficulty or the campaign mission mark and trophy, then calls the optional victory
        /// delegate. A loss raises only ScenarioLost. Both outcomes then save the profile and call
        /// onScenarioFinished last.
        /// </summary>
        private void nviOnScenarioFinished(bool hasWon)
        {
            Logger.Log("[Scenario] finished mission, hasWon: " + hasWon + ", freeMode: " + _isFreeMode + ", mission: " + _missionTitleLocalizationID);
            if (hasWon)
            {
                ScenarioWon(_victoryWindowDefinition, _isFreeMode);
                if (_isFreeMode)
                {
                    SaveManager.Instance.Trophies.FreeMissionWon(_difficulty);
                }
                if (!_isFreeMode)
                {
                    SaveManager.Instance.MarkMissionAsFinished(_scenarioID);
                    SaveManager.Instance.Trophies.CampaignScenarioWon();
                }
                if(victory_event_ != null){
                    victory_event_(this);
                }
            }
            else {
                ScenarioLost(_isFreeMode);
            }
            SaveManager.Instance.SaveProfile();
            onScenarioFinished();
        }

        /// <summary>
        /// Subclass hook that runs after the profile is saved; the base version does nothing.
        /// </summary>
        protected virtual void onScenarioFinished()
        {
        }

        /// <summary>
        /// Runs the subclass callbacks and then empties the pending ids, so an id is never handed
        /// to executeCallbacks twice.
        /// </summary>
        private void nviExecuteCallbacks(BoardRulesManager boardRulesManager)
        {
            executeCallbacks(boardRulesManager);
            _accomplishedGoalsIDs.Clear();
        }

        /// <summary>
        /// Subclass hook that can read _accomplishedGoalsIDs to react to goals reached since the
        /// last pass; the base version does nothing.
        /// </summary>
        protected virtual void executeCallbacks(BoardRulesManager boardRulesManager)
        {
        }

        public void SetEnteringWindowAsDisplayed()
        {
            _enteringWindowDisplayed = true;
        }

        /// <summary>
        /// Acts only on a hidden container, so calling it again for the same goal does not queue a
        /// second unlock notification.
        /// </summary>
        protected void unhideGoal(VisualGoalContainer container)
        {
            if (container.Hidden)
            {
                container.UnHide();
                _unlockedDispensableGoals.Add(container.GoalLabel);
            }
        }

        /// <summary>
        /// Records a goal's outcome once: if the container is already accomplished or failed, the
        /// call does nothing. Success marks it accomplished and adds its Score to the board;
        /// failure marks it failed. In both cases the label and outcome are queued for
        /// notification.
        /// </summary>
        protected void markGoalAsTerminated(VisualGoalContainer container, bool successStatus, BoardRulesManager boardRulesManager)
        {
            if (!container.Accomplished && !container.Failed)
            {
                if (!successStatus)
                {
                    container.MarkAsFailed();
                }
                else {
                    container.MarkAsAccomplished();
                    boardRulesManager.AddScore(container.Score);
                }
                _accomplishedDispensableGoals.Add(new KeyValuePair<string, bool>(container.GoalLabel, successStatus));
            }
        }

        /// <summary>
        /// Sends at most one notification per call, with unlocked goals first; for example, 2
        /// unlocked and 1 terminated entry take three calls, and the terminated one comes last.
        /// </summary>
        public void DisplayDispensableGoalsNotifications(){
            if (_unlockedDispensableGoals.Count > 0)
            {
                DispensableGoalUnlocked(_unlockedDispensableGoals[0]);
                // Remove deletes the first equal entry, which here is the entry at index 0 that
                // was just reported.
                _unlockedDispensableGoals.Remove(_unlockedDispensableGoals[0]);
            }
            else if (_accomplishedDispensableGoals.Count > 0)
            {
                DispensableGoalTerminated(_accomplishedDispensableGoals[0].Key, _accomplishedDispensableGoals[0].Value);
                _accomplishedDispensableGoals.Remove(_accomplishedDispensableGoals[0]);
            }
        }

        /// <summary>
        /// Builds ((Accomplished, Failed), localized label) for each visible main goal of the
        /// entering window, in list order; hidden goals are left out.
        /// </summary>
        public virtual List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetMainGoalsLabelForDisplay()
        {
            List<KeyValuePair<KeyValuePair<bool, bool>, string>> bindings = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();
            foreach (VisualGoalContainer container in _currentEnteringWindowDefinition.MainGoals)
            {
                if (!container.Hidden)
                {
                    bindings.Add(new KeyValuePair<KeyValuePair<bool, bool>, string>(new KeyValuePair<bool, bool>(container.Accomplished, container.Failed), LocalizationManager.Instance.GetString(container.GoalLabel)));
                }
            }
            return bindings;
        }

        /// <summary>
        /// Same as GetMainGoalsLabelForDisplay, but for the annex goals.
        /// </summary>
        public virtual List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetAnnexGoalsLabelForDisplay()
        {
            List<KeyValuePair<KeyValuePair<bool, bool>, string>> bindings = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();
            foreach (VisualGoalContainer container in _currentEnteringWindowDefinition.AnnexGoals)
            {
                if (!container.Hidden)
                {
                    bindings.Add(new KeyValuePair<KeyValuePair<bool, bool>, string>(new KeyValuePair<bool, bool>(container.Accomplished, container.Failed), LocalizationManager.Instance.GetString(container.GoalLabel)));
                }
            }
            return bindings;
        }

        /// <summary>
        /// Forces a win: every annex goal is marked accomplished, the index jumps to the step count
        /// so no step stays active, and the win sequence runs. It does not check _isRunning, and
        /// MarkAsAccomplished throws if any annex goal has already failed.
        /// </summary>
        public void OverrideScenario()
        {
            foreach (VisualGoalContainer gc in _currentEnteringWindowDefinition.AnnexGoals)
            {
                gc.MarkAsAccomplished();
            }
            _currentObjectiveIndex = _objectives.Count;
            nviOnScenarioFinished(true);
        }

        /// <summary>
        /// Collects every non-null ReachingTexts list from the goals and defeat conditions of all
        /// steps, in step order, and attaches a GameRunningTrigger carrying those dialogs to the
        /// current step. The index must still point at a step, or the last line throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void FlushDialogs()
        {
            List<DialogDefinition> dialogs = new List<DialogDefinition>();

            foreach (ScenarioStep scenarioStep in _objectives)
            {
                foreach (List<ScenarioGoal> goalGroup in scenarioStep.Goals)
                {
                    foreach (ScenarioGoal goal in goalGroup)
                    {
                        if (goal.ReachingTexts != null)
                        {
                            dialogs.AddRange(goal.ReachingTexts);
                        }
                    }
                }
                foreach (List<ScenarioGoal> goalGroup in scenarioStep.DefeatConditions)
                {
                    foreach (ScenarioGoal goal in goalGroup)
                    {
                        if (goal.ReachingTexts != null)
                        {
                            dialogs.AddRange(goal.ReachingTexts);
                        }
                    }
                }
            }

            GameRunningTrigger flushScenarioTrigger = new GameRunningTrigger(true, true, dialogs);
            _objectives[_currentObjectiveIndex].AddSingleGoal(flushScenarioTrigger);
        }

        /// <summary>
        /// Searches the steps in order and returns the first goal with that number; it never
        /// returns null and throws when no step has the goal.
        /// </summary>
        public ScenarioGoal GetScenarioGoalFromNumber(ulong goalID)
        {
            ScenarioGoal requestedGoal = null;

            foreach (ScenarioStep scenarioStep in _objectives)
            {
                requestedGoal = scenarioStep.GetScenarioGoalForNumberFromStep(goalID);
                if (requestedGoal != null)
                {
                    return requestedGoal;
                }
            }
            throw new Exception("[Scenario] no goal found for number: " + goalID);
        }

        /// <summary>
        /// Signatures of the events declared above; the arguments match what the raising methods
        /// pass.
        /// </summary>
        public delegate void GoalAccomplishmentNotifiedHandler(List<DialogDefinition> texts);

        public delegate void ScenarioWonHandler(MissionClearedWindowDefinition victoryWindowDefinition, bool isFreeMode);

        public delegate void ScenarioLostHandler(bool wasFreeMode);

        public delegate void DispensableGoalUnlockedHandler(string text);

        public delegate void DispensableGoalTerminatedHandler(string text, bool successStatus);

        public delegate void ScenarioRestrictorFailedHandler(RestrictorDialogDefinition text);

        /// <summary>
        /// Scenario ids of the two tutorial missions (Rome 1 and Rome 2).
        /// </summary>
        public enum SINGLEPLAYER_SCENARIOS { TUTORIAL1 = 0, TUTORIAL2 = 1 }

        /// <summary>
        /// Named particular ids given to goals with SetParticularID (0 means no particular id).
        /// </summary>
        public enum ScenarioParticularIDs { perseHeroDiedTrigger = 1, generalRomeusCaptured, perseLastChanceGameOverTrigger, perseLastHeroDiedInStep2Trigger, perseLostByBugInStep2Trigger }

        /// <summary>
        /// Text, speaking character, display name and screen side of one dialog line, saved as four
        /// attributes on a dialogDefinition element.
        /// </summary>
        public class DialogDefinition : ISerializationViaXML
        {
            protected string _text;

            protected string _name;

            protected string _character;

            protected bool _leftPosition;

            /// <summary>
            /// Note the parameter order text, character, name, which differs from the field and
            /// attribute order.
            /// </summary>
            public DialogDefinition(string text, string character, string name, bool leftPosition = true)
            {
                _text = text;
                _character = character;
                _leftPosition = leftPosition;
                _name = name;
            }

            /// <summary>
            /// All four attributes are required; a missing one throws NullReferenceException.
            /// leftPosition is true only for "1".
            /// </summary>
            public DialogDefinition(XmlNode currentNode)
            {
                Logger.Log("[DialogDefinition] creation via xml, node: " + currentNode.LocalName);
                _text = currentNode.Attributes.GetNamedItem("text").InnerText;
                _name = currentNode.Attributes.GetNamedItem("name").InnerText;
                _character = currentNode.Attributes.GetNamedItem("character").InnerText;
                _leftPosition = currentNode.Attributes.GetNamedItem("leftPosition").InnerText.CompareTo("1") == 0;
            }

            public string Text
            {
                get
                {
                    return _text;
                }
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            public string Character
            {
                get
                {
                    return _character;
                }
            }

            public bool LeftPosition
            {
                get
                {
                    return _leftPosition;
                }
            }

            /// <summary>
            /// Virtual so RestrictorDialogDefinition can write its own element name and prefix list
            /// instead.
            /// </summary>
            public virtual void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode dialogDefinitionNode = baseDocument.CreateNode(XmlNodeType.Element, "dialogDefinition", string.Empty);
                XmlAttribute textAttribute = baseDocument.CreateAttribute("text");
                textAttribute.InnerText = _text;
                dialogDefinitionNode.Attributes.Append(textAttribute);
                XmlAttribute nameAttribute = baseDocument.CreateAttribute("name");
                nameAttribute.InnerText = _name;
                dialogDefinitionNode.Attributes.Append(nameAttribute);
                XmlAttribute characterAttribute = baseDocument.CreateAttribute("character");
                characterAttribute.InnerText = _character;
                dialogDefinitionNode.Attributes.Append(characterAttribute);
                XmlAttribute positionAttribute = baseDocument.CreateAttribute("leftPosition");
                positionAttribute.InnerText = _leftPosition ? "1" : "0";
                dialogDefinitionNode.Attributes.Append(positionAttribute);
                upperNode.AppendChild(dialogDefinitionNode);
            }
        }

        /// <summary>
        /// Dialog that also carries a list of error prefixes; the scenario uses it as the template
        /// for restrictor warnings.
        /// </summary>
        public class RestrictorDialogDefinition : DialogDefinition, ISerializationViaXML
        {
            private List<string> _errorPrefixes;

            public RestrictorDialogDefinition(string text, List<string> prefixes, string character, string name, bool leftPosition) : base(text, character, name, leftPosition)
            {
                _errorPrefixes = prefixes;
            }

            /// <summary>
            /// The base constructor reads the four attributes from the same node; then each child
            /// of the required errorPrefixes element is added whatever its name, so the list keeps
            /// the file order.
            /// </summary>
            public RestrictorDialogDefinition(XmlNode currentNode) : base(currentNode)
            {
                Logger.Log("[RestrictorDialogDefinition] creation via xml, node: " + currentNode.LocalName);
                _errorPrefixes = new List<string>();
                XmlNode prefixesNode = currentNode.SelectSingleNode("errorPrefixes");
                for (XmlNode prefixeNode = prefixesNode.FirstChild; prefixeNode != null; prefixeNode = prefixeNode.NextSibling)
                {
                    _errorPrefixes.Add(prefixeNode.InnerText);
                }
            }

            public List<string> ErrorPrefixe
            {
                get
                {
                    return _errorPrefixes;
                }
            }

            /// <summary>
            /// Writes the base attributes itself instead of calling the base method, because the
            /// element name and the extra errorPrefixes child differ.
            /// </summary>
            public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode restrictorDialogDefinitionNode = baseDocument.CreateNode(XmlNodeType.Element, "restrictorDialogDefinition", string.Empty);
                XmlAttribute textAttribute = baseDocument.CreateAttribute("text");
                textAttribute.InnerText = _text;
                restrictorDialogDefinitionNode.Attributes.Append(textAttribute);
                XmlAttribute nameAttribute = baseDocument.CreateAttribute("name");
                nameAttribute.InnerText = _name;
                restrictorDialogDefinitionNode.Attributes.Append(nameAttribute);
                XmlAttribute characterAttribute = baseDocument.CreateAttribute("character");
                characterAttribute.InnerText = _character;
                restrictorDialogDefinitionNode.Attributes.Append(characterAttribute);
                XmlAttribute positionAttribute = baseDocument.CreateAttribute("leftPosition");
                positionAttribute.InnerText = _leftPosition ? "1" : "0";
                restrictorDialogDefinitionNode.Attributes.Append(positionAttribute);
                XmlNode prefixesNode = baseDocument.CreateNode(XmlNodeType.Element, "errorPrefixes", string.Empty);
                foreach (string errorPrefix in _errorPrefixes)
                {
                    XmlElement prefixNode = baseDocument.CreateElement("errorPrefixe");
                    prefixNode.InnerText = errorPrefix;
                    prefixesNode.AppendChild(prefixNode);
                }
                restrictorDialogDefinitionNode.AppendChild(prefixesNode);
                upperNode.AppendChild(restrictorDialogDefinitionNode);
            }
        }

        /// <summary>
        /// Victory screen data: splash picture path, victory text and optional main and annex goal
        /// lists, passed to ScenarioWon handlers.
        /// </summary>
        public class MissionClearedWindowDefinition : ISerializationViaXML
        {
            private string _splashPicturePath;
            private string _victoryText;
            private List<VisualGoalContainer> _annexGoals;
            private List<VisualGoalContainer> _mainGoals;

            public MissionClearedWindowDefinition(string splashPicturePath, string victoryText, List<VisualGoalContainer> mainGoals, List<VisualGoalContainer> annexGoals)
            {
                _splashPicturePath = splashPicturePath;
                _victoryText = victoryText;
                _mainGoals = mainGoals;
                _annexGoals = annexGoals;
            }

			/// <summary>
			/// Leaves both goal lists null, so AnnexGoalsAccomplished throws and StaticXMLConvert
			/// writes no goal elements for such an instance.
			/// </summary>
			public MissionClearedWindowDefinition(string splashPicturePath, string victoryText)
            {
                _splashPicturePath = splashPicturePath;
                _victoryText = victoryText;
            }

            public MissionClearedWindowDefinition(XmlNode currentNode)
            {
                Logger.Log("[MissionClearedWindowDefinition] creation via xml, node: " + currentNode.LocalName);
                _splashPicturePath = currentNode.Attributes.GetNamedItem("splashPicturePath").InnerText;
                _victoryText = currentNode.Attributes.GetNamedItem("victoryText").InnerText;

                // Each goal list is built only when its element exists, and every child of that
                // element is parsed as a container.
                XmlNode annexGoalsNode = currentNode.SelectSingleNode("annexGoals");
                if (annexGoalsNode != null)
                {
                    _annexGoals = new List<VisualGoalContainer>();
                    for (XmlNode goalNode = annexGoalsNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                    {
                        _annexGoals.Add(new VisualGoalContainer(goalNode));
                    }
                }
                XmlNode mainGoalsNode = currentNode.SelectSingleNode("mainGoals");
                if (mainGoalsNode != null)
                {
                    _mainGoals = new List<VisualGoalContainer>();
                    for (XmlNode goalNode = mainGoalsNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                    {
                        _mainGoals.Add(new VisualGoalContainer(goalNode));
                    }
                }
            }

            public string SplashPicturePath
            {
                get
                {
                    return _splashPicturePath;
                }
            }

            /// <summary>
            /// VictoryText is the only writable property, so the text can be replaced after
            /// construction.
            /// </summary>
            public string VictoryText
            {
                get
                {
                    return _victoryText;
                }
                set{
                    _victoryText = value;
                }
            }

            public List<VisualGoalContainer> AnnexGoals
            {
                get
                {
                    return _annexGoals;
                }
            }

            public List<VisualGoalContainer> MainGoals
            {
                get
                {
                    return _mainGoals;
                }
            }

            /// <summary>
            /// Builds a new filtered list on every read, keeping the original order.
            /// </summary>
            public List<VisualGoalContainer> AnnexGoalsAccomplished
            {
                get
                {
                    return _annexGoals.FindAll(goal => goal.Accomplished);
                }
            }

            /// <summary>
            /// The capitalized element name is the one the Scenario XML constructor looks up.
            /// </summary>
            public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode missionClearedWindowDefinitionNode = baseDocument.CreateNode(XmlNodeType.Element, "MissionClearedWindowDefinition", string.Empty);
                XmlAttribute splashPicturePathAttribute = baseDocument.CreateAttribute("splashPicturePath");
                splashPicturePathAttribute.InnerText = _splashPicturePath;
                missionClearedWindowDefinitionNode.Attributes.Append(splashPicturePathAttribute);
                XmlAttribute victoryTextAttribute = baseDocument.CreateAttribute("victoryText");
                victoryTextAttribute.InnerText = _victoryText;
                missionClearedWindowDefinitionNode.Attributes.Append(victoryTextAttribute);
                if (_annexGoals != null)
                {
                    XmlNode annexGoalsNode = baseDocument.CreateNode(XmlNodeType.Element, "annexGoals", string.Empty);
                    foreach (VisualGoalContainer container in _annexGoals)
                    {
                        container.StaticXMLConvert(baseDocument, annexGoalsNode);
                    }
                    missionClearedWindowDefinitionNode.AppendChild(annexGoalsNode);
                }
                if (_mainGoals != null)
                {
                    XmlNode mainGoalsNode = baseDocument.CreateNode(XmlNodeType.Element, "mainGoals", string.Empty);
                    foreach (VisualGoalContainer container in _mainGoals)
                    {
                        container.StaticXMLConvert(baseDocument, mainGoalsNode);
                    }
                    missionClearedWindowDefinitionNode.AppendChild(mainGoalsNode);
                }
                upperNode.AppendChild(missionClearedWindowDefinitionNode);
            }
        }

		/// <summary>
		/// One goal entry shown to the player: label, visibility, outcome and score. Accomplished
		/// and failed are set only through the mark methods, which refuse to set one once the other
		/// is set.
		/// </summary>
		public class VisualGoalContainer : ISerializationViaXML
        {
            private string _goalLabel;

            private bool _hidden;

            private bool _accomplished;

            private bool _failed;

            private int _score;

            public VisualGoalContainer(string goalLabel, bool hidden, int score = 0)
            {
                _hidden = hidden;
                _accomplished = false;
                _failed = false;
                _goalLabel = goalLabel;
                _score = score;
            }

            /// <summary>
            /// All five attributes are required; the booleans are true only for "1", and score must
            /// parse as an int or Convert throws.
            /// </summary>
            public VisualGoalContainer(XmlNode currentNode)
            {
                Logger.Log("[VisualGoalContainer] creation via xml, node: " + currentNode.LocalName);
                _goalLabel = currentNode.Attributes.GetNamedItem("goalLabel").InnerText;
                _hidden = currentNode.Attributes.GetNamedItem("hidden").InnerText.CompareTo("1") == 0;
                _accomplished = currentNode.Attributes.GetNamedItem("accomplished").InnerText.CompareTo("1") == 0;
                _failed = currentNode.Attributes.GetNamedItem("failed").InnerText.CompareTo("1") == 0;
                _score = Convert.ToInt32(currentNode.Attributes.GetNamedItem("score").InnerText);
            }

            public string GoalLabel
            {
                get
                {
                    return _goalLabel;
                }
            }

            public bool Hidden
            {
                get
                {
                    return _hidden;
                }
            }

            public bool Accomplished
            {
                get
                {
                    return _accomplished;
                }
            }

            public bool Failed
            {
                get
                {
                    return _failed;
                }
            }

            public int Score
            {
                get
                {
                    return _score;
                }
            }

            /// <summary>
            /// One-way: nothing in this class hides a goal again.
            /// </summary>
            public void UnHide()
            {
                if (Hidden)
                {
                    _hidden = false;
                }
            }

            /// <summary>
            /// Repeated calls are harmless, but a failed goal cannot become accomplished.
            /// </summary>
            public void MarkAsAccomplished()
            {
                if (_failed)
                {
                    throw new Exception("[VisualGoalContainer] tried to mark as accomplished a failed goal!");
                }
                if (!_accomplished)
                {
                    _accomplished = true;
                }
            }

            /// <summary>
            /// Mirror of MarkAsAccomplished: repeated calls are harmless, but an accomplished goal
            /// cannot become failed.
            /// </summary>
            public void MarkAsFailed()
            {
                if (_accomplished)
                {
                    throw new Exception("[VisualGoalContainer] tried to mark as failed a accomplished goal!");
                }
                if (!_failed)
                {
                    _failed = true;
                }
            }

            public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlElement visualGoalContainerNode = baseDocument.CreateElement("visualGoalContainer");
                XmlAttribute goalLabelAttribute = baseDocument.CreateAttribute("goalLabel");
                goalLabelAttribute.InnerText = _goalLabel;
                visualGoalContainerNode.Attributes.Append(goalLabelAttribute);
                XmlAttribute hiddenAttribute = baseDocument.CreateAttribute("hidden");
                hiddenAttribute.InnerText = _hidden ? "1" : "0";
                visualGoalContainerNode.Attributes.Append(hiddenAttribute);
                XmlAttribute accomplishedAttribute = baseDocument.CreateAttribute("accomplished");
                accomplishedAttribute.InnerText = _accomplished ? "1" : "0";
                visualGoalContainerNode.Attributes.Append(accomplishedAttribute);
                XmlAttribute failedAttribute = baseDocument.CreateAttribute("failed");
                failedAttribute.InnerText = _failed ? "1" : "0";
                visualGoalContainerNode.Attributes.Append(failedAttribute);
                XmlAttribute scoreAttribute = baseDocument.CreateAttribute("score");
                scoreAttribute.InnerText = _score.ToString();
                visualGoalContainerNode.Attributes.Append(scoreAttribute);
                upperNode.AppendChild(visualGoalContainerNode);
            }
        }

		/// <summary>
		/// Mission briefing data: title, annex text, failure text, splash picture and the main and
		/// annex goal lists that the scenario reads for its display and override methods.
		/// </summary>
		public class QuestWindowDefinition : ISerializationViaXML
        {
			private string _missionTitle;

			private string _missionAnnexe;

			private string _missionFailureDisplay;

            private string _missionSplashPicturePath;

            private List<VisualGoalContainer> _mainGoals;

            private List<VisualGoalContainer> _annexGoals;

			public string MissionTitle {
				get{
					return _missionTitle;
				}
			}
			public string MissionAnnexe {
				get{
					return _missionAnnexe;
				}
			}

            /// <summary>
            /// The failure text is the last parameter, even though it is written third in XML.
            /// </summary>
            public QuestWindowDefinition(string missionTitle, string missionAnnexe, string missionSplashPicturePath, List<VisualGoalContainer> mainGoal, List<VisualGoalContainer> annexGoals, string missionFailureDisplay)
            {
                _missionTitle = missionTitle;
                _missionAnnexe = missionAnnexe;
                _missionSplashPicturePath = missionSplashPicturePath;
                _mainGoals = mainGoal;
                _annexGoals = annexGoals;
                _missionFailureDisplay = missionFailureDisplay;
            }

            public string MissionFailureDisplay
            {
                get
                {
                    return _missionFailureDisplay;
                }
                set
                {
                    _missionFailureDisplay = value;
                }
            }

            public string MissionSplashPicturePath
            {
                get
                {
                    return _missionSplashPicturePath;
                }
            }

            public List<VisualGoalContainer> MainGoals
            {
                get
                {
                    return _mainGoals;
                }
            }

            public List<VisualGoalContainer> AnnexGoals
            {
                get
                {
                    return _annexGoals;
                }
            }


            /// <summary>
            /// Every child element is required; the splash path is stored under "picture", and
            /// every child of mainGoals and annexGoals is parsed as a goal container.
            /// </summary>
            public QuestWindowDefinition(XmlNode currentNode)
            {
                Logger.Log("[QuestWindowDefinition] creation via xml, node: " + currentNode.LocalName);
                _missionTitle = currentNode.SelectSingleNode("missionTitle").InnerText;
                _missionAnnexe = currentNode.SelectSingleNode("missionAnnexe").InnerText;
                _missionFailureDisplay = currentNode.SelectSingleNode("missionFailureDisplay").InnerText;
                _missionSplashPicturePath = currentNode.SelectSingleNode("picture").InnerText;
                _mainGoals = new List<VisualGoalContainer>();
                XmlNode mainGoalsNode = currentNode.SelectSingleNode("mainGoals");
                for (XmlNode goalNode = mainGoalsNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                {
                    _mainGoals.Add(new VisualGoalContainer(goalNode));
                }
                _annexGoals = new List<VisualGoalContainer>();
                XmlNode annexGoalsNode = currentNode.SelectSingleNode("annexGoals");
                for (XmlNode goalNode = annexGoalsNode.FirstChild; goalNode != null; goalNode = goalNode.NextSibling)
                {
                    _annexGoals.Add(new VisualGoalContainer(goalNode));
                }
            }

            /// <summary>
            /// Both goal lists are enumerated without null checks, so they must be non-null before
            /// saving; elements are written in the order the XML constructor expects.
            /// </summary>
            public virtual void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode questWindowDefinitionNode = baseDocument.CreateNode(XmlNodeType.Element, "questWindowDefinition", string.Empty);
                XmlElement missionTitleNode = baseDocument.CreateElement("missionTitle");
                missionTitleNode.InnerText = _missionTitle;
                questWindowDefinitionNode.AppendChild(missionTitleNode);
                XmlElement missionAnnexeNode = baseDocument.CreateElement("missionAnnexe");
                missionAnnexeNode.InnerText = _missionAnnexe;
                questWindowDefinitionNode.AppendChild(missionAnnexeNode);
                XmlElement missionFailureDisplayNode = baseDocument.CreateElement("missionFailureDisplay");
                missionFailureDisplayNode.InnerText = _missionFailureDisplay;
                questWindowDefinitionNode.AppendChild(missionFailureDisplayNode);
                XmlElement missionSplashPicturePathNode = baseDocument.CreateElement("picture");
                missionSplashPicturePathNode.InnerText = _missionSplashPicturePath;
                questWindowDefinitionNode.AppendChild(missionSplashPicturePathNode);
                XmlNode mainGoalsNode = baseDocument.CreateNode(XmlNodeType.Element, "mainGoals", string.Empty);
                foreach (VisualGoalContainer container in _mainGoals)
                {
                    container.StaticXMLConvert(baseDocument, mainGoalsNode);
                }
                questWindowDefinitionNode.AppendChild(mainGoalsNode);
                XmlNode annexGoalsNode = baseDocument.CreateNode(XmlNodeType.Element, "annexGoals", string.Empty);
                foreach (VisualGoalContainer container in _annexGoals)
                {
                    container.StaticXMLConvert(baseDocument, annexGoalsNode);
                }
                questWindowDefinitionNode.AppendChild(annexGoalsNode);
                upperNode.AppendChild(questWindowDefinitionNode);
            }
        }
    }
}
