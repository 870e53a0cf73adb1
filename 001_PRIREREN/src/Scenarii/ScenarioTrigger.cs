#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
    /// <summary> 
    /// This class describes a tigger for a scenario
    /// </summary>
    public abstract class ScenarioTrigger : ScenarioGoal, ISerializationViaXML
    {
		#region members
		/// <summary>
		/// Is the trigger checked once, or is it checked at every play call?
		/// </summary>
		protected bool _persistant;

        #endregion

		#region construction
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public ScenarioTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(dispensable, texts)
		{
			// _persistant makes a met condition stay met in the subclasses that OR it with the
			// previous state.
			_persistant = persistant;
		}
		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		protected ScenarioTrigger( XmlNode currentNode ) : base( currentNode )
		{
			// Only the exact text "1" reads as true.
			_persistant = (currentNode.Attributes.GetNamedItem("persistant").InnerText.CompareTo("1") == 0);
		}

		/// <summary>
		/// Fill the given XML node with the content of the current trigger
		/// </summary>
		/// <param name="baseDocument">the XML tree</param>
		/// <param name="currentNode">the node that will be appended to upper one</param>
		protected void scenarioTriggerXMLCreation(XmlDocument baseDocument, XmlNode currentNode)
		{
			// Common goal attributes are written first, then the trigger's own; the XML
			// constructor reads the same names.
			scenarioGoalXmlCreation( baseDocument, currentNode);

			XmlAttribute pers = baseDocument.CreateAttribute("persistant");
			pers.InnerText = _persistant?"1":"0";
			currentNode.Attributes.Append(pers);

			return;
		}
		#endregion
	}
}
