#region using

using System.Collections.Generic;
using System.Xml;

using PRIREREN.Enums;
using PRIREREN.SubUnits;

#endregion


namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, depending on the monster of a region being defeated or not.
	/// </summary>
	public class MonsterDefeatedTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		#region members

		/// <summary>
		/// If it should fire when the monster has been defeated, or only if the monster is alive
		/// </summary>
		bool _isDefeatedMonster;

		/// <summary>
		/// Id of the region where the monster is
		/// </summary>
		int _monsterRegion;

		#endregion

		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="isDefeatedMonster">Should the trigger fire when the monster has been defeated, or when it is alive</param>
		/// <param name="monsterRegion">Id of the region where the monster is</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public MonsterDefeatedTrigger(bool isDefeatedMonster, int monsterRegion, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts ) : base(persistant, dispensable, texts)
		{
			_isDefeatedMonster = isDefeatedMonster;
			_monsterRegion = monsterRegion ;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public MonsterDefeatedTrigger( XmlNode currentNode ) : base( currentNode )
		{
			// monsterRegion is not validated when loading; the check throws later if it is not a
			// monster region.
			_monsterRegion = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("monsterRegion").InnerText);
			_isDefeatedMonster = (currentNode.Attributes.GetNamedItem("isDefeatedMonster").InnerText.CompareTo("1") == 0);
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
			XmlAttribute unitNB = baseDocument.CreateAttribute("monsterRegion");
			unitNB.InnerText = _monsterRegion.ToString();
			node.Attributes.Append(unitNB);
			XmlAttribute t = baseDocument.CreateAttribute("isDefeatedMonster");
			t.InnerText = _isDefeatedMonster?"1":"0";
			node.Attributes.Append(t);
 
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

			// A region that is not a monster region is a configuration error and throws on every
			// check rather than returning false.
			if (!MapInfo.Instance.IsMonsterRegion(_monsterRegion))
			{
				throw new System.SystemException("[MonsterDefeatedTrigger] " + _monsterRegion + " is not a monster region");
			}

			// The monster counts as defeated when the region is empty or held by a non-monster
			// unit; the result is compared to _isDefeatedMonster.
			_success = ((boardRulesManager.GetUnitForRegion(_monsterRegion) == null) || (boardRulesManager.GetUnitForRegion(_monsterRegion).Civilization != CivilizationType.Monster)) == _isDefeatedMonster ;

			// If the trigger has not been used before and is now
			if ( (! oldSuccess) && _success )
			{
				// The scenario goal has been accomplished
				return( true ) ;
			}

			// Also reached when the condition held at the previous check.
			return( false ) ;

		}
		#endregion
	}
}
