#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
    /// <summary> 
    /// This class describes a tigger for a scenario, depending on puzzle pieces being at a special location
    /// </summary>
    public abstract class ScenarioPuzzleTrigger : ScenarioTrigger, ISerializationViaXML
    {
		#region construction
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		protected ScenarioPuzzleTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
		}


		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		protected ScenarioPuzzleTrigger( XmlNode currentNode ) : base( currentNode )
		{
		}
		#endregion

		#region methods
		
		/// <summary>
		/// Check for scenario trigger validity
		/// </summary>
		/// <param name="PRM">Puzzle Rule Manager used to check the goal</param>
		/// <returns>true if the trigger is fired, false else</returns>
		public abstract bool CheckForPuzzleTriggerValidity(PRIREREN.RuleManagers.PuzzleRuleManager PRM);

		#endregion
	}
}
