#region using

using System.Collections.Generic;
using System.Xml;

#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, depending on an object being at the given special location
	/// </summary>
	public class ItemDisponibilityAtSpecialLocationTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		#region members

		/// <summary>
		/// Id of the special location where the object has to be
		/// </summary>
		int _regionID;
	
		#endregion

		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="regionID">Id of the special location where the object has to be</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public ItemDisponibilityAtSpecialLocationTrigger(int regionID, bool persistant, bool dispensable = true, List<Scenario.DialogDefinition> texts = null ) : base(persistant, dispensable, texts)
		{
			_regionID = regionID ;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public ItemDisponibilityAtSpecialLocationTrigger( XmlNode currentNode ) : base( currentNode )
		{
			// A missing or non-numeric regionID throws when loading.
			_regionID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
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
			XmlAttribute item = baseDocument.CreateAttribute("regionID");
			item.InnerText = _regionID.ToString();
			node.Attributes.Append(item);
 
			upperNode.AppendChild( node ); 	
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
			bool oldSuccess = _success ;

			// verifying the completion of the goal
			_success = (!boardRulesManager.BoardState.IsSpecialLocationEmpty(_regionID)) || (_success && _persistant);

			// If the trigger has not been used before and is now
			if ( (! oldSuccess) && _success )
			{
				// The scenario goal has been accomplished
				return( true ) ;
			}

			// Also reached when the location is occupied but was already occupied at the previous
			// check.
			return( false ) ;

		}
		#endregion
	}
}
