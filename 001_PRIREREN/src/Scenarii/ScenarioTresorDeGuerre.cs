/*
 * Sets up a scenario in which the human civilization wins by collecting a number of items from
 * search regions, and loses when a failure meter is accomplished or when that civilization is
 * wiped out. The board-rules constructor gives each player's capital a city, buildings, generals
 * for sale and a hero army, then places barbarian armies in the capitals of unplayed civilizations
 * and builds the single scenario step. The XML constructor rebuilds the same step from saved
 * meters, taking the human civilization from the base class. StaticXMLConvert writes both meters
 * under a "scenario" element tagged with this type's name.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;


namespace PRIREREN.Scenarii
{
	public class ScenarioTresorDeGuerre : Scenario, ISerializationViaXML
	{
		/// <summary>
		/// Kept as a field so StaticXMLConvert can save the victory meter's progress.
		/// </summary>
		private SpoilsOfWarSpecificItemsMeter _victory = null;
		/// <summary>
		/// Kept as a field so StaticXMLConvert can save the defeat meter alongside the victory
		/// meter.
		/// </summary>
		private SpoilsOfWarItemsFailureMeter _defeatMeter     = null;

		public ScenarioTresorDeGuerre(Difficulty difficulty, BoardRulesManager boardRulesManager)
		  : base(difficulty, "VictoryCondition/3/Name")
		{
		    _victoryWindowDefinition    = new MissionClearedWindowDefinition(null, null);
		    _isFreeMode                 = true;
		    _saveEnabled                = true;
			//REGIONS RULES
			foreach (Player player in boardRulesManager.BoardState.Players)
			{
				// Ownership of the capital region is set before its city is built, upgraded twice
				// and given its three buildings.
				boardRulesManager.BoardState.UpdateOwner(boardRulesManager.GetCapitalForCivilization(player.Civilization), player.Civilization);
				City cityCapitaleJoueur = boardRulesManager.BoardState.CityForRegion(boardRulesManager.GetCapitalForCivilization(player.Civilization));
				cityCapitaleJoueur.Build();
				cityCapitaleJoueur.Upgrade();
				cityCapitaleJoueur.Upgrade();
				cityCapitaleJoueur.SetBuildingPresence(BuildingType.Caserne, true);
				cityCapitaleJoueur.SetBuildingPresence(BuildingType.Tir, true);
				cityCapitaleJoueur.SetBuildingPresence(BuildingType.Ecurie, true);
				// Each civilization's VDLM region comes from MapInfo, and five generals are put up
				// for sale there.
				VDLM vdlm = boardRulesManager.BoardState.GetVDLMFromRegion(MapInfo.Instance.GetVDLMRegionForCivilization(player.Civilization));
				vdlm.GeneralToSoldList.Add(new General0(player.Civilization));
				vdlm.GeneralToSoldList.Add(new General1(player.Civilization));
				vdlm.GeneralToSoldList.Add(new General2(player.Civilization));
				vdlm.GeneralToSoldList.Add(new General3(player.Civilization));
				vdlm.GeneralToSoldList.Add(new General4(player.Civilization));
                Hero hero = new Hero(player.Civilization);
				// The string concatenation gives the name "Hero 1" to every player's army, which
				// holds the hero, two infantry and two ranged sub-units.
				Unit armyHero = new Army("Hero " + 1, player.Civilization);
				armyHero.AddSubUnit(hero);
				armyHero.AddSubUnit(new Infanterie(player.Civilization));
				armyHero.AddSubUnit(new Infanterie(player.Civilization));
				armyHero.AddSubUnit(new Tir(player.Civilization));
				armyHero.AddSubUnit(new Tir(player.Civilization));
				boardRulesManager.BoardState.AddUnit(armyHero, boardRulesManager.GetCapitalForCivilization(player.Civilization));
			}

			//We add a CPU army in the capital of each Civilization that has no player
			PRIREREN.Enums.CivilizationType[] civCPU = new CivilizationType[5] { CivilizationType.Rome, CivilizationType.Egypte, CivilizationType.Carthage, CivilizationType.Grece, CivilizationType.Perse };
			// Only civilizations with no player get a barbarian army in their capital, so played
			// capitals keep just the player's hero army.
			foreach (CivilizationType civ in civCPU)
				if (boardRulesManager.BoardState.Players.Find(x => x.Civilization == civ) == null)
					boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(boardRulesManager.GetCapitalForCivilization(civ));

            List<Scenario.VisualGoalContainer> goals = new List<Scenario.VisualGoalContainer>(); goals.Add(new Scenario.VisualGoalContainer("VictoryCondition/3/Description", false, 0));
			_currentEnteringWindowDefinition = new Scenario.QuestWindowDefinition(LocalizationManager.Instance.GetString(this.MissionTitleLocalizationID), string.Empty, string.Empty, goals, new List<Scenario.VisualGoalContainer>(), string.Empty);
			SetEnteringWindowAsDisplayed();


			// The first player is treated as the human, so an empty player list would throw here.
			CivilizationType humanCiv = boardRulesManager.BoardState.Players[0].Civilization;
			// Saved through the base class so the wipe trigger watches it again after a load.
			_humanCivilization = humanCiv;
			ScenarioStep step = new ScenarioStep();

			List<int> itemsId = new List<int>();
			// Regions are numbered from 1 to RegionCount inclusive, and each search region adds
			// its item id; with two search regions the list holds two ids.
			for (int i = 1; i <= MapInfo.Instance.RegionCount; ++i)
			{
				if(boardRulesManager.IsSearchRegion(i))
					itemsId.Add(MapInfo.Instance.GetItemIDForSpecialLocation(i));
			}
    	    // The same target of five items is shared by the victory meter and the failure meter.
    	    int nbNeede = 5;

            _victory = new SpoilsOfWarSpecificItemsMeter(itemsId, nbNeede, humanCiv, true, false);
            step.AddSingleGoal(_victory);
            //Defeat
            List<ScenarioGoal> victConditions = new List<ScenarioGoal>();
            _defeatMeter = new SpoilsOfWarItemsFailureMeter(itemsId, nbNeede, humanCiv, true, false);
            step.AddSingleDefeatCondition(_defeatMeter);
            // Either the failure meter being accomplished or the human civilization being wiped
            // out ends the game in defeat.
            ScenarioGoalAccomplishedTrigger victTrigger2 = new ScenarioGoalAccomplishedTrigger(_defeatMeter, true, true, false);
            victConditions.Add(victTrigger2);
            victConditions.Add(new CivilizationWipedTrigger(humanCiv, false, false));
            step.AddDefeatConditionORList(victConditions);

            // The same restrictor is added in both constructors, so a loaded game keeps the same
            // event rule as a new one.
            step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
			AddScenarioStep(step);
		}
		public ScenarioTresorDeGuerre(XmlNode currentNode)
		  : base(currentNode)
		{
		    // The base constructor has already been given the node before this null check runs.
		    if (currentNode == null)
		    { throw new Exception("[ScenarioTresorDeGuerre]unknow error while loading scenarioGoal with xml"); }
    		// The wipe trigger below uses the civilization the base constructor restored from the
    		// XML.
    		CivilizationType humanCiv = _humanCivilization;
		    ScenarioStep step = new ScenarioStep();
		    step.Label = "VictoryCondition/3/Description";


    	    //Victory
            _victory = new SpoilsOfWarSpecificItemsMeter(currentNode.SelectSingleNode("SpoilsOfWarSpecificItemsMeter"));
            step.AddSingleGoal(_victory);


    	    //Defeat
    	    _defeatMeter = new SpoilsOfWarItemsFailureMeter(currentNode.SelectSingleNode("SpoilsOfWarItemsFailureMeter"));
    	    List<ScenarioGoal> victConditions = new List<ScenarioGoal>();
            step.AddSingleDefeatCondition(_defeatMeter);
            ScenarioGoalAccomplishedTrigger victTrigger2 = new ScenarioGoalAccomplishedTrigger(_defeatMeter, true, true, false);
            victConditions.Add(victTrigger2);
            victConditions.Add(new CivilizationWipedTrigger(humanCiv, false, false));
    	    step.AddDefeatConditionORList(victConditions);

            step.AddRestrictor(new ScenarioRestrictor(new StrategicEventPullingEvent(2)));
		    AddScenarioStep(step);
		}
		/// <summary>
		/// Both meters are appended before the base scenario data, and the finished node joins the
		/// upper node only at the end.
		/// </summary>
		public override void StaticXMLConvert(XmlDocument baseDocument, XmlNode upperNode)
		{
			XmlNode ScenarioNode = baseDocument.CreateNode(XmlNodeType.Element, "scenario", string.Empty);

			XmlAttribute attribute = baseDocument.CreateAttribute("type");
			attribute.InnerText = "ScenarioTresorDeGuerre";
			ScenarioNode.Attributes.Append(attribute);

		    _victory.StaticXMLConvert(baseDocument, ScenarioNode);
    	    _defeatMeter.StaticXMLConvert(baseDocument, ScenarioNode);

    	    ScenarioXMLCreation(baseDocument, ScenarioNode);

    	    upperNode.AppendChild(ScenarioNode);
	    }
	}
}
