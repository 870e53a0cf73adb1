using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.RuleManagers
{
  /// <summary>
  /// Base of the rule managers that play a puzzle on a PuzzleState. The screen hands them the
  /// player's moves (DoMove) and calls NextTurn each time it is ready for a new turn; they answer
  /// through the events: MoveDone with the move played, ResultDone with what it did to the grid,
  /// then TurnEnded, or PuzzleFinished once the puzzle is over (raised once).
  /// </summary>
  public abstract class PuzzleRuleManager
  {
    public delegate void MoveDoneHandler(PuzzleState.Move move);

    public delegate void ResultDoneHandler(PuzzleState state, PlayResult result);

    public delegate void TurnEndedHandler();

    public delegate void PuzzleFinishedHandler();

    /// <summary>
    /// Every wiped token scores this much, times the hit it was wiped in counted from 1.
    /// </summary>
    public const int SCORE_PER_TOKEN = 10;

    protected PuzzleState _state;
    protected PuzzleResult _result;
    Difficulty _difficulty;
    bool _started;
    bool _finished;

    protected PuzzleRuleManager(PuzzleState state, Difficulty difficulty)
    {
      _state = state;
      _difficulty = difficulty;
    }

    public event MoveDoneHandler MoveDone;

    public event ResultDoneHandler ResultDone;

    public event TurnEndedHandler TurnEnded;

    public event PuzzleFinishedHandler PuzzleFinished;

    public Difficulty Difficulty
    {
      get { return _difficulty; }
    }

    public PuzzleResult Result
    {
      get { return _result; }
    }

    public PuzzleState State
    {
      get { return _state; }
    }

    public bool IsFinished
    {
      get { return _finished; }
    }

    /// <summary>
    /// Called by the screen when a turn starts.
    /// </summary>
    public virtual void NextTurn()
    {
    }

    protected void notifyMove(PuzzleState.Move move)
    {
      if (MoveDone != null)
      {
        MoveDone(move);
      }
    }

    protected void notifyResult(PuzzleState state, PlayResult result)
    {
      if (ResultDone != null)
      {
        ResultDone(state, result);
      }
    }

    protected void notifyTurnEnded()
    {
      if (TurnEnded != null)
      {
        TurnEnded();
      }
    }

    /// <summary>
    /// Tells the scenario, the first time only, that a puzzle of this kind ("Fight", "Search")
    /// starts: mission steps wait for it.
    /// </summary>
    protected void notifyPuzzleStarting(string puzzleType)
    {
      if (_started)
      {
        return;
      }
      _started = true;
      if (Scenarii.ScenariiManager.Instance.Scenario != null)
      {
        Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.PuzzleStartingEvent(puzzleType));
      }
    }

    /// <summary>
    /// Ends the puzzle without raising PuzzleFinished (for an end the screen plays itself).
    /// </summary>
    protected void markFinished()
    {
      _finished = true;
    }

    protected void notifyPuzzleFinished()
    {
      if (_finished)
      {
        return;
      }
      _finished = true;
      if (PuzzleFinished != null)
      {
        PuzzleFinished();
      }
    }

    /// <summary>
    /// Adds the score of one hit: later hits of a cascade are worth more.
    /// </summary>
    protected void computeAndAddScore(IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
    {
      foreach (KeyValuePair<TokenType, IList<int>> kv in wipesForTokens)
      {
        _result.Score += kv.Value.Count * SCORE_PER_TOKEN * (hitCount + 1);
      }
    }
  }
}
