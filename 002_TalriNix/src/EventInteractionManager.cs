/*
 * Runs the timed event puzzle screen: it builds the event artwork, background and one legend token
 * per gauge, wires the grid visual and the event rule manager together, counts down a timer and
 * draws the timer, event texts and gauge bars with immediate-mode GUI. Moves requested on the grid
 * go to the rule manager, whose move and result events go back to the grid for display. Each
 * displayed result step flies wiped tokens to their legend token and then updates the shown gauge
 * fill. When the rule manager raises PuzzleFinished, interaction stops and the game singleton is
 * told once grid animations end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using UnityEngine;

public class EventInteractionManager : PuzzleInteractionManager
{
	// Misc.
	private PRIREREN.RuleManagers.EventRuleManager _ruleManager;
	private PuzzleGameManager _puzzleGameManager;
	private AssetHolder _assetHolder;
	
	// Game data.
	private float _countdownValue;
	private bool _layoutDone;
    /// <summary>
    /// Legend token and round box instances per gauge token type, created in Start and positioned
    /// on the first OnGUI pass.
    /// </summary>
    private IDictionary<TokenType, GameObject> _legendTokens = new Dictionary<TokenType, GameObject>();
    private IDictionary<TokenType, GameObject> _legendRoundBoxes = new Dictionary<TokenType, GameObject>();
    private StrategicEvent _event;
    /// <summary>
    /// Holds at most the last eight typed characters, used to spot the cheat sequence.
    /// </summary>
    private string _cheatString = string.Empty;
    /// <summary>
    /// Static, so the toggled cheat panel stays on for later instances of this screen.
    /// </summary>
    private static bool _cheatInterface = false;
    /// <summary>
    /// Displayed fill per gauge token type, where 1 is full. It is set through coSetGauge after the
    /// fly animations, so it lags behind the rule manager's own values.
    /// </summary>
    private IDictionary<TokenType, float> _gauges = new Dictionary<TokenType, float>();
	
	// Use this for initialization
	private void Start ()
	{
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		(FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin).NormalizeSkin(_assetHolder.EventInterfaceSkin);
		if (GameSingleton.Instance.BoardRulesManager != null)
        {
            _event = GameSingleton.Instance.BoardRulesManager.CurrentEvent;
        }
        else
        {
            // Without a board rules manager a fixed event is taken from StrategicEventInfo
            // instead.
            _event = StrategicEventInfo.Instance.GetEvent(39);
        }
        // GUITextures
        GameObject visual1 = new GameObject("Event visual 1");
        // With zero scale a GUITexture's size comes from pixelInset alone.
        visual1.layer = 8;
        visual1.transform.localScale = Vector3.zero;

        GUITexture visual1GUI = visual1.AddComponent<GUITexture>();
        visual1GUI.texture = Resources.Load("Windows/EventWindow/EventDisplay" + _event.TypeID + "_1") as Texture;
        // Integer arithmetic scales the art by screen height over 763; at 1080 pixels high
        // 512*1080/763 truncates to 724. Each visual is drawn half that wide, the first ending and
        // the second starting at screen centre.
        float width = 512 * Screen.height / 763;
        float height = 256 * Screen.height / 763;
        visual1GUI.pixelInset = new Rect((Screen.width - width) / 2, (Screen.height - height) * 0.94f, width / 2, height);

        GameObject visual2 = new GameObject("Event visual 2");
        visual2.layer = 8;
        visual2.transform.localScale = Vector3.zero;

        GUITexture visual2GUI = visual2.AddComponent<GUITexture>();
        visual2GUI.texture = Resources.Load("Windows/EventWindow/EventDisplay" + _event.TypeID + "_2") as Texture;
        float width2 = 512 * Screen.height / 763;
        float height2 = 256 * Screen.height / 763;
        visual2GUI.pixelInset = new Rect((Screen.width / 2), (Screen.height - height2) * 0.94f, width2 / 2, height2);
		
		// The cast gives null if the puzzle rule manager is not an EventRuleManager, and the
		// subscriptions below would then throw.
		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as PRIREREN.RuleManagers.EventRuleManager;
		_ruleManager.PuzzleFinished += onPuzzleFinished;
		// Grid input goes to the rule manager, and its MoveDone and ResultDone events drive the
		// grid's display.
		_gridVisual.MoveRequested += this._ruleManager.DoMove;
		_gridVisual.InteractionEnabled = true;
        _gridVisual.ResultStepDisplayed += coResultStepDisplayed;
        _ruleManager.MoveDone += _gridVisual.DisplayMove;
		_ruleManager.ResultDone += _gridVisual.DisplayResult;
		_ruleManager.TurnEnded += onTurnEnded;
		_ruleManager.CountdownStarted += onCountdownReset;
        foreach (KeyValuePair<TokenType, PRIREREN.RuleManagers.EventGauge> item in _ruleManager.GaugeContainer)
        {
            // Every gauge in the container starts shown as empty.
            _gauges[item.Key] = 0.0f;
        }
		_puzzleGameManager = GetComponent<PuzzleGameManager>();
		if (_puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			GUITexture guiTexture = _puzzleGameManager.GUIBackground.AddComponent<GUITexture>();
			guiTexture.texture = BackgroundTexture;
			// Scales a 1280x720 background to the screen height and centres it horizontally; at
			// 1080 pixels high it is 1920 wide.
			float predictedHeight = Screen.height / 720f;
			guiTexture.pixelInset = new Rect((Screen.width - predictedHeight * 1280) / 2, 0f, predictedHeight * 1280f, predictedHeight * 720f);
		}
		
		float scale = 1.2f;
		foreach(TokenType token in _ruleManager.GaugeContainer.Keys)
		{
			// Token prefabs are looked up by the integer value of the token type.
			_legendTokens[token] = Instantiate(_gridVisual.TokenPrefabs[(int) token]) as GameObject;
            _legendTokens[token].transform.localScale = new Vector3(scale, scale, scale);
            _legendRoundBoxes[token] = Instantiate(_gridVisual.TokenRoundBox) as GameObject;
            _legendRoundBoxes[token].transform.localScale *= scale;
		}
        // The player has 90 seconds.
        _countdownValue = 90f;
		_gridVisual.DoFirstTurn(LocalizationID.ID_M3EVENT_START);
        (FindObjectOfType(typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer).StartPlaying(_assetHolder.EventPlaylist, -1);
	}
	
	private void OnDisable()
	{
		_ruleManager.MoveDone -= _gridVisual.DisplayMove;
		_ruleManager.ResultDone -= _gridVisual.DisplayResult;
		_ruleManager.TurnEnded -= onTurnEnded;
		_ruleManager.CountdownStarted -= onCountdownReset;
	}
	
	// Update is called once per frame
	private void Update ()
	{
        // The loss waits until no grid animation is playing.
        if (_countdownValue < 0 && _gridVisual.PlayingAnimations == 0)
        {
            // Game is lost
            this._ruleManager.EndPuzzle();
        }
        // The countdown pauses while any PRIRERENWindow component sits on this object, so time spent
        // reading a window is not lost.
        if (gameObject.GetComponents<PRIRERENWindow>().Length == 0)
        {
            this._countdownValue -= Time.deltaTime;
        }
	}
	
	private void OnGUI()
	{
        if (global::BuildInfo.DebugCheatCodes && Event.current.rawType == EventType.KeyDown && Event.current.character != '\0')
        {
            this._cheatString += Event.current.character;
            // Trims the buffer to its last eight characters so it can equal "testmode" once those
            // keys are typed in order.
            this._cheatString = this._cheatString.Substring(Math.Max(0, this._cheatString.Length - 8));
            if (this._cheatString == "testmode")
            {
                _cheatInterface = !_cheatInterface ;
                // Skips the rest of this GUI pass after toggling.
                return;
            }
        }
        // Drawing happens in a 4:3 area centred on screen and as tall as it.
        float width = Screen.height * 4 / 3;
        float height = Screen.height;
        GUI.BeginGroup(new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height));
        float eventElementWidth = width * 11 / 64f;
        float eventElementHeight = height * 10 / 256f;
        // Whole seconds remaining. With 75.4 left this gives 75, shown as "01:15"; a negative
        // value shows with minus signs until the loss is processed.
        int seconds = (int)_countdownValue;
        string timeString = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        GUI.Label(new Rect(width * 0.044f, height * 0.588f, eventElementWidth, eventElementHeight),
            timeString, _assetHolder.EventInterfaceSkin.GetStyle("EventTimeLeft"));
        string eventName = LocalizationManager.Instance.GetString("Events/" + this._event.ID + "/Name", MapInfo.Instance.GetRegionName(24));
        string eventAnnex = LocalizationManager.Instance.GetString("Events/" + this._event.ID + "/Annex", MapInfo.Instance.GetRegionName(24));
        int halfWidth = Convert.ToInt32(width * 7f / 32f);
        GUI.Label(new Rect(width / 64f, height * 5 / 64f, halfWidth, height * 2 / 32f), eventName, _assetHolder.EventInterfaceSkin.GetStyle("EventName_D24"));
        GUI.Label(new Rect(width / 64f, height * 10 / 64f, halfWidth, height * 6 / 32f), eventAnnex, _assetHolder.EventInterfaceSkin.GetStyle("EventAnnex_UDT"));
        // The legend column sits at the right of the area and stacks upwards, since legendOffsetY
        // drops by legendHeight per gauge.
        float legendOffsetX = width - eventElementWidth * 12f / 10f;
        float legendOffsetY = height * 0.785f;
        // Layout tokens
        foreach (KeyValuePair<TokenType, PRIREREN.RuleManagers.EventGauge> entry in _ruleManager.GaugeContainer)
        {
            // Tokens are placed only once, all in the first pass, because _layoutDone is set after
            // the loop. A ray from the legend's screen point, flipped because GUI y grows
            // downward, is hit against the y=0 plane.
            if (!this._layoutDone)
            {
                Plane plane = new Plane(Vector3.up, 0);
                float distanceToPlane;
                Ray rayTokenLegend = Camera.main.ScreenPointToRay(new Vector3(legendOffsetX + (eventElementWidth + Screen.width - width) / 2, Screen.height - legendOffsetY + eventElementHeight, 0f));
                if (plane.Raycast(rayTokenLegend, out distanceToPlane))
                {
                    this._legendTokens[entry.Key].transform.position = rayTokenLegend.GetPoint(distanceToPlane);
                    this._legendRoundBoxes[entry.Key].transform.position = this._legendTokens[entry.Key].transform.position;
                }
            }
            int legendHeight = Convert.ToInt32(Screen.height / 6.5);
            GUI.BeginGroup(new Rect(legendOffsetX, legendOffsetY - height * 27 / 256f, eventElementWidth, legendHeight));
            // Shows the localized filled text only when the fill is exactly 1, otherwise the gauge
            // capacity.
            GUI.Label(new Rect(0f, 0f, eventElementWidth, legendHeight - eventElementHeight), (_gauges[entry.Key] == 1) ? 
                LocalizationManager.Instance.GetString(LocalizationID.ID_EVENT_PUZZLE_FILLED_GAUGE_LABEL) : entry.Value.Capacity.ToString(), _assetHolder.EventInterfaceSkin.GetStyle("EventGaugeMaxCapacity"));
            GUI.DrawTexture(new Rect(0f, (legendHeight - eventElementHeight), eventElementWidth, eventElementHeight), _assetHolder.EventBarEmptyTexture);
            float gaugeValue = _gauges[entry.Key];
            float x0 = eventElementWidth / 10f;
            float relativeWidth = eventElementWidth / 10f * 8;
            // A clipping group reveals the full bar: width is a tenth of the element plus eight
            // tenths times the fill, so 0.5 shows half and 0 still shows the first tenth.
            GUI.BeginGroup(new Rect(0f, 0f, x0 + relativeWidth * gaugeValue, legendHeight));
            GUI.DrawTexture(new Rect(0f, (legendHeight - eventElementHeight), eventElementWidth, eventElementHeight), _assetHolder.EventBarFullTexture);
            GUI.EndGroup();
            GUI.EndGroup();
            legendOffsetY -= legendHeight;
        }
        _layoutDone = true;
        GUI.EndGroup();
        if (global::BuildInfo.DebugCheatCodes && _cheatInterface)
        {
            if (GUILayout.Button("Get 10s", GUILayout.Width(60)))
            {
                _countdownValue += 10f;
            }
            if (GUILayout.Button("Lose 10s", GUILayout.Width(60)))
            {
                _countdownValue -= 10f;
            }
        }
        // Queried on every GUI pass while the screen is shown.
        _ruleManager.IsGameEnded();
	}
	
	// Callbacks
    private void onTurnEnded()
    {
        _gridVisual.DoNextTurn();
    }

    /// <summary>
    /// Subscribed in Start but does nothing.
    /// </summary>
    private void onCountdownReset()
    {
    }

    /// <summary>
    /// Only the call for the last wiped token applies the value, one second after it starts, so the
    /// bar changes once the fly animations have landed.
    /// </summary>
    private IEnumerator coSetGauge(TokenType token, float value, bool isLast)
    {
        if (isLast)
        {
            yield return new WaitForSeconds(1.0f);
            _gauges[token] = value;
        }
    }

    /// <summary>
    /// Runs for each displayed result step. For every wiped token type with a tracked gauge whose
    /// percent changed, each wiped cell starts a power-up flight from its cell to the legend token,
    /// staggered by 0.01 seconds.
    /// </summary>
    private IEnumerator coResultStepDisplayed(PlayResult playResult, int hitCount, bool lastHit)
    {
        PRIREREN.EventPlayResult result = playResult as PRIREREN.EventPlayResult;
        foreach (KeyValuePair<TokenType, IList<int>> kv in result.WipesForToken)
        {
            if (_gauges.ContainsKey(kv.Key))
            {
                // Compares the result's percent with the shown fill; an unchanged gauge starts no
                // animation.
                float delta = result.GaugesPercent[kv.Key] - _gauges[kv.Key];
                if (delta != 0)
                {
                    int n = kv.Value.Count;
                    foreach (int index in kv.Value)
                    {
                        Vector3 p0 = _gridVisual.indexToWorld(index);
                        Vector3 p1 = _legendTokens[kv.Key].transform.position;
                        StartCoroutine(_gridVisual.coDisplayPowerUp(kv.Key, p0, p1, 0.5f, 0.3f));
                        yield return new WaitForSeconds(0.01f);
                        --n;
                        // n reaches zero only on the last wiped cell, so only that coroutine sets
                        // the gauge.
                        StartCoroutine(coSetGauge(kv.Key, result.GaugesPercent[kv.Key], n == 0));
                    }
                }
            }
        }
        yield return 0;
    }

    private void onPuzzleFinished()
    {
        StartCoroutine(coGameOver());
    }

    private IEnumerator coGameOver()
    {
        _gridVisual.InteractionEnabled = false;
        // The do-while waits at least one frame, then until both playing and wipe animation counts
        // are zero.
        do
        {
            yield return new WaitForEndOfFrame();
        } while (_gridVisual.PlayingAnimations != 0 || _gridVisual.WipeAnimation != 0);
        // Hands control back to the game singleton once the grid is idle.
        GameSingleton.Instance.PuzzleFinished();
    }
}
