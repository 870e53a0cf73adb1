/*
 * Sets up a megalopolis scenario whose single step has one goal, an OwnedMegalopolisNumberTrigger
 * for the human civilization, and one defeat condition for when that civilization is wiped. The
 * board setup matches the capital scenario: each player's capital is claimed, built, upgraded
 * twice and given three buildings, and five generals go on the VDLM sale list. A hero army with
 * two Eclaireur units starts at the capital, and unused civilizations among the five listed get
 * barbarian armies. Dynamic capitals are left as they are. The XML constructor rebuilds the step
 * from _humanCivilization.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class ScenarioMegalopolis : Scenario, ISerializationViaXML
	{
		public ScenarioMegalopolis(Difficulty difficulty, BoardRulesManager boardRulesManager)
		: base(difficulty, "VictoryCondition/2/Name")
		{
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, null);
			_isFreeMode = true;
			_saveEnabled = true;
			foreach (Player player1 in boardRulesManager.BoardState.Players)
			{
				// Ownership of each player's capital is set first, then the city there is built
				// and upgraded twice. The hero army is placed on the same region at the end.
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
			// Civilizations in the list without a player get a barbarian army at their capital.
			// For example, with one player as Grece, the other four capitals receive one each.
			foreach (CivilizationType civ in civList)
			{
				if (boardRulesManager.BoardState.Players.Find(x => x.Civilization == civ) == null)
				{
					boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
				}
			}
            List<VisualGoalContainer> list = new List<VisualGoalContainer>();
            list.Add(new VisualGoalContainer("VictoryCondition/2/Description", false, 0));
            _currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), String.Empty, String.Empty, list, new List<VisualGoalContainer>(), String.Empty);
			SetEnteringWindowAsDisplayed();
			
			
			// The first entry of Players is taken as the human civilization for both the goal and
			// the defeat condition.
			CivilizationType humanCivilization = boardRulesManager.BoardState.Players[0].Civilization;
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/2/Description";
			// The arguments 5 and 4 are repeated unchanged in the XML constructor. A change to one
			// must be made to both so a loaded game keeps the same goal.
			step1.AddSingleGoal(new OwnedMegalopolisNumberTrigger(humanCivilization, 5, 4, false, false, null));
			step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));
			// Stored so the XML constructor can rebuild the goal and defeat condition for the same
			// civilization.
			_humanCivilization = humanCivilization;
			AddScenarioStep(step1);
		}

		public ScenarioMegalopolis(XmlNode currentNode)
		: base(currentNode)
		{
			Logger.Log("[ScenarioMegalopolis] creation via xml, node: " + currentNode.LocalName);
			// The human civilization is taken from the field as it stands after the base
			// constructor has run, not from any player list.
			CivilizationType humanCivilization = _humanCivilization;
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/2/Description";
			step1.AddSingleGoal(new OwnedMegalopolisNumberTrigger(humanCivilization, 5, 4, false, false, null));
			step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));
			AddScenarioStep(step1);
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Writes a "scenario" element whose type attribute is this class name.
			// ScenarioXMLCreation fills it before it is appended to upperNode.
			XmlNode newChild = baseDocument.CreateNode(XmlNodeType.Element, "scenario", String.Empty);
			XmlAttribute newAttribute = baseDocument.CreateAttribute("type");
			newAttribute.InnerText = "ScenarioMegalopolis";
			newChild.Attributes.Append(newAttribute);
			ScenarioXMLCreation(baseDocument, newChild);
			upperNode.AppendChild(newChild);
		}
	}
}
