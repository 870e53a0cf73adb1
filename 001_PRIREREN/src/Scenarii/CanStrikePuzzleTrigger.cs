/*
 * Decides, for a fighting puzzle, when the playing unit can strike and belongs to a chosen
 * civilization. It saves that civilization as an integer playerCiv attribute on a scenarioTrigger
 * element.
 */
using System;
using System.Collections.Generic;
using static PRIREREN.Scenarii.Scenario;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    public class CanStrikePuzzleTrigger : ScenarioPuzzleTrigger, ISerializationViaXML
    {
        private PRIREREN.Enums.CivilizationType _playerCivilization;

        public CanStrikePuzzleTrigger(PRIREREN.Enums.CivilizationType playerCivilization, bool persistant, bool dispensable, List<DialogDefinition> texts)
            : base(persistant, dispensable, texts)
        {
            _playerCivilization = playerCivilization;
        }

        public CanStrikePuzzleTrigger(XmlNode currentNode)
            : base(currentNode)
        {
            // Reads back the integer that StaticXMLConvert writes and casts it to the enum. A
            // missing playerCiv attribute makes GetNamedItem return null, so reading InnerText
            // throws.
            _playerCivilization = (PRIREREN.Enums.CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("playerCiv").InnerText);
        }

        public PRIREREN.Enums.CivilizationType PlayerCivilization;

        #region ISerializationViaXML Membres

        public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            XmlNode triggerNode = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
            scenarioTriggerXMLCreation(baseDocument, triggerNode);

            XmlAttribute playerCiv = baseDocument.CreateAttribute("playerCiv");
            playerCiv.InnerText = ((int)_playerCivilization).ToString();

            triggerNode.Attributes.Append(playerCiv);

            upperNode.AppendChild(triggerNode);
        }

        /// <summary>
        /// Throws for any manager that is not a FightingRuleManager. _success follows the current
        /// state with no persistence term, so it can fall back to false. The method returns true
        /// only on a false-to-true change: false then true returns true, and true then true returns
        /// false.
        /// </summary>
        public override bool CheckForPuzzleTriggerValidity(PRIREREN.RuleManagers.PuzzleRuleManager FRM)
        {
            bool temp = _success;

            if(!(FRM is PRIREREN.RuleManagers.FightingRuleManager))
                throw new Exception("[CanStrikePuzzleTrigger] this is not a fighting puzzle, please review your scenario");

            _success = (FRM as PRIREREN.RuleManagers.FightingRuleManager).PlayingUnit.CanStrike()
                && (FRM as PRIREREN.RuleManagers.FightingRuleManager).PlayingUnit.Civilization == _playerCivilization;

            if (!temp && _success)
                return true;
            return false;
        }

        #endregion
    }
}
