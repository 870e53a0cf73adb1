/*
 * Asks the player to keep a new screen resolution, in a fixed 400 by 256 popup centered on screen.
 * The OK button raises Confirmed, while the cancel button, the Escape key or a 15 second countdown
 * raise Canceled. Either answer sets _answered and destroys the component, so listeners get at
 * most one of the two events.
 */
using UnityEngine;

public class ResolutionChangedPopup : PRIRERENWindow {
    /// <summary>
    /// The value -1 means the countdown hasn't started; the first draw stores Time.time, so the 15
    /// seconds run from the first draw, not from creation.
    /// </summary>
    private float _t0 = -1;

    /// <summary>
    /// Set by the first answer: the draws left before the deferred Destroy raise no event again.
    /// </summary>
    private bool _answered;

    public delegate void ClosedHandler();
    public event ClosedHandler Confirmed;
    public event ClosedHandler Canceled;
    
    private void Start() {
        allowDisplay();
    }

    #region DISPLAY
    public override void DrawPRIRERENWindow() {
        allowDisplay();

        if (_t0 == -1)
            _t0 = Time.time;

        GUIStyle wallpaperStyle = _assetHolder.ProfileWindowSkin.GetStyle("PopupWindow");
        _width = 400;
        _height = 256;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        GUILayout.BeginArea(new Rect(_left, _top, _width, _height), wallpaperStyle);
        doWindow (0);
        GUILayout.EndArea();
    }
    #endregion

    #region GUI
    private void doWindow (int id) {
        // The remaining time is truncated, so it reads 0 once more than 14 seconds have passed: at
        // 14.2 seconds, 15 - 14.2 = 0.8 becomes 0 and the cancel path fires.
        int timeLeft = (int)Mathf.Max(0F, 15F - (Time.time - _t0));

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_OPTION_RESOLUTION_TEXT), _assetHolder.ProfileWindowSkin.GetStyle("DynamicText"), GUILayout.Width(_width * 0.8F));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        // button for confirm
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUIStyle styleConfirm = _assetHolder.ProfileWindowSkin.GetStyle("Button1");

        // Button sizes come from each style's background texture: a 200 by 80 texture gives a 120
        // by 48 OK button and a 140 by 48 cancel button.
        float buttonConfirmWidth = 0.6F * styleConfirm.normal.background.width;
        float buttonConfirmHeight = 0.6F * styleConfirm.normal.background.height;

        // The button is drawn before _answered is tested, so the layout stays the same during the
        // draws left before Destroy takes effect.
        if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_OK), styleConfirm, GUILayout.Width(buttonConfirmWidth), GUILayout.Height(buttonConfirmHeight)) && !_answered) {
            if (Confirmed != null)
                Confirmed();
            _answered = true;
            Destroy(this);
        }
        GUILayout.FlexibleSpace();

        // button for cancel
        GUIStyle styleCancel = _assetHolder.ProfileWindowSkin.GetStyle("Button2");

        float buttonCancelWidth = 0.7F * styleCancel.normal.background.width;
        float buttonCancelHeight = 0.6F * styleCancel.normal.background.height;

        // Confirm is checked first; if it was clicked during this draw, _answered already blocks
        // this branch, even when the countdown has reached 0.
        if ((GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_CANCEL) + " (" + timeLeft + ")", styleCancel, GUILayout.Width(buttonCancelWidth), GUILayout.Height(buttonCancelHeight)) || Input.GetKeyDown(KeyCode.Escape) || timeLeft == 0) && !_answered) {
            if (Canceled != null)
                Canceled();
            _answered = true;
            Destroy(this);
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();
    }
    #endregion

}
