#region using

using System.Collections.Generic;
using System.Xml;

using PRIREREN.Enums;
using PRIREREN.SubUnits;
#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, depending on the presence of an object at a region with the optionnal owner.
	/// </summary>
	public class ItemsBroughtBackAtRegionTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		#region members

		/// <summary>
		/// Id of the location where the item should be
		/// </summary>
		int _regionID;

		/// <summary>
		/// ID of the object checked for the trigger
		/// </summary>
		int _itemID;
		/// <summary>
		/// Unique number of the personnage that should own the item, 0 for any personnage
		/// </summary>
		ulong _itemOwner ;

		/// <summary>
		/// Owner's civilization owning the object
		/// </summary>
		CivilizationType _itemOwnerCivilization ;

		/// <summary>
		/// Do we check the capital of the civilization
		/// </summary>
		bool _capitalOnly ;

		#endregion

		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="regionID">position where the unit that should own the object is</param>
		/// <param name="itemID">Id of the object checked for the trigger</param>
		/// <param name="itemOwner">the personnage who should own it</param>
		/// <param name="itemOwnerCivilization">The civilization owning it</param>
		/// <param name="itemPossessionTest">When the object should be possessed to fire the trigger or when it shouldn't</param>
		/// <param name="capitalOnly">Do we check the capital of the civilization</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public ItemsBroughtBackAtRegionTrigger( int itemID, int regionID, bool capitalOnly, CivilizationType itemOwnerCivilization, Personnage itemOwner, bool itemPossessionTest, 
												bool persistant, bool dispensable,
												List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
		{
			_itemID = itemID;
			// A null owner is stored as 0, meaning any personnage.
			_itemOwner = (null == itemOwner) ? 0 : itemOwner.SubUnitCurrentUniqueNumber ;
			_regionID = regionID ;
			_capitalOnly = capitalOnly ;
			// The itemPossessionTest argument is neither stored nor saved; this trigger only tests
			// that the item is present.
			_itemOwnerCivilization = itemOwnerCivilization;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public ItemsBroughtBackAtRegionTrigger( XmlNode currentNode ) : base( currentNode )
		{
			_itemID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
			_regionID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
			_itemOwner = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("itemOwner").InnerText);
			_itemOwnerCivilization = (CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemOwnerCiv").InnerText) ;
			// capitalOnly is read as "1" only; any other text means the given regionID is used.
			_capitalOnly = (currentNode.Attributes.GetNamedItem("capitalOnly").InnerText.CompareTo("1") == 0);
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
			XmlAttribute unitsat = baseDocument.CreateAttribute("itemID");
			unitsat.InnerText = _itemID.ToString();
			node.Attributes.Append(unitsat);
			XmlAttribute unitNB = baseDocument.CreateAttribute("regionID");
			unitNB.InnerText = _regionID.ToString();
			node.Attributes.Append(unitNB);
			XmlAttribute unitOwner = baseDocument.CreateAttribute("itemOwner");
			unitOwner.InnerText = _itemOwner.ToString();
			node.Attributes.Append(unitOwner);
			XmlAttribute unitOwnerCiv = baseDocument.CreateAttribute("itemOwnerCiv");
			unitOwnerCiv.InnerText = ((int)_itemOwnerCivilization).ToString();
			node.Attributes.Append(unitOwnerCiv);
			XmlAttribute unitOnCap = baseDocument.CreateAttribute("capitalOnly");
			unitOnCap.InnerText = _capitalOnly?"1":"0";
			node.Attributes.Append(unitOnCap);
 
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

			// With capitalOnly set, regionID is ignored and the civilization's current capital is
			// checked instead, so the target follows the capital if it moves.
			int regionrequired = _capitalOnly ? boardRulesManager.GetCapitalForCivilization(_itemOwnerCivilization) : _regionID; 
			bool found = false ;
			// A region of 0 means no region to check, e.g. no capital returned, and the trigger
			// cannot be met; the unit and its personnage must both exist.
			if ( (regionrequired != 0) &&(boardRulesManager.GetUnitForRegion(regionrequired) != null)&& (boardRulesManager.GetUnitForRegion(regionrequired).GetPersonnage() != null))
			{
				Personnage peo = boardRulesManager.GetUnitForRegion(regionrequired).GetPersonnage() ;
				if ((peo.SubUnitCurrentUniqueNumber == _itemOwner) || ( 0 == _itemOwner))
				{
					// The personnage's civilization must also match, so a matching owner number
					// under another civilization does not count.
					if (peo.Civilization == _itemOwnerCivilization)
					{
						for(int i = 0;i<peo.ItemInventory.Length;i++)
						{
							if ( null != peo.ItemInventory[i])
							{
								if (peo.ItemInventory[i].ItemID == _itemID)
								{
									found = true ;
								}
							}
						}
					}
				}
			}


			// verifying the completion of the goal
			_success = found || (_success && _persistant);

			// If the trigger has not been used before and is now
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
