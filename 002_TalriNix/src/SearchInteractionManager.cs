using System;
using System.Collections;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

/// <summary>
/// Runs the search of a special location (SearchRuleManager): the player turns 2x2 squares of the
/// grid to align keys before the countdown ends. The countdown starts with the first turn; keys
/// aligned give seconds and monsters aligned take some (CountdownBonus). The search ends with the
/// ninth key or when the time is up, and the board then hands out what was found.
/// </summary>
public class SearchInteractionManager : PuzzleInteractionManager
{
	private const float SEARCH_DURATION = 90f;
	
	private SearchRuleManager _ruleManager;
	
	private float _countdownValue = SEARCH_DURATION;
	private bool _countdownStarted;
	
	private void Start()
	{
		AssetHolder assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as SearchRuleManager;
		_ruleManager.PuzzleFinished += onPuzzleFinished;
		_ruleManager.MoveDone += _gridVisual.DisplayMove;
		_ruleManager.ResultDone += _gridVisual.DisplayResult;
		_ruleManager.TurnEnded += onTurnEnded;
		_ruleManager.CountdownStarted += onCountdownStarted;
		_ruleManager.CountdownBonus += onCountdownBonus;
		_gridVisual.MoveRequested += _ruleManager.DoMove;
		_gridVisual.InteractionEnabled = true;
		
		PuzzleGameManager puzzleGameManager = GetComponent<PuzzleGameManager>();
		if (puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			GUITexture guiTexture = puzzleGameManager.GUIBackground.AddComponent<GUITexture>();
			guiTexture.texture = BackgroundTexture;
			// Fitted to the height from a 1280x720 design and centred, as the event's background.
			float ratio = Screen.height / 720f;
			guiTexture.pixelInset = new Rect((Screen.width - ratio * 1280f) / 2f, 0f, ratio * 1280f, ratio * 720f);
		}
		
		// The eastern civilisations search to the oriental music, as their campaigns play it.
		CivilizationType civilization = _ruleManager.SearchingUnit.Civilization;
		bool oriental = civilization == CivilizationType.Egypte || civilization == CivilizationType.Perse;
		(FindObjectOfType(typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer).StartPlaying(
			oriental ? assetHolder.OrientalSearchPlaylist : assetHolder.OccidentalSearchPlaylist, -1);
		
		_gridVisual.DoNextTurn();
	}
	
	private void OnDisable()
	{
		_ruleManager.MoveDone -= _gridVisual.DisplayMove;
		_ruleManager.ResultDone -= _gridVisual.DisplayResult;
		_ruleManager.TurnEnded -= onTurnEnded;
		_ruleManager.CountdownStarted -= onCountdownStarted;
		_ruleManager.CountdownBonus -= onCountdownBonus;
	}
	
	private void Update()
	{
		// As in an event puzzle, the time is up only once the last move has been shown.
		if (_countdownValue < 0 && _gridVisual.PlayingAnimations == 0)
		{
			_ruleManager.EndPuzzle();
		}
		// The countdown waits while a window is open on the puzzle.
		if (_countdownStarted && gameObject.GetComponents<PRIRERENWindow>().Length == 0)
		{
			_countdownValue -= Time.deltaTime;
		}
	}
	
	private void OnGUI()
	{
		int seconds = Math.Max(0, (int)_countdownValue);
		SearchRuleManager.SearchPuzzleResult result = _ruleManager.Result as SearchRuleManager.SearchPuzzleResult;
		GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperLeft, Color.black);
		GUI.Label(new Rect(Screen.width / 64f, Screen.height / 16f, Screen.width / 4f, Screen.height / 16f),
			string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60), style);
		GUI.Label(new Rect(Screen.width / 64f, Screen.height / 8f, Screen.width / 4f, Screen.height / 16f),
			result.EarnedKeys + "/9", style);
	}
	
	private void onTurnEnded()
	{
		_gridVisual.DoNextTurn();
	}
	
	// Raised at each turn; only the first one starts the countdown.
	private void onCountdownStarted()
	{
		_countdownStarted = true;
	}
	
	private void onCountdownBonus(float delta)
	{
		_countdownValue += delta;
	}
	
	private void onPuzzleFinished()
	{
		StartCoroutine(coGameOver());
	}
	
	private IEnumerator coGameOver()
	{
		_gridVisual.InteractionEnabled = false;
		do
		{
			yield return new WaitForEndOfFrame();
		} while (_gridVisual.PlayingAnimations != 0);
		GameSingleton.Instance.PuzzleFinished();
	}
}
