/*
 * Plays a sequence of character dialog lines one at a time, with a portrait on the left or right
 * and the text typed out gradually. SetTextsToDisplay or DisplayRestrictorFailedWarning fills
 * _textsList with localized entries. Start sizes and centers the window by screen width, Update
 * advances the typed character count every frame, and each GUI pass draws the current entry. A
 * click anywhere on the window first completes the current line, then moves to the next one, and
 * closes the window after the last one. The list must be filled before the first draw, because
 * drawing indexes it directly.
 */
using UnityEngine;

using System.Collections.Generic;
using PRIREREN.Scenarii;

public class DialogWindow : PRIRERENWindow
{
	#region members
	/// <summary>
	/// Starts at zero and is advanced only by clicks; both setters replace the list without
	/// touching it.
	/// </summary>
	private int _textIndex;
    private List<Scenario.DialogDefinition> _textsList;
    /// <summary>
    /// Typing speed in characters per second: a 250-character line is fully shown after 2.5
    /// seconds.
    /// </summary>
    private float _DISPLAYED_CHARS_PER_SECOND = 100;
    /// <summary>
    /// Fractional count of revealed characters; it keeps growing past the text length, and drawing
    /// clamps it.
    /// </summary>
    private float _currentTextDisplayedChars;
    #endregion
	
	#region accessors
	#endregion
	
	#region methods
	private void Awake()
    {
        // Clears the base class's _purgeMemoryInOpening flag before Start runs.
        _purgeMemoryInOpening = false;
	}

    /// <summary>
    /// Set only by DisplayRestrictorFailedWarning; closeWindow checks it before closing.
    /// </summary>
    private bool force_activate_gui;
    private void Start()
    {
		_skin = this._assetHolder.DialogWindowSkin;

		// Width defaults to 1024 and is widened only on screens wider than 1400 pixels, while
		// every branch sets the height.
		_width = 1024.0f;
		if (Screen.width > 1900)
		{
			_width = 1624.0f;
			_height = 750.0f;
			AFontHelper.set_scale_factor(22);
		}
		else if (Screen.width > 1400)
		{
			_width = 1124.0f;
			_height = 600.0f;
			AFontHelper.set_scale_factor(14);
		}
		else if (Screen.width > 1000)
		{
			_height = 550.0f;
			AFontHelper.set_scale_factor(10);
		}
		else
		{
			_height = 400.0f;
			AFontHelper.set_scale_factor(2);
		}

		// Centers the window: on a 1280x720 screen the size is 1024x550, so top = 85 and left =
		// 128.
		_top = (Screen.height - _height) / 2.0f;
		_left = (Screen.width - _width) / 2.0f;
		
        allowDisplay();
    }
	
	public override void DrawPRIRERENWindow()
	{
        // The font scale is global and other windows change it, so it is set again before every
        // draw, using the same thresholds as Start.
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(22);
        }
        else if (Screen.width > 1400)
        {
            AFontHelper.set_scale_factor(14);
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(10);
        }
        else
        {
            AFontHelper.set_scale_factor(2);
        }

		GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
			dialogWindowDisplay(0);
		GUI.EndGroup();
	}
	
	private void dialogWindowDisplay(int id)
	{
        // Frame pieces are loaded from Resources on every draw: 32-pixel bars at top and bottom,
        // 128-pixel sides, and the center fill between them.
        GUI.DrawTexture(new Rect(0, 0, _width, 32), Resources.Load("GUI/DialogWindow/Dial_topbar") as Texture);
        GUI.DrawTexture(new Rect(0, _height - 32, _width, 32), Resources.Load("GUI/DialogWindow/Dial_bottombar") as Texture);
        GUI.DrawTexture(new Rect(0, 32, 128, _height - 64), Resources.Load("GUI/DialogWindow/Dial_leftSide") as Texture);
        GUI.DrawTexture(new Rect(_width - 128, 32, 128, _height - 64), Resources.Load("GUI/DialogWindow/Dial_rightSide") as Texture);
        GUI.DrawTexture(new Rect(128, 32, _width - 256, _height - 64), Resources.Load("GUI/DialogWindow/Dial_center") as Texture);
		
		
        // The inner area is 22/32 of the width and 27/32 of the height and is centered; for
        // 1024x550 that is 704x464 starting at (160, 43).
        int gameplayContainerWidth = System.Convert.ToInt32(_width * 22.0f / 32.0f);
        int gameplayContainerHeight = System.Convert.ToInt32(_height * 27.0f / 32.0f);
		
        int gameplayContainerTop = System.Convert.ToInt32((_height - gameplayContainerHeight) / 2.0f);
        GUI.BeginGroup(new Rect((_width - gameplayContainerWidth) / 2.0f, gameplayContainerTop, gameplayContainerWidth, gameplayContainerHeight));
		
        // picture
        Texture characterPicture = null;
        // For a right-hand speaker the code first tries a texture with a "_right" suffix and falls
        // back to the plain one; if neither exists, drawing stops with an exception.
        if (_textsList[_textIndex].LeftPosition)
        {
            characterPicture = Resources.Load(_textsList[_textIndex].Character) as Texture;
        }
        else
        {
            characterPicture = Resources.Load(_textsList[_textIndex].Character + "_right") as Texture;
            if (characterPicture == null)
            {
                characterPicture = Resources.Load(_textsList[_textIndex].Character) as Texture;
            }
        }
        if (characterPicture == null)
        {
            throw new System.Exception("[DialogWindow] could't find character texture: " + _textsList[_textIndex].Character);
        }

        int characterPictureHeight = System.Convert.ToInt32(216);
        // The portrait is 216 pixels tall and keeps the texture's aspect ratio; a 300x400 texture
        // gives a width of 162.
        int characterPictureWidth = characterPictureHeight * characterPicture.width / characterPicture.height;
        // For a right-hand speaker the rect starts at the container's right edge with a negative
        // width, which draws the portrait mirrored and extending leftward.
        GUI.DrawTexture(new Rect(_textsList[_textIndex].LeftPosition ? 0 : gameplayContainerWidth, 0, _textsList[_textIndex].LeftPosition ? characterPictureWidth : -characterPictureWidth, characterPictureHeight),
                        characterPicture);

        int dialogContainerWidth = gameplayContainerWidth * 44 / 64;
        int dialogContainerHeight = gameplayContainerHeight;
        // The text box takes 44/64 of the inner width on the side opposite the portrait.
        Rect dialogContainerRect = new Rect(_textsList[_textIndex].LeftPosition ? gameplayContainerWidth - dialogContainerWidth : 0, 0, dialogContainerWidth, dialogContainerHeight);
        GUI.BeginGroup(dialogContainerRect);


        int characterNameHeight = dialogContainerHeight * 5 / 32;
        GUI.Label(new Rect(0, 0, dialogContainerWidth, characterNameHeight),
                            _textsList[_textIndex].Name,
                            _textsList[_textIndex].LeftPosition ? AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleLeft, Color.black) :
                                                                  AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleRight, Color.black));

        int dialogTextHeight = dialogContainerHeight * 26 / 32;
        // Only the first _currentTextDisplayedChars characters are shown, clamped to the text
        // length so Substring stays in range.
        GUI.Label(new Rect(0, dialogContainerHeight - dialogTextHeight, dialogContainerWidth, dialogTextHeight),
                        _textsList[_textIndex].Text.Substring(
                                0,
                                Mathf.Min(System.Convert.ToInt32(_currentTextDisplayedChars), _textsList[_textIndex].Text.Length)),
                _textsList[_textIndex].LeftPosition ? AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true) :
                                                      AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));

        GUI.EndGroup();

        GUI.EndGroup();

		// let's listen the mouse events
        if (GUI.Button(new Rect(0, 0, _width, _height), string.Empty, _skin.GetStyle("InvisibleButton")))
		{
            // A click during typing only completes the line; the next click advances to the next
            // entry.
            if (_currentTextDisplayedChars < _textsList[_textIndex].Text.Length)
            {
                _currentTextDisplayedChars = _textsList[_textIndex].Text.Length;
            }
            else
            {
                if (_textIndex >= _textsList.Count - 1)
                {
                    closeWindow();
                }
                else
                {
                    // The last index has already closed the window, so the modulo never wraps here
                    // and this simply adds one.
                    _textIndex = (_textIndex + 1) % _textsList.Count;
                    _currentTextDisplayedChars = 0;
                }
            }
		}
	}
	
    //- public
    public void SetTextsToDisplay(List<Scenario.DialogDefinition> textsList)
	{
        // Builds a new list so the caller's definitions are left unchanged; text and name are
        // localized, and the locale's hint is appended to every text.
        _textsList = new List<Scenario.DialogDefinition>();
        string clickToContinue = string.Empty;

        // A locale without a case gets no hint, because clickToContinue stays empty.
        switch (PRIREREN.SaveManager.Instance.LocaleID)
        {
            case PRIREREN.Enums.LocaleID.English:
                clickToContinue = "\n\n(Tap to continue)";
                break;
            case PRIREREN.Enums.LocaleID.French:
                clickToContinue = "\n\n(Toucher pour continuer)";
                break;
            case PRIREREN.Enums.LocaleID.German:
                clickToContinue = "\n\n(Tippe zum Weitermachen" + (char)9786 + ")";
                break;
            case PRIREREN.Enums.LocaleID.Russian:
                clickToContinue = "\n\n(Нажми в любом месте, чтобы продолжить)";
                break;
			default:
				break;
        }

        foreach (Scenario.DialogDefinition def in textsList)
        {
            _textsList.Add(
                new Scenario.DialogDefinition(
                    LocalizationManager.Instance.GetString(def.Text) + clickToContinue,
                    def.Character,
                    LocalizationManager.Instance.GetString(def.Name),
                    def.LeftPosition));
        }
	}

    public void DisplayRestrictorFailedWarning(Scenario.RestrictorDialogDefinition text)
    {
        _textsList = new List<Scenario.DialogDefinition>();
        // The prefix is a localized entry picked at random from ErrorPrefixe, followed by a blank
        // line and the definition's Text as given.
        _textsList.Add(new Scenario.DialogDefinition(
                        LocalizationManager.Instance.GetString(text.ErrorPrefixe[PRIREREN.RandomGenerator.Instance.Next(text.ErrorPrefixe.Count)]) + "\n\n" + text.Text,
                        text.Character,
                        LocalizationManager.Instance.GetString(text.Name),
                        text.LeftPosition));
        force_activate_gui = true;
    }
    //---

    private void Update()
    {
        // The count advances by elapsed time, so typing speed does not depend on frame rate.
        _currentTextDisplayedChars += _DISPLAYED_CHARS_PER_SECOND * Time.deltaTime;
    }

    protected override void closeWindow()
    {
        if (force_activate_gui)
        {
            // Runs only after a restrictor warning and asks the GUIManager object to call its
            // activateGUI method with true.
            GameObject.Find("GUIManager").SendMessage("activateGUI",true);
        }
        base.closeWindow();
    }
	#endregion
}
