/*
 * Shows a small centered pop-up for two seconds, either about an optional goal being achieved,
 * unlocked or failed, or with a plain text message. A caller sets the content through
 * SetGoalToDisplay, which also plays the matching sound, or through showNotifycation, which
 * switches the window to the plain-text layout. Start sizes the window from the screen width and
 * starts a coroutine that turns display on and then destroys this component after two seconds.
 * DrawPRIRERENWindow draws only while display is on.
 */
using UnityEngine;
using System.Collections;

using PRIREREN;

public class DispensableGoalsNotificationWindow : PRIRERENWindow
{
	#region members
	/// <summary>
	/// Holds a localization key for goals but literal text after showNotifycation, and each layout
	/// treats it accordingly.
	/// </summary>
	private string _goalLabelID;
    private bool _accomplishmentStatus;
    private bool _useForUnlocking;
    private bool _doDisplay;
	#endregion
	
	#region accessors
	#endregion
	
	#region methods
	private void Awake()
    {
        // Clears the base class's _playSoundAtStartup flag, since SetGoalToDisplay plays its own
        // sound.
        _playSoundAtStartup = false;
	}

    /// <summary>
    /// Public offsets for the trophy picture (x0, y0) and the goal labels (x1, y1), in window
    /// pixels and not multiplied by scale_.
    /// </summary>
    public float x0 = 20;
    public float y0 = 37;
    public float x1 = 152;
    public float y1 = 25;
    bool notifycation_;
    float scale_=1.0f;
    /// <summary>
    /// Once this is called, the plain-text layout is used for the rest of this component's life.
    /// </summary>
    public void showNotifycation(string text)
    {
        _goalLabelID = text;
        notifycation_ = true;
    }
    private void Start()
    {
        _skin = this._assetHolder.DispensableGoalsNotificationWindowSkin;
        if (Screen.width > 1900)
        {
            scale_ = 1.5f;
            AFontHelper.set_scale_factor(14);
        }
        else if (Screen.width > 1400)
        {
            scale_ = 1.3f;
            AFontHelper.set_scale_factor(8);
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.2f;
            AFontHelper.set_scale_factor(6);
        }
        else if (Screen.width > 1000)
        {
            scale_ = 1.1f;
            AFontHelper.set_scale_factor(4);
        }
        else
        {
            scale_ = 1.0f;
            AFontHelper.set_scale_factor(2);
        }
        // The window is 400x300 times scale_; on screens wider than 1900 pixels that gives
        // 600x450.
        _width = 400.0f * scale_;
        _height = 300.0f * scale_;

        _top = (Screen.height - _height) / 2.0f;
        _left = (Screen.width - _width) / 2.0f;

        // The coroutine ends with Destroy(this), which removes only this component and not its
        // GameObject.
        StartCoroutine(coDisplayGoalNotification());

        allowDisplay();

        // Resets the global font scale after setup; DrawPRIRERENWindow sets it again each frame.
        AFontHelper.set_scale_factor(0);
    }

    private IEnumerator coDisplayGoalNotification()
    {
        _doDisplay = true;

        yield return new WaitForSeconds(2);

        Destroy(this);
    }
	
	public override void DrawPRIRERENWindow()
	{
		// The coroutine sets this flag during Start, because a coroutine runs up to its first
		// yield immediately.
		if (_doDisplay == true)
		{
            if (Screen.width > 1900)
            {
                AFontHelper.set_scale_factor(14);
            }
            else if (Screen.width > 1400)
            {
                AFontHelper.set_scale_factor(8);
            }
            else if (Screen.width > 1200)
            {
                AFontHelper.set_scale_factor(6);
            }
            else if (Screen.width > 1000)
            {
                AFontHelper.set_scale_factor(4);
            }
            else
            {
                AFontHelper.set_scale_factor(2);
            }

			GUI.skin = _skin;
			GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
            if (notifycation_)
            {
                notificationWindowDisplay(0);
            }
            else
                dispensableGoalsNotificationWindowDisplay(0);

			GUI.EndGroup();
		}
	}

    private void notificationWindowDisplay(int id)
    {
        GUI.BeginGroup(new Rect(0, 0, _width, _height));
        // label
        GUI.Label(new Rect(0, 0, _width, _height), _goalLabelID,
            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        GUI.EndGroup();
    }

    private void dispensableGoalsNotificationWindowDisplay(int id)
    {
        GUI.BeginGroup(new Rect(0, 0, _width, _height));
		
		// picture
        Texture goalPicture = _accomplishmentStatus ? _assetHolder.GoalTrophy :
                              _useForUnlocking ? _assetHolder.GoalTrophy :
                                                _assetHolder.GoalTrophyBroken;
        Rect pictureRect = new Rect(x0,y0,116,194);
        // The header fills the top half from x1 to 90% of the width; for a 400-wide window that is
        // 360 - 152 = 208 pixels.
        Rect labelRect = new Rect(x1, y1, _width*0.9f - x1, _height /2.0f);

        string labeltext =  _accomplishmentStatus ? LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOAL_ACHIEVED_PREFACE) :
                            _useForUnlocking ? LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOAL_UNLOCKED_PREFACE) :
                                                LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOAL_FAILED_PREFACE);
        GUI.DrawTexture(pictureRect, goalPicture);
		
        // label
        GUI.Label(labelRect,
                        labeltext,
                        AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 32, TextAnchor.MiddleCenter, Color.black, true, true));

		// The goal name sits in a band that starts at half height and is one third of the height
		// tall; the name is looked up as a localization key.
		GUI.Label(new Rect(x1, _height * 0.5f, _width * 0.9f - x1, _height / 3.0f),
                        LocalizationManager.Instance.GetString(_goalLabelID),
                        AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.UpperCenter, Color.black, true, true));
		

        GUI.EndGroup();
    }

    public void SetGoalToDisplay(bool accomplishmentStatus, bool useForUnlocking, string goalLabelID)
    {
        _goalLabelID = goalLabelID;
        _accomplishmentStatus = accomplishmentStatus;
        _useForUnlocking = useForUnlocking;

        // For the sound, unlocking is checked before accomplishment, while the picture and header
        // check accomplishment first, so with both flags set the unlock sound plays under the
        // "achieved" header.
        if (useForUnlocking)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalUnlocked,
                    SaveManager.Instance.SoundVolume);
        }
        else if (accomplishmentStatus)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalReached,
                    SaveManager.Instance.SoundVolume);
        }
        else
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalFailed,
                    SaveManager.Instance.SoundVolume);
        }
    }

    #endregion
}
