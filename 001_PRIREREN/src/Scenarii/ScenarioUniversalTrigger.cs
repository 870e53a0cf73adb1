#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, checked without the board's state
	/// </summary>
	public abstract class ScenarioUniversalTrigger : ScenarioTrigger, ISerializationViaXML
	{
		#region construction
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		protected ScenarioUniversalTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
		}
		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		protected ScenarioUniversalTrigger( XmlNode currentNode ) : base( currentNode )
		{
		}
		#endregion

		#region methods

		/// <summary>
		/// Check for scenario trigger validity
		/// </summary>
		/// <returns>true if the trigger is fired, false else</returns>
		abstract public bool CheckForTriggerValidity();

		#endregion
	}
}
