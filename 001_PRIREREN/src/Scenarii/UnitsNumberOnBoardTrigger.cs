/*
 * Fires when the number of units of one civilization and one exact class on the board is at most,
 * or at least, a target. The class is kept as its simple name, which is what the XML testedType
 * attribute stores, and each unit's runtime type name is compared against it. Each check updates
 * _success and returns true only on the call where it first becomes true.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN;

namespace PRIREREN.Scenarii
{
	public class UnitsNumberOnBoardTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		
		private int _desiredUnitsNumber;
		/// <summary>
		/// True means at most _desiredUnitsNumber units and false means at least that many; both
		/// bounds are inclusive.
		/// </summary>
		private bool _lessThan;
		private CivilizationType _owner;
		private string _testedType;
		
		public UnitsNumberOnBoardTrigger(int desiredShipNumber, bool lessThan, Type testedUnitType, CivilizationType owner, 
		                                  bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts)  : base(persistant,dispensable,texts)
		{
			_desiredUnitsNumber = desiredShipNumber;
			_owner = owner;
			_lessThan = lessThan;
			// Only the simple name is kept, so classes that share a name in different namespaces
			// are not told apart.
			_testedType = testedUnitType.Name;
		}

		public UnitsNumberOnBoardTrigger(XmlNode currentNode) : base(currentNode)
		{
			_desiredUnitsNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("desiredUnitsNumber").InnerText);
			_owner = (PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			_lessThan = currentNode.Attributes.GetNamedItem("lessThan").InnerText.CompareTo("1")==0;
			_testedType = currentNode.Attributes.GetNamedItem("testedType").InnerText;
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute desiredUnitsNumberAtt = baseDocument.CreateAttribute("desiredUnitsNumber");
			desiredUnitsNumberAtt.InnerText = _desiredUnitsNumber.ToString();
			nodeToAdd.Attributes.Append(desiredUnitsNumberAtt);
			XmlAttribute ownerAtt = baseDocument.CreateAttribute("owner");
			ownerAtt.InnerText = ((int)_owner).ToString();
			nodeToAdd.Attributes.Append(ownerAtt);
			XmlAttribute lessThanAtt = baseDocument.CreateAttribute("lessThan");
			lessThanAtt.InnerText = _lessThan?"1":"0";
			nodeToAdd.Attributes.Append(lessThanAtt);
			XmlAttribute testedTypeAtt = baseDocument.CreateAttribute("testedType");
			testedTypeAtt.InnerText = _testedType;
			nodeToAdd.Attributes.Append(testedTypeAtt);
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			int shipsCount=0;
			Unit[] units = boardRulesManager.BoardState.Units;
			
			for (int i=0;i<units.Length;i++)
			{
				// Matching is on the exact runtime class name, so a unit of a subclass of the
				// tested type is not counted.
				if ((units[i].Civilization == _owner)&&(units[i].GetType().Name.CompareTo(_testedType)==0))
				{
					shipsCount++;
				}
			}

			// With target 2 and _lessThan true, counts 0, 1 and 2 succeed and 3 fails; with
			// _lessThan false, counts of 2 and above succeed.
			_success = ((_success && _persistant) || ((_lessThan)?(shipsCount<=_desiredUnitsNumber):(shipsCount>=_desiredUnitsNumber)));
				
			if ((!oldSuccess)&&(_success))
				return true;
			return false;
		}
	}

}
