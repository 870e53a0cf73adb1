/*
 * Sets up a timed domination scenario with the same board setup as the capital and megalopolis
 * scenarios. Its single step has one goal and one OR list of defeat conditions. The goal is a
 * TerritoryDominationAtTurnTrigger with the value 15 and true flags. The OR list holds a second
 * such trigger with false flags and a wiped-civilization trigger. The victory and entering windows
 * carry SpeedDating annex keys, and the XML constructor rebuilds the same step from
 * _humanCivilization.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class ScenarioSpeedDating : Scenario, ISerializationViaXML
	{
		public ScenarioSpeedDating(Difficulty difficulty, BoardRulesManager boardRulesManager)
		: base(difficulty, "VictoryCondition/1/Name")
		{
			// Unlike the other scenarios, which pass null, the victory window here receives an
			// annex key as its second argument.
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, "PlayerVictory/SpeedDating/Annexe");
			_isFreeMode = true;
			_saveEnabled = true;
			foreach (Player player1 in boardRulesManager.BoardState.Players)
			{
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player1.Civilization), player1.Civilization);
				City cityPlayer1 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player1.Civilization));
				cityPlayer1.Build();
				cityPlayer1.Upgrade();
				cityPlayer1.Upgrade();
				cityPlayer1.SetBuildingPresence(BuildingType.Caserne, true);
				cityPlayer1.SetBuildingPresence(BuildingType.Tir, true);
				cityPlayer1.SetBuildingPresence(BuildingType.Ecurie, true);
				VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General0(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General1(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General2(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General3(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General4(player1.Civilization));
				Hero heroPlayer = new Hero(player1.Civilization);
				Unit heroArmyPlayer = new Army("Hero " + 1, player1.Civilization);
				heroArmyPlayer.AddSubUnit(heroPlayer);
				heroArmyPlayer.AddSubUnit(new Eclaireur(player1.Civilization));
				heroArmyPlayer.AddSubUnit(new Eclaireur(player1.Civilization));
				boardRulesManager.BoardState.AddUnit(heroArmyPlayer, boardRulesManager.GetCapitalForCivilization(player1.Civilization));
			}
			CivilizationType[] civList = new CivilizationType[]
				{
					CivilizationType.Rome,
					CivilizationType.Egypte,
					CivilizationType.Carthage,
					CivilizationType.Grece,
					CivilizationType.Perse,
				};
			foreach (CivilizationType civ in civList)
			{
				if (boardRulesManager.BoardState.Players.Find(x => x.Civilization == civ) == null)
				{
					boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
				}
			}
            List<VisualGoalContainer> list = new List<VisualGoalContainer>();
            list.Add(new VisualGoalContainer("VictoryCondition/1/Description", false, 0));
            // The last argument carries the defeat annex key, where the other scenarios pass an
            // empty string.
            _currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), String.Empty, String.Empty, list, new List<VisualGoalContainer>(), "PlayerDefeat/SpeedDating/Annexe");

			SetEnteringWindowAsDisplayed();
			
			
			// The first entry of Players is treated as the human civilization for the goal and
			// both defeat triggers.
			CivilizationType humanCivilization = boardRulesManager.BoardState.Players[0].Civilization;
			
			_humanCivilization = humanCivilization;
			
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/1/Description";
			// The goal trigger and defeat trigger differ only in the two booleans after 15. Both
			// take the same civilization and value, and the XML constructor repeats them exactly.
			TerritoryDominationAtTurnTrigger trigger = new TerritoryDominationAtTurnTrigger(humanCivilization, 15, true, true, false, false, null);
			step1.AddSingleGoal(trigger);
			TerritoryDominationAtTurnTrigger defeatTrigger1 = new TerritoryDominationAtTurnTrigger(humanCivilization, 15, false, false, false, false, null);
			ScenarioBoardTrigger defeatTrigger2 = new CivilizationWipedTrigger(humanCivilization, false, false, null);

			// The two defeat triggers go in as one list through AddDefeatConditionORList. The
			// other scenarios use a single AddSingleDefeatCondition call instead.
			List<ScenarioGoal> list2 = new List<ScenarioGoal>();
			list2.Add(defeatTrigger1);
			list2.Add(defeatTrigger2);

			step1.AddDefeatConditionORList(list2);
			_humanCivilization = humanCivilization;
			
			AddScenarioStep(step1);
		}
		
		public ScenarioSpeedDating(XmlNode currentNode)
		: base(currentNode)
		{
			Logger.Log("[ScenarioSpeedDating] creation via xml, node: " + currentNode.LocalName);
			// The value is read after base(currentNode) has run, and every trigger below is
			// rebuilt for that civilization.
			CivilizationType humanCivilization = _humanCivilization;
			
			_humanCivilization = humanCivilization;
			
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/1/Description";
			// These arguments must stay identical to the setup constructor, or a loaded game would
			// test different conditions than a new one.
			TerritoryDominationAtTurnTrigger trigger = new TerritoryDominationAtTurnTrigger(humanCivilization, 15, true, true, false, false, null);
			step1.AddSingleGoal(trigger);

			TerritoryDominationAtTurnTrigger defeatTrigger1 = new TerritoryDominationAtTurnTrigger(humanCivilization, 15, false, false, false, false, null);
			ScenarioBoardTrigger defeatTrigger2 = new CivilizationWipedTrigger(humanCivilization, false, false, null);

			// The same two defeat triggers are grouped in the same order as in the setup
			// constructor.
			List<ScenarioGoal> list = new List<ScenarioGoal>();
			list.Add(defeatTrigger1);
			list.Add(defeatTrigger2);

			step1.AddDefeatConditionORList(list);

			AddScenarioStep(step1);
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Writes a "scenario" element with this class name as its type attribute.
			// ScenarioXMLCreation fills it before it is attached under upperNode.
			XmlNode newChild = baseDocument.CreateNode(XmlNodeType.Element, "scenario", String.Empty);
			XmlAttribute newAttribute = baseDocument.CreateAttribute("type");
			newAttribute.InnerText = "ScenarioSpeedDating";
			newChild.Attributes.Append(newAttribute);
			ScenarioXMLCreation(baseDocument, newChild);
			upperNode.AppendChild(newChild);
		}
	}
}
