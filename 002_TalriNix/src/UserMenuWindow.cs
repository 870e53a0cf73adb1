/*
 * Shows an in-game menu centred on screen and scaled by screen width, whose buttons change role
 * depending on whether the current scenario allows saving. With saving allowed it shows Load, Save
 * and Parameters buttons plus a separate Quit button. Otherwise the same slots become Parameters,
 * Restart and Quit. Load and Save appear as inert disabled textures unless SetSaveAuthorization
 * enabled them. Save, Load and Parameters add the next window component to the same GameObject and
 * destroy this one. The close button unlocks touch through the GUIManager found in Start, so Start
 * must run before any click is handled.
 */
using PRIREREN.Scenarii;
using UnityEngine;

public class UserMenuWindow : PRIRERENWindow
{
	/// <summary>
	/// Only true when the scenario also allows saving; see SetSaveAuthorization.
	/// </summary>
	private bool _saveEnabled;

	private bool _loadEnabled;

	private GUIManager gui_manager_;

	/// <summary>
	/// Stays 1 for screens 1000 px wide or less.
	/// </summary>
	private float scale_ = 1f;

	private void Start()
	{
		gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		_skin = _assetHolder.UserMenuWindowSkin;
		// Wider screens scale the window and the font together; these thresholds must match those
		// in DrawPRIRERENWindow.
		if (Screen.width > 1900)
		{
			scale_ = 1.6f;
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_16;
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.3f;
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_10;
		}
		else if (Screen.width > 1000)
		{
			scale_ = 1.1f;
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_6;
		}
		else
		{
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_0;
		}
		// Example: a 1280 px wide screen gives scale 1.3 and a 390×559 window.
		_width = 300f * scale_;
		_height = 430f * scale_;
		_top = ((float)Screen.height - _height) / 2f;
		_left = ((float)Screen.width - _width) / 2f;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		// The font scale is a static setting that other windows such as TrophyUnlockedWindow
		// overwrite, so it is reapplied on every draw.
		if (Screen.width > 1900)
		{
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_16;
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_10;
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_6;
		}
		else
		{
			AFontHelper.scale_factor = AFontHelper.AFontScale.Scale_0;
		}
		GUI.skin = _skin;
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		// The wallpaper is stretched over the whole group; coordinates inside the group are
		// relative to the window.
		GUI.DrawTexture(new Rect(0f, 0f, _width, _height), Resources.Load("GUI/UserMenuWindow/Wallpaper") as Texture);
		userMenuWindowDisplay(0);
		GUI.EndGroup();
	}

	private void userMenuWindowDisplay(int id)
	{
		GUIStyle style = _skin.GetStyle("ChargeButton");
		// Lower slot, at 36/64 of the height. Its height comes from the width (92/300), so at 300
		// px wide it is 92 px high at y 241.875.
		Rect position = new Rect(0f, _height * 36f / 64f, _width, _width * 92f / 300f);
		// The same button opens Parameters when saving is allowed and quits otherwise.
		if (GUI.Button(position, "", style))
		{
			if (ScenariiManager.Instance.Scenario.SaveEnabled)
			{
				pressParametersButton();
			}
			else
			{
				pressExitButton();
			}
		}
		if (ScenariiManager.Instance.Scenario.SaveEnabled)
		{
			GUI.Label(position, LocalizationManager.Instance.GetString(LocalizationID.ID_PARAMETERS), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		else
		{
			GUI.Label(position, LocalizationManager.Instance.GetString(LocalizationID.ID_QUIT), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		GUIStyle style2 = _skin.GetStyle("ChargeButton");
		// Top slot, at 9/64 of the height.
		Rect position2 = new Rect(0f, _height * 9f / 64f, _width, _width * 92f / 300f);
		if (ScenariiManager.Instance.Scenario.SaveEnabled)
		{
			if (_loadEnabled)
			{
				if (GUI.Button(position2, "", style2))
				{
					pressLoadButton();
				}
			}
			else
			{
				// A disabled load is drawn as a plain texture with no click, but its label is
				// still drawn on top.
				GUI.DrawTexture(position2, _assetHolder.LoadButtonDisabledTex);
			}
			GUI.Label(position2, LocalizationManager.Instance.GetString(LocalizationID.ID_LOAD), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		else
		{
			if (GUI.Button(position2, "", style2))
			{
				pressParametersButton();
			}
			GUI.Label(position2, LocalizationManager.Instance.GetString(LocalizationID.ID_PARAMETERS), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		GUIStyle style3 = _skin.GetStyle("SaveButton");
		// Middle slot, at 17/48 of the height (152.3 px for a 430 px window), slightly taller at
		// 94/300 of the width.
		Rect position3 = new Rect(0f, _height * 17f / 48f, _width, _width * 94f / 300f);
		if (ScenariiManager.Instance.Scenario.SaveEnabled)
		{
			if (_saveEnabled)
			{
				if (GUI.Button(position3, "", style3))
				{
					pressSaveButton();
				}
			}
			else
			{
				GUI.DrawTexture(position3, _assetHolder.SaveButtonDisabledTex);
			}
			GUI.Label(position3, LocalizationManager.Instance.GetString(LocalizationID.ID_SAVE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		else
		{
			if (GUI.Button(position3, "", style3))
			{
				pressRestartButton();
			}
			GUI.Label(position3, LocalizationManager.Instance.GetString(LocalizationID.ID_RESTART), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
		// Unlabelled close area at the bottom right, spanning 70–94% of the width and 85–98% of
		// the height.
		if (GUI.Button(new Rect(_width - _width * 0.3f, _height - _height * 0.15f, _width * 0.24f, _height * 0.13f), string.Empty))
		{
			gui_manager_.unlockTouch();
			closeWindow();
		}
		if (ScenariiManager.Instance.Scenario.SaveEnabled)
		{
			GUIStyle style4 = _skin.GetStyle("QuitButton");
			// The dedicated Quit button exists only in the saving layout; otherwise the lower slot
			// quits.
			Rect position4 = new Rect(_width * 5f / 32f, _height * 25f / 32f, _width * 29f / 64f, _height * 10f / 64f);
			if (GUI.Button(position4, "", style4))
			{
				pressExitButton();
			}
			GUI.Label(position4, LocalizationManager.Instance.GetString(LocalizationID.ID_QUIT), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		}
	}

	public void SetSaveAuthorization(bool saveEnabled, bool loadEnabled)
	{
		// Saving stays off in scenarios that forbid it, whatever the caller passes.
		_saveEnabled = saveEnabled && ScenariiManager.Instance.Scenario.SaveEnabled;
		_loadEnabled = loadEnabled;
	}

	private void onYesNoConformationForExit(bool answer)
	{
		if (answer)
		{
			BoardDualAudioPlayer boardDualAudioPlayer = Object.FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
			if (boardDualAudioPlayer != null)
			{
				boardDualAudioPlayer.StopPlaying();
			}
			GameSingleton.Instance.GotoMainMenu();
		}
	}

	private void pressExitButton()
	{
		// Stops board audio, if any is playing, before leaving for the main menu.
		BoardDualAudioPlayer boardDualAudioPlayer = Object.FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
		if (boardDualAudioPlayer != null)
		{
			boardDualAudioPlayer.StopPlaying();
		}
		GameSingleton.Instance.GotoMainMenu();
	}

	private void pressSaveButton()
	{
		_playSoundAtEndup = false;
		// The save/load window is added to the same GameObject. Destroying this component leaves
		// only one menu drawing.
		SaveLoadWindow saveLoadWindow = base.gameObject.AddComponent<SaveLoadWindow>();
		saveLoadWindow.SetMode(willBeSaveMode: true);
		Object.Destroy(this);
	}

	private void pressLoadButton()
	{
		_playSoundAtEndup = false;
		SaveLoadWindow saveLoadWindow = base.gameObject.AddComponent<SaveLoadWindow>();
		saveLoadWindow.SetMode(willBeSaveMode: false);
		Object.Destroy(this);
	}

	private void pressParametersButton()
	{
		_playSoundAtEndup = false;
		base.gameObject.AddComponent<ParametersWindow>();
		Object.Destroy(this);
	}

	private void pressRestartButton()
	{
		// Restarts the current scenario by its id.
		GameSingleton.Instance.StartScenarioFromID(ScenariiManager.Instance.Scenario.ScenarioID);
	}
}
