/*
 * Sets up a capital-control scenario. Every player gets a claimed capital that is built, upgraded
 * twice and given three buildings, plus five generals on the VDLM sale list and a hero army with
 * two Eclaireur units. Civilizations in the five-name list that no player uses get barbarian
 * armies at their capitals. The single step holds one ownership goal per listed capital and a
 * defeat condition for when the human civilization is wiped. The human is taken as the first
 * player and stored in _humanCivilization, which the XML constructor reads to rebuild the same
 * step in code.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class ScenarioCapitales : Scenario, ISerializationViaXML
	{
		public ScenarioCapitales(Difficulty difficulty, BoardRulesManager boardRulesManager)
		: base(difficulty, "VictoryCondition/4/Name")
		{
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, null);
			_saveEnabled = true;
			// Dynamic capitals are turned off here, as in the endless scenario, but not in the
			// megalopolis, speed or total scenarios.
			boardRulesManager.SetDynamicCapitals(false);
			_isFreeMode = true;
			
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
            list.Add(new VisualGoalContainer("VictoryCondition/4/Description", false, 0));
            _currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), String.Empty, String.Empty, list, new List<VisualGoalContainer>(), String.Empty);
			SetEnteringWindowAsDisplayed();

			
			// The first entry of Players is treated as the human civilization, and every goal and
			// the defeat condition below are built around it.
			CivilizationType humanCivilization = boardRulesManager.BoardState.Players[0].Civilization;
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/4/Description";
			// Adds one ownership goal for each capital in the fixed list. For the human's own
			// capital, the civilization list holds only the human and otherCivs stays false. For
			// any other capital, it holds the four remaining civilizations and otherCivs is true.
			// Example with human Rome: the Egypte capital gets [Rome, Carthage, Grece, Perse] with
			// true, and the Rome capital gets [Rome] with false.
			for (int i = 0; i < civList.Length; ++i)
			{
				int region = boardRulesManager.GetCapitalForCivilization(civList[i]);
				List<CivilizationType> civsToAccomplish = new List<CivilizationType>();
				bool otherCivs = false;
				if (civList[i] == humanCivilization)
				{
					civsToAccomplish.Add(humanCivilization); 
				}
				else
				{
					otherCivs = true;
					for (int j = 0; j < civList.Length; ++j)
					{
						if (civList[j] != civList[i])
						{
							civsToAccomplish.Add(civList[j]);
						}
					}
				}
				TerritoryOwnershipTrigger trigger = new TerritoryOwnershipTrigger(civsToAccomplish, otherCivs, region, false, false, null);
				step1.AddSingleGoal(trigger);
			}
			step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));
			// Stored in the field that the XML constructor reads its human civilization from.
			_humanCivilization = humanCivilization;
			AddScenarioStep(step1);
		}

		public ScenarioCapitales(XmlNode currentNode)
		: base(currentNode)
		{
			Logger.Log("[ScenarioCapitales] creation via xml, node: " + currentNode.LocalName);
			// This list must keep the same five civilizations in the same order as the setup
			// constructor, so the rebuilt step gets matching goals.
			CivilizationType[] civList = new CivilizationType[]
				{
					CivilizationType.Rome,
					CivilizationType.Egypte,
					CivilizationType.Carthage,
					CivilizationType.Grece,
					CivilizationType.Perse,
				};
			// The value is read after base(currentNode) has run, since the rebuilt goals depend on
			// it.
			CivilizationType humanCivilization = _humanCivilization;
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/4/Description";
			for (int i = 0; i < civList.Length; ++i)
			{
				// Capital regions come from MapInfo's initial positions here, because this
				// constructor has no BoardRulesManager to ask.
				int region = MapInfo.Instance.GetCapitalInitialPosition(civList[i]);
				List<CivilizationType> civsToAccomplish = new List<CivilizationType>();
				bool otherCivs = false;
				if (civList[i] == humanCivilization)
				{
					civsToAccomplish.Add(humanCivilization); 
				}
				else
				{
					otherCivs = true;
					for (int j = 0; j < civList.Length; ++j)
					{
						if (civList[j] != civList[i])
						{
							civsToAccomplish.Add(civList[j]);
						}
					}
				}
				TerritoryOwnershipTrigger trigger = new TerritoryOwnershipTrigger(civsToAccomplish, otherCivs, region, false, false, null);
				step1.AddSingleGoal(trigger);
			}
			step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));
			AddScenarioStep(step1);
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Writes a "scenario" element with this class name as its type attribute.
			// ScenarioXMLCreation fills it before it is appended to upperNode.
			XmlNode newChild = baseDocument.CreateNode(XmlNodeType.Element, "scenario", String.Empty);
			XmlAttribute newAttribute = baseDocument.CreateAttribute("type");
			newAttribute.InnerText = "ScenarioCapitales";
			newChild.Attributes.Append(newAttribute);
			ScenarioXMLCreation(baseDocument, newChild);
			upperNode.AppendChild(newChild);
		}
	}
}
