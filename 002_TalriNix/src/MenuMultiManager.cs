using UnityEngine;
using PRIREREN.RuleManagers;

/// <summary>
/// The multiplayer session's manager, as far as a running fight uses it: a side that wants to
/// retreat from a networked or bot fight asks its opponent first.
/// </summary>
public class MenuMultiManager : MonoBehaviour
{
	/// <summary>
	/// The bot always accepts. The caller has set MultiPlayer.TestRetreat; an accepted retreat
	/// clears it, marks the retreat valid for the result window and retreats the attacker.
	/// </summary>
	public void AskForRetreat()
	{
		if (MultiPlayer.Instance.PlayVSBot)
		{
			MultiPlayer.Instance.TestRetreat = false;
			MultiPlayer.Instance.ValidRetreat = true;
			(GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager).Retreat(true);
		}
	}
}
