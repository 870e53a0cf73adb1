/*
 * Draws a centered settings panel with Unity's immediate-mode GUI: a title band, a flag button
 * that cycles the locale, credits and help buttons, music and effects volume sliders, and a close
 * button. Start runs once before anything is shown. It picks the layout scale and font factor from
 * screen width, sizes the window, builds a filtered resolution list with the current mode marked,
 * reads the fullscreen flag, the locales and the saved locale, and only then calls allowDisplay.
 * Each DrawPRIRERENWindow call either shows a help page through ShowHelp or recenters the panel
 * and fills it through parametersWindowDisplay. The sliders write straight into SaveManager, and
 * closeWindow saves global settings before the base close runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using Enums = PRIREREN.Enums;

public class ParametersWindow : PRIRERENWindow {

	public delegate void LocaleChangedDelegate();

	/// <summary>
	/// Raised right after the flag button has switched the locale and applied it through
	/// GameSingleton.
	/// </summary>
	public event LocaleChangedDelegate locale_changed_event_;

	public delegate void ResolutionChangedHandler();

	/// <summary>
	/// Raised by coNotifyResolutionChanged, and only when it has subscribers.
	/// </summary>
	public event ParametersWindow.ResolutionChangedHandler ResolutionChanged;

	/// <summary>
	/// Layout multiplier set in Start; widths from 1001 to 1200 also keep 1, while width 1280 gives
	/// 1.2 and a 717.6 by 525.6 window.
	/// </summary>
	private float scale_ = 1f;

	/// <summary>
	/// Copied into GUI.enabled on every draw, so clearing it while the about window is open makes
	/// the whole panel ignore input until that window's WindowClosed handler sets it back.
	/// </summary>
	private bool gui_enabled_ = true;

	/// <summary>
	/// Starts as the saved locale; the flag button moves it to the next entry of _availableLocales,
	/// wrapping at the end.
	/// </summary>
	private Enums.LocaleID _selectedLocale;

	private bool _newFullScreen;

	private List<Enums.LocaleID> _availableLocales = new List<Enums.LocaleID>();

	/// <summary>
	/// Holds only modes of at least 800x600 whose aspect ratio is 4:3 or wider, in
	/// Screen.resolutions order; _resolutionID indexes this list, and -1 means no entry was chosen.
	/// </summary>
	private List<Resolution> _availableResolutions = new List<Resolution>();

	private int _resolutionID = -1;

	private float _resolutionSliderPos = -1f;

	private bool _showHelp;

	/// <summary>
	/// Help pages are numbered from 1 up to this count, and the arrow buttons wrap at both ends.
	/// </summary>
	private static int _nbHelpPage = 22;

	private int _helpPage = 1;

	private GUIStyle _wallpaperStyle;

	/// <summary>
	/// True when the game manager is a board or puzzle manager; it hides the credits button and
	/// moves the flag and help buttons.
	/// </summary>
	private bool _isIngame;

	public ParametersWindow()
	{
	}

	private void Start()
	{
		// Screen width picks both the layout scale and the font scale factor. The thresholds must
		// match the ones in DrawPRIRERENWindow, otherwise fonts change size after the first frame.
		// Widths of 1000 or less keep scale 1.
		if (Screen.width > 1900)
		{
			this.scale_ = 2f;
			AFontHelper.set_scale_factor(22);
		}
		else if (Screen.width > 1600)
		{
			this.scale_ = 1.6f;
			AFontHelper.set_scale_factor(14);
		}
		else if (Screen.width > 1400)
		{
			this.scale_ = 1.4f;
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1200)
		{
			this.scale_ = 1.2f;
			AFontHelper.set_scale_factor(7);
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			AFontHelper.set_scale_factor(0);
		}
		this._isIngame = (this._gameManager is BoardGameManager || this._gameManager is PuzzleGameManager);
		this._skin = this._assetHolder.ParametersWindowSkin;
		this._wallpaperStyle = ((!this._gameManager) ? this._skin.GetStyle("Large_Wallpaper") : this._skin.GetStyle("Compact_Wallpaper"));
		// Both branches give 598 by 438 before scaling, so scale 2 gives 1196 by 876.
		if (this._gameManager)
		{
			this._width = 598f * this.scale_;
			this._height = ((!this._gameManager) ? 438f : 438f) * this.scale_;
		}
		else
		{
			this._width = 598f * this.scale_;
			this._height = ((!this._gameManager) ? 438f : 438f) * this.scale_;
		}
		Resolution[] resolutions = Screen.resolutions;
		Logger.Log("Current resolution is " + Screen.width + "x" + Screen.height);
		Logger.Log("Available resolutions:");
		// Mathf.Approximately lets exact 4:3 modes such as 1024x768 pass despite float rounding;
		// 1280x1024 (ratio 1.25) is dropped and 1920x1080 is kept.
		foreach (Resolution resolution in resolutions)
		{
			float num = (float)resolution.width / (float)resolution.height;
			if (resolution.width >= 800 && resolution.height >= 600)
			{
				if (num >= 1.33333337f || Mathf.Approximately(num, 1.33333337f))
				{
					string text = string.Concat(new object[]
					{
						resolution.width,
						"x",
						resolution.height
					});
					// The index is read before Add, so it equals the entry's position in the list;
					// the logged line gets an asterisk.
					if (Screen.width == resolution.width && Screen.height == resolution.height)
					{
						this._resolutionID = this._availableResolutions.Count;
						text += " *";
					}
					Logger.Log(text);
					this._availableResolutions.Add(resolution);
				}
			}
		}
		if (this._resolutionID == -1)
		{
			if (this._availableResolutions.Count > 0)
			{
				Logger.Log("Resolution not found... guessing");
				int i = 0;
				// There is no break, so the last entry with a matching width wins; with 1920x1080
				// and 1920x1200 listed and a 1920x1050 screen, the later one is chosen, and with
				// no width match the id stays -1.
				while (i < this._availableResolutions.Count)
				{
					if (Screen.width == this._availableResolutions[i].width)
					{
						this._resolutionID = i;
					}
					i++;
				}
			}
			else
			{
				Logger.Log("No available resolution...");
				// When the filter kept nothing, the current screen size becomes entry 0 and is
				// selected; the editor-only sizes are appended after it, so index 0 stays the
				// current mode.
				this._availableResolutions.Add(new Resolution
				{
					width = Screen.width,
					height = Screen.height
				});
				this._resolutionID = 0;
				if (Application.isEditor)
				{
					this._availableResolutions.Add(new Resolution
					{
						width = 800,
						height = 600
					});
					this._availableResolutions.Add(new Resolution
					{
						width = 1024,
						height = 768
					});
					this._availableResolutions.Add(new Resolution
					{
						width = 1680,
						height = 1050
					});
				}
			}
		}
		this._newFullScreen = Screen.fullScreen;
		this._availableLocales = GameSingleton.Instance.GetAvailableLocales();
		this._selectedLocale = SaveManager.Instance.LocaleID;
		// Called last, so the window is only displayed once every field above is filled.
		base.allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		if (this._showHelp)
		{
			// Help pages replace the panel entirely, and the font factor is not reapplied in this
			// branch.
			this.ShowHelp();
		}
		else
		{
			if (Screen.width > 1900)
			{
				AFontHelper.set_scale_factor(22);
			}
			else if (Screen.width > 1600)
			{
				AFontHelper.set_scale_factor(14);
			}
			else if (Screen.width > 1400)
			{
				AFontHelper.set_scale_factor(10);
			}
			else if (Screen.width > 1200)
			{
				AFontHelper.set_scale_factor(7);
			}
			else if (Screen.width > 1000)
			{
				AFontHelper.set_scale_factor(6);
			}
			else
			{
				AFontHelper.set_scale_factor(0);
			}
			// Recentered on every call, so the panel follows screen size changes; with a 1920-wide
			// screen and width 1196, left is 362.
			this._left = ((float)Screen.width - this._width) / 2f;
			this._top = ((float)Screen.height - this._height) / 2f;
			GUI.enabled = this.gui_enabled_;
			GUI.skin = this._skin;
			// While any CreditsManager object exists in the scene, nothing but help pages is
			// drawn.
			if (Object.FindObjectOfType(typeof(CreditsManager)) == null)
			{
				GUI.BeginGroup(new Rect(this._left, this._top, this._width, this._height));
				// Without a game manager the full wallpaper is loaded, otherwise the in-game one;
				// it is loaded by Resources path on each draw.
				GUI.DrawTexture(new Rect(0f, 0f, this._width, this._height), Resources.Load("GUI/ParametersWindow/" + ((!this._gameManager) ? "Wallpaper-full" : "Wallpaper_ingame")) as Texture);
				this.parametersWindowDisplay(0);
				GUI.EndGroup();
			}
		}
	}

	private void parametersWindowDisplay(int id)
	{
		GUI.BeginGroup(new Rect(0f, 0f, this._width, this._height));
		// Title band is 60% of the width and 1/7 of the height, 6.7% from the top; for 598 by 438
		// that is 358.8 by 62.6 at x 119.6, y 29.3.
		float num = this._width * 0.6f;
		float num2 = (!this._isIngame) ? (this._height * 1f / 7f) : (this._height * 1f / 7f);
		Rect position = new Rect((this._width - num) / 2f, (!this._isIngame) ? (this._height * 0.067f) : (this._height * 0.067f), num, num2);
		GUI.BeginGroup(position);
		float num3 = num2;
		// Each helmet image fills the band height and keeps its aspect ratio; one is pinned to the
		// left end, the other to the right end, and the title is centered over both.
		float num4 = (float)this._assetHolder.CasqueLeftTex.width * num2 / (float)this._assetHolder.CasqueLeftTex.height;
		GUI.DrawTexture(new Rect(0f, 0f, num4, num3), this._assetHolder.CasqueLeftTex);
		float num5 = num2;
		float num6 = (float)this._assetHolder.CasqueRightTex.width * num2 / (float)this._assetHolder.CasqueRightTex.height;
		GUI.DrawTexture(new Rect(num - num6, 0f, num6, num5), this._assetHolder.CasqueRightTex);
		GUI.Label(new Rect(0f, 0f, num, num2), LocalizationManager.Instance.GetString(LocalizationID.ID_PARAMETERS), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 48, TextAnchor.MiddleCenter, Color.black));
		GUI.EndGroup();
		GUIStyle style = this._skin.GetStyle("CreditsButton");
		float num7 = this._width;
		float num8 = this._height * 0.18f;
		// This row at 28% of the height and 18% tall holds the flag, credits and help buttons.
		GUI.BeginGroup(new Rect(0f, this._height * 0.28f, num7, num8));
		float num9 = this._width * 0.31f;
		float num10 = num8;
		GUI.BeginGroup(new Rect((!this._isIngame) ? (this._width * 0.02f) : (this._width * 0.1f), 0f, num9, num10));
		// The flag texture lives in a folder named after the locale enum value's string form.
		Texture texture = Resources.Load("Locales/" + this._selectedLocale + "/Flag") as Texture;
		float num11 = num10;
		int num12 = 0;
		if (Application.isEditor)
		{
			num12 = -3;
		}
		// The flag fills the cell height, takes its width from the texture's aspect ratio, and is
		// centered horizontally.
		float num13 = num11 * (float)texture.width / (float)texture.height;
		if (GUI.Button(new Rect((float)num12 + (num9 - num13) / 2f, (num10 - num11) / 2f, num13, num11), texture, this._skin.GetStyle("InvisibleElement")))
		{
			// With 3 locales and the current one at index 2, (2 + 1) % 3 gives index 0; a locale
			// missing from the list gives IndexOf -1 and so selects index 0.
			this._selectedLocale = this._availableLocales[(this._availableLocales.IndexOf(this._selectedLocale) + 1) % this._availableLocales.Count];
			GameSingleton.Instance.SetLocale(this._selectedLocale);
			this.locale_changed_event_();
		}
		GUI.EndGroup();
		if (!this._isIngame)
		{
			// The credits button takes its size from its style's background texture times scale_.
			float num14 = (float)style.normal.background.width * this.scale_;
			float num15 = (float)style.normal.background.height * this.scale_;
			Rect rect = new Rect(this._width * 0.34f, 0f, num14, num15);
			if (GUI.Button(rect, string.Empty, style))
			{
				// The about window is added as a component on this object; clearing gui_enabled_
				// takes effect on the next draw through GUI.enabled.
				AAboutWnd windowComponent = this.gameObject.AddComponent<AAboutWnd>();
				windowComponent.show();
				windowComponent.WindowClosed += delegate()
				{
					this.gui_enabled_ = true;
				};
				this.gui_enabled_ = false;
			}
			// The label shares the button's rectangle, so the text sits on the button, which has
			// no content of its own.
			GUI.Label(rect, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_OPTIONS_CREDITS), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black));
		}
		GUIStyle style2 = this._skin.GetStyle("HelpButton");
		float num16 = (float)style2.normal.background.width * this.scale_;
		float num17 = (float)style2.normal.background.height * this.scale_;
		// Opening help always restarts at page 1 and records a SelectHelpScreen analytics event.
		if (GUI.Button(new Rect((!this._isIngame) ? (this._width * 0.7f) : (this._width * 0.55f), 0f, num16, num17), string.Empty, style2))
		{
			this._helpPage = 1;
			this._showHelp = true;
			TalriNix.SDK.Utils.Analytics.track("SelectHelpScreen", null);
		}
		GUI.Label(new Rect((!this._isIngame) ? (this._width * 0.7f) : (this._width * 0.55f), 0f, num16, num17), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_OPTIONS_HELP), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black));
		GUI.EndGroup();
		float num18 = this._width;
		float num19 = (!this._isIngame) ? this._height : this._height;
		// Sliders start 60 px below the flag cell height; for height 438 that is 78.84 + 60 =
		// 138.84.
		float num20 = num10 + 60f;
		GUI.BeginGroup(new Rect(0f, num20, num18, num19));
		// Row is 48/64 of the width, the track is 38/64 of the row, the height follows a 102:318
		// track aspect, and the thumb width follows 43:102; for width 598 that gives 448.5, 266.3,
		// 85.4 and 36.0, with the row's right edge at 53/64 of the width.
		float num21 = num18 * 48f / 64f;
		float num22 = num21 * 38f / 64f;
		float num23 = num22 * 102f / 318f;
		float num24 = num23;
		float num25 = num24 * 43f / 102f;
		GUI.BeginGroup(new Rect(num18 * 53f / 64f - num21, num19 * 12f / 64f, num21, num23));
		GUI.DrawTexture(new Rect(num21 - num22, 0f, num22, num23), this._assetHolder.MusicSliderBackgroundTex);
		// The thumb is drawn by hand at the volume's share of free travel; volume 0.5 places it
		// 0.5 × (266.3 − 36.0) = 115.1 from the track start.
		GUI.DrawTexture(new Rect(num21 - num22 + SaveManager.Instance.MusicVolume * (num22 - num25), 0f, num25, num24), this._assetHolder.MusicSliderThumbTex);
		float num26 = num22 * 2f / 32f;
		float num27 = num22 * 28f / 32f;
		// The real slider is invisible and covers 2/32 to 30/32 of the track; its value goes
		// straight into SaveManager each frame and reaches disk only through SaveGlobal on close.
		SaveManager.Instance.MusicVolume = GUI.HorizontalSlider(new Rect(num21 - num22 + num26, 0f, num27, num23), SaveManager.Instance.MusicVolume, 0f, 1f, this._skin.GetStyle("InvisibleElement"), this._skin.GetStyle("InvisibleElement"));
		// The label fills 15/16 of the space left of the track and is right-aligned against it.
		GUI.Label(new Rect(0f, 0f, (num21 - num22) * 15f / 16f, num23), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_OPTIONS_MUSIC_VOLUME), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleRight, Color.black));
		GUI.EndGroup();
		float num28 = num18 * 48f / 64f;
		float num29 = num28 * 38f / 64f;
		float num30 = num29 * 102f / 318f;
		float num31 = num30;
		float num32 = num31 * 43f / 102f;
		// The effects row repeats the music row's geometry, placed at 23/64 of the group height.
		GUI.BeginGroup(new Rect(num18 * 53f / 64f - num28, num19 * 23f / 64f, num28, num30));
		GUI.DrawTexture(new Rect(num28 - num29, 0f, num29, num30), this._assetHolder.EffectsSliderBackgroundTex);
		GUI.DrawTexture(new Rect(num28 - num29 + SaveManager.Instance.SoundVolume * (num29 - num32), 0f, num32, num31), this._assetHolder.EffectsSliderThumbTex);
		float num33 = num29 * 2f / 32f;
		float num34 = num29 * 28f / 32f;
		SaveManager.Instance.SoundVolume = GUI.HorizontalSlider(new Rect(num33 + (num28 - num29), 0f, num34, num30), SaveManager.Instance.SoundVolume, 0f, 1f, this._skin.GetStyle("InvisibleElement"), this._skin.GetStyle("InvisibleElement"));
		GUI.Label(new Rect(0f, 0f, (num28 - num29) * 15f / 16f, num30), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_OPTIONS_SOUND_EFFECTS_VOLUME), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleRight, Color.black));
		GUI.EndGroup();
		int num38 = this._resolutionID;
		float num39 = num18 * 48f / 64f;
		float num40 = num39 * 38f / 64f;
		float functionalResolutionSliderWidth = num40 * 28f / 32f;
		// These close the slider group and the outer group opened at the start of this method.
		GUI.EndGroup();
		GUI.EndGroup();
		float num41 = this._width * 0.11f;
		float num42 = this._height * 0.13f;
		// Close button is 11% by 13% of the window, with 5% and 2% margins from the bottom-right
		// corner.
		if (GUI.Button(new Rect(this._width - (num41 + this._width * 0.05f), this._height - (num42 + this._height * 0.02f), num41, num42), string.Empty))
		{
			this.closeWindow();
		}
		// Resetting the skin leaves other GUI code on the default skin.
		GUI.skin = null;
	}

	private void ShowHelp()
	{
		// Pages are looked up by the saved locale, not by _selectedLocale, and by the 1-based page
		// number.
		Texture texture = Resources.Load("Locales/" + SaveManager.Instance.LocaleID + "/Help/" + this._helpPage) as Texture;
		// Height is capped at 768, width is 4/3 of it, and the drawn height is 2/3 of the width; a
		// 1080-high screen gives 1024 by 682, and a 600-high screen gives 800 by 533.
		int num = Mathf.Min(Screen.height, 768);
		int num2 = num * 4 / 3;
		int num4 = num2 * 640 / 960;
		Rect position = new Rect(((float)Screen.width - (float)num2) * 0.5f, ((float)Screen.height - (float)num4) * 0.5f, (float)num2, (float)num4);
		GUI.DrawTexture(position, texture);
		GUI.BeginGroup(new Rect((float)((Screen.width - num2) / 2), (float)((Screen.height - num4) / 2), (float)num2, (float)num4));
		int num6 = num2 * 3 / 32;
		int num7 = num4 * 4 / 32;
		// Each button is 3/32 by 4/32 of the page: back at the top left, forward at the top right,
		// exit at the bottom right.
		if (GUI.Button(new Rect((float)(num2 * 1 / 32), (float)(num4 * 1 / 32), (float)num6, (float)num7), string.Empty, this._skin.GetStyle("HelpLeftButton")))
		{
			// Going back from page 1 wraps to the last page, 22.
			this._helpPage = ((this._helpPage != 1) ? (this._helpPage - 1) : ParametersWindow._nbHelpPage);
		}
		int num8 = num2 * 3 / 32;
		int num9 = num4 * 4 / 32;
		if (GUI.Button(new Rect((float)(num2 * 28 / 32), (float)(num4 * 1 / 32), (float)num8, (float)num9), string.Empty, this._skin.GetStyle("HelpRightButton")))
		{
			// Going forward from the last page wraps to page 1.
			this._helpPage = ((this._helpPage != ParametersWindow._nbHelpPage) ? (this._helpPage + 1) : 1);
		}
		int num10 = num2 * 3 / 32;
		int num11 = num4 * 4 / 32;
		if (GUI.Button(new Rect((float)(num2 * 28 / 32), (float)(num4 * 26 / 32), (float)num10, (float)num11), string.Empty, this._skin.GetStyle("HelpExitButton")))
		{
			// The page number is kept, but opening help again resets it to 1.
			this._showHelp = false;
		}
		GUI.EndGroup();
	}

	protected override void closeWindow()
	{
		// Any exception from SaveGlobal is discarded, so base.closeWindow still runs.
		try
		{
			SaveManager.Instance.SaveGlobal();
		}
		catch (System.Exception)
		{
		}
		base.closeWindow();
	}

	private IEnumerator coNotifyResolutionChanged()
	{
		// The event fires only after two end-of-frame points have passed.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (this.ResolutionChanged != null)
		{
			this.ResolutionChanged();
		}
		yield break;
	}
}
