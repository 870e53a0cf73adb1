/*
 * Models an in-game event that can be loaded from or saved to XML, checked and applied to the
 * board, and optionally settled through a puzzle. A caller first runs ApplyIfPossible, which
 * clears the state left by the previous run and asks the active scenario for permission. It then
 * dispatches on the event id to pick random targets, often changes units, cities or regions at
 * once, and sets localized name, description and annex texts. For ids that need a puzzle outcome,
 * ApplyWithResults later reads the recorded targets and scales the penalty or reward by the number
 * of filled gauges. GetRuleManager builds that puzzle, and the nested text container holds a
 * localization key plus parameters that are resolved only when read.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN
{
    /** @brief StrategicEvents are events that may occur each turn in game.
	*/
    public class StrategicEvent : ISerializationViaXML
    {
        /// <summary>
        /// Event identifier that selects the branch in both ApplyIfPossible and ApplyWithResults,
        /// so it decides which effect runs and which localization keys are used.
        /// </summary>
        private Int32 _id;
        private Int32 _typeID;
        /// <summary>
        /// When true, GetRuleManager returns a puzzle rule manager. Serialized as the attribute
        /// value "1" or "0".
        /// </summary>
        private Boolean _puzzleGame;
        /// <summary>
        /// Text shown after the outcome. It may be null until ApplyWithResults assigns it, which is
        /// why the XML reader and writer both treat it as optional.
        /// </summary>
        private DynamicParametricTextContainer _resultText;
        private DynamicParametricTextContainer _name;
        private DynamicParametricTextContainer _description;
        /// <summary>
        /// Sub-units touched by the current application, each mapped to the region number its unit
        /// occupied when it was picked. ApplyIfPossible clears it on every run. Several branches
        /// fill it, and cases 15, 23 and 28 of ApplyWithResults read it back. Because it is a
        /// Dictionary, adding the same sub-unit twice in one run would throw.
        /// </summary>
        private Dictionary<SubUnit, Int32> _subUnitAtRegionList = new Dictionary<SubUnit, Int32>();
        /// <summary>
        /// Personnage-to-item pairs for the item-moving events (2 and 47), recording which item
        /// changed hands and with whom. Cleared at the start of each ApplyIfPossible run.
        /// </summary>
        private Dictionary<SubUnit, Item> _personnageItemList = new Dictionary<SubUnit, Item>();
        /// <summary>
        /// Region the display should centre on. It is reset to 0 on every ApplyIfPossible run, and
        /// branches that have no single location leave it at 0.
        /// </summary>
        private Int32 _focusedRegion = 0;
        /// <summary>
        /// Target count per puzzle token type, passed to the puzzle rule manager. It stays null
        /// when the constructor receives null or the XML has no non-empty goals node, and the
        /// writer then omits the goals element.
        /// </summary>
        private Dictionary<TokenType, int> _goals;
        /// <summary>
        /// Annex text. It is required by both the XML reader and writer, and ApplyIfPossible
        /// replaces it with an event-specific key whenever a branch succeeds.
        /// </summary>
        private DynamicParametricTextContainer _annexe;

        /// <summary>
        /// Buildings picked by ApplyIfPossible for later destruction. Case 11 of ApplyWithResults
        /// reads index 0, and only if the list is non-empty. None of the four lists here is
        /// serialized, so they hold state only between the two Apply calls on the same instance.
        /// </summary>
        List<BuildingType> _buildingsForEvent = new List<PRIREREN.Enums.BuildingType>();
        /// <summary>
        /// Cities chosen by cases 11 and 12. ApplyWithResults reads element 0 without checking the
        /// count, so it depends on ApplyIfPossible having returned true for the same id first.
        /// </summary>
        List<City> _citiesForEvent = new List<PRIREREN.City>();
        /// <summary>
        /// Units chosen for a later penalty. Case 16 stores the picked ship here so that
        /// ApplyWithResults can remove that exact unit.
        /// </summary>
        List<Unit> _unitsForEvent = new List<PRIREREN.Unit>();
        /// <summary>
        /// Region numbers chosen by cases 20, 21 and 39. ApplyWithResults for 20 and 21 reads
        /// element 0, the region chosen earlier, rather than picking again.
        /// </summary>
        List<int> _regionsForEvent = new List<int>();

        /// <summary>
        /// Builds an event in code. Name, description and annex start unset, and serializing before
        /// ApplyIfPossible has set them would call methods on null fields. The goals dictionary is
        /// stored by reference, not copied.
        /// </summary>
        public StrategicEvent(Int32 id, Int32 typeID, Boolean puzzleGame, Dictionary<TokenType, int> goals)
        {
            _id = id;
            _typeID = typeID;
            _puzzleGame = puzzleGame;
            _goals = goals;
        }

        /// <summary>
        /// Rebuilds an event from a strategicEvent element written by StaticXMLConvert, reading the
        /// same attribute and child names. The id, typeID and puzzleGame attributes and the name,
        /// description and annexe children must be present: a missing one leaves a null node that
        /// the next member access fails on, and a non-numeric id or typeID makes Convert.ToInt32
        /// throw.
        /// </summary>
        public StrategicEvent(XmlNode currentNode)
        {
            PRIREREN.Logger.Log("[StrategicEvent] creation via xml, node: " + currentNode.LocalName);
            _id = Convert.ToInt32(currentNode.Attributes.GetNamedItem("id").InnerText);
            _typeID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("typeID").InnerText);
            // Only the exact text "1" enables the puzzle. "true", "0", an empty value or anything
            // else gives false.
            _puzzleGame = currentNode.Attributes.GetNamedItem("puzzleGame").InnerText.CompareTo("1") == 0;

            // resultText is optional because the writer emits it only after ApplyWithResults has
            // produced one. When it is absent the field stays null.
            if (currentNode.SelectSingleNode("resultText") != null)
            {
                _resultText = new DynamicParametricTextContainer(currentNode.SelectSingleNode("resultText").SelectSingleNode("DPTC"));
            }

            _name = new DynamicParametricTextContainer(currentNode.SelectSingleNode("name").SelectSingleNode("DPTC"));
            _description = new DynamicParametricTextContainer(currentNode.SelectSingleNode("description").SelectSingleNode("DPTC"));

            // Goals are rebuilt only when the node exists and has children. Otherwise _goals keeps
            // its default null, which matches the writer skipping the node when goals are null.
            XmlNode goalsNode = currentNode.SelectSingleNode("goals");
            if (goalsNode != null && goalsNode.HasChildNodes)
            {
                _goals = new Dictionary<TokenType, int>();
                XmlNode currentGoal = goalsNode.FirstChild;
                while (currentGoal != null)
                {
                    // Skips any sibling that is not a goal element, such as whitespace or comment
                    // nodes, so only goal elements reach the dictionary.
                    if (currentGoal.LocalName.CompareTo("goal") == 0)
                    {
                        // The tokentype attribute holds the enum's integer value and the element
                        // text holds the target count, the reverse of how StaticXMLConvert writes
                        // them. A repeated tokentype makes Dictionary.Add throw, which aborts
                        // loading.
                        _goals.Add((TokenType)(Convert.ToInt32(currentGoal.Attributes.GetNamedItem("tokentype").InnerText)), Convert.ToInt32(currentGoal.InnerText));
                    }
                    currentGoal = currentGoal.NextSibling;
                }
            }

            _annexe = new DynamicParametricTextContainer(currentNode.SelectSingleNode("annexe").SelectSingleNode("DPTC"));
        }

        public bool HasPuzzleGame
        {
            get { return _puzzleGame; }
        }

        public DynamicParametricTextContainer ResultText
        {
            get { return _resultText; }
        }

        public DynamicParametricTextContainer Name
        {
            get { return _name; }
        }

        public DynamicParametricTextContainer Description
        {
            get { return _description; }
        }

        public Dictionary<SubUnit, int> SubUnitAtRegion
        {
            get { return _subUnitAtRegionList; }
        }

        public Dictionary<SubUnit, Item> PersonnageItemList
        {
            get { return _personnageItemList; }
        }

        public int FocusedRegion
        {
            get { return _focusedRegion; }
        }

        public int ID
        {
            get { return _id; }
        }

        public int TypeID
        {
            get { return _typeID; }
        }

        public DynamicParametricTextContainer Annexe
        {
            get { return _annexe; }
        }

        /// <summary>
        /// Appends one strategicEvent element under upperNode in the layout the XML constructor
        /// reads back. Name, description and annexe are written without null checks, so this must
        /// run only after they are set, either by the XML constructor or by a successful
        /// ApplyIfPossible. The per-run target lists and dictionaries are not written.
        /// </summary>
        public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode eventNode = baseDocument.CreateNode(XmlNodeType.Element, "strategicEvent", string.Empty);

            XmlAttribute idAttributes = baseDocument.CreateAttribute("id");
            idAttributes.InnerText = _id.ToString();
            eventNode.Attributes.Append(idAttributes);

            XmlAttribute typeIDAttributes = baseDocument.CreateAttribute("typeID");
            typeIDAttributes.InnerText = _typeID.ToString();
            eventNode.Attributes.Append(typeIDAttributes);

            XmlAttribute puzzleGameAttributes = baseDocument.CreateAttribute("puzzleGame");
            // Written as "1" or "0", the form the reader checks for. Any other encoding would load
            // back as false.
            puzzleGameAttributes.InnerText = _puzzleGame ? "1" : "0";
            eventNode.Attributes.Append(puzzleGameAttributes);

            // Omitted while no result exists yet, matching the reader's optional handling.
            if (_resultText != null)
            {
                XmlNode result = baseDocument.CreateNode(XmlNodeType.Element, "resultText", string.Empty);
                _resultText.StaticXMLConvert(baseDocument, result);
                eventNode.AppendChild(result);
            }

            XmlNode name = baseDocument.CreateNode(XmlNodeType.Element, "name", string.Empty);
            _name.StaticXMLConvert(baseDocument, name);
            eventNode.AppendChild(name);

            XmlNode description = baseDocument.CreateNode(XmlNodeType.Element, "description", string.Empty);
            _description.StaticXMLConvert(baseDocument, description);
            eventNode.AppendChild(description);

            // Written only for non-null goals. An empty dictionary still produces an empty goals
            // element, which the reader leaves as null because it has no child nodes.
            if (_goals != null)
            {
                XmlNode goalsNode = baseDocument.CreateNode(XmlNodeType.Element, "goals", string.Empty);
                foreach (KeyValuePair<TokenType, int> currentGoal in _goals)
                {
                    XmlElement goal = baseDocument.CreateElement("goal");
                    goal.InnerText = currentGoal.Value.ToString();
                    goalsNode.AppendChild(goal);
                    XmlAttribute tokenTypeAttributes = baseDocument.CreateAttribute("tokentype");
                    // Stores the enum's underlying integer so the reader can cast it straight back
                    // to TokenType.
                    tokenTypeAttributes.InnerText = ((int)currentGoal.Key).ToString();
                    goal.Attributes.Append(tokenTypeAttributes);
                }
                eventNode.AppendChild(goalsNode);
            }

            XmlNode annexe = baseDocument.CreateNode(XmlNodeType.Element, "annexe", string.Empty);
            _annexe.StaticXMLConvert(baseDocument, annexe);
            eventNode.AppendChild(annexe);

            upperNode.AppendChild(eventNode);
        }

        /// <summary>
        /// Tries to fire the event for the current player and returns true only when it took
        /// effect. It resets every per-run collection and the focused region first, so results from
        /// an earlier run cannot leak into ApplyWithResults. Most branches pick their targets with
        /// RandomGenerator, change the board at once, and on success replace name, description and
        /// annex with keys under "Events/&lt;id&gt;/". Ids without a branch fall through and return
        /// false.
        /// </summary>
        public bool ApplyIfPossible(BoardRulesManager boardRulesManager)
        {
            // All clears happen before the scenario check, so an event that is refused also starts
            // with empty state.
            _subUnitAtRegionList.Clear();
            _personnageItemList.Clear();
            _unitsForEvent.Clear();
            _citiesForEvent.Clear();
            _regionsForEvent.Clear();
            _buildingsForEvent.Clear();

            _focusedRegion = 0;
            Logger.Log("[StrategicEvent] applyIfPossible evt " + _id);

            // The active scenario can forbid this event id. When it does, nothing on the board is
            // touched and the event reports as not applicable.
            if (!ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new StrategicEventPullingEvent(_id), false))
            {
                return false;
            }

            switch (_id)
            {
                // A random unit of the current civilization that has no hero and at least one
                // sub-unit loses its sub-unit with the highest Desertion value. Example: desertion
                // values 2, 5, 5 in that order give the first sub-unit with 5, because later ties
                // do not pass the strict comparison.
                case (1):
                    IList<Unit> unitsOfCurrentPlayerWithoutHeroWithSubs = new List<Unit>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.BoardState.CurrentCivilization && unit.GetHero() == null && unit.SubUnits.Count > 0)
                        {
                            unitsOfCurrentPlayerWithoutHeroWithSubs.Add(unit);
                        }
                    }

                    if (unitsOfCurrentPlayerWithoutHeroWithSubs.Count <= 0)
                    {
                        return false;
                    }

                    Unit unitToTransformIntoDesertor = unitsOfCurrentPlayerWithoutHeroWithSubs[RandomGenerator.Instance.Next(unitsOfCurrentPlayerWithoutHeroWithSubs.Count)];
                    SubUnit subUnitToTransformIntoDesertor = null;
                    int desertionOfMax = 0;
                    foreach (SubUnit subUnit in unitToTransformIntoDesertor.SubUnits)
                    {
                        // The null test makes the first sub-unit the starting candidate even when
                        // every Desertion value is 0, so something is always selected from a
                        // non-empty unit.
                        if (subUnit.Desertion > desertionOfMax || subUnitToTransformIntoDesertor == null)
                        {
                            subUnitToTransformIntoDesertor = subUnit;
                            desertionOfMax = subUnit.Desertion;
                        }
                    }

                    // The region is read before ExecuteSubUnit runs, so the record keeps where the
                    // sub-unit stood at the time it was selected.
                    _subUnitAtRegionList.Add(subUnitToTransformIntoDesertor, boardRulesManager.GetRegionForUnit(unitToTransformIntoDesertor));
                    boardRulesManager.ExecuteSubUnit(subUnitToTransformIntoDesertor, 1.0f, true);

                    _name = new DynamicParametricTextContainer("Events/1/Name");
                    _description = new DynamicParametricTextContainer("Events/1/Description");
                    _annexe = new DynamicParametricTextContainer("Events/1/Annex");

                    return true;

                // Takes one random item held by a random unit of the current civilization and
                // removes it from that unit's personnage. The item is recorded in
                // _personnageItemList with the personnage it was taken from.
                case (2):
                    IList<Unit> unitsOfCurrentPlayerWithItems = new List<Unit>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        // GetUnitsItemList may hold null slots, so each slot is checked below.
                        Item[] unitItems = unit.GetUnitsItemList();
                        if (unit.Civilization == boardRulesManager.BoardState.CurrentCivilization && unitItems.Length >= 1)
                        {
                            for (int i = 0; i < unitItems.Length; i++)
                            {
                                if (unitItems[i] != null)
                                {
                                    // A unit is added once per non-null item it carries, so a unit
                                    // with three items is three times as likely to be drawn as a
                                    // unit with one.
                                    unitsOfCurrentPlayerWithItems.Add(unit);
                                }
                            }
                        }
                    }
                    if (unitsOfCurrentPlayerWithItems.Count > 0)
                    {
                        Unit unitToTransformIntoHero = unitsOfCurrentPlayerWithItems[RandomGenerator.Instance.Next(unitsOfCurrentPlayerWithItems.Count)];
                        List<Item> unitItemsWithoutHeroItems = new List<Item>();
                        // Gathers the unit's non-null items so that the random pick below cannot
                        // land on an empty slot. The unit was chosen only because it holds at
                        // least one, so this list is never empty.
                        for (int i = 0; i < unitToTransformIntoHero.GetUnitsItemList().Length; i++)
                        {
                            if (unitToTransformIntoHero.GetUnitsItemList()[i] != null)
                            {
                                unitItemsWithoutHeroItems.Add(unitToTransformIntoHero.GetUnitsItemList()[i]);
                            }
                        }
                        Item stolenitem = unitItemsWithoutHeroItems[RandomGenerator.Instance.Next(unitItemsWithoutHeroItems.Count)];
                        _personnageItemList.Add(unitToTransformIntoHero.GetPersonnage(), stolenitem);

                        unitToTransformIntoHero.GetPersonnage().RemoveItemFromInventory(stolenitem, true);

                        _name = new DynamicParametricTextContainer("Events/2/Name");
                        _description = new DynamicParametricTextContainer("Events/2/Description");
                        _annexe = new DynamicParametricTextContainer("Events/2/Annex");

                        return true;
                    }
                    return false;

                // Pins a random army of the current civilization by setting every sub-unit's
                // movement points to 0. The region name of that army is passed as a parameter to
                // both name and description, and the display focuses on it.
                case (3):
                    List<Army> armyList = new List<Army>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        // Only units of type Army qualify. Ships and other unit kinds are skipped.
                        if (unit is Army && unit.Civilization == boardRulesManager.BoardState.CurrentCivilization)
                        {
                            armyList.Add(unit as Army);
                        }
                    }
                    if (armyList.Count > 0)
                    {
                        Army army = armyList[RandomGenerator.Instance.Next(armyList.Count)];
                        foreach (SubUnit subUnit in army.SubUnits)
                        {
                            subUnit.MovementPoints = 0;
                        }

                        _name = new DynamicParametricTextContainer("Events/3/Name", MapInfo.Instance.GetRegionName(boardRulesManager.GetRegionForUnit(army)));
                        _description = new DynamicParametricTextContainer("Events/3/Description", MapInfo.Instance.GetRegionName(boardRulesManager.GetRegionForUnit(army)));
                        _annexe = new DynamicParametricTextContainer("Events/3/Annex");

                        _focusedRegion = boardRulesManager.GetRegionForUnit(army);
                        return true;
                    }
                    return false;

                // Candidates are units of the current civilization outside its capital that have
                // at least one sub-unit and are not made of a single personnage alone. One random
                // sub-unit of one random candidate is teleported to the capital.
                case (4): //Poste (move a sub-unit to the Capital)
                    List<Unit> unitListExcludingCapital = new List<Unit>();

                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization && boardRulesManager.GetRegionForUnit(unit) != boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization))
                        {
                            if (!(unit.SubUnits.Count == 1 && unit.SubUnits[0] is Personnage))
                            {
                                if (unit.SubUnits.Count > 0)
                                    unitListExcludingCapital.Add(unit);
                            }
                        }
                    }

                    if (unitListExcludingCapital.Count > 0)
                    {
                        Unit unitToMove = unitListExcludingCapital[RandomGenerator.Instance.Next(unitListExcludingCapital.Count)];
                        // Any sub-unit of the chosen unit can be drawn, including a personnage
                        // that travels alongside troops.
                        SubUnit subUnitToMove = unitToMove.SubUnits[RandomGenerator.Instance.Next(unitToMove.SubUnits.Count)];
                        int regionStartedPoste = boardRulesManager.GetRegionForUnit(unitToMove);

                        // The picked sub-unit is placed into a temporary unnamed Army so that its
                        // SubUnits collection can be handed to TeleportSubUnits along with the
                        // source unit.
                        Army fromSubUnitArmy = new Army(string.Empty, boardRulesManager.GetCurrentPlayer().Civilization);
                        fromSubUnitArmy.AddSubUnit(subUnitToMove);

                        // Texts and records are set only when the teleport succeeds. When
                        // TeleportSubUnits returns false the method returns false and those fields
                        // stay empty.
                        if (boardRulesManager.TeleportSubUnits(unitToMove, fromSubUnitArmy.SubUnits, boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization)))
                        {
                            _name = new DynamicParametricTextContainer("Events/4/Name");
                            _description = new DynamicParametricTextContainer("Events/4/Description");
                            _annexe = new DynamicParametricTextContainer("Events/4/Annex");

                            // Records the region the sub-unit left, not the capital, and focuses
                            // the display there.
                            _subUnitAtRegionList.Add(subUnitToMove, regionStartedPoste);
                            _focusedRegion = regionStartedPoste;
                            return true;
                        }
                        return false;
                    }
                    return false;

                // Sets movement to 0 for every Mythique and Pretre sub-unit of the current
                // civilization. It succeeds only if at least one exists, and texts are assigned
                // only in that case.
                case (5):
                    bool isMage = false;

                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            foreach (SubUnit subunit in unit.SubUnits)
                            {
                                if (subunit is Mythique || subunit is Pretre)
                                {
                                    isMage = true;
                                    subunit.MovementPoints = 0;
                                }
                            }
                        }
                    }

                    if (isMage)
                    {
                        _name = new DynamicParametricTextContainer("Events/5/Name");
                        _description = new DynamicParametricTextContainer("Events/5/Description");
                        _annexe = new DynamicParametricTextContainer("Events/5/Annex");
                    }

                    return isMage;

                // Sets movement to exactly 1 for every Cavalerie and Eclaireur sub-unit of the
                // current civilization, which can raise or lower their current value. It succeeds
                // only if at least one such sub-unit was found.
                case (6):
                    bool isRider = false;

                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            foreach (SubUnit subunit in unit.SubUnits)
                            {
                                if (subunit is Cavalerie || subunit is Eclaireur)
                                {
                                    isRider = true;
                                    subunit.MovementPoints = 1;
                                }
                            }
                        }
                    }

                    if (isRider)
                    {
                        _name = new DynamicParametricTextContainer("Events/6/Name");
                        _description = new DynamicParametricTextContainer("Events/6/Description");
                        _annexe = new DynamicParametricTextContainer("Events/6/Annex");
                    }

                    return isRider;

                // Freezes only the current player's hero sub-unit. The hero's name goes into the
                // description, and the hero's region is recorded and focused. Other sub-units in
                // the same unit keep their movement, unlike case 10.
                case (7):
                    Unit heroUnit = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());
                    // No hero unit means the event does not apply, and nothing is changed.
                    if (heroUnit == null)
                        return false;

                    boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).MovementPoints = 0;

                    _name = new DynamicParametricTextContainer("Events/7/Name");
                    _description = new DynamicParametricTextContainer("Events/7/Description", boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name);
                    _annexe = new DynamicParametricTextContainer("Events/7/Annex");
                    _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), boardRulesManager.GetRegionForUnit(heroUnit));
                    _focusedRegion = boardRulesManager.GetRegionForUnit(heroUnit);
                    return true;

                // Sends the current player's hero alone to the civilization capital through a
                // temporary Army named "movedHero". The result of the teleport becomes the return
                // value.
                case (8):
                    Unit heroRegion = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());
                    if (heroRegion == null)
                        return false;

                    // The starting region is read before the teleport so that the record and the
                    // focus point at where the hero came from.
                    int regionStartedHero = boardRulesManager.GetRegionForUnit(heroRegion);
                    Army fromHeroArmy = new Army("movedHero", boardRulesManager.GetCurrentPlayer().Civilization);
                    fromHeroArmy.AddSubUnit(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()));

                    // Texts, the record and the focus are set before the teleport is attempted, so
                    // they stay filled even when TeleportSubUnits returns false.
                    _name = new DynamicParametricTextContainer("Events/8/Name");
                    _description = new DynamicParametricTextContainer("Events/8/Description", boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name);
                    _annexe = new DynamicParametricTextContainer("Events/8/Annex", boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name);
                    _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), regionStartedHero);

                    _focusedRegion = regionStartedHero;

                    return boardRulesManager.TeleportSubUnits(heroRegion, fromHeroArmy.SubUnits, boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));

                // Makes two passes. Each pass rebuilds the list of the current civilization's
                // non-personnage sub-units and executes one whose hit points equal the current
                // lowest among them. Because each pass sees the board after the previous
                // execution, the second pass targets the next weakest. Example: hit points 3, 3, 8
                // first execute one of the 3s, then the other 3.
                case (9):
                    int maxSubUnitToBecomeWounded = 2;
                    for (int i = 0; i < maxSubUnitToBecomeWounded; i++)
                    {
                        List<SubUnit> subUnitList = new List<SubUnit>();
                        List<Unit> unitsOfCurrentPlayerWithSubs = new List<Unit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (!(subUnit is Personnage))
                                    {
                                        subUnitList.Add(subUnit);
                                        if (!unitsOfCurrentPlayerWithSubs.Contains(unit))
                                        {
                                            unitsOfCurrentPlayerWithSubs.Add(unit);
                                        }
                                    }
                                }
                            }
                        }

                        // The requirement shrinks by one per pass: two candidates are needed on
                        // the first pass and one on the second. Returning false on the second pass
                        // leaves the first execution in place, since there is no rollback.
                        if (subUnitList.Count >= maxSubUnitToBecomeWounded - i && unitsOfCurrentPlayerWithSubs.Count > 0)
                        {
                            float lowestHPValue = subUnitList[0].HitPoints;
                            foreach (SubUnit subUnit in subUnitList)
                            {
                                if (subUnit.HitPoints < lowestHPValue)
                                    lowestHPValue = subUnit.HitPoints;
                            }

                            // Among units that hold a candidate, keeps those with a sub-unit at or
                            // below the lowest value. A random one is then chosen, and then a
                            // random qualifying sub-unit inside it.
                            List<Unit> unitsSubListWhoHasSomeWoundedSubsWithLowestHealth = unitsOfCurrentPlayerWithSubs.FindAll(unit => unit.SubUnits.Exists(subUnit => subUnit.HitPoints <= lowestHPValue));
                            Unit unitToDamage = unitsSubListWhoHasSomeWoundedSubsWithLowestHealth[RandomGenerator.Instance.Next(unitsSubListWhoHasSomeWoundedSubsWithLowestHealth.Count)];
                            List<SubUnit> subUnitSubList = unitToDamage.SubUnits.FindAll(subUnit => subUnit.HitPoints <= lowestHPValue);
                            SubUnit subUnitToDamage = subUnitSubList[RandomGenerator.Instance.Next(subUnitSubList.Count)];

                            _subUnitAtRegionList.Add(subUnitToDamage, boardRulesManager.GetRegionForUnit(unitToDamage));
                            boardRulesManager.ExecuteSubUnit(subUnitToDamage, 1.0f, true);
                        }
                        else
                        {
                            return false;
                        }
                    }

                    _name = new DynamicParametricTextContainer("Events/9/Name");
                    _description = new DynamicParametricTextContainer("Events/9/Description");
                    _annexe = new DynamicParametricTextContainer("Events/9/Annex");

                    return true;

                // Unlike case 7, this zeroes the movement of every sub-unit in the hero's unit,
                // not just the hero. The hero sub-unit is the one recorded for the region.
                case (10): //Hero movement blocker
                    Unit heroUnitEvent10 = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());
                    if (heroUnitEvent10 == null)
                        return false;

                    foreach (SubUnit subUnit in heroUnitEvent10.SubUnits)
                    {
                        subUnit.MovementPoints = 0;
                    }

                    _name = new DynamicParametricTextContainer("Events/10/Name");
                    _description = new DynamicParametricTextContainer("Events/10/Description", boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name);
                    _annexe = new DynamicParametricTextContainer("Events/10/Annex");
                    _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), boardRulesManager.GetRegionForUnit(heroUnitEvent10));
                    _focusedRegion = boardRulesManager.GetRegionForUnit(heroUnitEvent10);

                    return true;

                // Picks a random owned city that has at least one building and a random building
                // in it. The building is stored for later destruction only if
                // CanDestroyBuildingAtCity allows it. The description always names the chosen
                // building, but ApplyWithResults destroys it only if it was stored.
                case (11): //Arson attack
                    List<City> cityListEvent11 = new List<City>();
                    // Region numbers are scanned from 1 through RegionCount inclusive, so region 0
                    // is never a candidate here.
                    for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                    {
                        if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).GetBuildingsNumber() > 0)
                        {
                            cityListEvent11.Add(boardRulesManager.GetCityForRegion(i));
                        }
                    }

                    if (cityListEvent11.Count > 0)
                    {
                        City cityToArsonAttack = cityListEvent11[RandomGenerator.Instance.Next(cityListEvent11.Count)];
                        _citiesForEvent.Add(cityToArsonAttack);

                        // The index is drawn below GetBuildingsNumber, so it is assumed to match
                        // the length of GetBuildedBuildings.
                        BuildingType buildingToDestroy = cityToArsonAttack.GetBuildedBuildings()[RandomGenerator.Instance.Next(cityToArsonAttack.GetBuildingsNumber())];
                        if (boardRulesManager.CanDestroyBuildingAtCity(cityToArsonAttack, buildingToDestroy))
                        {
                            _buildingsForEvent.Add(buildingToDestroy);
                        }

                        _name = new DynamicParametricTextContainer("Events/11/Name");
                        _description = new DynamicParametricTextContainer("Events/11/Description", LocalizationManager.Instance.GetString(buildingToDestroy.ToString() + "/Name"), MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(cityToArsonAttack)));
                        _annexe = new DynamicParametricTextContainer("Events/11/Annex");
                        _focusedRegion = boardRulesManager.GetRegionForCity(cityToArsonAttack);
                        return true;
                    }
                    return false;

                // Picks a random owned city whose Level is above 2, so level 3 and up. Only the
                // city is stored here; the number of buildings destroyed is settled in
                // ApplyWithResults.
                case (12): //Civil Riot
                    List<City> cityListEvent12 = new List<City>();
                    for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                    {
                        if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).Level > 2)
                        {
                            cityListEvent12.Add(boardRulesManager.GetCityForRegion(i));
                        }
                    }

                    if (cityListEvent12.Count > 0)
                    {
                        City cityToHaveTroubles = cityListEvent12[RandomGenerator.Instance.Next(cityListEvent12.Count)];
                        _citiesForEvent.Add(cityToHaveTroubles);

                        _name = new DynamicParametricTextContainer("Events/12/Name");
                        _description = new DynamicParametricTextContainer("Events/12/Description", MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(cityToHaveTroubles)));
                        _annexe = new DynamicParametricTextContainer("Events/12/Annex");
                        _focusedRegion = boardRulesManager.GetRegionForCity(cityToHaveTroubles);
                    }

                    return cityListEvent12.Count > 0;

                // Every ship of the current civilization loses 30 percent of each sub-unit's
                // RealMaxHitPoints. Example: a maximum of 50 gives 50 * 30 / 100 = 15 points lost.
                // Dead sub-units are then removed from that ship. Texts are set even when no ship
                // exists, but the return value is then false.
                case (13): //Stormy Weather
                    bool isPlayerAtSeaList = false;
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization && unit is Ship)
                        {
                            isPlayerAtSeaList = true;
                            foreach (SubUnit subUnit in unit.SubUnits)
                            {
                                subUnit.HitPoints -= subUnit.RealMaxHitPoints * 30 / 100;
                            }
                            unit.RemoveDeadSubUnits();
                        }
                    }

                    _name = new DynamicParametricTextContainer("Events/13/Name");
                    _description = new DynamicParametricTextContainer("Events/13/Description");
                    _annexe = new DynamicParametricTextContainer("Events/13/Annex");

                    return isPlayerAtSeaList;

                // Applies only if the current civilization lost a fight in the previous turn. Up
                // to two distinct non-personnage sub-units are picked at random and recorded with
                // their regions. Nothing is executed here; ApplyWithResults decides how many of
                // them die.
                case (15): //Military panic
                    if (boardRulesManager.BoardState.HasLostFightInPreviousTurn(boardRulesManager.GetCurrentPlayer().Civilization))
                    {
                        List<SubUnit> subUnitList = new List<SubUnit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (!(subUnit is Personnage))
                                    {
                                        subUnitList.Add(subUnit);
                                    }
                                }
                            }
                        }

                        if (subUnitList.Count > 0)
                        {
                            int maxSubUnitToPanic = 2;
                            int initialSubUnitCount = subUnitList.Count;
                            // The bound is computed once from the starting count. With one
                            // candidate only one is drawn, with five candidates two are drawn.
                            for (int i = 0; i < (initialSubUnitCount < maxSubUnitToPanic ? initialSubUnitCount : maxSubUnitToPanic); i++)
                            {
                                SubUnit subUnitToPanic = subUnitList[RandomGenerator.Instance.Next(subUnitList.Count)];
                                // Removing the pick from the pool ensures the second draw is a
                                // different sub-unit, so the dictionary never receives a duplicate
                                // key.
                                subUnitList.Remove(subUnitToPanic);

                                _subUnitAtRegionList.Add(subUnitToPanic, boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(subUnitToPanic)));

                                _name = new DynamicParametricTextContainer("Events/15/Name");
                                _description = new DynamicParametricTextContainer("Events/15/Description");
                                _annexe = new DynamicParametricTextContainer("Events/15/Annex");
                            }
                            return true;
                        }
                        return false;
                    }
                    return false;

                // Selects one random ship of the current civilization and only records it.
                // ApplyWithResults removes it when fewer than 3 gauges are filled.
                case (16): //Naval bad luck
                    List<Ship> ListOfShips16 = new List<Ship>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization && unit is Ship)
                        {
                            ListOfShips16.Add(unit as Ship);
                        }
                    }

                    if (ListOfShips16.Count > 0)
                    {
                        Ship shipToOlny1PA = ListOfShips16[RandomGenerator.Instance.Next(ListOfShips16.Count)];
                        _name = new DynamicParametricTextContainer("Events/16/Name");
                        _description = new DynamicParametricTextContainer("Events/16/Description");
                        _annexe = new DynamicParametricTextContainer("Events/16/Annex");

                        _unitsForEvent.Add(shipToOlny1PA);
                        _focusedRegion = boardRulesManager.GetRegionForUnit(shipToOlny1PA);
                        return true;
                    }
                    return false;

                // Destroys a random city of the current player that is not the capital and has
                // Level above 0. The scan covers region numbers 1 through 80, not RegionCount.
                case (18): //Destroy random City
                    List<City> ListOfCities18 = new List<City>();
                    for (int i = 1; i <= 80; i++)
                    {
                        if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).Level > 0 && !boardRulesManager.IsCapital(i))
                        {
                            ListOfCities18.Add(boardRulesManager.GetCityForRegion(i));
                        }
                    }

                    if (ListOfCities18.Count > 0)
                    {
                        City city = ListOfCities18[RandomGenerator.Instance.Next(ListOfCities18.Count)];
                        city.Destroy();

                        _name = new DynamicParametricTextContainer("Events/18/Name");
                        _description = new DynamicParametricTextContainer("Events/18/Description", MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(city)));
                        _annexe = new DynamicParametricTextContainer("Events/18/Annex");
                        _focusedRegion = boardRulesManager.GetRegionForCity(city);
                        return true;
                    }
                    return false;

                // Lowers the defense of a random owned city with DefenseLevel above 0 by one. The
                // description shows the city name and the drop computed from the starting value,
                // which is "1" here.
                case (19): //Defense -1 1 ramdom City
                    List<City> ListOfCities19 = new List<City>();
                    for (int i = 1; i <= 80; i++)
                    {
                        if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).DefenseLevel > 0)
                        {
                            ListOfCities19.Add(boardRulesManager.GetCityForRegion(i));
                        }
                    }

                    if (ListOfCities19.Count > 0)
                    {
                        City city = ListOfCities19[RandomGenerator.Instance.Next(ListOfCities19.Count)];
                        int initialCityDefense = city.DefenseLevel;
                        // The loop condition allows only the pass with i = 0, so DefenseLevel is
                        // decremented exactly once.
                        for (int i = 0, j = 1; i < j; i++)
                        {
                            city.DefenseLevel--;
                        }

                        _name = new DynamicParametricTextContainer("Events/19/Name");
                        _description = new DynamicParametricTextContainer("Events/19/Description", MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(city)), (initialCityDefense - city.DefenseLevel).ToString());
                        _annexe = new DynamicParametricTextContainer("Events/19/Annex");
                        _focusedRegion = boardRulesManager.GetRegionForCity(city);
                        return true;
                    }
                    return false;

                // Chooses a random owned region with no unit in it that is neither the capital nor
                // a search region. The brigand army is created only later, in ApplyWithResults,
                // when fewer than 2 gauges are filled.
                case (20): //Create brigands
                    List<int> citiesList20 = boardRulesManager.GetCurrentOwnedRegions();
                    // RemoveAll changes the list returned by GetCurrentOwnedRegions in place, so
                    // this relies on that call returning a list this branch may edit.
                    citiesList20.RemoveAll(region => boardRulesManager.GetUnitForRegion(region) != null || boardRulesManager.IsCapital(region) || boardRulesManager.IsSearchRegion(region));
                    if (citiesList20.Count > 0)
                    {
                        _regionsForEvent.Add(citiesList20[RandomGenerator.Instance.Next(citiesList20.Count)]);

                        _name = new DynamicParametricTextContainer("Events/20/Name");
                        _description = new DynamicParametricTextContainer("Events/20/Description", MapInfo.Instance.GetRegionName(_regionsForEvent[0]));

                        _annexe = new DynamicParametricTextContainer("Events/20/Annex");
                        _focusedRegion = _regionsForEvent[0];
                        return true;
                    }
                    return false;

                // Same selection as case 20 except that search regions stay eligible. The penalty
                // in ApplyWithResults hands the region to the barbarians when fewer than 3 gauges
                // are filled.
                case (21): //Brigands
                    List<int> citiesList21 = boardRulesManager.GetCurrentOwnedRegions();
                    citiesList21.RemoveAll(region => boardRulesManager.GetUnitForRegion(region) != null || boardRulesManager.IsCapital(region));
                    if (citiesList21.Count > 0)
                    {
                        _regionsForEvent.Add(citiesList21[RandomGenerator.Instance.Next(citiesList21.Count)]);

                        _name = new DynamicParametricTextContainer("Events/21/Name");
                        _description = new DynamicParametricTextContainer("Events/21/Description", MapInfo.Instance.GetRegionName(_regionsForEvent[0]));
                        _annexe = new DynamicParametricTextContainer("Events/21/Annex");
                        _focusedRegion = _regionsForEvent[0];
                        return true;
                    }
                    return false;

                // Picks one random Mythique of the current civilization and records it with its
                // unit's region. Whether it is lost is decided in ApplyWithResults, which needs at
                // least 4 gauges to save it.
                case (23): //Wizard in difficulty
                    List<Mythique> ListOfwizzards = new List<Mythique>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            foreach (SubUnit subUnit in unit.SubUnits)
                            {
                                if (subUnit is Mythique)
                                {
                                    ListOfwizzards.Add(subUnit as Mythique);
                                }
                            }
                        }
                    }

                    if (ListOfwizzards.Count > 0)
                    {
                        Mythique wizzardToWeakened = ListOfwizzards[RandomGenerator.Instance.Next(ListOfwizzards.Count)];
                        int region = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(wizzardToWeakened));
                        _name = new DynamicParametricTextContainer("Events/23/Name");
                        _description = new DynamicParametricTextContainer("Events/23/Description");
                        _annexe = new DynamicParametricTextContainer("Events/23/Annex");
                        _focusedRegion = region;
                        _subUnitAtRegionList.Add(wizzardToWeakened, region);
                        return true;
                    }
                    return false;

                // Has no immediate effect and always applies once the scenario allows it. The
                // losses to all of the current player's sub-units are worked out from the gauges
                // in ApplyWithResults.
                case (26): //Dead soldiers (A malheur commun l'accablement est relatif)
                    _name = new DynamicParametricTextContainer("Events/26/Name");
                    _description = new DynamicParametricTextContainer("Events/26/Description");
                    _annexe = new DynamicParametricTextContainer("Events/26/Annex");
                    return true;

                // Records one random non-personnage sub-unit of the current civilization.
                // ApplyWithResults sets its hit points to 1 when fewer than 3 gauges are filled.
                case (28): //Rébellion armée
                    List<SubUnit> subUnitList28 = new List<SubUnit>();
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            subUnitList28.AddRange(unit.SubUnits.FindAll(subUnit => !(subUnit is Personnage)));
                        }
                    }

                    if (subUnitList28.Count > 0)
                    {
                        SubUnit subUnit = subUnitList28[RandomGenerator.Instance.Next(subUnitList28.Count)];
                        int regionStarted = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(subUnit));
                        _subUnitAtRegionList.Add(subUnit, regionStarted);
                        _focusedRegion = regionStarted;
                        _name = new DynamicParametricTextContainer("Events/28/Name");
                        _description = new DynamicParametricTextContainer("Events/28/Description");
                        _annexe = new DynamicParametricTextContainer("Events/28/Annex");
                        return true;
                    }
                    return false;

                // Sets the recruit price multiplier to 1.3, so recruiting costs 30 percent more.
                // The value is assigned rather than multiplied, so applying the event again leaves
                // it at 1.3.
                case (32): //Hausse des prix de recrutement
                    boardRulesManager.RecruitPriceMultiplier = 1.3f;
                    _name = new DynamicParametricTextContainer("Events/32/Name");
                    _description = new DynamicParametricTextContainer("Events/32/Description");
                    _annexe = new DynamicParametricTextContainer("Events/32/Annex");
                    return true;

                // Only sets texts here. The money is paid in ApplyWithResults, where even zero
                // filled gauges still pay the base amount.
                case (34): //Concert : pour chaque jeton commun de gloire obtenu, le joueur gagne une certaine somme d'argent
                    _name = new DynamicParametricTextContainer("Events/34/Name");
                    _description = new DynamicParametricTextContainer("Events/34/Description");
                    _annexe = new DynamicParametricTextContainer("Events/34/Annex");
                    return true;

                // Adds a new Mythique inside a fresh Army placed in a random region owned by the
                // current player that has no unit. The scan covers region numbers 0 through 80.
                case (39): //Mythique dans région inoccupée
                    List<int> ownedRegions39 = new List<int>();
                    for (int i = 0; i <= 80; i++)
                    {
                        if (boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetUnitForRegion(i) == null)
                        {
                            ownedRegions39.Add(i);
                        }
                    }
                    if (ownedRegions39.Count > 0)
                    {
                        int region39 = ownedRegions39[RandomGenerator.Instance.Next(ownedRegions39.Count)];
                        _regionsForEvent.Add(region39);
                        Army event39Army = new Army("event39Army", boardRulesManager.GetCurrentPlayer().Civilization);
                        event39Army.AddSubUnit(new Mythique(boardRulesManager.GetCurrentPlayer().Civilization));
                        // Added straight through BoardState.AddUnit, not DropUnit, so the
                        // CanDropUnitToRegion check used in case 40 is not applied here.
                        boardRulesManager.BoardState.AddUnit(event39Army, region39);

                        _focusedRegion = region39;
                        _name = new DynamicParametricTextContainer("Events/39/Name", MapInfo.Instance.GetRegionName(region39));
                        _description = new DynamicParametricTextContainer("Events/39/Description", MapInfo.Instance.GetRegionName(region39));
                        _annexe = new DynamicParametricTextContainer("Events/39/Annex", MapInfo.Instance.GetRegionName(region39));
                        return true;
                    }
                    return false;

                // Takes a random general from the VDLM tied to the current civilization and places
                // it in a new army at the capital. The general leaves the VDLM list only after the
                // drop succeeds, so a refused drop leaves the VDLM unchanged.
                case (40): //Grand Général offert par la VDLM
                    VDLM vdlm = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));
                    if (vdlm.GeneralToSoldList.Count > 0)
                    {
                        General general = vdlm.GetRandomGeneralFromVDLM();
                        Army event40Army = new Army("event40", boardRulesManager.GetCurrentPlayer().Civilization);
                        event40Army.AddSubUnit(general);

                        int target = boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization);

                        if (boardRulesManager.CanDropUnitToRegion(event40Army, target))
                        {
                            boardRulesManager.DropUnit(event40Army, target);
                            vdlm.GeneralToSoldList.Remove(general);

                            _name = new DynamicParametricTextContainer("Events/40/Name");
                            _description = new DynamicParametricTextContainer("Events/40/Description", general.Name);
                            // The annex uses the general's own DescriptionPath as its localization
                            // key instead of an Events key.
                            _annexe = new DynamicParametricTextContainer(general.DescriptionPath);
                            return true;
                        }
                        return false;
                    }
                    return false;

                // Collects land regions with no owner that border any region of the current
                // player, without duplicates. One of them is given to the current civilization
                // through UpdateOwner.
                case (42): //Conversion en plein cœur de la campagne
                    List<int> borderRegions42 = new List<int>();
                    for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                    {
                        if (boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer())
                        {
                            int[] neighbours = MapInfo.Instance.GetNeighbours(i);
                            for (int j = 0; j < neighbours.Length; j++)
                            {
                                // A null owner marks an unowned region. Sea regions are excluded,
                                // so only land can be converted.
                                if (boardRulesManager.BoardState.OwnerForRegion(neighbours[j]) == null && !borderRegions42.Contains(neighbours[j]) && !MapInfo.Instance.IsSea(neighbours[j]))
                                {
                                    borderRegions42.Add(neighbours[j]);
                                }
                            }
                        }
                    }
                    if (borderRegions42.Count > 0)
                    {
                        int regionToConvert = borderRegions42[RandomGenerator.Instance.Next(borderRegions42.Count)];
                        PRIREREN.Logger.Log("[boardstate] updateowner called in strategicEvent 42");

                        boardRulesManager.BoardState.UpdateOwner(regionToConvert, boardRulesManager.GetCurrentPlayer().Civilization);

                        _name = new DynamicParametricTextContainer("Events/42/Name");
                        _description = new DynamicParametricTextContainer("Events/42/Description", MapInfo.Instance.GetRegionName(regionToConvert));
                        _annexe = new DynamicParametricTextContainer("Events/42/Annex", MapInfo.Instance.GetRegionName(regionToConvert));
                        _focusedRegion = regionToConvert;
                        return true;
                    }
                    return false;

                // Restores every damaged sub-unit of the current civilization to RealMaxHitPoints.
                // The texts are set even when nobody is hurt, but the event then reports false.
                case (43): //Medecin de campagne : tous les soldats sont soignés (vie maximale)
                    bool atLeastOne43 = false;
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            foreach (SubUnit subUnit in unit.SubUnits)
                            {
                                if (subUnit.HitPoints < subUnit.RealMaxHitPoints)
                                {
                                    subUnit.HitPoints = subUnit.RealMaxHitPoints;
                                    atLeastOne43 = true;
                                }
                            }
                        }
                    }

                    _name = new DynamicParametricTextContainer("Events/43/Name");
                    _description = new DynamicParametricTextContainer("Events/43/Description");
                    _annexe = new DynamicParametricTextContainer("Events/43/Annex");

                    return atLeastOne43;

                // Moves a random item from the current civilization's VDLM inventory to a random
                // personnage of that civilization whose inventory is not full. Both pools must be
                // non-empty, otherwise nothing changes and the event reports false.
                case (47): //Pillage d'accessoires : un personnage volé un accessoire à la vdlm
                    VDLM vdlm47 = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));
                    if (vdlm47.Inventory.Count > 0)
                    {
                        List<Personnage> persoList = new List<Personnage>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                Personnage perso = unit.GetPersonnage();
                                if (perso != null && !perso.IsInventoryFull())
                                {
                                    persoList.Add(perso);
                                }
                            }
                        }

                        if (persoList.Count > 0)
                        {
                            Personnage persoToStealJewel = persoList[RandomGenerator.Instance.Next(persoList.Count)];
                            Item item = vdlm47.Inventory[RandomGenerator.Instance.Next(vdlm47.Inventory.Count)];
                            // The item is taken out of the VDLM before being inserted, so it sits
                            // in exactly one inventory afterwards.
                            vdlm47.Inventory.Remove(item);
                            persoToStealJewel.InsertItemInInventory(item);
                            _personnageItemList.Add(persoToStealJewel, item);
                            _focusedRegion = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(persoToStealJewel));

                            _name = new DynamicParametricTextContainer("Events/47/Name");
                            _description = new DynamicParametricTextContainer("Events/47/Description");
                            _annexe = new DynamicParametricTextContainer("Events/47/Annex", item.ItemName);
                            return true;
                        }
                    }
                    return false;

                // Every personnage of the current civilization gains one bonus movement point and
                // its movement is refilled to MaxMovementPoints. This case returns true even when
                // no personnage exists.
                case (50):
                    foreach (Unit unit in boardRulesManager.BoardState.Units)
                    {
                        if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                        {
                            foreach (SubUnit subUnit in unit.SubUnits)
                            {
                                if (subUnit is Personnage)
                                {
                                    subUnit.MovementPointsBonus += 1;
                                    subUnit.MovementPoints = subUnit.MaxMovementPoints;
                                }
                            }
                        }
                    }

                    _name = new DynamicParametricTextContainer("Events/50/Name");
                    _description = new DynamicParametricTextContainer("Events/50/Description");
                    _annexe = new DynamicParametricTextContainer("Events/50/Annex");

                    return true;
            }
            return false;
        }

        /// <summary>
        /// Settles a puzzle-backed event once the player has filled some gauges, and sets
        /// _resultText. It relies on the targets stored by a successful ApplyIfPossible on the same
        /// instance. Higher filledGauges means a milder penalty or a bigger reward. Ids without a
        /// case here, including ids that ApplyIfPossible handles such as 1 to 10, reach the default
        /// branch and throw.
        /// </summary>
        public void ApplyWithResults(BoardRulesManager boardRulesManager, int filledGauges)
        {
            Logger.Log("Strategic event '" + Name + "' applied with " + filledGauges + " filled gauges");
            switch (_id)
            {
                case (11): //Arson attack
                    // The stored building is destroyed only when fewer than 3 gauges are filled
                    // and case 11 of ApplyIfPossible found it destroyable. In every other
                    // situation the success text is shown.
                    if (filledGauges < 3 && _buildingsForEvent.Count > 0)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/11/Result/0", LocalizationManager.Instance.GetString(_buildingsForEvent[0].ToString() + "/Name"), MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(_citiesForEvent[0])));
                        boardRulesManager.DestroyBuildingAtCity(_citiesForEvent[0], _buildingsForEvent[0]);
                    }
                    else
                    {
                        _resultText = new DynamicParametricTextContainer("Events/11/Result/1");
                    }

                    break;

                case (12): //Civil Riot
                    City city12 = _citiesForEvent[0];
                    // The number of buildings to destroy is min(buildings, 3) minus the filled
                    // gauges, floored at 0. Example: 5 buildings and 1 gauge give 3 - 1 = 2, while
                    // 2 buildings and 2 gauges give 0.
                    int maxBuildingsToDestroy = System.Math.Max(System.Math.Min(city12.GetBuildingsNumber(), 3) - filledGauges, 0);
                    // Rechecks the building count on every pass so the random index stays in
                    // range. A building refused by CanDestroyBuildingAtCity still uses up a pass,
                    // so fewer than the maximum may fall.
                    for (int i = 0; city12.GetBuildingsNumber() > 0 && i < maxBuildingsToDestroy; i++)
                    {
                        BuildingType buildingToDestroy = city12.GetBuildedBuildings()[RandomGenerator.Instance.Next(city12.GetBuildingsNumber())];
                        if (boardRulesManager.CanDestroyBuildingAtCity(city12, buildingToDestroy))
                        {
                            boardRulesManager.DestroyBuildingAtCity(city12, buildingToDestroy);
                        }
                    }

                    // Zero means the gauges covered the full threat. The "1" text is used for a
                    // partial save with buildings left, and the "0" text when no gauge was filled
                    // or the city lost every building.
                    if (maxBuildingsToDestroy == 0)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/12/Result/2", MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(city12)));
                    }
                    else if (filledGauges > 0 && city12.GetBuildingsNumber() > 0)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/12/Result/1");
                    }
                    else if (filledGauges == 0 || city12.GetBuildingsNumber() == 0)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/12/Result/0", MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(city12)));
                    }

                    break;

                case (15): //Military panic
                    // The number executed is the recorded count minus the filled gauges, clamped
                    // to 0..2. Example: 2 recorded and 1 gauge execute 1; 2 recorded and 2 gauges
                    // execute none and show the "2" text.
                    int max = System.Math.Min(2, System.Math.Max(0, _subUnitAtRegionList.Count - filledGauges));
                    List<SubUnit> subUnitList = new List<SubUnit>();
                    if (max > 0)
                    {
                        foreach (KeyValuePair<SubUnit, int> subUnitAtRegion in _subUnitAtRegionList)
                        {
                            subUnitList.Add(subUnitAtRegion.Key);
                        }

                        // Randomly drops recorded sub-units until only max remain, so which one
                        // survives is random.
                        while (subUnitList.Count > max)
                        {
                            subUnitList.Remove(subUnitList[RandomGenerator.Instance.Next(subUnitList.Count)]);
                        }

                        // The record is rebuilt with only the executed sub-units, each with its
                        // region read again just before execution.
                        _subUnitAtRegionList.Clear();

                        for (int i = 0; i < subUnitList.Count; i++)
                        {
                            Unit unit = boardRulesManager.GetSubUnitUnit((subUnitList[i]));
                            _subUnitAtRegionList.Add(subUnitList[i], boardRulesManager.GetRegionForUnit(unit));

                            boardRulesManager.ExecuteSubUnit(subUnitList[i], 1.0f, true);
                        }

                        if (filledGauges == 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/15/Result/0");
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/15/Result/1", filledGauges.ToString());
                        }
                    }
                    else
                    {
                        _resultText = new DynamicParametricTextContainer("Events/15/Result/2");
                    }
                    break;

                case (16): //Naval bad luck
                    if (filledGauges < 3)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/16/Result/0");
                        // Removes the whole ship unit chosen in case 16 of ApplyIfPossible, which
                        // is the one held in _unitsForEvent.
                        boardRulesManager.BoardState.RemoveUnit(_unitsForEvent[0]);
                    }
                    else
                    {
                        _resultText = new DynamicParametricTextContainer("Events/16/Result/1");
                    }
                    break;

                case (20): //Create Brigands
                    // Uses the region stored by ApplyIfPossible. With 2 or more gauges no brigand
                    // army is created.
                    int region20 = _regionsForEvent[0];
                    if (filledGauges >= 2)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/20/Result/1");
                    }
                    else
                    {
                        boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(region20);
                        _resultText = new DynamicParametricTextContainer("Events/20/Result/0");
                    }
                    break;

                case (21): //Brigands
                    int region21 = _regionsForEvent[0];
                    if (filledGauges >= 3)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/21/Result/1");
                    }
                    else
                    {
                        PRIREREN.Logger.Log("[boardstate] updateowner called in strategic event 21");
                        // Fewer than 3 gauges hand the stored region to the barbarian
                        // civilization.
                        boardRulesManager.BoardState.UpdateOwner(region21, PRIREREN.Enums.CivilizationType.Barbare);
                        _resultText = new DynamicParametricTextContainer("Events/21/Result/0", MapInfo.Instance.GetRegionName(region21));
                    }
                    break;

                case (23): //Wizard in difficulty
                    Mythique wizzard = null;
                    // Ends with the last recorded entry cast to Mythique. Case 23 of
                    // ApplyIfPossible records exactly one entry, so that entry is the chosen
                    // wizard.
                    foreach (KeyValuePair<SubUnit, Int32> subUnitAtRegion in _subUnitAtRegionList)
                    {
                        wizzard = subUnitAtRegion.Key as Mythique;
                    }

                    if (filledGauges >= 4)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/23/Result/1", wizzard.Name);
                    }
                    else
                    {
                        // Removes the whole unit that contains the wizard, not only the wizard
                        // itself.
                        boardRulesManager.BoardState.RemoveUnit(boardRulesManager.GetSubUnitUnit(wizzard));
                        _resultText = new DynamicParametricTextContainer("Events/23/Result/0", wizzard.Name);
                    }
                    break;

                case (26): //Dead soldiers (A malheur commun l'accablement est relatif)
                    // Hit points are multiplied by this factor. Zero gauges keep 0.75, a 25
                    // percent loss. Each gauge from 1 to 4 uses 1 - 0.05 * (5 - gauges), e.g. 2
                    // gauges give 0.85 and a displayed 15. Five gauges skip the damage entirely.
                    float multiplier = 0.75f;

                    if (filledGauges == 5)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/26/Result/2");
                    }
                    else
                    {
                        if (filledGauges > 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/26/Result/1", (5 * (5 - filledGauges)).ToString());
                            multiplier = 1.0f - (0.05f * (5 - filledGauges));
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/26/Result/0");
                        }

                        // Units and sub-units are copied to separate lists first because
                        // RemoveSubUnit and RemoveUnit change the board collections, and changing
                        // a collection while a foreach walks it would throw.
                        List<Unit> result = new List<Unit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            result.Add(unit);
                        }

                        foreach (Unit unit in result)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                List<SubUnit> resultSubUnits = new List<SubUnit>();
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    resultSubUnits.Add(subUnit);
                                }

                                foreach (SubUnit subUnit in resultSubUnits)
                                {
                                    subUnit.HitPoints *= multiplier;
                                    if (subUnit.HitPoints <= 0)
                                    {
                                        unit.RemoveSubUnit(subUnit);
                                    }
                                }
                            }

                            // This check runs for every unit on the board, not only the current
                            // player's, so any unit reporting IsDeadUnit is removed here.
                            if (unit.IsDeadUnit)
                            {
                                boardRulesManager.BoardState.RemoveUnit(unit);
                            }
                        }
                    }

                    break;

                case (28)://Rébellion armée
                    if (filledGauges < 3)
                    {
                        _resultText = new DynamicParametricTextContainer("Events/28/Result/0");
                        foreach (KeyValuePair<SubUnit, Int32> subUnitAtRegion in _subUnitAtRegionList)
                        {
                            // Fewer than 3 gauges leave each recorded sub-unit at exactly 1 hit
                            // point, whatever its previous value.
                            subUnitAtRegion.Key.HitPoints = 1;
                        }
                    }
                    else
                    {
                        _resultText = new DynamicParametricTextContainer("Events/28/Result/1");
                    }
                    break;

                case (34):
                    // Payout is 500 times (1 + gauges), e.g. 0 gauges pay 500 and 3 pay 2000. The
                    // money is always paid. Only the text varies: 0 and 3 gauges use their own
                    // keys with no amount shown, and other counts show the sum.
                    int money = 500 * (1 + filledGauges);
                    _resultText = filledGauges == 0 ? new DynamicParametricTextContainer("Events/34/Result/0") :
                                  filledGauges == 3 ? new DynamicParametricTextContainer("Events/34/Result/2") :
                                  new DynamicParametricTextContainer("Events/34/Result/1", money.ToString());
                    boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent(money);
                    break;

                default:
                    throw new System.SystemException("ID " + _id + " - Not implemented");
            }
        }

        /// <summary>
        /// Returns a puzzle rule manager for this event's goals at the given difficulty, or null
        /// when the event has no puzzle. The puzzle state uses the five Event token types Event0 to
        /// Event4.
        /// </summary>
        public PuzzleRuleManager GetRuleManager(Difficulty difficulty)
        {
            if (_puzzleGame)
            {
                return new EventRuleManager(new PuzzleState(5, 8, new TokenType[5] { TokenType.Event0, TokenType.Event1, TokenType.Event2, TokenType.Event3, TokenType.Event4 }, 5), difficulty, _goals);
            }
            return null;
        }

        /// <summary>
        /// Keeps a localization key and its parameters, deferring lookup until OutputString is read
        /// so that saved events display in the current language. It serializes as a DPTC element
        /// with baseString and params children.
        /// </summary>
        public class DynamicParametricTextContainer : ISerializationViaXML
        {
            private String _baseString;
            private String[] _parameters;

            /// <summary>
            /// When called with no extra arguments, C# passes an empty array for args, so
            /// _parameters is null only if null is passed explicitly.
            /// </summary>
            public DynamicParametricTextContainer(String baseString, params String[] args)
            {
                _baseString = baseString;
                _parameters = args;
            }

            /// <summary>
            /// Reads a DPTC element as written by StaticXMLConvert. The baseString and params
            /// children are required, because a missing one leaves a null node that the next member
            /// access fails on. Only children named parm are kept, in document order, which keeps
            /// parameter positions stable.
            /// </summary>
            public DynamicParametricTextContainer(System.Xml.XmlNode currentNode)
            {
                PRIREREN.Logger.Log("[DynamicParametricTextContainer] creation via xml, node: " + currentNode.LocalName);
                _baseString = currentNode.SelectSingleNode("baseString").InnerText;
                XmlNode paramsNode = currentNode.SelectSingleNode("params");
                XmlNode currentParm = paramsNode.FirstChild;
                List<string> stringList = new List<string>();
                while (currentParm != null)
                {
                    if (currentParm.LocalName.CompareTo("parm") == 0)
                    {
                        stringList.Add(currentParm.InnerText);
                    }
                    currentParm = currentParm.NextSibling;
                }
                _parameters = stringList.ToArray();
            }

            public String BaseString
            {
                get { return _baseString; }
            }

            public String[] Parameters
            {
                get { return _parameters; }
            }

            /// <summary>
            /// Appends a DPTC element holding the key and one parm element per parameter, in order.
            /// It reads _parameters.Length directly, so a container built with an explicit null
            /// argument would fail here.
            /// </summary>
            public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
            {
                XmlNode DPTCNode = baseDocument.CreateNode(XmlNodeType.Element, "DPTC", string.Empty);
                XmlElement baseString = baseDocument.CreateElement("baseString");
                baseString.InnerText = _baseString;
                DPTCNode.AppendChild(baseString);
                XmlNode parms = baseDocument.CreateNode(XmlNodeType.Element, "params", string.Empty);
                for (int i = 0; i < _parameters.Length; i++)
                {
                    XmlElement parm = baseDocument.CreateElement("parm");
                    parm.InnerText = _parameters[i];
                    parms.AppendChild(parm);
                }
                DPTCNode.AppendChild(parms);
                upperNode.AppendChild(DPTCNode);
            }

            /// <summary>
            /// Resolves the key through LocalizationManager each time it is read, passing the
            /// parameters when an array is present, even an empty one. Only a null array uses the
            /// key-only overload.
            /// </summary>
            public String OutputString
            {
                get
                {
                    if (_parameters == null)
                    {
                        return LocalizationManager.Instance.GetString(_baseString);
                    }
                    else
                    {
                        return LocalizationManager.Instance.GetString(_baseString, _parameters);
                    }
                }
            }
        }
    }
}
