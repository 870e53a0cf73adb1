/*
 * Tests the puzzle rule managers directly, with no scene. It covers fights built through
 * GameSingleton or by hand on a 9×9 grid, strategic event puzzles with their gauges, the search
 * puzzle's keys, and a small grid's swap and bomb rules. Most tests subscribe to the managers'
 * events (MoveDone, ResultDone, PuzzleFinished and others) to count or capture what is raised,
 * then compare it with the armies, the board or the grid. The tests share the game singleton, and
 * the "GameSingleton" collection keeps them from running in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using PRIREREN;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

/// <summary>
/// The puzzles: fights (played by the computer, struck, retreated, resolved on the board), the
/// strategic events' gauges, the search's keys and the grid's own rules.
/// </summary>
[Collection("GameSingleton")]
public class PuzzleTests
{
	/// <summary>
	/// The token types dealt on the hand-built fight grids, passed to each PuzzleState(9, 9,
	/// FightTokens, 6) below.
	/// </summary>
	static readonly TokenType[] FightTokens = {
		TokenType.CorpsACorps, TokenType.Rapide, TokenType.Distance, TokenType.Mystique,
		TokenType.Tactique, TokenType.Personnage, TokenType.Bomb };

	/// <summary>
	/// Builds an army holding exactly the given sub-units, so a test controls both sides of a fight
	/// instead of taking random armies.
	/// </summary>
	static Army army(CivilizationType civ, params SubUnit[] subUnits)
	{
		Army result = new Army("test " + civ, civ);
		foreach (SubUnit subUnit in subUnits)
			result.AddSubUnit(subUnit);
		return result;
	}

	[Fact]
	public void QuickFightPlayedOutByTheComputerEndsWithASideDownAndItsLossesAsCasualties()
	{
		// As the main menu's quick fight, then its auto button pressed for the human defender.
		GameSingleton.Instance.resetBoardRulesManager();
		ScenariiManager.Instance.SetScenario(null);
		Army attacker = Army.GetRandomArmy(5000, false);
		Army defender = Army.GetRandomArmy(5000, false);
		// Copies taken before the fight. Each army loses sub-units as they die, so each side's
		// casualties are later derived as the sub-units missing from these copies.
		List<SubUnit> attackers = new List<SubUnit>(attacker.SubUnits);
		List<SubUnit> defenders = new List<SubUnit>(defender.SubUnits);
		// The attacker is computer-driven (true) and the defender human (false), so the auto
		// resolver below plays for the defender.
		GameSingleton.Instance.InitPuzzleFight(Difficulty.Easy, attacker, true, defender, false, -1, 0, 0);
		FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
		int finished = 0;
		fight.PuzzleFinished += () => finished++;

		// Constructing the resolver plays the whole fight. No further call is made on it, and the
		// result is read on the next line.
		new FightAutoResolver(fight, defender);

		FightingRuleManager.FightingPuzzleResult result = (FightingRuleManager.FightingPuzzleResult)fight.Result;
		Assert.Equal(1, finished);
		// The fight must end with exactly one side wiped out, or else with a deserter.
		Assert.True(attacker.IsDeadUnit != defender.IsDeadUnit || result.Deserter != null);
		// The deserter also left the attacker's army but is not a casualty, so it is excluded.
		// Casualties are ordered by their place in the army before the fight so the two can be
		// compared as sequences.
		Assert.Equal(attackers.Where(su => !attacker.SubUnits.Contains(su) && su != result.Deserter),
			result.AttackerCasualties.OrderBy(su => attackers.IndexOf(su)));
		Assert.Equal(defenders.Where(su => !defender.SubUnits.Contains(su)),
			result.DefenderCasualties.OrderBy(su => defenders.IndexOf(su)));
		Assert.All(result.AttackerCasualties.Concat(result.DefenderCasualties), su => Assert.True(su.IsDead));
		// Only the human side's wipes score.
		Assert.True(result.Score > 0);
	}

	[Fact]
	public void TokensChargeTheirSubUnitsAndTheStrikeHurtsWhomTheUnitChooses()
	{
		GameSingleton.Instance.Reset(); // no mission nor board; the sub-units' tables are loaded
		// A fixed seed for PuzzleState makes the dealt grid, and so the loop's path, the same on
		// each run.
		RandomGenerator.Instance.SetRandomSeed(RandomSeedType.PuzzleState, 4);
		Infanterie infantry = new Infanterie(CivilizationType.Rome);
		Army attacker = army(CivilizationType.Rome, infantry);
		Army defender = army(CivilizationType.Grece, new Infanterie(CivilizationType.Grece), new Tir(CivilizationType.Grece));
		FightingRuleManager fight = new FightingRuleManager(new PuzzleState(9, 9, FightTokens, 6), Difficulty.Hard,
			attacker, false, defender, false, -1, 0, 0);
		List<PuzzleState.Move> moves = new List<PuzzleState.Move>();
		fight.MoveDone += moves.Add;
		FightingPlayResult played = null;
		fight.ResultDone += (state, result) => played = (FightingPlayResult)result;
		// Starts the first turn. The loop below calls NextTurn again after each move.
		fight.NextTurn();

		// Both sides swap in turn (the defender never strikes), the screen asking for each next turn,
		// until the infantry is charged.
		for (int i = 0; i < 1000 && !(infantry.CanStrike && fight.PlayingUnit == attacker); i++, fight.NextTurn())
		{
			if (fight.PlayingUnit == defender)
			{
				fight.DoMove(fight.State.GetPossibleMoves()[0]);
				continue;
			}
			float before = infantry.CurrentPowerPoints;
			fight.DoMove(fight.GetBestMove(Difficulty.Hard));
			// The played result was just set by ResultDone inside DoMove. Each CorpsACorps token
			// wiped adds one power point, capped at the maximum: with 3 points, a maximum of 5 and
			// 4 wipes, min(5, 7) gives 5.
			float expected = System.Math.Min(infantry.MaxPowerPoints, before + played.WipesForToken[TokenType.CorpsACorps].Count);
			Assert.Equal(expected, infantry.CurrentPowerPoints);
			Assert.Equal(expected, played.SubUnitPower[infantry]);
		}
		Assert.True(infantry.CanStrike);
		List<SubUnit> targets = new List<SubUnit>(defender.SubUnits);
		// The expected strike is computed on clones, leaving the real armies untouched. The real
		// strike must then hit the same targets for the same damage.
		Unit expectedDefender = defender.Clone();
		PuzzleState.StrikeMove expectedStrike = attacker.Clone().PerformStrike(expectedDefender);

		fight.DoMove(new PuzzleState.StrikeMove());

		PuzzleState.StrikeMove strike = (PuzzleState.StrikeMove)moves[moves.Count - 1];
		// Each hit becomes "striker>target index:damage", with targets indexed in the defender's
		// list from before the strike, so sub-units removed as dead keep their index.
		List<string> hits = strike.Strikes.SelectMany(kv => kv.Value.Select(hit => kv.Key.Name + ">" + targets.IndexOf(hit.Key) + ":" + hit.Value)).ToList();
		Assert.NotEmpty(hits);
		Assert.Equal(expectedStrike.Strikes.SelectMany(kv => kv.Value.Select(hit => kv.Key.Name + ">" + expectedDefender.SubUnits.IndexOf(hit.Key) + ":" + hit.Value)), hits);
		// Sub-units dead in the clone are dropped because the real defender no longer holds its
		// dead ones. The survivors' hit points must match in order.
		Assert.Equal(expectedDefender.SubUnits.Where(su => !su.IsDead).Select(su => su.HitPoints), defender.SubUnits.Select(su => su.HitPoints));
		Assert.False(infantry.CanStrike);
	}

	[Fact]
	public void PowerPointsVariedInPercentsAreAddedOrSetAsAShareOfTheCurrentOnes()
	{
		GameSingleton.Instance.Reset(); // the sub-units' tables are loaded
		Infanterie added = new Infanterie(CivilizationType.Rome), set = new Infanterie(CivilizationType.Rome);
		added.SetPowerPoints(4);
		set.SetPowerPoints(4);

		// Both sub-units start at 4 points. At 50 percent, adding half gives 4 + 2 = 6, while
		// setting to half gives 4 × 0.5 = 2. The last constructor flag picks setting over adding.
		new PowerPointVariationEffect(50, false, true, false).Commit(army(CivilizationType.Rome, added), null, null);
		new PowerPointVariationEffect(50, false, true, true).Commit(army(CivilizationType.Rome, set), null, null);

		Assert.Equal(6f, added.CurrentPowerPoints);
		Assert.Equal(2f, set.CurrentPowerPoints);
	}

	[Fact]
	public void RetreatCostsTheAttackerItsDeserterAndIsLeftToTheScreen()
	{
		GameSingleton.Instance.Reset(); // no mission nor board; the sub-units' tables are loaded
		Army attacker = army(CivilizationType.Rome, new Infanterie(CivilizationType.Rome), new Tir(CivilizationType.Rome));
		Army defender = army(CivilizationType.Grece, new Infanterie(CivilizationType.Grece));
		FightingRuleManager fight = new FightingRuleManager(new PuzzleState(9, 9, FightTokens, 6), Difficulty.Easy,
			attacker, false, defender, true, -1, 0, 0);
		int amorced = 0, finished = 0;
		fight.RetreatAmorced += () => amorced++;
		fight.PuzzleFinished += () => finished++;
		fight.NextTurn();

		// Retreat only raises RetreatAmorced. The fight ends on the move after it, which takes one
		// attacker sub-unit as deserter and raises no PuzzleFinished.
		fight.Retreat(true);
		fight.DoMove(fight.State.GetPossibleMoves()[0]);

		SubUnit deserter = ((FightingRuleManager.FightingPuzzleResult)fight.Result).Deserter;
		Assert.Equal(1, amorced);
		Assert.Equal(0, finished);
		Assert.True(fight.IsFinished);
		Assert.NotNull(deserter);
		Assert.DoesNotContain(deserter, attacker.SubUnits);
		Assert.Single(attacker.SubUnits);
		Assert.Single(defender.SubUnits);
	}

	[Fact]
	public void AutoResolvedBoardFightIsAppliedToTheBoard()
	{
		BoardRulesManager board = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Easy);
		ScenariiManager.Instance.SetScenario(new ScenarioGrece2_1(Difficulty.Easy, board));
		BoardState state = board.BoardState;
		// The defender is the first region holding a barbarian unit. The attacker goes on the
		// first empty land region that is no city site, monster region or search region.
		int defenderRegion = Enumerable.Range(1, MapInfo.Instance.RegionCount)
			.First(r => state.UnitForRegion(r) != null && state.UnitForRegion(r).Civilization == CivilizationType.Barbare);
		int attackerRegion = Enumerable.Range(1, MapInfo.Instance.RegionCount)
			.First(r => state.UnitForRegion(r) == null && !MapInfo.Instance.IsSea(r) && !MapInfo.Instance.IsCitySite(r)
				&& !MapInfo.Instance.IsMonsterRegion(r) && !MapInfo.Instance.IsSearchRegion(r));
		Unit defender = state.UnitForRegion(defenderRegion);
		Army attacker = army(CivilizationType.Perse, new Infanterie(CivilizationType.Perse), new Cavalerie(CivilizationType.Perse),
			new Artillerie(CivilizationType.Perse), new Tir(CivilizationType.Perse));
		state.AddUnit(attacker, attackerRegion);
		int solved = 0;
		FightingRuleManager.FightingPuzzleResult applied = null;
		GameSingleton.FightAutoSolvedHandler onSolved = () => solved++;
		BoardRulesManager.FightResultAppliedHandler onApplied = (a, d, result) => applied = result;
		GameSingleton.Instance.FightAutoSolved += onSolved;
		board.FightResultApplied += onApplied;
		try
		{
			// Two computer civilisations: the fight is resolved at once, then the board takes it
			// back as BoardGameManager does.
			GameSingleton.Instance.StartFight(Difficulty.Easy, attacker, defender, attackerRegion);
			FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
			board.ApplyFightingResultFromFight(fight.Attacker, fight.Defender, fight.Result as FightingRuleManager.FightingPuzzleResult, fight.AttackerRegion);

			Assert.Equal(1, solved);
			Assert.True(fight.IsFinished);
			Assert.Same(fight.Result, applied);
			// There are three outcomes. A dead defender lets the attacker move into its region,
			// leaving its own empty. A dead attacker is dropped from the board. With both alive,
			// the attacker stays where it was.
			if (defender.IsDeadUnit)
			{
				Assert.Same(attacker, state.UnitForRegion(defenderRegion));
				Assert.Null(state.UnitForRegion(attackerRegion));
			}
			else if (attacker.IsDeadUnit)
			{
				Assert.False(state.IsReferencedUnit(attacker));
				Assert.Same(defender, state.UnitForRegion(defenderRegion));
			}
			else
			{
				Assert.Same(attacker, state.UnitForRegion(attackerRegion));
			}
		}
		finally
		{
			GameSingleton.Instance.FightAutoSolved -= onSolved;
		}
	}

	[Fact]
	public void EventPuzzleEndsOnceEveryGaugeIsFull()
	{
		// Gauges of 3 Event0 and 6 Event3 tokens. Once both are full, EndPuzzle must raise
		// PuzzleFinished once and report both gauges at 1 in the last play result.
		StrategicEvent strategicEvent = new StrategicEvent(99, 1, true,
			new Dictionary<TokenType, int> { { TokenType.Event0, 3 }, { TokenType.Event3, 6 } });
		EventRuleManager puzzle = (EventRuleManager)strategicEvent.GetRuleManager(Difficulty.Easy);
		int finished = 0;
		puzzle.PuzzleFinished += () => finished++;
		EventPlayResult last = null;
		puzzle.ResultDone += (state, result) => last = (EventPlayResult)result;

		// The 1000-move cap ends the loop if the gauges never fill, so the assertions fail instead
		// of hanging.
		for (int i = 0; i < 1000 && !puzzle.IsGameEnded(); i++)
			puzzle.DoMove(puzzle.State.GetPossibleMoves()[0]);
		puzzle.EndPuzzle();

		Assert.Equal(1, finished);
		Assert.Equal(2, ((EventRuleManager.EventPuzzleResult)puzzle.Result).FilledGauges);
		Assert.Equal(new[] { 1f, 1f }, puzzle.GaugeContainer.Keys.Select(token => last.GaugesPercent[token]));
	}

	[Fact]
	public void PuzzleEventDrawnOnTheBoardFindsItsRebelAndEmptyGaugesLeaveItAtOneHitPoint()
	{
		GameSingleton.Instance.StartScenarioFromID(0);
		BoardRulesManager board = GameSingleton.Instance.BoardRulesManager;
		StrategicEvent rebellion = StrategicEventInfo.Instance.GetEvent(28);

		Assert.True(rebellion.HasPuzzleGame);
		// Applying the event must find one rebel sub-unit on the board. Results with 0 filled
		// gauges then leave that rebel at one hit point.
		Assert.True(rebellion.ApplyIfPossible(board));
		SubUnit rebel = rebellion.SubUnitAtRegion.Keys.Single();
		rebellion.ApplyWithResults(board, 0);
		Assert.Equal(1f, rebel.HitPoints);
	}

	[Fact]
	public void EventPuzzleEndedByTheClockCountsOnlyTheFullGauges()
	{
		StrategicEvent strategicEvent = new StrategicEvent(99, 1, true,
			new Dictionary<TokenType, int> { { TokenType.Event1, 3 }, { TokenType.Event2, 500 } });
		EventRuleManager puzzle = (EventRuleManager)strategicEvent.GetRuleManager(Difficulty.Easy);
		EventGauge small = puzzle.GaugeContainer[TokenType.Event1];

		// Play stops once the 3-token gauge is full, while the 500-token gauge is still short.
		// EndPuzzle then finishes as the clock would, counting only the one full gauge.
		for (int i = 0; i < 1000 && !small.IsFull; i++)
			puzzle.DoMove(puzzle.State.GetPossibleMoves()[0]);
		puzzle.EndPuzzle();

		Assert.True(puzzle.IsFinished);
		Assert.False(puzzle.GaugeContainer[TokenType.Event2].IsFull);
		Assert.Equal(1, ((EventRuleManager.EventPuzzleResult)puzzle.Result).FilledGauges);
	}

	[Fact]
	public void SearchFindsItsNineKeysAndEachTurnReportsItsOwn()
	{
		SearchRuleManager search = new SearchRuleManager(new PuzzleState(9, 9, new[] {
				TokenType.Search0, TokenType.Search1, TokenType.Search2, TokenType.Search3, TokenType.Key, TokenType.Monster }, 6),
			Difficulty.Easy, new Army("searchers", CivilizationType.Rome), 1);
		search.CountdownBonus += delta => { };
		int finished = 0, reported = 0;
		search.PuzzleFinished += () => finished++;
		// Keys reported by each turn are summed, so the total must equal the final result's nine
		// keys.
		search.ResultDone += (state, result) => reported += ((SearchPlayResult)result).KeysFound;

		for (int i = 0; i < 5000 && !search.IsFinished; i++)
		{
			int corner = i % 64;
			// Cycles over rows 0 to 7 and columns 0 to 7 of the 9-wide grid, leaving out the last
			// row and column. For example, i = 10 gives row 1, column 2, index 1 × 9 + 2 = 11.
			search.DoMove(new PuzzleState.RotateMove(corner / 8 * 9 + corner % 8));
		}

		SearchRuleManager.SearchPuzzleResult found = (SearchRuleManager.SearchPuzzleResult)search.Result;
		Assert.Equal(1, finished);
		Assert.Equal(9, found.EarnedKeys);
		Assert.Equal(9, reported);
	}

	[Fact]
	public void GridRefusesSwapsThatAlignNothingAndABombBlowsItsSquare()
	{
		TokenType[] types = { TokenType.Event0, TokenType.Event1, TokenType.Event2, TokenType.Event3, TokenType.Bomb };
		PuzzleState grid = new PuzzleState(5, 5, types, 4);
		// A known grid with no alignment: (x + 2y) mod 4, a bomb in the middle and one at the top.
		for (int index = 0; index < 25; index++)
			grid.MorphToken(index, types[(index % 5 + 2 * (index / 5)) % 4]);
		// Index 12 is row 2, column 2. Index 22 is row 4, column 2, in the same column.
		grid.MorphToken(12, TokenType.Bomb);
		grid.MorphToken(22, TokenType.Bomb);
		IList<int> firstWipes = null;
		PlayResult played = null;
		// Only the first set of wipes is kept. Any later raise is ignored.
		grid.WipesComputed += (state, move, wipes) => { if (firstWipes == null) firstWipes = wipes; };
		grid.ResultApplied += (state, result) => played = result;

		// Swapping 0 and 1 gives row 0 as 1,0,2,3,0 and aligns nothing. Index 4 ends row 0 and
		// index 5 starts row 1.
		Assert.False(grid.IsValidMove(new PuzzleState.SwapMove(0, 1)));
		Assert.False(grid.IsValidMove(new PuzzleState.SwapMove(4, 5)));
		PuzzleState.SwapMove bombMove = new PuzzleState.SwapMove(12, 13);
		// The bomb's swap is valid although it lines up no three tokens.
		Assert.True(grid.IsValidMove(bombMove));
		grid.DoMove(bombMove, true);

		// The bomb, now at 13 (row 2, column 3), wipes the 3×3 square around it: rows 1 to 3,
		// columns 2 to 4.
		Assert.Equal(new[] { 7, 8, 9, 12, 13, 14, 17, 18, 19 }, firstWipes);
		// Once fallen: the column under the square keeps its token, the bomb above falls into it and
		// only dealt tokens come in at the top.
		Assert.Equal(types[2], played.Hits[0].Tokens[2]);
		Assert.Equal(TokenType.Bomb, played.Hits[0].Tokens[7]);
		Assert.NotEqual(TokenType.Bomb, played.Hits[0].Tokens[22]);
	}
}
