/*
 * Fires when a unit of a given civilization on a given territory holds at least one sub-unit of a
 * chosen kind. The kind is kept as a list of simple type names, so it survives XML round trips,
 * and it is compared against each sub-unit's runtime type name. Each check returns true only on
 * the call where success first turns on.
 */
using System;
using System.Collections.Generic;
using System.Xml;


namespace PRIREREN.Scenarii
{
	public class SubUnitTypePresenceAtTerritoryTrigger : ScenarioBoardTrigger
	{
		private List<string> _subUnitType;
		private PRIREREN.Enums.CivilizationType _owner;
		private int _territory;
		
		public SubUnitTypePresenceAtTerritoryTrigger(Type type, PRIREREN.Enums.CivilizationType owner, int territory, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null)  : base(persistant,dispensable,texts)
		{
			// Fixed list of sub-unit classes that is scanned for subclasses of the requested type;
			// a class missing from this list is never matched through inheritance.
			Type[] tmpTypes={typeof(PRIREREN.SubUnits.Infanterie),typeof(PRIREREN.SubUnits.Cavalerie),typeof(PRIREREN.SubUnits.Assassin),
				typeof(PRIREREN.SubUnits.Artillerie),typeof(PRIREREN.SubUnits.Tir),typeof(PRIREREN.SubUnits.Mythique),typeof(PRIREREN.SubUnits.Pretre),
				typeof(PRIREREN.SubUnits.Eclaireur),typeof(PRIREREN.SubUnits.Special),typeof(PRIREREN.SubUnits.Hero),typeof(PRIREREN.SubUnits.General0),typeof(PRIREREN.SubUnits.General1),
				typeof(PRIREREN.SubUnits.General2),typeof(PRIREREN.SubUnits.General3),typeof(PRIREREN.SubUnits.General4),typeof(PRIREREN.SubUnits.Monster)};
			
			
			
			_subUnitType = new List<string>();
			// IsSubclassOf is false for the type itself, so its own name is added here first; a
			// type that also appears in tmpTypes is therefore not listed twice.
			_subUnitType.Add(type.Name);
			
			foreach (Type ttmp in tmpTypes)
			{
				if (ttmp.IsSubclassOf(type))
				{
					_subUnitType.Add(ttmp.Name);
				}
				
			}
		
			
			_territory = territory;
			_owner = owner;
		}

		public SubUnitTypePresenceAtTerritoryTrigger(XmlNode currentNode) : base(currentNode)
		{
			_territory = Convert.ToInt32(currentNode.Attributes.GetNamedItem("territory").InnerText);
			_owner = (PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			_subUnitType = new List<string>();
			
			XmlNode tmpNode=currentNode.SelectSingleNode("SUTypes");
			// Every child of SUTypes is read as a type name, whatever its element name; a missing
			// SUTypes node makes this throw.
			for (XmlNode tmp=tmpNode.FirstChild;tmp!=null;tmp=tmp.NextSibling)
			{
				_subUnitType.Add(tmp.InnerText);
			}
			
			
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute territoryAtt = baseDocument.CreateAttribute("territory");
			territoryAtt.InnerText = _territory.ToString();
			nodeToAdd.Attributes.Append(territoryAtt);
			XmlAttribute ownerAtt = baseDocument.CreateAttribute("owner");
			ownerAtt.InnerText = ((int)_owner).ToString();
			nodeToAdd.Attributes.Append(ownerAtt);
			
			XmlNode subUnitTypes=baseDocument.CreateNode(XmlNodeType.Element,"SUTypes",string.Empty);
			for (int i=0;i<_subUnitType.Count;i++)
			{
				XmlElement element = baseDocument.CreateElement("type");
				element.InnerText = _subUnitType[i];
				subUnitTypes.AppendChild(element);
			}
			
			nodeToAdd.AppendChild(subUnitTypes);
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			bool finalSuccess = false;
			
			Unit u = boardRulesManager.GetUnitForRegion(_territory);
			
			if ((u!=null)&&(u.Civilization == _owner))
			{
				// Names are compared with case taken into account; a sub-unit whose class derives
				// from a listed type but is not itself listed does not match.
				finalSuccess = u.SubUnits.Exists( (subUnit) => _subUnitType.Exists( (typeName) => (typeName.CompareTo(subUnit.GetType().Name)==0)));
				
			}
			
			_success = finalSuccess || (_success && _persistant);
			if ((!oldSuccess)&&(_success))
				return true;
			return false;		
		}
	}
}
