/*
 * Fires when the number of regions held by a civilization crosses a threshold, optionally counting
 * only city sites. CheckForBoardTriggerValidity scans the region indices through the board state
 * and builds the count. It then compares the count to the target in the direction set by
 * _moreOrAsMuchThan. The result feeds _success, and true is returned only when _success first
 * switches on.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class TerritoriesOwnedNumberTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		private int _desiredTerritoriesNumber;
		private CivilizationType _owner;
		private bool _cityTerritoriesOnly;
		/// <summary>
		/// True asks for at least _desiredTerritoriesNumber regions; false asks for fewer than
		/// that.
		/// </summary>
		private bool _moreOrAsMuchThan;
		
		public TerritoriesOwnedNumberTrigger(int desiredTerritoriesNumber, bool onlyCityTerritories, bool moreOrAsMuchThan, CivilizationType owner, 
		                                     bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts)  : base(persistant,dispensable,texts)
		{
			_desiredTerritoriesNumber = desiredTerritoriesNumber;
			_owner = owner;
			_moreOrAsMuchThan = moreOrAsMuchThan;
			_cityTerritoriesOnly = onlyCityTerritories;
		}

		public TerritoriesOwnedNumberTrigger(XmlNode currentNode) : base(currentNode)
		{
			_desiredTerritoriesNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredTerritoriesNumber").InnerText);
			_owner = (PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			// The flag is stored under the attribute name moreOrAsMuch, not under the field's
			// name.
			_moreOrAsMuchThan = currentNode.Attributes.GetNamedItem("moreOrAsMuch").InnerText.CompareTo("1")==0;
			_cityTerritoriesOnly = currentNode.Attributes.GetNamedItem("cityTerritoriesOnly").InnerText.CompareTo("1")==0;
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute territoriesNumberAtt = baseDocument.CreateAttribute("desiredTerritoriesNumber");
			territoriesNumberAtt.InnerText = _desiredTerritoriesNumber.ToString();
			nodeToAdd.Attributes.Append(territoriesNumberAtt);
			XmlAttribute ownerAtt = baseDocument.CreateAttribute("owner");
			ownerAtt.InnerText = ((int)_owner).ToString();
			nodeToAdd.Attributes.Append(ownerAtt);
			XmlAttribute moreOrAsMuch = baseDocument.CreateAttribute("moreOrAsMuch");
			moreOrAsMuch.InnerText = _moreOrAsMuchThan?"1":"0";
			nodeToAdd.Attributes.Append(moreOrAsMuch);
			XmlAttribute cityTerritoriesOnly = baseDocument.CreateAttribute("cityTerritoriesOnly");
			cityTerritoriesOnly.InnerText = _cityTerritoriesOnly?"1":"0";
			nodeToAdd.Attributes.Append(cityTerritoriesOnly);
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			bool finalSuccess=false;
			int territoriesCount=0;
			for (int i=0;i<=MapInfo.Instance.RegionCount;i++)
			{
				if ((boardRulesManager.BoardState.OwnerForRegion(i)!=null)&&(boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner))
				{
					// With _cityTerritoriesOnly off, every owned region counts; with it on, only
					// owned regions that MapInfo marks as city sites count.
					if (((MapInfo.Instance.IsCitySite(i))&&(_cityTerritoriesOnly))||(!_cityTerritoriesOnly))
						territoriesCount++;
				}
			}
			
			// Comparing the test result against the flag picks the direction. With target 5 and
			// the flag false, a count of 3 gives (3>=5)==false, which is true, so success here
			// means fewer than 5; a count of 5 gives false.
			finalSuccess = (territoriesCount>=_desiredTerritoriesNumber)==_moreOrAsMuchThan;
			
			_success = finalSuccess || (_success && _persistant);
			if ((!oldSuccess)&&(_success))
				return true;
			return false;
		}
	}
}
