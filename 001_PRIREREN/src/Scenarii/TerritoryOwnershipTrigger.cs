/*
 * Fires when a given region is held by one of a listed set of civilizations, or, if allowed, by no
 * one. The owner list is copied at construction and stored as an ownersList element of integer
 * civilization values, which is read back into a fresh list. Each check recomputes _success from
 * the region's current owner and returns true only on the call where it first becomes true.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
	public class TerritoryOwnershipTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		private List<CivilizationType> _validOwners;
		/// <summary>
		/// When true, an unowned region also satisfies the trigger.
		/// </summary>
		private bool _enableNoOwner;
		private int _regionID;
		
		/// <summary>
		/// Persistent by default, so once the success is reached it survives the region changing
		/// hands.
		/// </summary>
		public TerritoryOwnershipTrigger(List<CivilizationType> validOwners, bool enableNoOwners, int regionID,
		                               bool persistant = true, bool dispensable = true, List<Scenario.DialogDefinition> texts = null)  : base(persistant,dispensable,texts)
		{
			_validOwners = new List<CivilizationType>();
			// Elements are copied into a new list, so later changes to the caller's list do not
			// reach this trigger; a null list throws here.
			for (int i=0;i<validOwners.Count;i++)
				_validOwners.Add(validOwners[i]);
			_enableNoOwner = enableNoOwners;
			_regionID = regionID;
		}

		public TerritoryOwnershipTrigger(XmlNode currentNode) : base(currentNode)
		{
			_regionID = Convert.ToInt32(currentNode.Attributes.GetNamedItem("regionID").InnerText);
			_enableNoOwner = currentNode.Attributes.GetNamedItem("enableNoOwner").InnerText.CompareTo("1")==0;
			_validOwners = new List<CivilizationType>();
			XmlNode tmpNode=currentNode.SelectSingleNode("ownersList");
			for (XmlNode tmp=tmpNode.FirstChild; tmp!=null; tmp=tmp.NextSibling)
			{
				_validOwners.Add((PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(tmp.InnerText));
			}
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute regionIDAtt = baseDocument.CreateAttribute("regionID");
			regionIDAtt.InnerText = _regionID.ToString();
			nodeToAdd.Attributes.Append(regionIDAtt);
			XmlAttribute enableNoOwnerAtt = baseDocument.CreateAttribute("enableNoOwner");
			enableNoOwnerAtt.InnerText = _enableNoOwner?"1":"0";
			nodeToAdd.Attributes.Append(enableNoOwnerAtt);
			XmlNode ownersListNode=baseDocument.CreateNode(XmlNodeType.Element, "ownersList", string.Empty);
			for (int i=0;i<_validOwners.Count;i++)
			{
				XmlElement ownerNode=baseDocument.CreateElement("owner");
				ownerNode.InnerText=((int)_validOwners[i]).ToString();
				ownersListNode.AppendChild(ownerNode);
			}
			
			nodeToAdd.AppendChild(ownersListNode);
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			
			// A region whose owner's civilization is absent from _validOwners fails, and so does
			// an unowned region when _enableNoOwner is off; with an empty owner list, only the
			// unowned case can succeed.
			_success = ((((boardRulesManager.BoardState.OwnerForRegion(_regionID) == null)&&(_enableNoOwner))||
					(((boardRulesManager.BoardState.OwnerForRegion(_regionID) != null)&&(_validOwners.Contains(boardRulesManager.BoardState.OwnerForRegion(_regionID).Civilization))))))||
						(_success && _persistant);
			
			if ((!oldSuccess)&&(_success))
				return true;
			return false;
		}
	}

}
