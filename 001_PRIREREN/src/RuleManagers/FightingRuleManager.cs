using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;

namespace PRIREREN.RuleManagers
{
  /// <summary>
  /// Runs a fight between two units on the grid. The attacker plays first, each side plays its
  /// AvailableMovesForPuzzle moves (one, plus the replays its effects gave) and then hands over.
  /// Every token wiped by a side gives a power point to each of its sub-units that requires that
  /// token and to each fight item (first third of a personnage's inventory) that does; in a naval
  /// fight every ship token wiped holes the other ship. A side whose sub-units or items are
  /// charged may strike instead of a swap, as Unit.PerformStrike computes it. The first turn
  /// starts with both sides' first strikes (begin-fight item effects). Dead sub-units leave their
  /// unit at once and are the casualties; the fight ends when a unit is dead or the attacker
  /// retreats.
  /// </summary>
  public class FightingRuleManager : PuzzleRuleManager
  {
    public class FightingPuzzleResult : PuzzleResult
    {
      List<SubUnit> _attackerCasualties = new List<SubUnit>();
      List<SubUnit> _defenderCasualties = new List<SubUnit>();
      SubUnit _deserter;

      public List<SubUnit> AttackerCasualties
      {
        get { return _attackerCasualties; }
      }

      public List<SubUnit> DefenderCasualties
      {
        get { return _defenderCasualties; }
      }

      /// <summary>
      /// The sub-unit that left the attacker when it retreated.
      /// </summary>
      public SubUnit Deserter
      {
        get { return _deserter; }
        set { _deserter = value; }
      }
    }

    public delegate void PuzzleShuffledHandler();

    public delegate void RetreatAmorcedHandler();

    public delegate void UsedItemsTransmittedHandler(List<int> usedItems, bool usedByEnnemy);

    public delegate void TokenMorphedHandler(int index, TokenType token);

    public delegate void HintMoveComputedHandler(PuzzleState.Move move);

    /// <summary>Hit points a ship loses for each ship token the other side wipes.</summary>
    public const int SHIP_DAMAGE_PER_TOKEN = 2;
    /// <summary>A move aligning at least this many tokens morphs a token of the grid into a bomb.</summary>
    public const int BOMB_ALIGNMENT = 4;
    /// <summary>Below Hard, the computer picks at random among this many of its best swaps.</summary>
    public const int MEDIUM_CHOICES = 3;

    Unit _attacker;
    Unit _defender;
    bool _attackerIsCPU;
    bool _defenderIsCPU;
    float _defenseBonus;
    int _attackerRegion;
    int _defenderRegion;
    Unit _playingUnit;
    bool _firstStrikeDone;
    // The turn passes to the other side when the screen asks for the next turn, so TurnEnded is
    // raised while PlayingUnit is still the side that has just played.
    bool _handOver;
    bool _shuffled;
    int _lastMaxAlignment;

    /// <param name="defenseBonus">The damage reduction of the defender's city (0.1 a defense level
    /// and 0.1 more), or a negative value outside a city.</param>
    public FightingRuleManager(PuzzleState state, Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, float defenseBonus, int attackerRegion, int defenderRegion)
      : base(state, difficulty)
    {
      _result = new FightingPuzzleResult();
      _attacker = attacker;
      _attackerIsCPU = attackerIsCPU;
      _defender = defender;
      _defenderIsCPU = defenderIsCPU;
      _defenseBonus = defenseBonus;
      _attackerRegion = attackerRegion;
      _defenderRegion = defenderRegion;
      _playingUnit = attacker;
      attacker.OnBeginFight();
      defender.OnBeginFight();
      if (defenseBonus >= 0f)
      {
        // The city walls take their share of every hit on the defenders.
        foreach (SubUnit subUnit in defender.SubUnits)
        {
          subUnit.CityDefenseMultiplicator = 1f - defenseBonus;
        }
      }
      state.NewPlayResultRequested += onNewPlayResultRequested;
      state.ResultComputed += onResultComputed;
      state.ResultApplied += onResultApplied;
      state.Shuffled += onShuffled;
      state.Initialize();
    }

    public event PuzzleShuffledHandler PuzzleShuffled;

    public event RetreatAmorcedHandler RetreatAmorced;

    public event UsedItemsTransmittedHandler UsedItemsTransmitted;

    public event TokenMorphedHandler TokenMorphed;

    public event HintMoveComputedHandler HintMoveComputed;

    public Unit Attacker
    {
      get { return _attacker; }
    }

    public Unit Defender
    {
      get { return _defender; }
    }

    public bool AttackerIsCPU
    {
      get { return _attackerIsCPU; }
    }

    public bool DefenderIsCPU
    {
      get { return _defenderIsCPU; }
    }

    public float DefenseBonus
    {
      get { return _defenseBonus; }
    }

    public int AttackerRegion
    {
      get { return _attackerRegion; }
    }

    public int DefenderRegion
    {
      get { return _defenderRegion; }
    }

    public Unit PlayingUnit
    {
      get { return _playingUnit; }
    }

    public bool FirstStrikeDone
    {
      get { return _firstStrikeDone; }
    }

    /// <summary>
    /// The side that plays the next turn: the waiting one once the turn is handed over, else the
    /// playing one again (a replay).
    /// </summary>
    public Unit NextPlayingUnit
    {
      get { return _handOver ? waitingUnit : _playingUnit; }
    }

    Unit waitingUnit
    {
      get { return _playingUnit == _attacker ? _defender : _attacker; }
    }

    FightingPuzzleResult fightResult
    {
      get { return _result as FightingPuzzleResult; }
    }

    bool isCPU(Unit unit)
    {
      return unit == _attacker ? _attackerIsCPU : _defenderIsCPU;
    }

    /// <summary>
    /// The first call plays the first strikes; then a computer side plays its move, and a human
    /// side is shown the best swap as a hint.
    /// </summary>
    public override void NextTurn()
    {
      if (IsFinished)
      {
        return;
      }
      handOver();
      if (!_firstStrikeDone)
      {
        doFirstStrikes();
      }
      else if (isCPU(_playingUnit))
      {
        DoMove(GetBestMove(Difficulty));
      }
      else if (HintMoveComputed != null)
      {
        HintMoveComputed(getBestSwap(Difficulty.Hard));
      }
    }

    /// <summary>
    /// Plays a strike (a StrikeMove, built empty) or a valid swap of the side whose turn it is.
    /// Other moves, and moves before the first strikes or after the end, are ignored.
    /// </summary>
    public void DoMove(PuzzleState.Move move)
    {
      if (IsFinished || !_firstStrikeDone)
      {
        return;
      }
      handOver();
      if (move is PuzzleState.StrikeMove)
      {
        strike();
        return;
      }
      if (!(move is PuzzleState.SwapMove) || !_state.IsValidMove(move))
      {
        return;
      }
      _shuffled = false;
      _state.DoMove(move, true);
      notifyMove(move);
      if (_shuffled && PuzzleShuffled != null)
      {
        PuzzleShuffled();
      }
      if (_lastMaxAlignment >= BOMB_ALIGNMENT)
      {
        morphIntoBomb();
      }
      if (!checkEnd())
      {
        endMove();
      }
    }

    /// <summary>
    /// A move ends the turn (the screen waits for TurnEnded), and hands it over unless effects
    /// gave a replay.
    /// </summary>
    void endMove()
    {
      _playingUnit.UseAvailableMoveForPuzzle();
      if (_playingUnit.AvailableMovesForPuzzle <= 0)
      {
        _playingUnit.ResetAvailableMovesForPuzzle();
        _handOver = true;
      }
      notifyTurnEnded();
    }

    void handOver()
    {
      if (_handOver)
      {
        _handOver = false;
        _playingUnit = waitingUnit;
      }
    }

    /// <summary>
    /// A strike when the playing side can strike, else its best swap. Easy plays any possible swap,
    /// Hard the best one, and the levels between pick among the few best.
    /// </summary>
    public PuzzleState.Move GetBestMove(Difficulty difficulty)
    {
      handOver();
      if (_playingUnit.CanStrike())
      {
        return new PuzzleState.StrikeMove();
      }
      return getBestSwap(difficulty);
    }

    /// <summary>
    /// The attacker withdraws: the sub-unit most likely to desert (Desertion) leaves it, unless it
    /// is its last one. When amorced, the screen plays the retreat and ends the puzzle itself
    /// (RetreatAmorced); otherwise PuzzleFinished is raised.
    /// </summary>
    public void Retreat(bool amorced)
    {
      if (IsFinished)
      {
        return;
      }
      SubUnit deserter = chooseDeserter();
      fightResult.Deserter = deserter;
      if (deserter != null && _attacker.SubUnits.Count > 1)
      {
        _attacker.RemoveSubUnit(deserter);
      }
      endFight();
      if (amorced)
      {
        markFinished();
        if (RetreatAmorced != null)
        {
          RetreatAmorced();
        }
      }
      else
      {
        notifyPuzzleFinished();
      }
    }

    #region turn

    void doFirstStrikes()
    {
      _firstStrikeDone = true;
      // A fight between two computer sides is no puzzle played.
      if (!_attackerIsCPU || !_defenderIsCPU)
      {
        notifyPuzzleStarting("Fight");
      }
      notifyMove(_attacker.FirstStrike(_defender));
      removeDeadSubUnits();
      if (checkEnd())
      {
        return;
      }
      notifyMove(_defender.FirstStrike(_attacker));
      removeDeadSubUnits();
      if (checkEnd())
      {
        return;
      }
      // The defender struck last: the attacker plays the first turn.
      _playingUnit = _defender;
      _handOver = true;
      notifyTurnEnded();
    }

    void strike()
    {
      Unit playing = _playingUnit;
      if (!playing.CanStrike())
      {
        return;
      }
      // The items that fire are those charged now; monster attacks are shown on the monster.
      List<int> usedItems = new List<int>();
      foreach (SubUnit subUnit in playing.SubUnits)
      {
        Personnage personnage = subUnit as Personnage;
        if (personnage != null && !(personnage is Monster))
        {
          for (int i = 0; i < personnage.ItemInventory.Length / 3; i++)
          {
            Item item = personnage.ItemInventory[i];
            if (item != null && item.UsableInFight && item.CanStrike)
            {
              usedItems.Add(item.ItemID);
            }
          }
        }
      }
      PuzzleState.StrikeMove strikeMove = playing.PerformStrike(waitingUnit);
      if (usedItems.Count > 0 && UsedItemsTransmitted != null)
      {
        UsedItemsTransmitted(usedItems, isCPU(playing));
      }
      notifyMove(strikeMove);
      removeDeadSubUnits();
      if (!checkEnd())
      {
        endMove();
      }
    }

    void removeDeadSubUnits()
    {
      fightResult.AttackerCasualties.AddRange(_attacker.RemoveDeadSubUnits());
      fightResult.DefenderCasualties.AddRange(_defender.RemoveDeadSubUnits());
    }

    bool checkEnd()
    {
      if (_attacker.IsDeadUnit || _defender.IsDeadUnit)
      {
        endFight();
        notifyPuzzleFinished();
        return true;
      }
      return false;
    }

    /// <summary>
    /// The survivors of each side learn from the enemies they killed: their cost, times the
    /// experience bonus of the side's items. Then both units leave the fight.
    /// </summary>
    void endFight()
    {
      giveExperience(_attacker, fightResult.DefenderCasualties);
      giveExperience(_defender, fightResult.AttackerCasualties);
      _attacker.OnEndFight(true);
      _defender.OnEndFight(false);
    }

    void giveExperience(Unit unit, List<SubUnit> killedEnemies)
    {
      int experience = 0;
      foreach (SubUnit enemy in killedEnemies)
      {
        experience += enemy.Cost;
      }
      experience = (int)(experience * unit.ExpEarningBonus);
      if (experience > 0)
      {
        foreach (SubUnit subUnit in unit.SubUnits)
        {
          subUnit.AddExp(experience);
        }
      }
    }

    SubUnit chooseDeserter()
    {
      // Drawn in proportion to each sub-unit's desertion rate; personnages desert last.
      int total = 0;
      foreach (SubUnit subUnit in _attacker.SubUnits)
      {
        total += Math.Max(0, subUnit.Desertion);
      }
      if (total > 0)
      {
        int draw = RandomGenerator.Instance.Next(RandomSeedType.FightingRuleManager, total);
        foreach (SubUnit subUnit in _attacker.SubUnits)
        {
          draw -= Math.Max(0, subUnit.Desertion);
          if (draw < 0)
          {
            return subUnit;
          }
        }
      }
      SubUnit deserter = null;
      foreach (SubUnit subUnit in _attacker.SubUnits)
      {
        if (deserter == null || !(subUnit is Personnage))
        {
          deserter = subUnit;
        }
      }
      return deserter;
    }

    void morphIntoBomb()
    {
      if (_state.TokenTypes.Length <= _state.DealtTypesCount)
      {
        return;
      }
      TokenType bomb = _state.TokenTypes[_state.DealtTypesCount];
      List<int> candidates = new List<int>();
      for (int index = 0; index < _state.Width * _state.Height; index++)
      {
        if (!_state.IsBomb(_state[index]))
        {
          candidates.Add(index);
        }
      }
      if (candidates.Count == 0)
      {
        return;
      }
      int chosen = candidates[RandomGenerator.Instance.Next(RandomSeedType.FightingRuleManager, candidates.Count)];
      _state.MorphToken(chosen, bomb);
      if (TokenMorphed != null)
      {
        TokenMorphed(chosen, bomb);
      }
    }

    #endregion

    #region grid events

    PlayResult onNewPlayResultRequested(TokenType[] allTypes)
    {
      return new FightingPlayResult(allTypes);
    }

    int wipeCount(IDictionary<TokenType, IList<int>> wipesForTokens, TokenType token)
    {
      IList<int> wipes;
      return wipesForTokens.TryGetValue(token, out wipes) ? wipes.Count : 0;
    }

    IList<Item> fightItems(Unit unit)
    {
      List<Item> items = new List<Item>();
      foreach (SubUnit subUnit in unit.SubUnits)
      {
        Personnage personnage = subUnit as Personnage;
        if (personnage != null)
        {
          for (int i = 0; i < personnage.ItemInventory.Length / 3; i++)
          {
            if (personnage.ItemInventory[i] != null && personnage.ItemInventory[i].UsableInFight)
            {
              items.Add(personnage.ItemInventory[i]);
            }
          }
        }
      }
      return items;
    }

    void onResultComputed(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
    {
      foreach (SubUnit subUnit in _playingUnit.SubUnits)
      {
        int count = wipeCount(wipesForTokens, subUnit.RequiredToken);
        if (count > 0)
        {
          subUnit.AddPowerPoints(count);
        }
      }
      foreach (Item item in fightItems(_playingUnit))
      {
        int count = wipeCount(wipesForTokens, item.RequiredToken);
        if (count > 0)
        {
          item.AddPowerPoints(count);
        }
      }
      Ship ship = waitingUnit as Ship;
      if (ship != null)
      {
        ship.HitPoints -= wipeCount(wipesForTokens, TokenType.Bateau) * SHIP_DAMAGE_PER_TOKEN;
      }
      if (!isCPU(_playingUnit))
      {
        computeAndAddScore(wipesForTokens, hitCount);
      }
    }

    void onResultApplied(PuzzleState state, PlayResult result)
    {
      FightingPlayResult fightingResult = result as FightingPlayResult;
      foreach (SubUnit subUnit in _playingUnit.SubUnits)
      {
        fightingResult.SubUnitPower[subUnit] = subUnit.CurrentPowerPoints;
      }
      foreach (Item item in fightItems(_playingUnit))
      {
        fightingResult.ItemPower[item] = item.CurrentPowerPoints;
      }
      _lastMaxAlignment = result.MaxAlignment;
      if (ScenariiManager.Instance.Scenario != null)
      {
        foreach (KeyValuePair<TokenType, IList<int>> kv in result.WipesForToken)
        {
          if (kv.Value.Count > 0)
          {
            ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new TokenMovingEvent(kv.Key, false, _playingUnit.Civilization));
          }
        }
      }
      notifyResult(state, result);
    }

    void onShuffled(PuzzleState state)
    {
      _shuffled = true;
    }

    #endregion

    #region computer player

    /// <summary>
    /// What a token is worth to the playing side: more for each of its sub-units and fight items
    /// still charging on it, and for ship tokens against a ship.
    /// </summary>
    float tokenValue(TokenType token)
    {
      float value = 1f;
      foreach (SubUnit subUnit in _playingUnit.SubUnits)
      {
        if (subUnit.RequiredToken == token && subUnit.CurrentPowerPoints < subUnit.MaxPowerPoints)
        {
          value += 2f;
        }
      }
      foreach (Item item in fightItems(_playingUnit))
      {
        if (item.RequiredToken == token && item.CurrentPowerPoints < item.MaxPowerPoints)
        {
          value += 2f;
        }
      }
      if (token == TokenType.Bateau && waitingUnit is Ship)
      {
        value += 2f;
      }
      return value;
    }

    PuzzleState.SwapMove getBestSwap(Difficulty difficulty)
    {
      IList<PuzzleState.SwapMove> moves = _state.GetPossibleMoves();
      if (moves.Count == 0)
      {
        return null;
      }
      if (difficulty <= Difficulty.Easy)
      {
        return moves[RandomGenerator.Instance.Next(RandomSeedType.FightingRuleManager, moves.Count)];
      }
      List<KeyValuePair<PuzzleState.SwapMove, float>> rated = new List<KeyValuePair<PuzzleState.SwapMove, float>>();
      foreach (PuzzleState.SwapMove move in moves)
      {
        int maxAlignment;
        float value = 0f;
        foreach (KeyValuePair<TokenType, int> kv in _state.CountWipes(move, out maxAlignment))
        {
          value += kv.Value * tokenValue(kv.Key);
        }
        // Long alignments bring bombs.
        rated.Add(new KeyValuePair<PuzzleState.SwapMove, float>(move, value + maxAlignment));
      }
      rated.Sort((a, b) => b.Value.CompareTo(a.Value));
      if (difficulty >= Difficulty.Hard)
      {
        return rated[0].Key;
      }
      return rated[RandomGenerator.Instance.Next(RandomSeedType.FightingRuleManager, Math.Min(MEDIUM_CHOICES, rated.Count))].Key;
    }

    #endregion
  }
}
