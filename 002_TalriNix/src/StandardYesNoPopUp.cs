/*
 * Shows a centered popup with a text label and two buttons; a click raises YesNoButtonClicked with
 * true or false and then closes the popup. SetTextToDisplay supplies the text and the font choice.
 * Start picks a size scale from the screen width and calls allowDisplay, after which the Z manager
 * calls DrawPRIRERENWindow on every GUI pass.
 */
using System;
using System.Text;

/// <summary>
/// A popup window displaying a text with a yes and a no button
/// </summary>
public class StandardYesNoPopUp : PRIRERENWindow
{

    private string _text;
    private bool _heavyLabel;
    private float scale_ = 1.0f;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public StandardYesNoPopUp()
    {
    }

    /// <summary>
    /// Begin at the beginning
    /// </summary>
    public void Start()
    {
        // The skin must be taken from the asset holder here, after OnEnable has looked it up; it
        // is read by every DrawPRIRERENWindow call.
        _skin = _assetHolder.StandardPopupSkin;

        // The breakpoints are exclusive: a 1920-wide screen gets scale 2.2 and font factor 18,
        // while a 1600-wide one falls to the 1.4 branch.
        if (UnityEngine.Screen.width > 1900)
        {
            scale_ = 2.2f;
            AFontHelper.set_scale_factor(18);

        } else if (UnityEngine.Screen.width > 1600)
        {
            scale_ = 1.8f;
            AFontHelper.set_scale_factor(10);

        }
        else if (UnityEngine.Screen.width > 1200)
        {
            scale_ = 1.4f;
            AFontHelper.set_scale_factor(6);

        }
        else if (UnityEngine.Screen.width > 1000)
        {
            scale_ = 1.1f;
            AFontHelper.set_scale_factor(2);

        }
        else
        {
            scale_ = 1.0f;
            AFontHelper.set_scale_factor(1);

        }
        _width = 400f * scale_;
        _height = 256f * scale_;
        // Example at 1920x1080: the box is 880x563.2, with left 520 and top 258.4, which centers
        // it.
        _top = (UnityEngine.Screen.height - _height) / 2;
        _left = (UnityEngine.Screen.width - _width) / 2;
        allowDisplay();
    }

    public delegate void YesNoButtonClickedHandler(bool answer);

    public event YesNoButtonClickedHandler YesNoButtonClicked;

    /// <summary>
    /// Define the window's display
    /// </summary>
    public override void DrawPRIRERENWindow()
    {
        // The font factor is set again on every draw because SubUnitWindow sets its own values
        // through the same AFontHelper call; the breakpoints here repeat those in Start.
        if (UnityEngine.Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(18);

        }
        else if (UnityEngine.Screen.width > 1600)
        {
            AFontHelper.set_scale_factor(10);

        }
        else if (UnityEngine.Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(6);

        }
        else if (UnityEngine.Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(2);

        }
        else
        {
            AFontHelper.set_scale_factor(1);

        }

        UnityEngine.GUI.skin = _skin;

        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(_left, _top, _width, _height),_skin.window);

            StandardYesNoPopUpDisplay(0);

        UnityEngine.GUI.EndGroup();

    }

    /// <summary>
    /// Define the window's body display
    /// </summary>
    private void StandardYesNoPopUpDisplay(int id)
    {
        // The body area is 28/32 of the width and 24/32 of the height, offset by 2/32 and 4/32.
        // For the 880x563.2 box, l = 770 and h = 13517/32 = 422 after integer division. The text
        // fills the top three quarters and the buttons the bottom third.
        int l = Convert.ToInt32(_width * 28f) / 32;
        int h = Convert.ToInt32(_height * 24f) / 32;
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect(_width * 2f / 32f, _height * 4f / 32f, l, h));
        int xp = l;
        int yp = (h * 3/4);
        UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, xp, yp), _text,_heavyLabel?AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,28,UnityEngine.TextAnchor.MiddleCenter,UnityEngine.Color.black, true, true): AFontHelper.getStyle(AFontHelper.AFontFamily.Komica,24,UnityEngine.TextAnchor.MiddleCenter,UnityEngine.Color.black, true, true));

        UnityEngine.GUIStyle tmp_yes = _skin.GetStyle("YesButton");
        int yesheight = h/3;
        // The width follows the aspect ratio of the button's background, so the texture is not
        // stretched; with h = 422, the button is 140 high.
        int yeswidth = yesheight * tmp_yes.normal.background.width / tmp_yes.normal.background.height;
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(0, h - yesheight, yeswidth, yesheight), string.Empty, tmp_yes))
        {
            // The answer is raised before closeWindow, so handlers run while the popup is still on
            // the Z manager's stack.
            YesNoButtonClicked(true);
            closeWindow();

        }
        // The label is drawn over the button, which has empty text, in the same rect so that it
        // shows the localized word.
        UnityEngine.GUI.Label(new UnityEngine.Rect(0, h - yesheight, yeswidth, yesheight), LocalizationManager.Instance.GetString(LocalizationID.ID_YES), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,26,UnityEngine.TextAnchor.MiddleCenter,UnityEngine.Color.black, true, true));

        UnityEngine.GUIStyle tmp_no = _skin.GetStyle("NoButton");
        int noheight = h/3;
        int nowidth = noheight * tmp_no.normal.background.width / tmp_no.normal.background.height;
        // The No button is right-aligned: its x is l minus its width, so it ends at the right edge
        // of the body.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect(l - nowidth, h - noheight, nowidth, noheight), string.Empty, tmp_no))
        {
            YesNoButtonClicked(false);
            closeWindow();
        }
        UnityEngine.GUI.Label(new UnityEngine.Rect(l - nowidth, h - noheight, nowidth, noheight), LocalizationManager.Instance.GetString(LocalizationID.ID_NO), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,26,UnityEngine.TextAnchor.MiddleCenter,UnityEngine.Color.black, true, true));

        UnityEngine.GUI.EndGroup();
    }

    //Set the text to display
    public void SetTextToDisplay(string text, bool useHeavylabel)
    {
        _text = text;
        _heavyLabel = useHeavylabel;
    }
}
