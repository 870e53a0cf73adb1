using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

/// <summary>
/// Plays a fight to its end without a screen, the computer playing both sides: the fight is over
/// when the constructor returns. The computer sides play at the fight's difficulty; the human's
/// unit, when one is given, is played as an average player would (Medium). A fight still going
/// after MAX_MOVES moves ends with the attacker's retreat.
/// </summary>
public class FightAutoResolver
{
	public const int MAX_MOVES = 1000;

	public FightAutoResolver(PuzzleRuleManager ruleManager, Unit humanUnit)
	{
		FightingRuleManager fight = ruleManager as FightingRuleManager;
		int moves = 0;
		while (!fight.IsFinished)
		{
			if (!fight.FirstStrikeDone)
			{
				fight.NextTurn();
			}
			else if (moves++ >= MAX_MOVES)
			{
				fight.Retreat(false);
			}
			else
			{
				fight.DoMove(fight.GetBestMove(fight.PlayingUnit == humanUnit ? Difficulty.Medium : fight.Difficulty));
			}
		}
	}
}
