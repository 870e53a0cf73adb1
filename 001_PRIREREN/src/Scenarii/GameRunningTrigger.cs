#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
    /// <summary> 
    /// This class describes a tigger fired at game beginning for a scenario
    /// </summary>
    public class GameRunningTrigger : ScenarioBoardTrigger, ISerializationViaXML
    {
        #region construction

        /// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">is the scenario goal persistant?</param>
		/// <param name="dispensable">is the scenario goal dispensable?</param>
		/// <param name="texts">list of dialogs</param>
        public GameRunningTrigger(bool persistant, bool dispensable = false, List<Scenario.DialogDefinition> texts = null)
            : base(persistant, dispensable, texts)
        {
        }

		/// <summary>
		/// Construction from XML node
		/// </summary>
		/// <param name="currentNode">the Xml node from which the trigger will be created</param>
        public GameRunningTrigger(XmlNode currentNode)
            : base(currentNode)
        {
        }

		/// <summary>
		/// Build the matching Xml node from the scenario goal
		/// </summary>
		/// <param name="baseDocument">document in wich the node will be created</param>
		/// <param name="upperNode">parent node of the created one</param>
        override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
        {
            // Create a new node named after the scenario type
            XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);

            // Call the common creation routine shared by all scenarii triggers
            scenarioTriggerXMLCreation(baseDocument, node);

            // This trigger adds no attributes of its own beyond the common trigger ones.
            upperNode.AppendChild(node);
        }

        #endregion

        #region methods

		/// <summary>
		/// Check for scenario goal validity
		/// </summary>
		/// <param name="boardRulesManager">board manager used to check the goal</param>
		/// <returns>true if the trigger is fired, false else</returns>
        override public bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
        {
            // Record previous trigger state
            bool oldSuccess = _success;

            // The condition always holds, so the trigger fires on the first check and never again
            // while _success stays true.
            _success = true;

            // If the trigger has not been used before and is now
            if (!oldSuccess && _success)
            {
                // The scenario goal has been accomplished
                return (true);
            }

            // Any later call, with _success already true, ends here.
            return (false);
        }
        #endregion
    }
}
