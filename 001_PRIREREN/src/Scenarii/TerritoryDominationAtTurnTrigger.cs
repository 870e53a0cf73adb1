/*
 * From a given turn on, decides whether a civilization leads every other player in land regions,
 * and fires either on that lead or on its loss. The owner's count from the board state seeds the
 * running maximum. Each other player's non-sea regions are then counted, and that player may take
 * over the lead. The check returns true only on the call where success first becomes true.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN;

namespace PRIREREN.Scenarii
{
	public class TerritoryDominationAtTurnTrigger : ScenarioBoardTrigger, ISerializationViaXML
	{
		private CivilizationType _owner;
		private int _turnNumber;
		/// <summary>
		/// When true, a tie with the owner still counts as the owner dominating; when false, a tied
		/// challenger takes the lead.
		/// </summary>
		private bool _asMuchTerritoriesIsDomination;
		/// <summary>
		/// True fires when the owner is the leader; false fires when someone else is.
		/// </summary>
		private bool _dominateForSuccess;
		
		public TerritoryDominationAtTurnTrigger(PRIREREN.Enums.CivilizationType owner, int turnNumber, bool asMuchTerritoriesIsDomination, bool dominateToSuccess,
		                                        bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts)  : base(persistant,dispensable,texts)
		{
			_owner = owner;
			_turnNumber = turnNumber;
			_asMuchTerritoriesIsDomination = asMuchTerritoriesIsDomination;
			_dominateForSuccess = dominateToSuccess;
		}

		public TerritoryDominationAtTurnTrigger(XmlNode currentNode) : base(currentNode)
		{
			_turnNumber = Convert.ToInt32(currentNode.Attributes.GetNamedItem("turnNumber").InnerText);
			_owner = (PRIREREN.Enums.CivilizationType)System.Convert.ToInt32(currentNode.Attributes.GetNamedItem("owner").InnerText);
			_asMuchTerritoriesIsDomination = currentNode.Attributes.GetNamedItem("asMuchTerritoriesIsDomination").InnerText.CompareTo("1")==0;
			_dominateForSuccess = currentNode.Attributes.GetNamedItem("dominateForSuccess").InnerText.CompareTo("1")==0;
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode nodeToAdd=baseDocument.CreateNode(XmlNodeType.Element, "scenarioTrigger", string.Empty);
			this.scenarioTriggerXMLCreation(baseDocument, nodeToAdd);
			XmlAttribute turnNumberAtt = baseDocument.CreateAttribute("turnNumber");
			turnNumberAtt.InnerText = _turnNumber.ToString();
			nodeToAdd.Attributes.Append(turnNumberAtt);
			XmlAttribute ownerAtt = baseDocument.CreateAttribute("owner");
			ownerAtt.InnerText = ((int)_owner).ToString();
			nodeToAdd.Attributes.Append(ownerAtt);
			XmlAttribute asMuchTerritoriesIsDominationAtt = baseDocument.CreateAttribute("asMuchTerritoriesIsDomination");
			asMuchTerritoriesIsDominationAtt.InnerText = _asMuchTerritoriesIsDomination?"1":"0";
			nodeToAdd.Attributes.Append(asMuchTerritoriesIsDominationAtt);
			XmlAttribute dominateForSuccessAtt = baseDocument.CreateAttribute("dominateForSuccess");
			dominateForSuccessAtt.InnerText = _dominateForSuccess?"1":"0";
			nodeToAdd.Attributes.Append(dominateForSuccessAtt);
			upperNode.AppendChild(nodeToAdd); 
			
		}
		
		
		
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool oldSuccess = _success;
			int maxTerritories = boardRulesManager.BoardState.RegionCountForCivilization(_owner);
			// Starts as the owner, so if there is no other player, or no one reaches the owner's
			// count, the owner is the leader.
			CivilizationType bestChallenger = _owner;
 			foreach (Player player in boardRulesManager.BoardState.Players)
			{
 				if (player.Civilization != _owner)
				{
					int tmpTerritories=0;
					// Regions are counted from 1 through RegionCount inclusive, skipping seas, and
					// ownership is compared by Player reference.
					for (int j=1;j<=MapInfo.Instance.RegionCount;j++)
					{
					    if ((!MapInfo.Instance.IsSea(j)) && (boardRulesManager.BoardState.OwnerForRegion(j)==player))
						{
							tmpTerritories++;
						}
					}
 					
 					// Take the owner at 6 regions and a challenger at 6. If
 					// _asMuchTerritoriesIsDomination is true, 6>6 fails and the owner stays best;
 					// if false, 6>=6 holds and the challenger takes over. The maximum rises each
 					// time a challenger wins, so a later player must beat the new leader, not the
 					// owner.
 					if ((_asMuchTerritoriesIsDomination)?tmpTerritories>maxTerritories:tmpTerritories>=maxTerritories)
 					{
 						maxTerritories = tmpTerritories;
						bestChallenger = player.Civilization;
 					}
				}
 				
 			}
	
			// With _persistant set, a reached success is kept; otherwise _success is recomputed on every
			// check and drops back to false whenever the condition fails. Before _turnNumber it is always false.
			_success = (_persistant && oldSuccess) || ((boardRulesManager.BoardState.CurrentTurn >= _turnNumber) && ((_dominateForSuccess)?(bestChallenger==_owner):(bestChallenger!=_owner)));
			
			if ((!oldSuccess )&&(_success))
				return true;
			return false;
		}
	}

}
