#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a trigger for a scenario, depending on the state of two another goals (two have to be accomplished or aborted)
	/// </summary>
	public class CombinativeAccomplishedGoalsTrigger : ScenarioMeter, ISerializationViaXML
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
		/// Its desired success state
		/// </summary>
		bool _firstGoalDesiredSuccessState;

		/// <summary>
		/// The second goal to check
		/// </summary>
		ScenarioGoal _secondGoal;

		/// <summary>
		/// Its unique number
		/// </summary>
		ulong _secondGoalNumber;

		/// <summary>
		/// Its desired success state
		/// </summary>
		bool _secondGoalDesiredSuccessState;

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
		/// <param name="firstGoalDesiredSuccessState">Its desired success state</param>
		/// <param name="secondGoal">the second of the two goals to check</param>
		/// <param name="secondGoalDesiredSuccessState">its desired success state</param>
		/// <param name="useAsSwitch">Should the trigger check only one time the success of the player?</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public CombinativeAccomplishedGoalsTrigger( ScenarioGoal firstGoal, bool firstGoalDesiredSuccessState,
													ScenarioGoal secondGoal, bool secondGoalDesiredSuccessState = true,
													bool useAsSwitch = false, bool persistant = true, 
													bool dispensable = true, List<Scenario.DialogDefinition> texts = null ) : base( persistant, dispensable, texts )
		{
			// The goal object is kept for immediate use, while its unique number is what gets
			// saved and used to resolve the goal again after loading.
			_firstGoal = firstGoal;
			_firstGoalNumber = firstGoal.ScenarioGoalCurrentUniqueNumber ;
			_firstGoalDesiredSuccessState = firstGoalDesiredSuccessState;
			_secondGoal = secondGoal;
			_secondGoalNumber = secondGoal.ScenarioGoalCurrentUniqueNumber;
			_secondGoalDesiredSuccessState = secondGoalDesiredSuccessState;
			_useAsSwitch = useAsSwitch;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public CombinativeAccomplishedGoalsTrigger( XmlNode currentNode ) : base( currentNode )
		{
			// Only the exact text "1" reads as true; "true", "yes" or an empty value all read as
			// false, matching the "1"/"0" that StaticXMLConvert writes.
			_firstGoalDesiredSuccessState = (currentNode.Attributes.GetNamedItem("firstGoalDesiredSuccessState").InnerText.CompareTo("1") == 0);
			_secondGoalDesiredSuccessState = (currentNode.Attributes.GetNamedItem("secondGoalDesiredSuccessState").InnerText.CompareTo("1") == 0);
			_useAsSwitch = (currentNode.Attributes.GetNamedItem("useAsSwitch").InnerText.CompareTo("1") == 0);
			// Goals are not resolved while loading; the numbers are turned back into goals on the
			// first test, so the referenced goals need not exist yet.
			_firstGoal = null ;
			_firstGoalNumber = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("firstGoal").InnerText);
			_secondGoal = null;
			// Convert.ToUInt64 throws on a missing, negative or non-numeric value, and a missing
			// attribute throws before that when InnerText is read.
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
			XmlAttribute FGDSS = baseDocument.CreateAttribute("firstGoalDesiredSuccessState");
			// Attribute names written here must match the ones read by the XML constructor
			// exactly, or a saved trigger cannot be loaded back.
			FGDSS.InnerText = _firstGoalDesiredSuccessState?"1":"0";
			node.Attributes.Append(FGDSS);
			XmlAttribute SGDSS = baseDocument.CreateAttribute("secondGoalDesiredSuccessState");
			SGDSS.InnerText = _secondGoalDesiredSuccessState?"1":"0";
			node.Attributes.Append(SGDSS);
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
				// Lazy resolution after loading; if the number matches no goal the lookup result
				// is stored as is and the Success read below depends on it.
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
				_success = ((_firstGoal.Success == _firstGoalDesiredSuccessState) && (_secondGoal.Success == _secondGoalDesiredSuccessState)) 
						|| (_success && _persistant);

				// Fires only on the false-to-true edge: later calls while the condition still
				// holds return false, so the trigger fires once per rise.
				if (	(! oldSuccess) && _success )
				{
					return true ;
				}
			}
			// A switch trigger is never evaluated here; only TestPlayerAction evaluates it, so
			// each trigger is checked in exactly one of the two paths.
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
				// Same lazy resolution as in TestPlayState, since either method can be the first
				// to run after loading.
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
				_success = ((_firstGoal.Success == _firstGoalDesiredSuccessState) && (_secondGoal.Success == _secondGoalDesiredSuccessState)) 
						|| (_success && _persistant);
				// With _persistant set, _success stays true once reached, so this edge can occur
				// only once; without it, a goal that flips back can fire again.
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
