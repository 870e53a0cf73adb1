/*
 * Base class for end-of-game windows. It sizes a 597x424 window by screen width and lets an
 * AScroll object place it vertically. It then draws a wallpaper, a victory or defeat shield, a
 * continue button and an optional leaderboard button. Subclasses fill the text area beside the
 * shield through DrawSubset and choose the shield in initializeWindow by calling setSkinToDisplay.
 * Start calls initializeWindow before allowDisplay, so the choice is made before the first draw.
 */
using UnityEngine;

using PRIREREN;

public abstract class EndWindow : PRIRERENWindow
{
    #region members
    private bool _useVictorySkin;
    /// <summary>
    /// Zero means no leaderboard; any other value shows the leaderboard button once the user has
    /// approved OpenFeint.
    /// </summary>
    protected int _associatedOFLeaderBoard;
    #endregion

    #region accessors
    #endregion

    #region delegates
    #endregion

    #region methods
    protected abstract void DrawSubset(Rect usableRect);
    protected abstract void initializeWindow();

    AScroll scroller_;
    float scale_=1.0f;
    private void Start()
    {
		_skin = this._assetHolder.EndWindowSkin;

        if (Screen.width > 1900)
        {
            scale_ = 2.4f;
            AFontHelper.set_scale_factor(20);
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.8f;
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1000)
        {
            scale_ = 1.4f;
            AFontHelper.set_scale_factor(6);
        }
        else
        {
            scale_ = 1.15f;
            AFontHelper.set_scale_factor(2);
        }

        // At scale 1.8, which covers screens 1201 to 1900 pixels wide, the window is 1074.6x763.2.
        _width = 597.0f * scale_;
        _height = 424.0f * scale_;
        scroller_ = new AScroll();
        // AScroll supplies the top position here and again on each draw.
        _top = scroller_.init(_height, false, false, true);

        _left = (Screen.width - _width) / 2.0f;

        initializeWindow();

        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(20);
        }
        else if (Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(6);
        }
        else
        {
            AFontHelper.set_scale_factor(2);
        }
        // The scroll position advances only while GUI is enabled, so the window stays where it is
        // while GUI is disabled.
        if (GUI.enabled)
        {
            _top = scroller_.update();
        }

        GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/EndWindow/Wallpaper") as Texture);
		EndWindowDisplay(0);
		GUI.EndGroup();
    }

    private void EndWindowDisplay(int id)
    {
        // The chart area is 29/32 wide and 23/32 tall, offset by 1/32 from the left and 4/32 from
        // the top; the text area takes its right 13/32.
        int finishedChartsContainerWidth = System.Convert.ToInt32(_width * 29.0f / 32.0f);
        int finishedChartsContainerHeight = System.Convert.ToInt32(_height * 23.0f / 32.0f);
        GUI.BeginGroup(new Rect(_width / 32.0f,
                                _height * 4.0f / 32.0f,
                                finishedChartsContainerWidth,
                                finishedChartsContainerHeight));

        Texture shieldBackground = _useVictorySkin ? Resources.Load("GUI/EndWindow/Victory") as Texture : Resources.Load("GUI/EndWindow/Defeat") as Texture;
        int shieldHeight = finishedChartsContainerHeight;
        // The shield fills the area's full height and keeps the texture's aspect ratio.
        int shieldWidth = shieldHeight * shieldBackground.width / shieldBackground.height;
        GUI.DrawTexture(new Rect(0,
                                 0,
                                 shieldWidth,
                                 shieldHeight),
                        shieldBackground);


        int textContainerWidth = finishedChartsContainerWidth * 13 / 32;
        int textContainerHeight = finishedChartsContainerHeight;

        GUI.BeginGroup(new Rect(finishedChartsContainerWidth - textContainerWidth,
                                0,
                                textContainerWidth,
                                textContainerHeight));

        // DrawSubset receives a rect starting at 0,0 because it draws inside the text group.
        DrawSubset(new Rect(0, 0, textContainerWidth, textContainerHeight));

        GUI.EndGroup();

        GUI.EndGroup();

		// buttonHeight is used as the rect's width and buttonWidth as its height, and both come
		// from _height. A 600x400 window gives a 60x52 button at (516, 340.2).
		float buttonHeight = _height * 0.15f;
		float buttonWidth = _height * 0.13f;
		float xcoutinue = _width - buttonHeight * 1.4f;
		float ycoutinue = _height - buttonWidth * 1.15f;
        if (GUI.Button(new Rect(xcoutinue,
										ycoutinue,
										buttonHeight,
										buttonWidth),
							string.Empty))
        {
            closeWindow();
        }

        if (_associatedOFLeaderBoard != 0
            && OpenFeint.hasUserApprovedFeint)
        {
            // The logo button is square, one twelfth of the window width, placed 1/16 across and
            // 27/32 down.
            int OFLogoWidthAndHeight = System.Convert.ToInt32(_width / 12.0f);
            int logoWidth = OFLogoWidthAndHeight;
            if (GUI.Button(new Rect(_width * 1.0f / 16.0f,
										_height * 27.0f / 32.0f,
										OFLogoWidthAndHeight,
										logoWidth),
							string.Empty, 
							_skin.GetStyle("OpenFaintButton")))
            {
                OpenFeint.LaunchDashboardWithLeaderboardID(_associatedOFLeaderBoard);
            }
        }
    }

    protected void setSkinToDisplay(bool useVictorySkin)
    {
        _useVictorySkin = useVictorySkin;
    }
    #endregion
}
