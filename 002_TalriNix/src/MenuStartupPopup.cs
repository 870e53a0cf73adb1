/*
 * Shows a centered yes/no startup popup. Yes builds an Easy board rules manager, starts
 * ScenarioRome1_1 with it, stops the menu music and transitions to the BoardGame scene, while no
 * closes the window. Start sizes and centers the window once from the screen width and clears the
 * font scale to 0 after allowDisplay. DrawPRIRERENWindow therefore sets the font scale again on
 * every draw.
 */
using UnityEngine;
using PRIREREN.Scenarii;
using TalriNix.SDK.Components;

public class MenuStartupPopup : PRIRERENWindow
{
	private float scale_ = 1f;
	
	public void Start()
	{
		_skin = _assetHolder.StandardPopupSkin;
		// The width thresholds pick both the window scale and the font scale; the same table is
		// repeated in DrawPRIRERENWindow and the two must stay in step.
		if (Screen.width > 1900) 
		{
       		scale_ = 2.4f;
			AFontHelper.scale_factor = 20;
		}
		else if (Screen.width > 1600) 
		{
			scale_ = 2.0f;
			AFontHelper.scale_factor = 14;
		}
		else if (Screen.width > 1200) 
		{
			scale_ = 1.8f;
			AFontHelper.scale_factor = 8;
		}
		else if (Screen.width > 1000) 
		{
			scale_ = 1.4f;
			AFontHelper.scale_factor = 4;
		}
		else
		{
			scale_ = 1.15f;
			AFontHelper.scale_factor = 2;
		}
		// A 1280-pixel-wide screen falls in the over-1200 band with scale 1.8, giving a 720 by
		// 460.8 window placed at left (1280 - 720) / 2 = 280.
		_width = 400 * scale_;
		_height = 256 * scale_;
		
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;
		
		allowDisplay();
		AFontHelper.scale_factor = 0;
	}
	
	public override void DrawPRIRERENWindow()
	{
		if (Screen.width > 1900) 
			AFontHelper.scale_factor = 20;
		else if (Screen.width > 1600) 
			AFontHelper.scale_factor = 14;
		else if (Screen.width > 1200) 
			AFontHelper.scale_factor = 8;
		else if (Screen.width > 1000) 
			AFontHelper.scale_factor = 4;
		else
			AFontHelper.scale_factor = 2;
		
		GUI.skin = _skin;
		
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
		MenuStartupPopupDisplay(0);
		GUI.EndGroup();
	}
	
	
	
	private void MenuStartupPopupDisplay(int id)
	{
		// The content area is 28/32 by 24/32 of the window, offset by 2/32 and 4/32. For 720 by
		// 460.8 that is 630 by 345 after integer division.
		int width = System.Convert.ToInt32(_width * 28) / 32;
		int height = System.Convert.ToInt32(_height * 24) / 32;
		
		GUI.BeginGroup(new Rect(_width * 2 / 32, _height * 4 / 32, width, height));
		
		int warning_width = width;
		int warning_height = height / 2;
		
		GUI.Label(new Rect(0, 0,
			warning_width, warning_height),
			LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_STARTUP_POPUP_LABEL),
			AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 26, TextAnchor.UpperCenter, Color.black, true, true));
		
		GUIStyle yes_button_style = _skin.GetStyle("YesButton");
		
		int button_yes_height = height / 3;
		// The button height is a third of the content height, and its width follows the aspect
		// ratio of the skin's background texture, so the art is not stretched.
		int button_yes_width = button_yes_height * ((Texture) yes_button_style.normal.background).width / ((Texture) yes_button_style.normal.background).height;
		
		if(GUI.Button(new Rect(0, height - button_yes_height, button_yes_width, button_yes_height), string.Empty, yes_button_style))
		{
			PRIREREN.BoardRulesManager boardRulesManager = GameSingleton.Instance.CreateBoardRulesManager(false, PRIREREN.Enums.Difficulty.Easy);
			GameSingleton.Instance.StartScenario(new ScenarioRome1_1(PRIREREN.Enums.Difficulty.Easy, boardRulesManager));
			MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
			musicPlayer.StopPlaying();
			
			HUBTransition.Instance.StartTransition("BoardGame");
		}
		
		// The label is drawn after the empty button at the same rect, so the localized text shows
		// on top of the button art.
		GUI.Label(new Rect(0, height - button_yes_height, button_yes_width, button_yes_height),
			LocalizationManager.Instance.GetString(LocalizationID.ID_YES),
			AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.black, true, true));
		
		GUIStyle no_button_style = _skin.GetStyle("NoButton");
		
		int button_no_height = height / 3;
		int button_no_width = button_no_height * ((Texture) no_button_style.normal.background).width / ((Texture) no_button_style.normal.background).height;
		
		if(GUI.Button(new Rect(width - button_no_width, height - button_no_height, button_no_width, button_no_height), string.Empty, no_button_style))
			closeWindow();
		
		GUI.Label(new Rect(width - button_no_width, height - button_no_height, button_no_width, button_no_height),
			LocalizationManager.Instance.GetString(LocalizationID.ID_NO),
			AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.black, true, true));
		GUI.EndGroup();
	}
}
