using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Items;

namespace PRIREREN
{
	/// <summary>
	/// A civilization's trader: a list of generals offered for sale and an item inventory, kept in
	/// XML under a "VDLM" node.
	/// </summary>
	public class VDLM : ISerializationViaXML
	{
		// ------------------------------------------------------------------
		// MEMBERS VARIABLES
		// ------------------------------------------------------------------
		private PRIREREN.Enums.CivilizationType _civilization;
		private List<PRIREREN.SubUnits.General> _generalToSoldList = new List<PRIREREN.SubUnits.General>();
		private List<Item> _inventory = new List<Item>();
		
		// ------------------------------------------------------------------
		// INITIALIZATION
		// ------------------------------------------------------------------
		
		public VDLM(PRIREREN.Enums.CivilizationType civilization)
		{
			_civilization = civilization;

			// default
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(49));
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(47));
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(44));
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(42));
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(41));
			InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(37));
		}
		
		// ------------------------------------------------------------------
		// INITIALIZATION VIA XML
		// ------------------------------------------------------------------
		/// <summary>
		/// This function was made to init the vdlm through a xml file
		/// </summary>
		/// <param name="currentNode">
		/// A <see cref="XmlNode"/>
		/// </param>
		public VDLM(XmlNode currentNode)
		{
			Logger.Log("[VDLM] creation via xml, node: "+currentNode.LocalName);
			_civilization = (PRIREREN.Enums.CivilizationType)Convert.ToInt32(currentNode.Attributes.GetNamedItem("civ").InnerText);
			
			// extraction of the general list
			XmlNode generalListNode = currentNode.SelectSingleNode("generals");
			for(XmlNode subUnitIter = generalListNode.FirstChild; subUnitIter != null; subUnitIter = subUnitIter.NextSibling)
			{
				if( subUnitIter.LocalName.CompareTo("subUnit") == 0)
				{
					string type = subUnitIter.Attributes.GetNamedItem("type").InnerText;
					
					PRIREREN.SubUnits.General subUnitToAdd = null;
					// general
					if(type.CompareTo("General0") == 0)
						subUnitToAdd = new PRIREREN.SubUnits.General0(subUnitIter);
					// armorbearer
					else if(type.CompareTo("General1") == 0)
						subUnitToAdd = new PRIREREN.SubUnits.General1(subUnitIter);
					// magister
					else if(type.CompareTo("General2") == 0)
						subUnitToAdd = new PRIREREN.SubUnits.General2(subUnitIter);
					// guard
					else if(type.CompareTo("General3") == 0)
						subUnitToAdd = new PRIREREN.SubUnits.General3(subUnitIter);
					// principe
					else if(type.CompareTo("General4") == 0)
						subUnitToAdd = new PRIREREN.SubUnits.General4(subUnitIter);
					else
						throw new Exception("[vdlm] unknown general type for xml loading: "+type);
					_generalToSoldList.Add(subUnitToAdd);
				}
			}
			
			// extraction of the item list
			XmlNode itemListNode = currentNode.SelectSingleNode("items");
			for(XmlNode itemIter = itemListNode.FirstChild; itemIter != null; itemIter = itemIter.NextSibling)
			{
				if( itemIter.LocalName.CompareTo("item") == 0)
				{
					PRIREREN.Items.Item itemToAdd = null;
					string type = itemIter.Attributes.GetNamedItem("type").InnerText;
					
					// item
					if(type.CompareTo("Item") == 0)
						itemToAdd = new PRIREREN.Items.Item(itemIter);
					else
						throw new Exception("[vdlm] unknown item type for xml loading: "+type);
					_inventory.Add(itemToAdd);
				}
			}
		}
		
		// ------------------------------------------------------------------
		// PUBLIC READ ONLY PROPERTY
		// ------------------------------------------------------------------

		public PRIREREN.Enums.CivilizationType Civilization
		{
			get{ return _civilization;}
		}
		
		public List<PRIREREN.SubUnits.General> GeneralToSoldList
		{
			get{ return _generalToSoldList;}
		}

		public List<Item> Inventory
		{
			get{ return _inventory;}
		}

		// name for the place where included in the localization file
		public string Name
		{
			get{ return LocalizationManager.Instance.GetString(NamePath);}
		}

		public string NamePath
		{
			// This key is used both to look up the name and by anyone who needs the raw
			// localization key.
			get{ return "VDLM/"+_civilization + "/Name";}
		}

		// description
		public string Description
		{
			get{ return LocalizationManager.Instance.GetString("VDLM/"+_civilization + "/Description");}
		}
		
		// ------------------------------------------------------------------
		// SERIALIZATION METHOD
		// ------------------------------------------------------------------
		
		public void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode localNode = baseDocument.CreateNode(XmlNodeType.Element,"VDLM", string.Empty);
			
			//specific attributes
			XmlAttribute civAttribute = baseDocument.CreateAttribute("civ");
			civAttribute.InnerText = ((int)_civilization).ToString();
			localNode.Attributes.Append(civAttribute);



			// general list
			XmlNode generalListNode = baseDocument.CreateNode(XmlNodeType.Element,"generals", string.Empty);
			
			foreach(PRIREREN.SubUnits.General generalIter in _generalToSoldList)
			{
				generalIter.StaticXMLConvert(baseDocument, generalListNode);
			}
			
			localNode.AppendChild(generalListNode);


			// item list
			XmlNode itemListNode = baseDocument.CreateNode(XmlNodeType.Element,"items", string.Empty);
			
			foreach(Item itemIter in _inventory)
			{
				itemIter.StaticXMLConvert(baseDocument, itemListNode);
			}
			
			localNode.AppendChild(itemListNode);
			
			upperNode.AppendChild(localNode);		
		}

		// ------------------------------------------------------------------
		// BUY GENERAL TO VDLM
		// ------------------------------------------------------------------
		/// <summary>
		/// This function was made to remove the chosen general from the list
		/// of available generals
		/// </summary>
		/// <param name="chosenGeneral">
		/// A <see cref="General"/>
		/// </param>
		public void BuyGeneralToVDLM(PRIREREN.SubUnits.General chosenGeneral)
		{
			if(!_generalToSoldList.Contains(chosenGeneral))
				throw new Exception("[VDLM] tried to bought a general who wasn't owned by this vdlm");
			
			// this should not happen
			if(_generalToSoldList.Count > 5)
				throw new Exception("[VDLM] this VDLM has a corrupted available generals list");
			
			_generalToSoldList.Remove(chosenGeneral);
		}

		// ------------------------------------------------------------------
		// INSERT ITEM IN INVENTORY
		// ------------------------------------------------------------------
		/// <summary>
		/// This member function was made to simply insert any items in the
		/// vdlm inventory.
		/// </summary>
		/// <param name="item"></param>
		public void InsertItemInInventory(Item item)
		{
			_inventory.Add(item);
		}

		
		// ------------------------------------------------------------------
		// RANDOM GENERAL
		// ------------------------------------------------------------------
		/// <summary>
		/// This method was made to return a randomly chosen general from the list
		/// </summary>
		/// <returns>
		/// A <see cref="General"/>
		/// </returns>
		public PRIREREN.SubUnits.General GetRandomGeneralFromVDLM()
		{
			if(_generalToSoldList.Count <= 0)
				throw new Exception("[VDLM] no general available for free distribution");
			
			// Returns the general without removing it from the list. Calling BuyGeneralToVDLM is
			// what takes it off.
			PRIREREN.SubUnits.General generalChosen = _generalToSoldList[RandomGenerator.Instance.Next(_generalToSoldList.Count)];
			
			return generalChosen;
		}
	}
}
