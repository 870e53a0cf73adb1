using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

/// <summary>
/// Root of the puzzle scene. On Start it adds, on its own object, the interaction manager that
/// runs the puzzle GameSingleton holds: a fight, a strategic event or a search. Windows that the
/// scenario opens during the puzzle are added to this object too.
/// </summary>
public class PuzzleGameManager : GameManager
{
	/// <summary>
	/// Object that carries the full-screen background of the puzzle.
	/// </summary>
	public GameObject GUIBackground;
	
	public Texture FightingBackground;
	public Texture EventBackground;
	public Texture SearchBackground;
	
	private void Start()
	{
		PuzzleRuleManager ruleManager = GameSingleton.Instance.PuzzleRuleManager;
		// The end of a network or bot fight resets the puzzle and reloads this level, where the
		// multiplayer lobby kept over the fight shows again: there is nothing to run.
		if (ruleManager == null)
			return;
		PuzzleInteractionManager interactionManager;
		if (ruleManager is FightingRuleManager)
		{
			interactionManager = gameObject.AddComponent<FightingInteractionManager>();
			interactionManager.BackgroundTexture = FightingBackground;
		}
		else if (ruleManager is EventRuleManager)
		{
			interactionManager = gameObject.AddComponent<EventInteractionManager>();
			interactionManager.BackgroundTexture = EventBackground;
		}
		else
		{
			// The only other puzzle is a search, started from SpecialLocationWindow.
			interactionManager = gameObject.AddComponent<SearchInteractionManager>();
			interactionManager.BackgroundTexture = SearchBackground;
		}
		
		// Goals reached during the puzzle (a scenario's puzzle triggers) show their dialogs here.
		if (ScenariiManager.Instance.Scenario != null)
		{
			ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified += onGoalAccomplishmentNotified;
		}
		SaveManager.Instance.Trophies.TrophyUnlocked += onTrophyUnlocked;
	}
	
	private void OnDisable()
	{
		if (ScenariiManager.Instance.Scenario != null)
		{
			ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified -= onGoalAccomplishmentNotified;
		}
		SaveManager.Instance.Trophies.TrophyUnlocked -= onTrophyUnlocked;
	}
}
