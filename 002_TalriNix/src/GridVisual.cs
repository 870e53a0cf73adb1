using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

/// <summary>
/// View of the puzzle grid of GameSingleton's rule manager. The grid's collider covers the grid:
/// cell (x, y) of the PuzzleState (index = y * Width + x, row 0 at the bottom) takes the x-th
/// column and y-th row of the collider's bounds seen from above. A player clicks a token and then
/// a neighbour (or drags one onto a neighbour) to ask for their swap; in a search, clicking a
/// token asks to turn the 2x2 square it is the bottom left of (the top row and right column
/// turn the square they close). Asked moves go out through MoveRequested.
/// What the rules did comes in through DisplayMove, DisplayResult, MorphToken and
/// DoShuffleAnimation and is played one animation after the other: PlayingAnimations counts them
/// (queued or running) and the grid takes no click while any is left. The rule manager raises a
/// move's result before the move itself, so a result waits for its move. Each hit of a result
/// raises ResultStepDisplayed once its tokens are wiped. DoNextTurn and DoFirstTurn queue the
/// start of the rule manager's next turn, after a text over the grid when they have one.
/// </summary>
public class GridVisual : MonoBehaviour
{
	public delegate void MoveRequestedHandler(PuzzleState.Move move);
	public delegate IEnumerator ResultStepDisplayedHandler(PlayResult result, int hitCount, bool lastHit);
	
	public event MoveRequestedHandler MoveRequested;
	public event ResultStepDisplayedHandler ResultStepDisplayed;
	
	/// <summary>
	/// Indexed by (int)TokenType.
	/// </summary>
	public GameObject[] TokenPrefabs;
	/// <summary>
	/// Round box drawn under a token shown outside the grid (the event legend).
	/// </summary>
	public GameObject TokenRoundBox;
	/// <summary>
	/// Font of the texts drawn over the grid (turns, combos).
	/// </summary>
	public Font ShowTurnFont;
	
	private const float MOVE_DURATION = 0.2f;
	private const float WIPE_DURATION = 0.2f;
	private const float FALL_DURATION = 0.2f;
	private const float TURN_TEXT_DURATION = 1f;
	private const float TEXT_DURATION = 0.8f;
	/// <summary>
	/// Idle seconds of the player before the hinted swap's tokens start pulsing.
	/// </summary>
	private const float HINT_DELAY = 5f;
	
	private AssetHolder _assetHolder;
	private GameObject[] _tokens;
	private Queue<IEnumerator> _animations = new Queue<IEnumerator>();
	private List<PlayResult> _pendingResults = new List<PlayResult>();
	private bool _animating;
	private int _wipeAnimation;
	private bool _interactionEnabled;
	private int _selected = -1;
	private PuzzleState.SwapMove _hintMove;
	private float _idleTime;
	private string _text;
	private float _textTime;
	private GUIStyle _textStyle;
	private bool _cheatInterface;
	
	#region Properties
	
	public bool InteractionEnabled
	{
		get { return this._interactionEnabled; }
		set
		{
			this._interactionEnabled = value;
			if (!value)
				this.select(-1);
		}
	}
	
	public int PlayingAnimations
	{
		get { return this._animations.Count + this._pendingResults.Count + (this._animating ? 1 : 0); }
	}
	
	/// <summary>
	/// Wipes being played (they are also counted in PlayingAnimations).
	/// </summary>
	public int WipeAnimation
	{
		get { return this._wipeAnimation; }
	}
	
	private PuzzleRuleManager ruleManager
	{
		get { return GameSingleton.Instance.PuzzleRuleManager; }
	}
	
	private PuzzleState state
	{
		get { return this.ruleManager.State; }
	}
	
	#endregion
	
	private void Start()
	{
		this._assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		this._textStyle = new GUIStyle();
		this._textStyle.font = this.ShowTurnFont;
		this._textStyle.alignment = TextAnchor.MiddleCenter;
		this._textStyle.normal.textColor = Color.white;
		// A click on the grid's own collider (tokens without a collider of their own) is read as
		// a token's.
		TokenVisual gridInput = gameObject.AddComponent<TokenVisual>();
		gridInput.Clicked += this.onTokenVisualClicked;
		gridInput.Dropped += this.onTokenVisualDropped;
		// The level reloaded at the end of a network or bot fight has no puzzle: the grid stays empty.
		if (this.ruleManager != null)
			this.ensureLayout();
	}
	
	private void Update()
	{
		if (this._text != null)
		{
			this._textTime -= Time.deltaTime;
			if (this._textTime <= 0f)
				this._text = null;
		}
		
		// The hinted swap's tokens pulse once the player has waited long enough.
		if (this._hintMove != null && this.canInteract())
		{
			this._idleTime += Time.deltaTime;
			if (this._idleTime >= HINT_DELAY)
			{
				float scale = 1f + 0.15f * Mathf.Sin((this._idleTime - HINT_DELAY) * 2f * Mathf.PI);
				this.setPulse(this._hintMove.Index0, scale);
				this.setPulse(this._hintMove.Index1, scale);
			}
		}
	}
	
	private void OnGUI()
	{
		if (this._text != null)
			GUI.Label(new Rect(0, Screen.height * 0.4f, Screen.width, Screen.height * 0.2f), this._text, this._textStyle);
		
		// Cheat: the selected token can be turned into any token of the grid.
		if (this._cheatInterface && this._selected >= 0)
		{
			GUILayout.BeginArea(new Rect(Screen.width - 160, 0, 160, Screen.height));
			foreach (TokenType token in this.state.TokenTypes)
			{
				if (GUILayout.Button(token.ToString()))
				{
					int index = this._selected;
					this.state.MorphToken(index, token);
					this.MorphToken(index, token);
				}
			}
			GUILayout.EndArea();
		}
	}
	
	#region Layout
	
	/// <summary>
	/// The centre of a cell, on top of the grid's collider.
	/// </summary>
	public Vector3 indexToWorld(int index)
	{
		Bounds bounds = this.collider.bounds;
		int x = index % this.state.Width;
		int y = index / this.state.Width;
		return new Vector3(
			bounds.min.x + (x + 0.5f) * bounds.size.x / this.state.Width,
			bounds.max.y,
			bounds.min.z + (y + 0.5f) * bounds.size.z / this.state.Height);
	}
	
	/// <summary>
	/// The cell at a texture coordinate of the grid's collider (0..1 over its bounds).
	/// </summary>
	private int uvToIndex(Vector2 uv)
	{
		int x = Math.Min(this.state.Width - 1, Math.Max(0, (int)(uv.x * this.state.Width)));
		int y = Math.Min(this.state.Height - 1, Math.Max(0, (int)(uv.y * this.state.Height)));
		return y * this.state.Width + x;
	}
	
	private TokenType[] stateTokens()
	{
		TokenType[] tokens = new TokenType[this.state.Width * this.state.Height];
		for (int i = 0; i < tokens.Length; i++)
			tokens[i] = this.state[i];
		return tokens;
	}
	
	private void ensureLayout()
	{
		if (this._tokens == null)
		{
			this._tokens = new GameObject[this.state.Width * this.state.Height];
			this.syncTokens(this.stateTokens());
		}
	}
	
	/// <summary>
	/// Puts every cell's token in its place, replacing those that show another token.
	/// </summary>
	private void syncTokens(TokenType[] tokens)
	{
		for (int i = 0; i < tokens.Length; i++)
		{
			if (this._tokens[i] == null || this.displayed(i) != tokens[i])
				this.setToken(i, tokens[i]);
			else
				this._tokens[i].transform.position = this.indexToWorld(i);
		}
	}
	
	private void setToken(int index, TokenType token)
	{
		if (this._tokens[index] != null)
			Destroy(this._tokens[index]);
		this._tokens[index] = this.createToken(token, this.indexToWorld(index));
	}
	
	/// <summary>
	/// The token shown in a cell that has one, as its TokenVisual knows it.
	/// </summary>
	private TokenType displayed(int index)
	{
		return this._tokens[index].GetComponent<TokenVisual>().Token;
	}
	
	private GameObject createToken(TokenType token, Vector3 position)
	{
		GameObject go = Instantiate(this.TokenPrefabs[(int)token]) as GameObject;
		go.transform.position = position;
		TokenVisual visual = go.GetComponent<TokenVisual>();
		if (visual == null)
			visual = go.AddComponent<TokenVisual>();
		visual.Token = token;
		visual.Clicked += this.onTokenVisualClicked;
		visual.Dropped += this.onTokenVisualDropped;
		return go;
	}
	
	#endregion
	
	#region Player input
	
	private bool canInteract()
	{
		return this._interactionEnabled && this.PlayingAnimations == 0 && !this.ruleManager.IsFinished;
	}
	
	private void onTokenVisualClicked(Vector2 uv)
	{
		this.onTokenClicked(this.uvToIndex(uv));
	}
	
	private void onTokenVisualDropped(Vector2 uv0, Vector2 uv1)
	{
		this.onTokenDropped(this.uvToIndex(uv1));
	}
	
	private void onTokenClicked(int index)
	{
		if (!this.canInteract())
			return;
		this.stopHint();
		if (this.ruleManager is SearchRuleManager)
		{
			int x = Math.Min(index % this.state.Width, this.state.Width - 2);
			int y = Math.Min(index / this.state.Width, this.state.Height - 2);
			this.requestMove(new PuzzleState.RotateMove(y * this.state.Width + x));
		}
		else if (this._selected >= 0 && this.areNeighbours(this._selected, index))
		{
			this.requestMove(new PuzzleState.SwapMove(this._selected, index));
		}
		else
		{
			this.select(index);
		}
	}
	
	/// <summary>
	/// The end of a drag: dropped on a neighbour of the selected token, the two are swapped.
	/// </summary>
	private void onTokenDropped(int index)
	{
		if (!this.canInteract() || this._selected < 0 || index == this._selected)
			return;
		if (this.areNeighbours(this._selected, index))
			this.requestMove(new PuzzleState.SwapMove(this._selected, index));
		else
			this.select(-1);
	}
	
	private bool areNeighbours(int index0, int index1)
	{
		int width = this.state.Width;
		return Math.Abs(index0 % width - index1 % width) + Math.Abs(index0 / width - index1 / width) == 1;
	}
	
	private void select(int index)
	{
		if (this._selected >= 0 && this._tokens != null && this._tokens[this._selected] != null)
			this._tokens[this._selected].transform.position = this.indexToWorld(this._selected);
		this._selected = index;
		// The selected token stands a little above the others.
		if (index >= 0 && this._tokens != null && this._tokens[index] != null)
			this._tokens[index].transform.position = this.indexToWorld(index) + Vector3.up * 0.1f;
	}
	
	private void requestMove(PuzzleState.Move move)
	{
		this.select(-1);
		if (this.MoveRequested != null)
			this.MoveRequested(move);
	}
	
	#endregion
	
	#region Hint and cheat
	
	public void SetHintMove(PuzzleState.Move move)
	{
		this.stopHint();
		this._hintMove = move as PuzzleState.SwapMove;
	}
	
	private void stopHint()
	{
		if (this._hintMove != null)
		{
			this.setPulse(this._hintMove.Index0, 1f);
			this.setPulse(this._hintMove.Index1, 1f);
		}
		this._hintMove = null;
		this._idleTime = 0f;
	}
	
	private void setPulse(int index, float scale)
	{
		if (this._tokens != null && this._tokens[index] != null)
			this._tokens[index].transform.localScale = this.TokenPrefabs[(int)this.displayed(index)].transform.localScale * scale;
	}
	
	public void EnableCheatInterface(bool enable)
	{
		this._cheatInterface = enable;
	}
	
	#endregion
	
	#region Turns
	
	public void DoNextTurn()
	{
		this.enqueue(this.coNextTurn(null));
	}
	
	/// <summary>
	/// playerTurn tells whose turn the text over the grid announces: the player's or the
	/// opponent's.
	/// </summary>
	public void DoNextTurn(bool playerTurn)
	{
		this.enqueue(this.coNextTurn(LocalizationManager.Instance.GetString(
			playerTurn ? LocalizationID.ID_M3FIGHT_YOUR_TURN : LocalizationID.ID_M3FIGHT_OPPONENT_TURN)));
	}
	
	/// <summary>
	/// Starts the puzzle after showing the text that explains it.
	/// </summary>
	public void DoFirstTurn(LocalizationID explanation)
	{
		this.enqueue(this.coNextTurn(LocalizationManager.Instance.GetString(explanation)));
	}
	
	private IEnumerator coNextTurn(string text)
	{
		if (text != null)
			yield return StartCoroutine(this.coShowText(text, TURN_TEXT_DURATION));
		this.ruleManager.NextTurn();
	}
	
	private IEnumerator coShowText(string text, float duration)
	{
		this.showText(text, duration);
		while (this._text == text && this._textTime > 0f)
			yield return null;
	}
	
	private void showText(string text, float duration)
	{
		this._text = text;
		this._textTime = duration;
	}
	
	#endregion
	
	#region Rule events
	
	public void DisplayMove(PuzzleState.Move move)
	{
		if (move is PuzzleState.SwapMove || move is PuzzleState.RotateMove)
			this._animations.Enqueue(this.coMove(move));
		this.flushPendingResults();
		this.runAnimations();
	}
	
	public void DisplayResult(PuzzleState state, PlayResult result)
	{
		this._pendingResults.Add(result);
		this.runAnimations();
	}
	
	public void MorphToken(int index, TokenType token)
	{
		this.enqueue(this.coMorph(index, token));
	}
	
	/// <summary>
	/// The grid was left without a possible swap and dealt again.
	/// </summary>
	public void DoShuffleAnimation()
	{
		this.enqueue(this.coShuffle(this.stateTokens()));
	}
	
	#endregion
	
	#region Animations
	
	private void enqueue(IEnumerator animation)
	{
		this._animations.Enqueue(animation);
		this.runAnimations();
	}
	
	private void flushPendingResults()
	{
		foreach (PlayResult result in this._pendingResults)
			this._animations.Enqueue(this.coResult(result));
		this._pendingResults.Clear();
	}
	
	private void runAnimations()
	{
		if (!this._animating)
			StartCoroutine(this.coRunAnimations());
	}
	
	private IEnumerator coRunAnimations()
	{
		this._animating = true;
		// A result waits one frame for the move that brought it.
		yield return null;
		this.ensureLayout();
		while (this._animations.Count > 0 || this._pendingResults.Count > 0)
		{
			this.flushPendingResults();
			yield return StartCoroutine(this._animations.Dequeue());
		}
		// Whatever the rules changed without telling (a shuffle of an event puzzle) shows now.
		this.syncTokens(this.stateTokens());
		this._animating = false;
	}
	
	private void playSound(AudioClip clip)
	{
		if (this._assetHolder != null)
			this._assetHolder.audio.PlayOneShot(clip, SaveManager.Instance.SoundVolume);
	}
	
	private IEnumerator coMove(PuzzleState.Move move)
	{
		int[] from;
		int[] to;
		if (move is PuzzleState.SwapMove)
		{
			PuzzleState.SwapMove swap = move as PuzzleState.SwapMove;
			from = new int[] { swap.Index0, swap.Index1 };
			to = new int[] { swap.Index1, swap.Index0 };
			this.playSound(this._assetHolder == null ? null : this._assetHolder.SoundTokensInversion);
		}
		else
		{
			// A quarter turn clockwise of the 2x2 square: bottom left goes top left, and so on.
			int index = (move as PuzzleState.RotateMove).Index;
			int width = this.state.Width;
			from = new int[] { index, index + width, index + width + 1, index + 1 };
			to = new int[] { index + width, index + width + 1, index + 1, index };
			this.playSound(this._assetHolder == null ? null : this._assetHolder.SoundTokensRotation);
		}
		GameObject[] tokens = new GameObject[from.Length];
		Vector3[] starts = new Vector3[from.Length];
		Vector3[] ends = new Vector3[from.Length];
		for (int i = 0; i < from.Length; i++)
		{
			tokens[i] = this._tokens[from[i]];
			starts[i] = this.indexToWorld(from[i]);
			ends[i] = this.indexToWorld(to[i]);
		}
		yield return StartCoroutine(this.coTranslate(tokens, starts, ends, MOVE_DURATION));
		for (int i = 0; i < from.Length; i++)
			this._tokens[to[i]] = tokens[i];
	}
	
	private IEnumerator coResult(PlayResult result)
	{
		if (result.MaxAlignment >= 5)
			this.showText(LocalizationManager.Instance.GetString(LocalizationID.ID_M3_TOKEN5), TEXT_DURATION);
		else if (result.MaxAlignment == 4)
			this.showText(LocalizationManager.Instance.GetString(LocalizationID.ID_M3_TOKEN4), TEXT_DURATION);
		for (int hitCount = 0; hitCount < result.Hits.Count; hitCount++)
		{
			PlayResult.Hit hit = result.Hits[hitCount];
			// The fourth hit of a cascade and the ones after it are announced.
			if (hitCount >= 3)
			{
				LocalizationID[] combos = new LocalizationID[] { LocalizationID.ID_M3_COMBO4, LocalizationID.ID_M3_COMBO5, LocalizationID.ID_M3_COMBO6, LocalizationID.ID_M3_COMBO6PLUS };
				this.showText(LocalizationManager.Instance.GetString(combos[Math.Min(hitCount - 3, combos.Length - 1)]), TEXT_DURATION);
			}
			yield return StartCoroutine(this.coWipe(hit.Wipes));
			if (this.ResultStepDisplayed != null)
			{
				foreach (ResultStepDisplayedHandler handler in this.ResultStepDisplayed.GetInvocationList())
					yield return StartCoroutine(handler(result, hitCount, hitCount == result.Hits.Count - 1));
			}
			yield return StartCoroutine(this.coFall(hit.Wipes, hit.Tokens));
		}
	}
	
	private IEnumerator coWipe(IList<int> wipes)
	{
		this._wipeAnimation++;
		bool ship = false;
		GameObject[] tokens = new GameObject[wipes.Count];
		for (int i = 0; i < wipes.Count; i++)
		{
			tokens[i] = this._tokens[wipes[i]];
			ship |= this.displayed(wipes[i]) == TokenType.Bateau;
			this._tokens[wipes[i]] = null;
		}
		if (this._assetHolder != null)
		{
			this.playSound(ship ? this._assetHolder.SoundShipTokenDestruction :
				(wipes.Count >= 5 ? this._assetHolder.SoundTokenDestruction5 :
				(wipes.Count == 4 ? this._assetHolder.SoundTokenDestruction4 : this._assetHolder.SoundTokenDestruction)));
		}
		yield return StartCoroutine(this.coScale(tokens, 1f, 0f, WIPE_DURATION));
		foreach (GameObject token in tokens)
			Destroy(token);
		this._wipeAnimation--;
	}
	
	/// <summary>
	/// The tokens left in each column fall onto the ones under them, and the new ones come down
	/// from above the grid; tokens then shows the grid.
	/// </summary>
	private IEnumerator coFall(IList<int> wipes, TokenType[] tokens)
	{
		int width = this.state.Width;
		int height = this.state.Height;
		List<GameObject> moving = new List<GameObject>();
		List<Vector3> starts = new List<Vector3>();
		List<Vector3> ends = new List<Vector3>();
		GameObject[] fallen = new GameObject[this._tokens.Length];
		for (int x = 0; x < width; x++)
		{
			int target = 0;
			for (int y = 0; y < height; y++)
			{
				int index = y * width + x;
				if (!wipes.Contains(index))
				{
					int targetIndex = target * width + x;
					fallen[targetIndex] = this._tokens[index];
					if (index != targetIndex)
					{
						moving.Add(this._tokens[index]);
						starts.Add(this.indexToWorld(index));
						ends.Add(this.indexToWorld(targetIndex));
					}
					target++;
				}
			}
			// New tokens start as far above the grid as they end above the last kept one.
			for (int y = target; y < height; y++)
			{
				int targetIndex = y * width + x;
				Vector3 start = this.indexToWorld((y - target + height) * width + x);
				fallen[targetIndex] = this.createToken(tokens[targetIndex], start);
				moving.Add(fallen[targetIndex]);
				starts.Add(start);
				ends.Add(this.indexToWorld(targetIndex));
			}
		}
		this._tokens = fallen;
		yield return StartCoroutine(this.coTranslate(moving.ToArray(), starts.ToArray(), ends.ToArray(), FALL_DURATION));
		this.syncTokens(tokens);
	}
	
	private IEnumerator coMorph(int index, TokenType token)
	{
		this.setToken(index, token);
		yield return StartCoroutine(this.coScale(new GameObject[] { this._tokens[index] }, 0f, 1f, WIPE_DURATION));
	}
	
	private IEnumerator coShuffle(TokenType[] tokens)
	{
		this.showText(LocalizationManager.Instance.GetString(LocalizationID.ID_M3FIGHT_NO_MOVE_AVAILABLE), TEXT_DURATION);
		yield return StartCoroutine(this.coScale(this._tokens, 1f, 0f, WIPE_DURATION));
		foreach (GameObject token in this._tokens)
			Destroy(token);
		this._tokens = new GameObject[this._tokens.Length];
		this.syncTokens(tokens);
		yield return StartCoroutine(this.coScale(this._tokens, 0f, 1f, WIPE_DURATION));
	}
	
	private IEnumerator coTranslate(GameObject[] tokens, Vector3[] starts, Vector3[] ends, float duration)
	{
		float k = 0f;
		while (k < 1f)
		{
			k = Math.Min(1f, k + Time.deltaTime / duration);
			for (int i = 0; i < tokens.Length; i++)
			{
				if (tokens[i] != null)
					tokens[i].transform.position = Vector3.Lerp(starts[i], ends[i], k);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Scales tokens between two multiples (0 or 1) of their scale at the start.
	/// </summary>
	private IEnumerator coScale(GameObject[] tokens, float from, float to, float duration)
	{
		Vector3[] scales = new Vector3[tokens.Length];
		for (int i = 0; i < tokens.Length; i++)
		{
			if (tokens[i] != null)
				scales[i] = tokens[i].transform.localScale;
		}
		float k = 0f;
		while (k < 1f)
		{
			k = Math.Min(1f, k + Time.deltaTime / duration);
			for (int i = 0; i < tokens.Length; i++)
			{
				if (tokens[i] != null)
					tokens[i].transform.localScale = scales[i] * Mathf.Lerp(from, to, k);
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// A token flying from p0 to p1 at the given scale of its prefab, e.g. from the grid to the
	/// gauge it fills; started by the interaction managers.
	/// </summary>
	public IEnumerator coDisplayPowerUp(TokenType token, Vector3 p0, Vector3 p1, float duration, float scale)
	{
		GameObject go = Instantiate(this.TokenPrefabs[(int)token]) as GameObject;
		go.transform.localScale = go.transform.localScale * scale;
		go.transform.position = p0;
		float k = 0f;
		while (k < 1f)
		{
			k = Math.Min(1f, k + Time.deltaTime / duration);
			// k*(2-k) eases out, so the token slows down as it arrives.
			go.transform.position = Vector3.Lerp(p0, p1, k * (2f - k));
			yield return null;
		}
		Destroy(go);
	}
	
	#endregion
}
