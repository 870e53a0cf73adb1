#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, depending on the state of another goal (has to be accomplished or aborted)
	/// </summary>
	public class ScenarioGoalAccomplishedTrigger : ScenarioUniversalTrigger, ISerializationViaXML
	{

		#region members
		/// <summary>
		/// The goal to watch; null after loading until first resolved from _goalNumber.
		/// </summary>
		ScenarioGoal _goal;
		/// <summary>
		/// Unique number of the watched goal, the value saved to XML.
		/// </summary>
		ulong _goalNumber;
		/// <summary>
		/// Success state of the watched goal that makes this trigger hold.
		/// </summary>
		bool _desiredSuccessState;

		#endregion

		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="goal">The goal to check</param>
		/// <param name="desiredSuccessState">Its desired success state</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public ScenarioGoalAccomplishedTrigger(ScenarioGoal goal, bool desiredSuccessState = true, bool persistant = true, bool dispensable = true, List<Scenario.DialogDefinition> texts = null ) : base(persistant, dispensable, texts)
		{
			_goal = goal;
			_goalNumber = goal.ScenarioGoalCurrentUniqueNumber ;
			_desiredSuccessState = desiredSuccessState;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public ScenarioGoalAccomplishedTrigger( XmlNode currentNode ) : base( currentNode)
		{
			_desiredSuccessState = (currentNode.Attributes.GetNamedItem("desiredSuccessState").InnerText.CompareTo("1") == 0);
			// Resolved from its number on the first check.
			_goal = null ;
			_goalNumber = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("goal").InnerText);
		}

		/// <summary>
		/// Create the matching XML node from the content of the current trigger
		/// </summary>
		/// <param name="baseDocument">The XML tree</param>
		/// <param name="upperNode">the node in which the created node will be appended as a child</param>
		override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Create a new node named after the scenario type
			XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);

			// Call the common creation routine shared by all scenarii triggers
			scenarioTriggerXMLCreation(baseDocument, node);

			// Specialized section
			//--------------------
			XmlAttribute DSS = baseDocument.CreateAttribute("desiredSuccessState");
			DSS.InnerText = _desiredSuccessState?"1":"0";
			node.Attributes.Append(DSS);
			XmlAttribute G = baseDocument.CreateAttribute("goal");
			G.InnerText = _goalNumber.ToString();
			node.Attributes.Append(G);
 
			upperNode.AppendChild( node ); 	
		}
		#endregion


		#region methods

		/// <summary>
		/// Check for scenario goal validity
		/// </summary>
		/// <returns>true if the trigger is fired, false else</returns>
		override public bool CheckForTriggerValidity() 
		{
			// If the goal is within the scenario goal file, set it
			if (_goal == null)
			{
				// Resolution happens on first use, once the scenario's goals exist.
				_goal = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_goalNumber) ;
			}

			// Record previous goal state
			bool oldSuccess = _success ;

			// verifying the completion of the goal
			_success = ((_goal.Success == _desiredSuccessState) || ( _success && _persistant )) ;

			// If the goal has not been used before and is now
			if ( (! oldSuccess) && _success )
			{
				// The scenario goal has been accomplished
				return( true ) ;
			}

			return( false ) ;

		}
        #endregion
    }
}
