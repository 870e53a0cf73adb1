using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;

/// <summary>
/// The match-3 grid that every fight, search and event puzzle is played on. Cells are numbered
/// index = y * Width + x, row y = 0 being the bottom one: wiped tokens leave holes that the tokens
/// above fall into, and new tokens come in at the top.
/// Only the first dealtTypesCount types of tokenTypes are dealt at random, from the seeded
/// RandomSeedType.PuzzleState stream (scenarios fix it to replay the same grids). A type after
/// them (the fights' bomb) only comes when the rules morph a token into it: a bomb moved by a swap,
/// or wiped, blows up the 3x3 square around it.
/// A move wipes every alignment of three or more tokens in a row or a column; the grid then falls
/// and is refilled, and new alignments are wiped again (each round is one hit, counted from 0)
/// until none is left. A grid left without any possible swap is shuffled.
/// </summary>
public class PuzzleState
{
	public const int MIN_ALIGNMENT = 3;

	public abstract class Move
	{
	}

	/// <summary>
	/// Swaps two side by side cells. It is a valid move only when it makes an alignment or moves a
	/// bomb.
	/// </summary>
	public class SwapMove : Move
	{
		int _index0;
		int _index1;

		public SwapMove(int index0, int index1)
		{
			_index0 = index0;
			_index1 = index1;
		}

		public int Index0
		{
			get { return _index0; }
		}

		public int Index1
		{
			get { return _index1; }
		}
	}

	/// <summary>
	/// Turns the 2x2 square whose bottom left cell is Index a quarter clockwise (the search
	/// puzzle's move): the top left token goes top right, top right goes bottom right, and so on.
	/// </summary>
	public class RotateMove : Move
	{
		int _index;

		public RotateMove(int index)
		{
			_index = index;
		}

		public int Index
		{
			get { return _index; }
		}
	}

	/// <summary>
	/// A fight strike. Built empty by the screen to ask for a strike; the rule manager answers with
	/// the one the units computed: for each striking sub-unit type, the sub-units hit and the hit
	/// points they lost (negative) or won.
	/// </summary>
	public class StrikeMove : Move
	{
		IList<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>> _strikes = new List<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>>();

		public IList<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>> Strikes
		{
			get { return _strikes; }
			set { _strikes = value; }
		}
	}

	public delegate void WipesComputedHandler(PuzzleState state, Move move, IList<int> allWipes);
	public delegate void ResultComputedHandler(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount);
	public delegate void ResultAppliedHandler(PuzzleState state, PlayResult result);
	public delegate PlayResult NewPlayResultRequestedHandler(TokenType[] allTypes);
	public delegate void ShuffledHandler(PuzzleState state);

	/// <summary>Raised for each hit, before the wiped cells are emptied.</summary>
	public event WipesComputedHandler WipesComputed;
	/// <summary>Raised for each hit with the wiped cells sorted by token type (every type has a list).</summary>
	public event ResultComputedHandler ResultComputed;
	/// <summary>Raised once the move and all its hits are done.</summary>
	public event ResultAppliedHandler ResultApplied;
	/// <summary>Asked at the start of a move for the result object the rule manager wants filled.</summary>
	public event NewPlayResultRequestedHandler NewPlayResultRequested;
	/// <summary>Raised after ResultApplied when the move left no possible swap and the grid was shuffled.</summary>
	public event ShuffledHandler Shuffled;

	int _width;
	int _height;
	TokenType[] _tokenTypes;
	int _dealtTypesCount;
	TokenType[] _tokens;

	public PuzzleState(int width, int height, TokenType[] tokenTypes, int dealtTypesCount)
	{
		_width = width;
		_height = height;
		_tokenTypes = tokenTypes;
		_dealtTypesCount = dealtTypesCount;
		_tokens = new TokenType[width * height];
	}

	public int Width
	{
		get { return _width; }
	}

	public int Height
	{
		get { return _height; }
	}

	public TokenType[] TokenTypes
	{
		get { return _tokenTypes; }
	}

	/// <summary>
	/// How many of TokenTypes, from the first, are dealt; the others are bombs.
	/// </summary>
	public int DealtTypesCount
	{
		get { return _dealtTypesCount; }
	}

	public TokenType this[int index]
	{
		get { return _tokens[index]; }
	}

	/// <summary>
	/// Deals a whole new grid with no alignment on it and at least one possible swap.
	/// </summary>
	public void Initialize()
	{
		deal();
	}

	public bool IsBomb(TokenType token)
	{
		return Array.IndexOf(_tokenTypes, token) >= _dealtTypesCount;
	}

	/// <summary>
	/// Replaces the token of a cell (the rules' morphs).
	/// </summary>
	public void MorphToken(int index, TokenType token)
	{
		_tokens[index] = token;
	}

	public bool IsValidMove(Move move)
	{
		if (move is SwapMove)
		{
			SwapMove swap = move as SwapMove;
			if (!areNeighbours(swap.Index0, swap.Index1))
			{
				return false;
			}
			if (IsBomb(_tokens[swap.Index0]) || IsBomb(_tokens[swap.Index1]))
			{
				return true;
			}
			swapTokens(swap.Index0, swap.Index1);
			bool valid = alignmentLength(swap.Index0) >= MIN_ALIGNMENT || alignmentLength(swap.Index1) >= MIN_ALIGNMENT;
			swapTokens(swap.Index0, swap.Index1);
			return valid;
		}
		if (move is RotateMove)
		{
			int index = (move as RotateMove).Index;
			return index >= 0 && index % _width < _width - 1 && index / _width < _height - 1;
		}
		return false;
	}

	public IList<SwapMove> GetPossibleMoves()
	{
		List<SwapMove> moves = new List<SwapMove>();
		for (int index = 0; index < _tokens.Length; index++)
		{
			if (index % _width < _width - 1)
			{
				SwapMove right = new SwapMove(index, index + 1);
				if (IsValidMove(right))
				{
					moves.Add(right);
				}
			}
			if (index / _width < _height - 1)
			{
				SwapMove up = new SwapMove(index, index + _width);
				if (IsValidMove(up))
				{
					moves.Add(up);
				}
			}
		}
		return moves;
	}

	/// <summary>
	/// What the first hit of a swap would wipe, counted by token type, without playing it.
	/// </summary>
	public IDictionary<TokenType, int> CountWipes(SwapMove move, out int maxAlignment)
	{
		swapTokens(move.Index0, move.Index1);
		IList<int> wipes = computeWipes(bombsOf(move), out maxAlignment);
		swapTokens(move.Index0, move.Index1);
		IDictionary<TokenType, int> counts = new Dictionary<TokenType, int>();
		foreach (int index in wipes)
		{
			// The swapped cells hold each other's tokens during the move.
			int source = index == move.Index0 ? move.Index1 : (index == move.Index1 ? move.Index0 : index);
			int count;
			counts.TryGetValue(_tokens[source], out count);
			counts[_tokens[source]] = count + 1;
		}
		return counts;
	}

	/// <summary>
	/// Plays a valid swap or rotation and all the hits it brings. With notify set, the events are
	/// raised and the result comes from NewPlayResultRequested; without it the grid just changes.
	/// </summary>
	public void DoMove(Move move, bool notify)
	{
		PlayResult result = (notify && NewPlayResultRequested != null) ? NewPlayResultRequested(_tokenTypes) : new PlayResult(_tokenTypes);
		IList<int> bombs = new List<int>();
		if (move is SwapMove)
		{
			SwapMove swap = move as SwapMove;
			swapTokens(swap.Index0, swap.Index1);
			bombs = bombsOf(swap);
		}
		else if (move is RotateMove)
		{
			rotate((move as RotateMove).Index);
		}
		int hitCount = 0;
		while (true)
		{
			int maxAlignment;
			IList<int> wipes = computeWipes(bombs, out maxAlignment);
			bombs.Clear();
			if (wipes.Count == 0)
			{
				break;
			}
			result.MaxAlignment = Math.Max(result.MaxAlignment, maxAlignment);
			if (notify && WipesComputed != null)
			{
				WipesComputed(this, move, wipes);
			}
			IDictionary<TokenType, IList<int>> wipesForTokens = new Dictionary<TokenType, IList<int>>();
			foreach (TokenType type in _tokenTypes)
			{
				wipesForTokens[type] = new List<int>();
			}
			foreach (int index in wipes)
			{
				wipesForTokens[_tokens[index]].Add(index);
				result.WipesForToken[_tokens[index]].Add(index);
			}
			if (notify && ResultComputed != null)
			{
				ResultComputed(this, wipesForTokens, hitCount);
			}
			fall(wipes);
			result.Hits.Add(new PlayResult.Hit(wipes, (TokenType[])_tokens.Clone()));
			hitCount++;
		}
		bool shuffled = false;
		if (GetPossibleMoves().Count == 0)
		{
			shuffle();
			shuffled = true;
		}
		if (notify && ResultApplied != null)
		{
			ResultApplied(this, result);
		}
		if (notify && shuffled && Shuffled != null)
		{
			Shuffled(this);
		}
	}

	#region grid rules

	int next(int lessThan)
	{
		return RandomGenerator.Instance.Next(RandomSeedType.PuzzleState, lessThan);
	}

	bool areNeighbours(int index0, int index1)
	{
		if (index0 < 0 || index1 < 0 || index0 >= _tokens.Length || index1 >= _tokens.Length)
		{
			return false;
		}
		int dx = Math.Abs(index0 % _width - index1 % _width);
		int dy = Math.Abs(index0 / _width - index1 / _width);
		return dx + dy == 1;
	}

	void swapTokens(int index0, int index1)
	{
		TokenType token = _tokens[index0];
		_tokens[index0] = _tokens[index1];
		_tokens[index1] = token;
	}

	void rotate(int index)
	{
		int topLeft = index + _width;
		TokenType token = _tokens[topLeft];
		_tokens[topLeft] = _tokens[index];
		_tokens[index] = _tokens[index + 1];
		_tokens[index + 1] = _tokens[topLeft + 1];
		_tokens[topLeft + 1] = token;
	}

	IList<int> bombsOf(SwapMove swap)
	{
		IList<int> bombs = new List<int>();
		foreach (int index in new int[] { swap.Index0, swap.Index1 })
		{
			if (IsBomb(_tokens[index]))
			{
				bombs.Add(index);
			}
		}
		return bombs;
	}

	/// <summary>
	/// The longest run of the cell's token through the cell, in its row or its column.
	/// </summary>
	int alignmentLength(int index)
	{
		int x = index % _width;
		int y = index / _width;
		TokenType token = _tokens[index];
		int left = x;
		while (left > 0 && _tokens[y * _width + left - 1] == token) left--;
		int right = x;
		while (right < _width - 1 && _tokens[y * _width + right + 1] == token) right++;
		int bottom = y;
		while (bottom > 0 && _tokens[(bottom - 1) * _width + x] == token) bottom--;
		int top = y;
		while (top < _height - 1 && _tokens[(top + 1) * _width + x] == token) top++;
		return Math.Max(right - left + 1, top - bottom + 1);
	}

	/// <summary>
	/// Every cell of an alignment, plus the squares blown up by the given bombs and by any bomb
	/// caught in a wipe; sorted by index.
	/// </summary>
	IList<int> computeWipes(IList<int> bombs, out int maxAlignment)
	{
		bool[] wiped = new bool[_tokens.Length];
		maxAlignment = 0;
		for (int y = 0; y < _height; y++)
		{
			int x = 0;
			while (x < _width)
			{
				int run = 1;
				while (x + run < _width && _tokens[y * _width + x + run] == _tokens[y * _width + x]) run++;
				if (run >= MIN_ALIGNMENT)
				{
					maxAlignment = Math.Max(maxAlignment, run);
					for (int k = 0; k < run; k++) wiped[y * _width + x + k] = true;
				}
				x += run;
			}
		}
		for (int x = 0; x < _width; x++)
		{
			int y = 0;
			while (y < _height)
			{
				int run = 1;
				while (y + run < _height && _tokens[(y + run) * _width + x] == _tokens[y * _width + x]) run++;
				if (run >= MIN_ALIGNMENT)
				{
					maxAlignment = Math.Max(maxAlignment, run);
					for (int k = 0; k < run; k++) wiped[(y + k) * _width + x] = true;
				}
				y += run;
			}
		}
		Queue<int> toBlow = new Queue<int>(bombs);
		for (int index = 0; index < _tokens.Length; index++)
		{
			if (wiped[index] && IsBomb(_tokens[index]))
			{
				toBlow.Enqueue(index);
			}
		}
		bool[] blown = new bool[_tokens.Length];
		while (toBlow.Count > 0)
		{
			int bomb = toBlow.Dequeue();
			if (blown[bomb])
			{
				continue;
			}
			blown[bomb] = true;
			int bx = bomb % _width;
			int by = bomb / _width;
			for (int y = Math.Max(0, by - 1); y <= Math.Min(_height - 1, by + 1); y++)
			{
				for (int x = Math.Max(0, bx - 1); x <= Math.Min(_width - 1, bx + 1); x++)
				{
					int index = y * _width + x;
					wiped[index] = true;
					if (IsBomb(_tokens[index]) && !blown[index])
					{
						toBlow.Enqueue(index);
					}
				}
			}
		}
		List<int> wipes = new List<int>();
		for (int index = 0; index < _tokens.Length; index++)
		{
			if (wiped[index]) wipes.Add(index);
		}
		return wipes;
	}

	/// <summary>
	/// Each column keeps its tokens that were not wiped, fallen to the bottom in their order, and
	/// gets new dealt tokens above them.
	/// </summary>
	void fall(IList<int> wipes)
	{
		for (int x = 0; x < _width; x++)
		{
			int target = 0;
			for (int y = 0; y < _height; y++)
			{
				int index = y * _width + x;
				if (!wipes.Contains(index))
				{
					_tokens[target * _width + x] = _tokens[index];
					target++;
				}
			}
			for (int y = target; y < _height; y++)
			{
				_tokens[y * _width + x] = _tokenTypes[next(_dealtTypesCount)];
			}
		}
	}

	/// <summary>
	/// Fills the grid cell by cell, each cell taking a dealt type that does not make three in a
	/// row with the two cells before it or under it; dealt again while no swap is possible.
	/// </summary>
	void deal()
	{
		do
		{
			for (int index = 0; index < _tokens.Length; index++)
			{
				int x = index % _width;
				int y = index / _width;
				int first = next(_dealtTypesCount);
				for (int k = 0; k < _dealtTypesCount; k++)
				{
					TokenType token = _tokenTypes[(first + k) % _dealtTypesCount];
					bool makesRow = x >= 2 && _tokens[index - 1] == token && _tokens[index - 2] == token;
					bool makesColumn = y >= 2 && _tokens[index - _width] == token && _tokens[index - 2 * _width] == token;
					_tokens[index] = token;
					if (!makesRow && !makesColumn) break;
				}
			}
		}
		while (GetPossibleMoves().Count == 0);
	}

	/// <summary>
	/// Mixes the tokens of the grid until it has no alignment and a possible swap; a grid that
	/// cannot be mixed so is dealt again.
	/// </summary>
	void shuffle()
	{
		int maxAlignment;
		for (int attempt = 0; attempt < 100; attempt++)
		{
			for (int index = _tokens.Length - 1; index > 0; index--)
			{
				swapTokens(index, next(index + 1));
			}
			if (computeWipes(new List<int>(), out maxAlignment).Count == 0 && GetPossibleMoves().Count > 0)
			{
				return;
			}
		}
		deal();
	}

	#endregion
}
