/*
 * Provides the shared lifecycle for popup windows drawn by PRIRERENWindowZManager. Enabling a
 * window finds or creates the manager, pushes the window onto its stack, blocks play on the
 * GameManager, reports the opening to the active scenario and plays an open sound. The manager
 * draws a window only after a subclass has called allowDisplay, and then calls its
 * DrawPRIRERENWindow on each GUI pass. closeWindow destroys the component, sends a close event to
 * the scenario and raises WindowClosed; the OnDisable that follows re-allows play, removes the
 * window from the stack and plays the close sound.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Scenarii;

/// <summary>
/// Base class for all the window classes
/// </summary>
public abstract class PRIRERENWindow : UnityEngine.MonoBehaviour
{
    /*
	 * These components shouldn't be visible in the inspectors
	 */
    protected PRIREREN.BoardRulesManager _boardRulesManager;
    protected AssetHolder _assetHolder;
    protected GameManager _gameManager;
    protected float _top;
    protected float _left;
    protected float _width;
    protected float _height;
    // The delegate does developp the mecanism to return the hit on local class window
    public delegate void WindowClosedHandler();
    public event WindowClosedHandler WindowClosed;

    protected UnityEngine.GUISkin _skin;

    protected bool _playSoundAtStartup = true;

    protected bool _playSoundAtEndup = true;

    protected bool _purgeMemoryInOpening = true;

    /// <summary>
    /// Stays false until allowDisplay runs; the Z manager skips any window whose DisplayStarted is
    /// false, so a subclass can finish its layout before its first draw.
    /// </summary>
    private bool _displayStarted;
    public bool DisplayStarted
    {
        get { return _displayStarted; }
    }
    /// <summary>
    /// Counts in units of 1/10000 s and wraps at 8000, which gives the 0.8 s blink cycle used by
    /// drawArrow.
    /// </summary>
    private int _arrowTiltingCounter;
    public PRIRERENWindowZManager wzm;

    protected PRIRERENWindow()
    {
    }

    // Use this for initialization
    void OnEnable()
    {

        wzm = UnityEngine.Object.FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
        if (wzm == null)
        {
            // When the scene has no manager, one is created on a new GameObject, so every window
            // that opens has a stack to join.
            wzm = new UnityEngine.GameObject().AddComponent<PRIRERENWindowZManager>();
        }
        wzm.RegisterWindow(this);

        // retrieve the asset holder
        _assetHolder = UnityEngine.Object.FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        // retrieve the game manager
        _gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
        _boardRulesManager = GameSingleton.Instance.BoardRulesManager;
        if (_assetHolder == null)
        {
            throw new Exception("[PRIRERENWindow] failure to get the assets holder");
        }
        if (_gameManager != null)
        {
            _gameManager.WindowOpened(GetType().Name);
            _gameManager.AllowPlay(false);
        }

        // Notify the scenario manager of the window
        if (ScenariiManager.Instance.Scenario != null)
        {
            List<string> classnames = new List<string>();
            classnames.Add(GetType().Name);
            WindowRelatedEvent window_open_event = new WindowRelatedEvent(classnames,false);
            // The open event is built with false, while closeWindow builds the close event with
            // true. If the scenario's restrictors refuse the event, the component is destroyed and
            // OnDisable later restores play and unregisters it.
            if (!ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(window_open_event, true))
            {
                Destroy(this);
            }
            else
            {
                ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(window_open_event);
            }
        }

        if (_playSoundAtStartup)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundOpenWindow, SaveManager.Instance.SoundVolume);
        }
        
        if (_purgeMemoryInOpening)
        {
        }
    }

    void OnDisable()
    {
        if(_gameManager != null)
            _gameManager.AllowPlay(true);

        PRIRERENWindowZManager wzm = UnityEngine.Object.FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;

        if (wzm != null)
        {
            wzm.UnRegisterWindow(this);
        }
		if(_playSoundAtEndup && _assetHolder != null)
        	_assetHolder.audio.PlayOneShot(_assetHolder.SoundCloseWindow, SaveManager.Instance.SoundVolume);
    }
    
    // Update is called once per frame
    void Update()
    {
        // Example: at 60 fps, deltaTime ≈ 0.0167 adds 167 per frame, so the counter passes 6000
        // after about 36 frames and wraps after about 48.
        _arrowTiltingCounter = (_arrowTiltingCounter + Convert.ToInt32(UnityEngine.Time.deltaTime * 10000.0f)) % 8000;
    }

    public abstract void DrawPRIRERENWindow();

    /// <summary>
    /// Closes the window is a common way the close the windows
    /// </summary>
    protected virtual void closeWindow()
    {
        // commit  suicide
        Destroy(this);
        // Notify the scenario manager
        if(ScenariiManager.Instance.Scenario != null)
        {
            // Destroy takes effect only at the end of the frame, so the scenario notice and
            // WindowClosed below still run on a live component.
            List<string> classnames = new List<string>();
            classnames.Add(GetType().Name);
            ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new WindowRelatedEvent(classnames,true));
        }
        if (WindowClosed != null)
        {
            WindowClosed();
        }
    }

    protected void allowDisplay()
    {
        _displayStarted=true;
    }

    protected void drawArrow(UnityEngine.Rect arrowRect, string arrowDirection)
    {
        // The arrow is drawn only while the counter is at or below 6000, so it shows for 0.6 s and
        // hides for 0.2 s of each cycle; the texture path ends with arrowDirection, such as
        // "right".
        if (_arrowTiltingCounter <= 6000)
        {
            UnityEngine.GUI.DrawTexture(arrowRect, UnityEngine.Resources.Load("GUI/tutorialVisualHelpingArrow_" + arrowDirection) as UnityEngine.Texture);
        }
    }
}
