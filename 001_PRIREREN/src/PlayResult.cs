using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Items;

/// <summary>
/// What one move did to the grid: the cells wiped by token type over all its hits, the longest
/// alignment, and each hit (the cells it wiped and the grid once fallen and refilled) for the
/// screen to replay. Rule managers hand the grid a subclass carrying their own outcome.
/// </summary>
public class PlayResult
{
	public class Hit
	{
		IList<int> _wipes;
		TokenType[] _tokens;

		public Hit(IList<int> wipes, TokenType[] tokens)
		{
			_wipes = wipes;
			_tokens = tokens;
		}

		public IList<int> Wipes
		{
			get { return _wipes; }
		}

		public TokenType[] Tokens
		{
			get { return _tokens; }
		}
	}

	IDictionary<TokenType, IList<int>> _wipesForToken = new Dictionary<TokenType, IList<int>>();
	int _maxAlignment;
	IList<Hit> _hits = new List<Hit>();

	public PlayResult(TokenType[] allTypes)
	{
		foreach (TokenType type in allTypes)
		{
			_wipesForToken[type] = new List<int>();
		}
	}

	public IDictionary<TokenType, IList<int>> WipesForToken
	{
		get { return _wipesForToken; }
	}

	public int MaxAlignment
	{
		get { return _maxAlignment; }
		set { _maxAlignment = value; }
	}

	public IList<Hit> Hits
	{
		get { return _hits; }
	}
}

/// <summary>
/// A fight move's outcome: the power points of the playing unit's sub-units and fight items
/// once the move is done.
/// </summary>
public class FightingPlayResult : PlayResult
{
	IDictionary<SubUnit, float> _subUnitPower = new Dictionary<SubUnit, float>();
	IDictionary<Item, float> _itemPower = new Dictionary<Item, float>();

	public FightingPlayResult(TokenType[] allTypes)
		: base(allTypes)
	{
	}

	public IDictionary<SubUnit, float> SubUnitPower
	{
		get { return _subUnitPower; }
	}

	public IDictionary<Item, float> ItemPower
	{
		get { return _itemPower; }
	}
}

/// <summary>
/// A search move's outcome: the keys it found.
/// </summary>
public class SearchPlayResult : PlayResult
{
	int _keysFound;

	public SearchPlayResult(TokenType[] allTypes)
		: base(allTypes)
	{
	}

	public int KeysFound
	{
		get { return _keysFound; }
		set { _keysFound = value; }
	}
}

namespace PRIREREN
{
	/// <summary>
	/// An event move's outcome: how full each gauge is once the move is done, from 0 to 1.
	/// </summary>
	public class EventPlayResult : PlayResult
	{
		IDictionary<TokenType, float> _gaugesPercent = new Dictionary<TokenType, float>();

		public EventPlayResult(TokenType[] allTypes)
			: base(allTypes)
		{
		}

		public IDictionary<TokenType, float> GaugesPercent
		{
			get { return _gaugesPercent; }
		}
	}
}
