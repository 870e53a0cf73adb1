#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a trigger for a scenario, depending on the state of two another goals (one has to be accomplished or aborted)
	/// </summary>
	public class PermutativeAccomplishedGoalsTrigger : ScenarioMeter, ISerializationViaXML
	{
		#region members

		/// <summary>
		/// The first goal to check
		/// </summary>
		ScenarioGoal _firstGoal;

		/// <summary>
		/// Its unique number
		/// </summary>
		ulong _firstGoalNumber;

		/// <summary>
		/// The second goal to check
		/// </summary>
		ScenarioGoal _secondGoal;

		/// <summary>
		/// Its unique number
		/// </summary>
		ulong _secondGoalNumber;

		/// <summary>
		/// The desired success state
		/// </summary>
		bool _desiredSuccessState;
		/// <summary>
		/// Is this trigger used as a switch?
		/// </summary>
		bool _useAsSwitch;


		#endregion


		#region construction 

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="firstGoal">The first of the two goals to check</param>
		/// <param name="secondGoal">the second of the two goals to check</param>
		/// <param name="desiredSuccessState">the desired success state of either goal</param>
		/// <param name="useAsSwitch">Should the trigger check only one time the success of the player?</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public PermutativeAccomplishedGoalsTrigger( ScenarioGoal firstGoal, ScenarioGoal secondGoal,
													bool desiredSuccessState,
													bool useAsSwitch, bool persistant, 
													bool dispensable, List<Scenario.DialogDefinition> texts = null ) : base( persistant, dispensable, texts )
		{
			_firstGoal = firstGoal;
			// The number is what gets saved; the goal object itself is resolved again after
			// loading.
			_firstGoalNumber = firstGoal.ScenarioGoalCurrentUniqueNumber ;
			_secondGoal = secondGoal;
			_secondGoalNumber = secondGoal.ScenarioGoalCurrentUniqueNumber;
			_desiredSuccessState = desiredSuccessState;
			_useAsSwitch = useAsSwitch;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public PermutativeAccomplishedGoalsTrigger( XmlNode currentNode ) : base( currentNode )
		{
			_desiredSuccessState = (currentNode.Attributes.GetNamedItem("desiredSuccessState").InnerText.CompareTo("1") == 0);
			_useAsSwitch = (currentNode.Attributes.GetNamedItem("useAsSwitch").InnerText.CompareTo("1") == 0);
			// Goals are resolved lazily on the first test, so referenced goals need not be loaded
			// yet.
			_firstGoal = null ;
			_firstGoalNumber = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("firstGoal").InnerText);
			_secondGoal = null ;
			_secondGoalNumber = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("secondGoal").InnerText);
		}

		/// <summary>
		/// Create the matching XML node from the content of the current trigger
		/// </summary>
		/// <param name="baseDocument">The XML tree</param>
		/// <param name="upperNode">the node in which the created node will be appended as a child</param>
		override public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Create a new node named after the scenario type
			XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "scenarioMeter", string.Empty);

			// Call the common creation routine shared by all scenarii triggers
			scenarioMeterXMLCreation(baseDocument, node);

			// Specialized section
			//--------------------
			XmlAttribute DSS = baseDocument.CreateAttribute("desiredSuccessState");
			DSS.InnerText = _desiredSuccessState?"1":"0";
			node.Attributes.Append(DSS);
			XmlAttribute US = baseDocument.CreateAttribute("useAsSwitch");
			US.InnerText = _useAsSwitch?"1":"0";
			node.Attributes.Append(US);
			XmlAttribute FG = baseDocument.CreateAttribute("firstGoal");
			FG.InnerText = _firstGoalNumber.ToString();
			node.Attributes.Append(FG);
			XmlAttribute SG = baseDocument.CreateAttribute("secondGoal");
			SG.InnerText = _secondGoalNumber.ToString();
			node.Attributes.Append(SG);
 
			upperNode.AppendChild( node ); 	
		}
		#endregion

		#region methods

		/// <summary>
		/// Test, while the game is running, if the trigger should fire
		/// </summary>
		/// <param name="boardRulesManager">the board rule manager used to compute the needed informations</param>
		/// <returns>true if the trigger has to fire, false else</returns>
		override public bool TestPlayState( BoardRulesManager boardRulesManager ) 
		{	
			// If the trigger is within the record, get its actual pointer
			if (_firstGoal == null)
			{
				// Either test method may run first after loading, so both resolve the goals.
				_firstGoal  = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_firstGoalNumber) ;
			}
			if (_secondGoal == null)
			{
				_secondGoal  = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_secondGoalNumber) ;
			}
			// if trigger is not to be used as a switch
			if ( ! _useAsSwitch ) 
			{
				// record previous success state
				bool oldSuccess = _success ;
				
				// computes success state
				_success = ((_firstGoal.Success == _desiredSuccessState) || (_secondGoal.Success == _desiredSuccessState))  
						|| (_success && _persistant);

				// Fires only on the false-to-true edge of _success.
				if (	(! oldSuccess) && _success )
				{
					return true ;
				}
			}
			// Switch triggers are evaluated only in TestPlayerAction.
			return false ;
		}

		/// <summary>
		/// Test the success status of the scenario, due to a player action
		/// </summary>
		/// <param name="playerAction">the action of the player</param>
		/// <returns>true if the action has just triggered a scenario completed</returns>
		override public bool TestPlayerAction( ScenarioEvent playerAction )
		{
			// If the trigger is within the record, get its actual pointer
			if (_firstGoal == null)
			{
				_firstGoal  = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_firstGoalNumber) ;
			}
			if (_secondGoal == null)
			{
				_secondGoal  = ScenariiManager.Instance.Scenario.GetScenarioGoalFromNumber(_secondGoalNumber) ;
			}
			// if trigger is to be used as a switch
			if ( _useAsSwitch ) 
			{
				// record previous success state
				bool oldSuccess = _success ;
				// computes success state
				_success = ((_firstGoal.Success == _desiredSuccessState) || (_secondGoal.Success == _desiredSuccessState))  
						|| (_success && _persistant);
				// With _persistant the state stays true after the first rise, so this fires once.
				if (	(! oldSuccess) && _success )
				{
					// so, immediate action is needed
					return true ;
				}
			}

			// the trigger has not been completed during this action
			return false ;

		}
		#endregion
	}
}
