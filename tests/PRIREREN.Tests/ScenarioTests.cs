/*
 * Checks campaign missions through GameSingleton and ScenariiManager. Every id from 0 to 19 must
 * start its own mission for the right human civilisation, and a mission's first update must pass
 * its opening dialog. A hand-built step must win only by its goal and not fail while its
 * civilisation plays, and a saved step must read back its step_done delegate only when it is a
 * method of the game.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using Xunit;

/// <summary>
/// Campaign missions, started from their id as the campaign menu does, and the rules of their steps.
/// </summary>
[Collection("GameSingleton")]
public class ScenarioTests
{
	[Fact]
	public void CampaignIdStartsItsMissionForItsCivilisation()
	{
		CivilizationType[] campaigns = { CivilizationType.Rome, CivilizationType.Grece, CivilizationType.Perse, CivilizationType.Egypte, CivilizationType.Carthage };
		List<string> wrong = new List<string>();
		for (int id = 0; id < 20; id++)
		{
			GameSingleton.Instance.StartScenarioFromID(id);
			Scenario mission = ScenariiManager.Instance.Scenario;
			// Ids go four to a campaign, so id / 4 picks the civilisation. For example, id 9 gives
			// index 2, Perse.
			Player human = GameSingleton.Instance.BoardRulesManager.BoardState.PlayerForCivilization(campaigns[id / 4]);
			// Mismatches are collected instead of asserted one by one, so a failure lists every
			// wrong id with the mission's type, id and civilisation.
			if (mission.ScenarioID != id || mission.HumanCivilization != campaigns[id / 4] || human == null || human.CPUDriven)
				wrong.Add(id + ": " + mission.GetType().Name + " " + mission.ScenarioID + " " + mission.HumanCivilization);
		}
		Assert.Empty(wrong);
	}

	[Fact]
	public void MissionOpensWithItsPlayersAndGoesPastItsOpeningDialog()
	{
		GameSingleton.Instance.StartScenarioFromID(4);
		BoardRulesManager board = GameSingleton.Instance.BoardRulesManager;
		Scenario mission = ScenariiManager.Instance.Scenario;
		Assert.IsType<ScenarioGrece2_1>(mission);
		Assert.False(board.BoardState.PlayerForCivilization(CivilizationType.Grece).CPUDriven);
		Assert.True(board.BoardState.PlayerForCivilization(CivilizationType.Rome).CPUDriven);
		Assert.True(board.BoardState.PlayerForCivilization(CivilizationType.Perse).CPUDriven);
		Assert.Null(board.BoardState.PlayerForCivilization(CivilizationType.Egypte));
		List<string> spoken = new List<string>();
		mission.GoalAccomplishmentNotified += texts => { foreach (Scenario.DialogDefinition line in texts) spoken.Add(line.Text); };

		Assert.Equal(0, mission.CurrentObjectiveIndex);
		// One update with no event passes objective 0 and raises its three opening dialog lines
		// through GoalAccomplishmentNotified.
		mission.UpdateTriggersAndCallbacks(board, null);

		Assert.Equal(1, mission.CurrentObjectiveIndex);
		Assert.Equal(new[] { "Scenarios/Dialog/Grece/1/1/1", "Scenarios/Dialog/Grece/1/1/2", "Scenarios/Dialog/Grece/1/1/3" }, spoken);
	}

	[Fact]
	public void StepIsWonOnlyOnceItsGoalIsMetAndIsNotLostWhileItsCivilisationPlays()
	{
		BoardRulesManager board = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Easy);
		board.BoardState.AddPlayer(new Player(100, false, CivilizationType.Rome, "Romain"));
		board.BoardState.AddPlayer(new Player(100, true, CivilizationType.Egypte, "Egypte"));
		// Built with the short forms the mission scripts use (flags and texts left out).
		ScenarioStep step = new ScenarioStep();
		step.AddSingleGoal(new CivilizationWipedTrigger(CivilizationType.Egypte));
		step.AddSingleDefeatCondition(new CivilizationWipedTrigger(CivilizationType.Rome));
		int doneChecks = 0;
		// step_done counts its calls and returns true. A count of 1 shows it is consulted only
		// once the goal is met.
		step.step_done = () => { doneChecks++; return true; };

		step.CheckTriggersForValidity(board, null);
		Assert.False(step.Success);
		Assert.False(step.Failure);

		// Ejecting Egypt meets the goal. Rome still plays, so the defeat condition stays unmet.
		board.BoardState.EjectPlayer(board.BoardState.PlayerForCivilization(CivilizationType.Egypte));
		step.CheckTriggersForValidity(board, null);
		Assert.True(step.Success);
		Assert.Equal(1, doneChecks);
		Assert.False(step.Failure);
	}

	[Fact]
	public void SavedStepReadsBackItsMissionsStepDoneButNoDelegateFromOutsideTheGame()
	{
		GameSingleton.Instance.StartScenarioFromID(0);
		XmlDocument save = new XmlDocument();
		save.AppendChild(save.CreateElement("save"));
		ScenariiManager.Instance.Scenario.StaticXMLConvert(save, save.DocumentElement);
		// Picks the first step written with a step_done element, which must read back as a
		// delegate to the mission's method.
		XmlNode missionStep = save.SelectSingleNode("//step[step_done]");
		Assert.NotNull(new ScenarioStep(missionStep).step_done);

		// A step_done written from this assembly's own lambda is no method of the game's.
		ScenarioStep step = new ScenarioStep();
		step.step_done = () => true;
		// Empties the save so that FirstChild is the single step written next.
		save.DocumentElement.RemoveAll();
		step.StaticXMLConvert(save, save.DocumentElement);
		// The lambda belongs to this test assembly rather than the game's, so reading the step
		// back throws SerializationException.
		Assert.Throws<SerializationException>(() => new ScenarioStep(save.DocumentElement.FirstChild));
	}
}
