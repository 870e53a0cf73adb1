/*
 * Runs a search puzzle on a PuzzleState: it hooks the state's events, turns each computed result
 * into earned keys and countdown time changes, and reports moves, turn ends and the finish. Keys
 * are capped at nine, and a move that reaches nine finishes the puzzle instead of ending the turn.
 * Each PlayResult carries a key snapshot when created, turned into a delta when applied.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using UnityEngine;

namespace PRIREREN.RuleManagers
{
  public class SearchRuleManager : PuzzleRuleManager
  {
    public class SearchPuzzleResult : PuzzleResult
    {
      int _earnedKeys;
      int _regionID;
      string _text;

      public SearchPuzzleResult(int regionID)
      {
        _regionID = regionID;
      }

      public int EarnedKeys
      {
        get { return _earnedKeys; }
      }

      public void AddEarnedKeys(int keysToAdd)
      {
        // Capped at nine: with 7 keys, adding 4 gives 9, not 11.
        _earnedKeys = Math.Min(9, _earnedKeys + keysToAdd);
      }

      public int RegionID
      {
        get { return _regionID; }
      }

      public string Text
      {
        get
        {
          // Computed once on first read and cached, with the variant index drawn from the unkeyed
          // generator's Next(3); later key changes do not alter it.
          if (_text == null)
          {
            int i = RandomGenerator.Instance.Next(3);
            if (_earnedKeys >= 9)
            {
              _text = LocalizationManager.Instance.GetString("Match3/Search/Success" + i, MapInfo.Instance.GetRegionName(_regionID));
            }
            else
            {
              _text = LocalizationManager.Instance.GetString("Match3/Search/Failure" + i, MapInfo.Instance.GetRegionName(_regionID));
            }
          }
          return _text;
        }
      }
    }

    public delegate void CountdownBonusHandler(float delta);

    public delegate void CountdownStartedHandler();

    Unit _searchingUnit;

    /// <summary>
    /// Bonus seconds indexed [hits, keys - 3], both capped at 3; each entry equals row plus column.
    /// </summary>
    int[,] _secondsBonusAttributions =
    {
      {0, 1, 2, 3},
      {1, 2, 3, 4},
      {2, 3, 4, 5},
      {3, 4, 5, 6}
    };

    public SearchRuleManager(PuzzleState state, Difficulty difficulty, Unit searchingUnit, int regionID)
      : base(state, difficulty)
    {
      // Events are hooked before state.Initialize runs, and _result exists before any handler
      // reads it.
      _result = new SearchPuzzleResult(regionID);
      _searchingUnit = searchingUnit;
      plugEvents();
      state.Initialize();
    }

    public event CountdownStartedHandler CountdownStarted;

    public event CountdownBonusHandler CountdownBonus;

    public Unit SearchingUnit
    {
      get { return _searchingUnit; }
    }

    void plugEvents()
    {
      _state.WipesComputed += onWipesComputed;
      _state.ResultComputed += onResultComputed;
      _state.ResultApplied += onResultApplied;
      _state.NewPlayResultRequested += onNewPlayResultRequested;
    }


    PlayResult onNewPlayResultRequested(TokenType[] allTypes)
    {
      // Seeds KeysFound with the keys earned so far; onResultApplied later replaces it with the
      // difference.
      return new SearchPlayResult(allTypes) {KeysFound = (_result as SearchPuzzleResult).EarnedKeys};
    }

    public override void NextTurn()
    {
      notifyPuzzleStarting("Search");
      // Invoked without a null check, so a handler must be subscribed before the first turn.
      CountdownStarted();
    }

    public void DoMove(PuzzleState.Move move)
    {
      _state.DoMove((PuzzleState.RotateMove) move, true);
      notifyMove(move);
      if ((_result as SearchPuzzleResult).EarnedKeys >= 9)
      {
        notifyPuzzleFinished();
      }
      else
      {
        notifyTurnEnded();
      }
    }

    void onWipesComputed(PuzzleState state, PuzzleState.Move move, IList<int> allWipes)
    {
    }

    void onResultComputed(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
    {
      computeAndAddScore(wipesForTokens, hitCount);
      // Hard grants a third of the key tokens rounded down (7 give 2), Medium half rounded up (5
      // give 3), other difficulties one per token. Throws if the dictionary has no Key entry.
      int keyCount = wipesForTokens[TokenType.Key].Count;
      if (Difficulty == Difficulty.Hard)
      {
        (_result as SearchPuzzleResult).AddEarnedKeys(keyCount/3);
      }
      else if (Difficulty == Difficulty.Medium)
      {
        (_result as SearchPuzzleResult).AddEarnedKeys((keyCount + 1)/2);
      }
      else
      {
        (_result as SearchPuzzleResult).AddEarnedKeys(keyCount);
      }
      // Fewer than three keys gives no time bonus. Example: 5 keys with 1 hit reads [1, 2] for 3
      // seconds; 9 keys with 6 hits clamps to [3, 3] for 6.
      int attribIdx = keyCount - 3;
      if (attribIdx >= 0)
      {
        if (attribIdx > 3)
        {
          attribIdx = 3;
        }
        int hitIdx = hitCount;
        if (hitIdx > 3)
        {
          hitIdx = 3;
        }
        CountdownBonus(_secondsBonusAttributions[hitIdx, attribIdx]);
      }
      // The three monster checks are exclusive: 3 costs 5 seconds, 4 costs 10, five or more cost
      // 20.
      if (wipesForTokens[TokenType.Monster].Count == 3)
      {
        CountdownBonus(-5);
      }
      if (wipesForTokens[TokenType.Monster].Count == 4)
      {
        CountdownBonus(-10);
      }
      if (wipesForTokens[TokenType.Monster].Count >= 5)
      {
        CountdownBonus(-20);
      }
    }

    void onResultApplied(PuzzleState state, PlayResult result)
    {
      (result as SearchPlayResult).KeysFound = (_result as SearchPuzzleResult).EarnedKeys - (result as SearchPlayResult).KeysFound;
      notifyResult(state, result);
    }

    public void EndPuzzle()
    {
      notifyPuzzleFinished();
    }
  }
}
