#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, which ossilates between true and false at each call of CheckForTriggerValidity
	/// </summary>
	public class OscillatorTrigger : ScenarioUniversalTrigger, ISerializationViaXML
	{
		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public OscillatorTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public OscillatorTrigger( XmlNode currentNode ) : base( currentNode )
		{
		}

		/// <summary>
		/// Create the matching XML node from the content of the current trigger
		/// </summary>
		/// <param name="baseDocument">The XML tree</param>
		/// <param name="upperNode">the node in which the created node will be appended as a child</param>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Create a new node named after the scenario type
			XmlNode node = baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);

			// Call the common creation routine shared by all scenarii triggers
			scenarioTriggerXMLCreation(baseDocument, node);
 
			upperNode.AppendChild( node ); 	
		}
		#endregion

		#region methods

		/// <summary>
		/// Check for scenario goal validity
		/// </summary>
		/// <returns>true if the trigger is fired, false else</returns>
		public override bool CheckForTriggerValidity() 
		{	// Record previous trigger state
			// Each call flips the state, so the trigger fires on every other call: first call
			// true, second false, third true, and so on.
			bool oldSuccess = _success ;

			// _persistant has no effect here; the state keeps alternating.
			_success = ! _success;

			// If the trigger has not been used before and is now
			if ( ! oldSuccess && _success )
			{
				// The scenario goal has been accomplished
				return( true ) ;
			}

			return( false ) ;

		}
		#endregion
	}
}
