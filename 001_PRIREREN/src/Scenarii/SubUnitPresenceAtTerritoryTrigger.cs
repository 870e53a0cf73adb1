/*
 * Fires when a given sub-unit stands on a territory, or, if no sub-unit is given, when a unit of a
 * given civilization holds it. The target comes from the constructor or the XML reader.
 * CheckForBoardTriggerValidity is then called repeatedly; it updates _success and returns true
 * only on the call where _success first turns true. Values are written back as attributes of a
 * scenarioTrigger element, after the common trigger data.
 */
using System;
using System.Xml;
using System.Collections.Generic;


namespace PRIREREN.Scenarii
{
	public class SubUnitPresenceAtTerritoryTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		/// <summary>
		/// Unique number of the sub-unit to follow; 0 means none was given, and the check then
		/// falls back to whether _owner holds the territory.
		/// </summary>
		private ulong _subUnit;
		private PRIREREN.Enums.CivilizationType _owner;
		private int _territory;
		
		private bool _testForSea;
		
		
		public SubUnitPresenceAtTerritoryTrigger(SubUnit subUnit, PRIREREN.Enums.CivilizationType owner, int territory, bool testForSea = false,
		                                         bool persistant = false, bool dispensable = true, List<Scenario.DialogDefinition> texts = null)  : base(persistant,dispensable,texts)
		{
			_subUnit = (subUnit == null)?0:subUnit.SubUnitCurrentUniqueNumber;
			_territory = territory;
			_owner = owner;
			_testForSea = testForSea;
		}

		public SubUnitPresenceAtTerritoryTrigger(XmlNode currentNode) : base(currentNode)
		{
			_territory = Convert.ToInt32(currentNode.Attributes.GetNamedItem("territory").InnerText);
			_subUnit = Convert.ToUInt64(currentNode.Attributes.GetNamedItem("subUnit").InnerText);
			_owner = (PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			// Only the exact text "1" reads as true; "0", "true" or any other text reads as false.
			_testForSea = currentNode.Attributes.GetNamedItem("testForSea").InnerText.CompareTo("1")==0;
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute territoryAtt = baseDocument.CreateAttribute("territory");
			territoryAtt.InnerText = _territory.ToString();
			nodeToAdd.Attributes.Append(territoryAtt);
			XmlAttribute subUnitAtt = baseDocument.CreateAttribute("subUnit");
			subUnitAtt.InnerText = _subUnit.ToString();
			nodeToAdd.Attributes.Append(subUnitAtt);
			XmlAttribute ownerAtt = baseDocument.CreateAttribute("owner");
			ownerAtt.InnerText = ((int)_owner).ToString();
			nodeToAdd.Attributes.Append(ownerAtt);
			XmlAttribute testForSeaAtt = baseDocument.CreateAttribute("testForSea");
			testForSeaAtt.InnerText = _testForSea?"1":"0";
			nodeToAdd.Attributes.Append(testForSeaAtt);
			
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			bool finalSuccess = false;
			
			if (_subUnit != 0)
			{
				SubUnit tmpSubUnit = boardRulesManager.GetSubUnitOnBoardFromID(_subUnit);
				if (tmpSubUnit != null)
				{
					Unit tmpUnit = boardRulesManager.GetSubUnitUnit(tmpSubUnit);
					if (tmpUnit != null)
					{					
						int targetRegionID = boardRulesManager.GetRegionForUnit(tmpUnit);
						// There are three ways to succeed: the unit's region equals _territory;
						// _territory is 0 and sea testing is off, so any region counts; or sea
						// testing is on and the region is a sea. With _territory 0 and _testForSea
						// true, a unit in a land region fails. _owner plays no part in this
						// branch.
						if ((targetRegionID == _territory)||((_territory==0)&&!_testForSea)||((_testForSea)&&(MapInfo.Instance.IsSea(targetRegionID))))
							finalSuccess = true;
					}
				}
			}
			else
			{
				finalSuccess = (boardRulesManager.GetUnitForRegion(_territory) != null)&&(boardRulesManager.GetUnitForRegion(_territory).Civilization == _owner);		
			}
			
			// A persistent trigger keeps a success once it is reached; a non-persistent one
			// follows the current board.
			_success = finalSuccess || (_success && _persistant);
			if ((!oldSuccess)&&(_success))
				return true;
			return false;
		}
	}

}
