/*
 * Sets up a total-conquest scenario with a lighter start. Each player's capital is claimed and
 * built but not upgraded or given buildings, and the hero army holds a single Eclaireur. Generals
 * and barbarian armies are set up as in the other scenarios. The single step has one ownership
 * goal for every land region, each accepting only the human civilization, plus a defeat condition
 * for when that civilization is wiped. The XML constructor rebuilds the same goals from
 * _humanCivilization and MapInfo.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class ScenarioTotale : Scenario, ISerializationViaXML
	{
		public ScenarioTotale(Difficulty difficulty, BoardRulesManager boardRulesManager)
		: base(difficulty, "VictoryCondition/0/Name")
		{
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, null);
			_isFreeMode = true;
			_saveEnabled = true;
			foreach (Player player1 in boardRulesManager.BoardState.Players)
			{
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player1.Civilization), player1.Civilization);
				City cityPlayer1 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player1.Civilization));
				// Only Build is called. No Upgrade or SetBuildingPresence calls follow, unlike the
				// other scenarios.
				cityPlayer1.Build();
				VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General0(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General1(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General2(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General3(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General4(player1.Civilization));
				Hero heroPlayer = new Hero(player1.Civilization);
				Unit heroArmyPlayer = new Army("Hero " + 1, player1.Civilization);
				heroArmyPlayer.AddSubUnit(heroPlayer);
				// The hero army gets one Eclaireur here, where the capital, megalopolis and speed
				// scenarios give two.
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
            list.Add(new VisualGoalContainer("VictoryCondition/0/Description", false, 0));
            _currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), String.Empty, String.Empty, list, new List<VisualGoalContainer>(), String.Empty);
			SetEnteringWindowAsDisplayed();
			
			
			// The first entry of Players is taken as the human, and the one-element list below
			// accepts only that civilization.
			CivilizationType humanCivilization = boardRulesManager.BoardState.Players[0].Civilization;
			List<CivilizationType> civsToAccomplish = new List<CivilizationType>();
			civsToAccomplish.Add(humanCivilization);
			// The same list object is passed to every ownership trigger built in the loop.
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/0/Description";
			// The loop runs from 1 to RegionCount inclusive and skips sea regions, so only land
			// gets a goal. Example: with RegionCount 4 and region 3 at sea, goals are made for
			// regions 1, 2 and 4.
			for (int region = 1; region <= MapInfo.Instance.RegionCount; ++region)
			{
				if (!MapInfo.Instance.IsSea(region))
				{
					TerritoryOwnershipTrigger trigger = new TerritoryOwnershipTrigger(civsToAccomplish, false, region, false, false, null);
					step1.AddSingleGoal(trigger);
				}
			}
			step1.AddSingleDefeatCondition(new CivilizationWipedTrigger(humanCivilization, false, false, null));
			// Stored in the field the XML constructor reads to rebuild the ownership goals and the
			// defeat condition.
			_humanCivilization = humanCivilization;
			AddScenarioStep(step1);
		}

		public ScenarioTotale(XmlNode currentNode)
		: base(currentNode)
		{
			Logger.Log("[ScenarioTotale] creation via xml, node: " + currentNode.LocalName);
			// objective: owning all the regions soil
			CivilizationType humanCivilization = _humanCivilization;
			// The human civilization is read after base(currentNode) has run. The loop below
			// repeats the setup constructor, so the goals follow MapInfo as it stands at load
			// time.
			List<CivilizationType> civsToAccomplish = new List<CivilizationType>();
			civsToAccomplish.Add(humanCivilization);
			ScenarioStep step1 = new ScenarioStep();
			step1.Label = "VictoryCondition/0/Description";
			for (int region = 1; region <= MapInfo.Instance.RegionCount; ++region)
			{
				if (!MapInfo.Instance.IsSea(region))
				{
					TerritoryOwnershipTrigger trigger = new TerritoryOwnershipTrigger(civsToAccomplish, false, region, false, false, null);
					step1.AddSingleGoal(trigger);
				}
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
			newAttribute.InnerText = "ScenarioTotale";
			newChild.Attributes.Append(newAttribute);
			ScenarioXMLCreation(baseDocument, newChild);
			upperNode.AppendChild(newChild);
		}
	}
}
