/*
 * Sets up an endless free-mode scenario. Every player gets a claimed capital that is built,
 * upgraded twice and given four military buildings, plus five generals on the VDLM sale list and a
 * hero army at the capital. Each civilization in the five-name list that no player uses gets a
 * barbarian army at its capital instead. The single step holds a game-running trigger and a
 * combining trigger built from that same trigger, and no defeat condition is added. The XML
 * constructor restores only what the base class restores.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	public class ScenarioBigRip : Scenario, ISerializationViaXML
	{
		public ScenarioBigRip(Difficulty difficulty, BoardRulesManager boardRulesManager)
		: base(difficulty, "Endless Scenario")
		{
			// Dynamic capitals are switched off before any capital region is looked up. The
			// capital scenario does the same, but the other victory scenarios do not.
			boardRulesManager.SetDynamicCapitals(false);
			_victoryWindowDefinition = new MissionClearedWindowDefinition(null, null);
			_isFreeMode = true;
			_saveEnabled = true;
			foreach (Player player1 in boardRulesManager.BoardState.Players)
			{
				// Ownership of the capital region goes to the player's civilization before the
				// city there is built and upgraded. The hero army is added to that region
				// afterwards.
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player1.Civilization), player1.Civilization);
				City cityPlayer1 = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player1.Civilization));
				cityPlayer1.Build();
				cityPlayer1.Upgrade();
				cityPlayer1.Upgrade();
				cityPlayer1.SetBuildingPresence(BuildingType.Caserne, true);
				cityPlayer1.SetBuildingPresence(BuildingType.Tir, true);
				cityPlayer1.SetBuildingPresence(BuildingType.Ecurie, true);
				cityPlayer1.SetBuildingPresence(BuildingType.Fort, true);
				VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General0(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General1(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General2(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General3(player1.Civilization));
				vdlm.GeneralToSoldList.Add(new General4(player1.Civilization));
				Hero heroPlayer = new Hero(player1.Civilization);
				// The label is always "Hero 1" because the number is a constant, so every player's
				// hero army carries the same name. Next to the hero it holds two Infanterie and
				// two Tir units.
				Unit heroArmyPlayer = new Army("Hero " + 1, player1.Civilization);
				heroArmyPlayer.AddSubUnit(heroPlayer);
				heroArmyPlayer.AddSubUnit(new Infanterie(player1.Civilization));
				heroArmyPlayer.AddSubUnit(new Infanterie(player1.Civilization));
				heroArmyPlayer.AddSubUnit(new Tir(player1.Civilization));
				heroArmyPlayer.AddSubUnit(new Tir(player1.Civilization));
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
			// Only civilizations in this fixed list that no player has taken get a barbarian army.
			// For example, with players as Rome and Perse, barbarians appear at the capitals of
			// Egypte, Carthage and Grece.
			foreach (CivilizationType civ in civList)
			{
				if (boardRulesManager.BoardState.Players.Find(x => x.Civilization == civ) == null)
				{
					boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));
				}
			}
            List<VisualGoalContainer> list = new List<VisualGoalContainer>();
            // A single entry keyed "None" fills the entering window's goal list, and the window is
            // marked as already displayed right after it is defined.
            list.Add(new VisualGoalContainer("None", false, 0));
			_currentEnteringWindowDefinition = new QuestWindowDefinition(LocalizationManager.Instance.GetString(MissionTitleLocalizationID), String.Empty, String.Empty, list, new List<VisualGoalContainer>(), String.Empty);
			SetEnteringWindowAsDisplayed();
			ScenarioStep step1 = new ScenarioStep();
			GameRunningTrigger trigger = new GameRunningTrigger(true, false, null);
			step1.AddSingleGoal(trigger);

			// The same trigger object fills both operand positions, so both sides of the
			// combination refer to the one game-running trigger added above.
			CombinativeAccomplishedGoalsTrigger triggerAND = new CombinativeAccomplishedGoalsTrigger(
				trigger,
				true,
				trigger,
				false,
				false,
				true,
				false,
				null);
			step1.AddSingleGoal(triggerAND);
			AddScenarioStep(step1);
		}
		
		/// <summary>
		/// Everything is left to the base XML constructor; unlike the victory scenarios, no step is
		/// rebuilt here.
		/// </summary>
		public ScenarioBigRip(XmlNode currentNode)
		: base(currentNode)
		{
		}
		
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			// Builds a "scenario" element whose type attribute is this class name.
			// ScenarioXMLCreation fills the element before it is attached under upperNode.
			XmlNode newChild = baseDocument.CreateNode(XmlNodeType.Element, "scenario", String.Empty);
			XmlAttribute newAttribute = baseDocument.CreateAttribute("type");
			newAttribute.InnerText = "ScenarioBigRip";
			newChild.Attributes.Append(newAttribute);
			ScenarioXMLCreation(baseDocument, newChild);
			upperNode.AppendChild(newChild);
		}

        /// <summary>
        /// Returns a new empty list on each call, so this scenario has no main goal labels to
        /// display.
        /// </summary>
        public override List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetMainGoalsLabelForDisplay()
        {
            List<KeyValuePair<KeyValuePair<bool, bool>, string>> goal = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();
            return goal;
        }
	}
}
