#region using

using System.Collections.Generic;
using System.Xml;

using PRIREREN.Enums;
using PRIREREN.SubUnits;
#endregion

namespace PRIREREN.Scenarii
{
	/// <summary> 
	/// This class describes a tigger for a scenario, depending on the possession of an object by a civilization with the optionnal owner.
	/// </summary>
	public class ItemPossessionTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		#region members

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
		/// The sense of the test to perform
		/// </summary>
		bool _itemPossessionTest ;

		#endregion

		#region construction

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="itemID">Id of the object checked for the trigger</param>
		/// <param name="itemOwner">the personnage who should own it</param>
		/// <param name="itemOwnerCivilization">The civilization owning it</param>
		/// <param name="itemPossessionTest">When the object should be possessed to fire the trigger or when it shouldn't</param>
		/// <param name="persistant">Should the trigger check more than one time the success of the player?</param>
		/// <param name="dispensable">Is the trigger dispensable?</param>
		/// <param name="texts">The texts to be displayed should the trigger be fired</param>
		public ItemPossessionTrigger( int itemID, Personnage itemOwner, CivilizationType itemOwnerCivilization, bool itemPossessionTest, 
										bool persistant, bool dispensable = true,
										List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
		{
			_itemID = itemID;
			// A null owner is stored as 0, which the check treats as "any personnage of the
			// civilization".
			_itemOwner = (null == itemOwner) ? 0 : itemOwner.SubUnitCurrentUniqueNumber ;
			_itemPossessionTest = itemPossessionTest;
			_itemOwnerCivilization = itemOwnerCivilization;
		}

		/// <summary>
		/// Construct a trigger given its matching XML node
		/// </summary>
		/// <param name="currentNode">the XML node</param>
		public ItemPossessionTrigger( XmlNode currentNode ) : base( currentNode )
		{
			_itemID = System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemID").InnerText);
			_itemOwner = System.Convert.ToUInt64(currentNode.Attributes.GetNamedItem("itemOwner").InnerText);
			// The civilization is saved as its integer value, so changing the enum order changes
			// the meaning of saved triggers.
			_itemOwnerCivilization = (CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("itemOwnerCiv").InnerText) ;
			_itemPossessionTest = (currentNode.Attributes.GetNamedItem("itemPossessionTest").InnerText.CompareTo("1") == 0);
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
			XmlAttribute itemid = baseDocument.CreateAttribute("itemID");
			itemid.InnerText = _itemID.ToString();
			node.Attributes.Append(itemid);
			XmlAttribute itemOwner = baseDocument.CreateAttribute("itemOwner");
			itemOwner.InnerText = _itemOwner.ToString();
			node.Attributes.Append(itemOwner);
			XmlAttribute itemOwnerCiv = baseDocument.CreateAttribute("itemOwnerCiv");
			itemOwnerCiv.InnerText = ((int)_itemOwnerCivilization).ToString();
			node.Attributes.Append(itemOwnerCiv);
            XmlAttribute itemPossessionTest = baseDocument.CreateAttribute("itemPossessionTest");
			itemPossessionTest.InnerText = _itemPossessionTest?"1":"0";
			node.Attributes.Append(itemPossessionTest);
 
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
			// True if at least one matching personnage holds the item; the scan goes on through
			// every unit even after a match.
			bool found = false ;

			Unit [] units = boardRulesManager.BoardState.Units ;
			foreach(Unit un in units)
			{
				// Only units of the required civilization are searched, whatever the owner number
				// says.
				if (un.Civilization == _itemOwnerCivilization)
				{
					Personnage peo = un.GetPersonnage() ;
					if ( null != peo)
					{
						// An owner number of 0 accepts any personnage; otherwise only the one with
						// that unique number.
						if ( (peo.SubUnitCurrentUniqueNumber == _itemOwner) || ( 0 == _itemOwner))
						{
							for(int i = 0;i<peo.ItemInventory.Length;i++)
							{
								// Empty inventory slots are null and are skipped.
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
			}


			// verifying the completion of the goal
			_success = (found == _itemPossessionTest) || (_success && _persistant);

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
