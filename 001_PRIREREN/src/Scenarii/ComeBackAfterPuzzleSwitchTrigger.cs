/*
 * Marks a scenario goal reached once the board starts again after a puzzle. TestPlayerAction
 * records the return flag carried by a BoardStartingEvent, and the next TestPlayState turns that
 * flag into success and clears it, so each return is used up once. The flag is also written to and
 * read back from the XML node, so a return not yet handled survives saving and reloading.
 */
using System;
using PRIREREN.Enums;
using System.Collections.Generic;
using System.Xml;

namespace PRIREREN.Scenarii
{
    public class ComeBackAfterPuzzleSwitchTrigger : ScenarioMeter, ISerializationViaXML
    {
        private bool _comeBackFromPuzzle;

        public ComeBackAfterPuzzleSwitchTrigger(bool persistant, bool dispensable,List<PRIREREN.Scenarii.Scenario.DialogDefinition> texts)
            : base(persistant, dispensable,texts)
        {
        }
        #region XML

        public ComeBackAfterPuzzleSwitchTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            // Only the exact text "1" reads as true; any other value, such as "0", leaves the flag
            // false.
            this._comeBackFromPuzzle = (currentNode.Attributes.GetNamedItem("comeBackFromPuzzle").
                InnerText.CompareTo("1") == 0);
        }

        override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode _scenarioMeterNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);
            this.scenarioMeterXMLCreation(baseDocument, _scenarioMeterNode);

            XmlAttribute _comeBackFromPuzzleAttribute = baseDocument.CreateAttribute("comeBackFromPuzzle");
            _comeBackFromPuzzleAttribute.InnerText = this._comeBackFromPuzzle ? "1" : "0";
            _scenarioMeterNode.Attributes.Append(_comeBackFromPuzzleAttribute);

            upperNode.AppendChild(_scenarioMeterNode);
        }
        #endregion

        /// <returns>True if the goal is reached.</returns>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is BoardStartingEvent)
            {
                Logger.Log("[CBAPST] received player action");
                // A later BoardStartingEvent overwrites the flag, so a start that is not a return
                // clears a return not yet handled by TestPlayState.
                this._comeBackFromPuzzle = (playerAction as BoardStartingEvent).ReturnFromPuzzle;
            }
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool _preSuccess = this._success;
            // Success is dropped here unless the goal is persistent and already reached; the flag
            // check below can set it again.
            this._success = ((false) || (this._success && this._persistant == true));
            if(this._comeBackFromPuzzle)
            {
                this._success = true;
                this._comeBackFromPuzzle=false;
            }
            //Pour faire apparaître une ligne "objectif atteint".
            if (!_preSuccess && this._success) return true;
            return false;
        }
    }
}
