/*
 * Shows a centered popup with one text and an exit button; clicking the button raises
 * ExitButtonClicked and then calls closeWindow. Start picks the size from the screen width and
 * sets the skin. It also sets a default localized text when SetTextToDisplay has not set one.
 * DrawPRIRERENWindow sets the font factor and opens the window group, and StandardInfoPopUpDisplay
 * lays out the text and the button inside it.
 */
using UnityEngine;

using System;

public class StandardInfoPopUp : PRIRERENWindow
{
	public delegate void ExitButtonClickedHandler();

	private string _text;

	/// <summary>
	/// True uses the Dalek 28 style for the text, false uses Komica 24.
	/// </summary>
	private bool _heavyLabel;

	private float scale_ = 1f;

	public event StandardInfoPopUp.ExitButtonClickedHandler ExitButtonClicked;
	
	public void Start()
	{
		allowDisplay();
		// Start runs after a SetTextToDisplay call made in the same frame as AddComponent,
		// so the default only fills a text that has not been set.
		if (this._text == null)
		{
			this._text = TalriNix.SDK.Strings.getProperty("YC-T-73");
		}
		this._skin = this._assetHolder.StandardPopupSkin;
		// Width over 1900 gives scale 2.2, over 1600 gives 1.8, over 1200 gives 1.5, over 1000
		// gives 1.4, and any other width 1.2; e.g. 1280 wide gives a 600 × 384 window.
		if (Screen.width > 1900)
		{
			scale_ = 2.2f;
		}
		else if (Screen.width > 1600)
		{
			scale_ = 1.8f;
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.5f;
		}
		else if (Screen.width > 1000)
		{
			scale_ = 1.4f;
		}
		else
		{
			scale_ = 1.2f;
		}
		_width = 400f * scale_;
		_height = 256f * scale_;
		_top = (Screen.height - _height) / 2f;
		_left = (Screen.width - _width) / 2f;
		AFontHelper.set_scale_factor(0);
	}

	public override void DrawPRIRERENWindow()
	{
		// The font factor is set on every pass with its own tiers (18, 10, 6, 2, 1), replacing the
		// 0 set in Start.
		if (Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(18);
		}
		else if (Screen.width > 1600)
		{
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(6);
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(2);
		}
		else
		{
			AFontHelper.set_scale_factor(1);
		}
		GUI.skin = this._skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), this._skin.window);
		this.StandardInfoPopUpDisplay(0);
		GUI.EndGroup();
	}

	private void StandardInfoPopUpDisplay(int id)
	{
		// Sizes are rounded first, then divided as integers: at 600 × 384 the zone is 525 × 288,
		// the text fills its top 144 pixels, and the button is 96 high, with its width from the
		// ExitButton background's aspect, centered at the bottom.
		int zoneLargeur = System.Convert.ToInt32(this._width * 28f) / 32;
		int zoneHauteur = System.Convert.ToInt32(this._height * 24f) / 32;
		GUI.BeginGroup(new Rect(this._width * 2f / 32f, this._height * 4f / 32f, zoneLargeur, zoneHauteur));
		int blankLabelWidth = zoneLargeur;
		int blankLabelHeigth = zoneHauteur / 2;
		GUI.Label(new Rect(0f, 0f, blankLabelWidth, blankLabelHeigth), this._text, this._heavyLabel ? AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, true, true) : AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
		GUIStyle buttonStyle = this._skin.GetStyle("ExitButton");
		int boutonHauteur = zoneHauteur / 3;
		int boutonLargeur = boutonHauteur * buttonStyle.normal.background.width / buttonStyle.normal.background.height;
		if (GUI.Button(new Rect((zoneLargeur - boutonLargeur) / 2, zoneHauteur - boutonHauteur, boutonLargeur, boutonHauteur), string.Empty, buttonStyle))
		{
			// Subscribers run before closeWindow.
			ExitButtonClicked();
			this.closeWindow();
		}
		// The localized quit caption is drawn after the button in the same rectangle, so it
		// appears on top.
		GUI.Label(new Rect((zoneLargeur - boutonLargeur) / 2, zoneHauteur - boutonHauteur, boutonLargeur, boutonHauteur), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_QUIT), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, true, true));
		GUI.EndGroup();
	}

	public void SetTextToDisplay(string text, bool useHeavyLabel)
	{
		this._text = text;
		this._heavyLabel = useHeavyLabel;
	}
}
