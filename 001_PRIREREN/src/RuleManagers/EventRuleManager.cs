using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.RuleManagers
{
  /// <summary>
  /// One gauge of an event puzzle: it fills with the tokens of its type wiped, up to its capacity.
  /// </summary>
  public class EventGauge
  {
    int _capacity;
    int _value;

    public EventGauge(int capacity)
    {
      _capacity = capacity;
    }

    public int Capacity
    {
      get { return _capacity; }
    }

    public bool IsFull
    {
      get { return _value >= _capacity; }
    }

    /// <summary>
    /// How full the gauge is, from 0 to 1 (exactly 1 once full).
    /// </summary>
    public float Percent
    {
      get { return (float)_value / _capacity; }
    }

    public void Fill(int tokens)
    {
      _value = Math.Min(_capacity, _value + tokens);
    }
  }

  /// <summary>
  /// Runs the puzzle of a strategic event: each event goal is a gauge that fills with the tokens of
  /// its type wiped by the player's swaps. Filling every gauge ends the puzzle; otherwise the
  /// screen's countdown ends it (EndPuzzle). The result is the number of gauges filled, which
  /// softens the event.
  /// </summary>
  public class EventRuleManager : PuzzleRuleManager
  {
    public class EventPuzzleResult : PuzzleResult
    {
      int _filledGauges;

      public int FilledGauges
      {
        get { return _filledGauges; }
        set { _filledGauges = value; }
      }
    }

    public delegate void CountdownStartedHandler();

    IDictionary<TokenType, EventGauge> _gauges = new Dictionary<TokenType, EventGauge>();

    /// <param name="goals">The tokens each gauge needs, by token type; may be null.</param>
    public EventRuleManager(PuzzleState state, Difficulty difficulty, Dictionary<TokenType, int> goals)
      : base(state, difficulty)
    {
      _result = new EventPuzzleResult();
      if (goals != null)
      {
        foreach (KeyValuePair<TokenType, int> goal in goals)
        {
          if (goal.Value > 0)
          {
            _gauges[goal.Key] = new EventGauge(goal.Value);
          }
        }
      }
      state.NewPlayResultRequested += onNewPlayResultRequested;
      state.ResultComputed += onResultComputed;
      state.ResultApplied += onResultApplied;
      state.Initialize();
    }

    public event CountdownStartedHandler CountdownStarted;

    public IDictionary<TokenType, EventGauge> GaugeContainer
    {
      get { return _gauges; }
    }

    public override void NextTurn()
    {
      if (CountdownStarted != null)
      {
        CountdownStarted();
      }
    }

    public void DoMove(PuzzleState.Move move)
    {
      if (IsFinished || !(move is PuzzleState.SwapMove) || !_state.IsValidMove(move))
      {
        return;
      }
      _state.DoMove(move, true);
      notifyMove(move);
      if (IsGameEnded())
      {
        notifyPuzzleFinished();
      }
      else
      {
        notifyTurnEnded();
      }
    }

    /// <summary>
    /// True once the puzzle is over or every gauge is full.
    /// </summary>
    public bool IsGameEnded()
    {
      if (IsFinished)
      {
        return true;
      }
      foreach (EventGauge gauge in _gauges.Values)
      {
        if (!gauge.IsFull)
        {
          return false;
        }
      }
      return _gauges.Count > 0;
    }

    public void EndPuzzle()
    {
      notifyPuzzleFinished();
    }

    PlayResult onNewPlayResultRequested(TokenType[] allTypes)
    {
      return new EventPlayResult(allTypes);
    }

    void onResultComputed(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
    {
      computeAndAddScore(wipesForTokens, hitCount);
      int filled = 0;
      foreach (KeyValuePair<TokenType, EventGauge> gauge in _gauges)
      {
        IList<int> wipes;
        if (wipesForTokens.TryGetValue(gauge.Key, out wipes))
        {
          gauge.Value.Fill(wipes.Count);
        }
        if (gauge.Value.IsFull)
        {
          filled++;
        }
      }
      (_result as EventPuzzleResult).FilledGauges = filled;
    }

    void onResultApplied(PuzzleState state, PlayResult result)
    {
      foreach (KeyValuePair<TokenType, EventGauge> gauge in _gauges)
      {
        (result as EventPlayResult).GaugesPercent[gauge.Key] = gauge.Value.Percent;
      }
      notifyResult(state, result);
    }
  }
}
