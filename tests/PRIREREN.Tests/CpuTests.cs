/*
 * Tests the computer player's turn on a board of the game's own data. startBoard adds a human Rome
 * and the given computer civilisations, starts a scenario and subscribes handlers: a hostile
 * encounter with a computer-driven defender starts a fight, and the solved fight is applied back
 * to the board. Each test then drives TopCPUController.PlayNextMove one move at a time until the
 * turn returns to a human. The fight handler stays on the shared GameSingleton, so every test
 * removes it in finally.
 */
using System.Text;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.IA;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using Xunit;

/// <summary>
/// The computer player's turn, played move by move as the board scene asks for it.
/// </summary>
[Collection("GameSingleton")]
public class CpuTests
{
	// Where the computer's units stand, how many sub-units they hold, and its cities' levels.
	static string egyptOnBoard(BoardRulesManager board)
	{
		// Lists regions 1 to RegionCount inclusive; for example "12:3 15c2 " means an Egyptian
		// unit of 3 sub-units in region 12 and an Egyptian city of level 2 in region 15.
		StringBuilder text = new StringBuilder();
		for (int region = 1; region <= MapInfo.Instance.RegionCount; region++)
		{
			Unit unit = board.GetUnitForRegion(region);
			if (unit != null && unit.Civilization == CivilizationType.Egypte)
				text.Append(region).Append(':').Append(unit.SubUnits.Count).Append(' ');
			// An unowned region has a null owner, so it is checked before its civilisation is
			// read.
			Player owner = board.BoardState.OwnerForRegion(region);
			if (MapInfo.Instance.IsCitySite(region) && owner != null && owner.Civilization == CivilizationType.Egypte)
				text.Append(region).Append("c").Append(board.GetCityForRegion(region).Level).Append(' ');
		}
		return text.ToString();
	}

	// A board of the game's own data with a human Rome and these computer players, and the board
	// scene's handlers, as BoardGameManager.Awake sets them up: turns go on, and a fight between two
	// computer civilisations is solved at once and applied, as BoardGameManager does.
	static BoardRulesManager startBoard(out GameSingleton.FightAutoSolvedHandler solved, params CivilizationType[] computers)
	{
		BoardRulesManager board = GameSingleton.Instance.CreateBoardRulesManager(true, Difficulty.Easy);
		// Rome is added before the computers, so the tests expect a computer to be the current
		// player after DoTurn and NextTurn.
		board.BoardState.AddPlayer(new Player(10000, false, CivilizationType.Rome, "Human"));
		foreach (CivilizationType civilization in computers)
			board.BoardState.AddPlayer(new Player(10000, true, civilization, "CPU"));
		GameSingleton.Instance.StartScenario(new ScenarioBigRip(Difficulty.Medium, board));

		// These handlers do nothing; TurnStarted's handler must return a value, and here it
		// returns true.
		board.TurnStarted += () => true;
		board.TurnEnded += () => { };
		board.MoneyAdded += (region, amount, multiplier) => { };
		board.UnitMoved += (unit, source, destination) => { };
		board.UnitDropped += unit => { };
		board.FightResultApplied += (attacker, defender, result) => { };
		board.MonsterResultApplied += (attacker, defender, hasWon, item, hasGotItem) => { };
		board.CivilizationDestroyed += civilization => { };
		board.SubUnitExecuted += (subUnit, region, duration, playSound) => { };
		board.RegionCentredLocked += (region, duration) => { };
		board.UnitDropSoundRequired += region => { };
		board.StrategicEventTriggered += evt => { };
		board.CurrentEventApplied += evt => { };
		board.SearchRegionSearched += (unit, hasGotItem, money) => { };
		// Only a computer-driven defender starts a fight here; an encounter with the human Rome
		// starts none.
		board.HostileUnitEncountered += (attacker, defender, defenderRegion, attackerRegion) =>
		{
			if (board.BoardState.IsCPUDrivenCivilization(defender.Civilization))
				GameSingleton.Instance.StartFight(board.Difficulty, attacker, defender, attackerRegion);
		};
		// Handed back through out so the test can unsubscribe it; it captures this board, so if it
		// were left on the singleton, a later fight would be applied to this board.
		solved = () =>
		{
			FightingRuleManager fight = (FightingRuleManager)GameSingleton.Instance.PuzzleRuleManager;
			board.ApplyFightingResultFromFight(fight.Attacker, fight.Defender, fight.Result as FightingRuleManager.FightingPuzzleResult, fight.AttackerRegion);
		};
		GameSingleton.Instance.FightAutoSolved += solved;
		return board;
	}

	[Fact]
	public void ComputerTurnChangesTheBoardAndHandsTheTurnBack()
	{
		GameSingleton.FightAutoSolvedHandler solved;
		BoardRulesManager board = startBoard(out solved, CivilizationType.Egypte);
		try
		{
			board.DoTurn();
			board.NextTurn();
			Assert.True(board.GetCurrentPlayer().CPUDriven);
			// A snapshot to show that the paused computer changes nothing and the playing one
			// changes something.
			string before = egyptOnBoard(board);

			// The board's "Stop IA" switch holds the computer still.
			TopCPUController.Instance.AIEnabled = false;
			TopCPUController.Instance.PlayNextMove(board);
			Assert.Equal(CivilizationType.Egypte, board.GetCurrentPlayer().Civilization);
			Assert.Equal(before, egyptOnBoard(board));
			TopCPUController.Instance.AIEnabled = true;

			// Capped at 1000 so a computer that never ends its turn fails the test instead of
			// looping forever.
			int moves = 0;
			while (board.GetCurrentPlayer().CPUDriven && moves < 1000)
			{
				TopCPUController.Instance.PlayNextMove(board);
				moves++;
			}

			Assert.Equal(CivilizationType.Rome, board.GetCurrentPlayer().Civilization);
			// Turn 2 means the round of Rome and then Egypt has finished and a new one has begun.
			Assert.Equal(2, board.GetCurrentTurn());
			Assert.True(moves > 1, "the computer ended its turn without a move");
			Assert.NotEqual(before, egyptOnBoard(board));
		}
		finally
		{
			// Restored even after a failed assertion, since the controller is a shared instance.
			TopCPUController.Instance.AIEnabled = true;
			GameSingleton.Instance.FightAutoSolved -= solved;
		}
	}

	[Fact]
	public void ComputerAskingWhereAnArmyMayGoChangesNoOwnerAndOnlyAMoveIntoRegion30TakesRegion37()
	{
		GameSingleton.FightAutoSolvedHandler solved;
		BoardRulesManager board = startBoard(out solved, CivilizationType.Egypte);
		try
		{
			// Regions 24 and 30 are emptied first, so the army stands alone on 24 and its move to
			// 30 meets no unit.
			Army army = new Army("test", CivilizationType.Rome);
			army.AddSubUnit(new Infanterie(CivilizationType.Rome));
			foreach (int region in new[] { 24, 30 })
				if (board.GetUnitForRegion(region) != null)
					board.BoardState.RemoveUnit(board.GetUnitForRegion(region));
			board.BoardState.AddUnit(army, 24);
			Player before = board.BoardState.OwnerForRegion(37);

			// The computer's influence map asks this of every army, its own or another's.
			Assert.True(board.CanMoveUnitToRegion(army, 24, 30));
			// Asking only whether the move is allowed must leave region 37 with its old owner.
			Assert.Same(before, board.BoardState.OwnerForRegion(37));

			Assert.True(board.MoveUnit(army, 30));
			// The actual move to 30 is what hands region 37 to Rome.
			Assert.Equal(CivilizationType.Rome, board.BoardState.OwnerForRegion(37).Civilization);
		}
		finally
		{
			GameSingleton.Instance.FightAutoSolved -= solved;
		}
	}

	[Fact]
	public void ComputerPlayersMoveAnArmyOntoTheBarbarians()
	{
		GameSingleton.FightAutoSolvedHandler solved;
		BoardRulesManager board = startBoard(out solved, CivilizationType.Grece, CivilizationType.Carthage);
		// A move from a region onto barbarians (a recruit or a drop comes from region 0).
		bool assault = false;
		// A region of 0 means a recruit or drop, so those encounters do not count as an assault.
		board.HostileUnitEncountered += (attacker, defender, defenderRegion, attackerRegion) =>
			assault |= attackerRegion != 0 && defender.Civilization == CivilizationType.Barbare;
		try
		{
			board.DoTurn();
			board.NextTurn();
			// The same cap of 1000 moves as in the first test.
			for (int moves = 0; board.GetCurrentPlayer().CPUDriven && moves < 1000; moves++)
				TopCPUController.Instance.PlayNextMove(board);

			Assert.True(assault, "no computer army moved onto the barbarians");
		}
		finally
		{
			GameSingleton.Instance.FightAutoSolved -= solved;
		}
	}
}
