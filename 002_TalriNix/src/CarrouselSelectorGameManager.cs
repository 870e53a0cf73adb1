/*
 * Runs the free-mission setup screen. Start caches scene objects, marks all five civilizations
 * active and scales fonts to the screen width. Update copies the carrousel's selected civilization
 * each frame and keeps it active. OnGUI draws the immediate-mode menu and applies clicks to three
 * shared fields: the activation map, the difficulty and the play-mode index. The Play button turns
 * that state into a player list that starts with the selected civilization, builds one of five
 * scenarios with an analytics victory callback, and starts it. Update and OnGUI depend on the
 * references that Start caches.
 */
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using UnityEngine;

/// <summary>
/// Carrousel selector GUI.
/// </summary>
public class CarrouselSelectorGameManager : GameManager
{
	#region Constantes
	
	/// <summary>
	/// Length of the play-mode cycle in OnGUI; it matches the five cases (0 to 4) of the scenario
	/// switch.
	/// </summary>
	private const int PLAY_MODES_NUMBER = 5;

	#endregion

	#region Attributs

	/// <summary>
	/// Assigned in the inspector, then replaced in Start by NormalizeSkin's result; the
	/// InvisibleButton, PlayButton_D28 and ReturnButton styles are read from it.
	/// </summary>
	public GUISkin CarrouselInterfaceSkin;

	/// <summary>
	/// Found once in Start; Update reads the selected civilization from it every frame.
	/// </summary>
	private MenuCarrousel _menuCarrousel;
	/// <summary>
	/// Supplies every texture, banner array and sound used by OnGUI.
	/// </summary>
	private AssetHolder _assetHolder;
	/// <summary>
	/// Copied from the carrousel in Update; it decides which banner is left out of the opponent row
	/// and which player is first in the game.
	/// </summary>
	private CivilizationType _selectedCivilization;
	/// <summary>
	/// Changed only by the three difficulty buttons and passed to both the board rules manager and
	/// the scenario.
	/// </summary>
	private Difficulty _difficulty = Difficulty.Medium;
	/// <summary>
	/// Activation flag per civilization; keys are seeded in Start, and indexing a missing key
	/// throws, so every civilization used by OnGUI must be added there.
	/// </summary>
	private Dictionary<CivilizationType, bool> _playersActivation;
	/// <summary>
	/// Ranges from 0 to PLAY_MODES_NUMBER - 1 and picks the localization keys and the scenario
	/// class.
	/// </summary>
	private int _selectedPlayModeIndex = 0;
	/// <summary>
	/// Texture for the full-screen background mesh built in Start.
	/// </summary>
	public Texture back_tex_;
	/// <summary>
	/// Holds the object returned by createTexMesh in Start.
	/// </summary>
	GameObject back_obj_;


	#endregion

	#region Events

	// Use this for initialization
	private void Start()
	{
		// These lookups run once; if any object is missing from the scene, later frames throw on
		// the null reference.
		_menuCarrousel = FindObjectOfType(typeof(MenuCarrousel)) as MenuCarrousel;
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		
		GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		CarrouselInterfaceSkin = generalSkin.NormalizeSkin(CarrouselInterfaceSkin);

		// Every civilization starts active, so by default the selected one faces four opponents.
		_playersActivation = new Dictionary<CivilizationType, bool>();
		_playersActivation.Add(CivilizationType.Rome, true);
		_playersActivation.Add(CivilizationType.Grece, true);
		_playersActivation.Add(CivilizationType.Perse, true);
		_playersActivation.Add(CivilizationType.Egypte, true);
		_playersActivation.Add(CivilizationType.Carthage, true);

		// The mesh is sized to the screen at startup and is not resized later.
		back_obj_ = AUICreator.createTexMesh(0.0f, 0.0f, Screen.width, Screen.height,
										   back_tex_, 2.0f, Camera.main);
		
		// First matching threshold wins: a 1920-wide screen gets 16, 1280 gets 8, and 1000 or less
		// gets 0.
		if(Screen.width > 1900)
		{
			AFontHelper.set_scale_factor(16);
		}
		else if(Screen.width > 1400)
		{
			AFontHelper.set_scale_factor(12);
		}
		else if(Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(8);
		}
		else if(Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(4);
		}
		else 
		{
			AFontHelper.set_scale_factor(0);
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
		// The selected civilization is forced active each frame. If Rome was switched off as an
		// opponent and the carrousel then lands on Rome, Rome becomes active again. The Play
		// handler depends on this.
		_selectedCivilization = _menuCarrousel.SelectedCiv;
		_playersActivation[_selectedCivilization] = true;

		// Escape leaves through a transition to the "Menu" scene, while the on-screen return
		// button calls GotoMainMenu.
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			HUBTransition.Instance.StartTransition("Menu");
		}
	}

	private void OnGUI()
	{
		// The title is centred horizontally: on a 1920-wide screen with a 400-pixel text, x is 960
		// - 200 = 760.
		GUIStyle labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 42, TextAnchor.UpperCenter,Color.black);
		string text = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CARROUSEL_TITLE);
		float textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		// The rect is given the full screen height so the title never clips vertically.
		float textHeight = Screen.height;	// Text max height
		
		float textPositionX = Screen.width * 0.5f - textWidth * 0.5f;
		float textPositionY = Screen.height * 0.022f;

		GUI.Label(new Rect(textPositionX, textPositionY * 1.2f, textWidth, textHeight), text, labelStyle);
		
		//Declarations des variables pour le calcul des styles
		float width1 = 0.0f;
		float height1 = 0.0f;
		float positionX1 = 0.0f;
		float positionY1 = 0.0f;
		float positionX2 = 0.0f;
		float positionY2 = 0.0f;
		
		// LeftTitleDeco
		width1 = Screen.width * 0.12f;
		height1 = Screen.height * 0.1f;
		// The decorations mirror each other: the left one starts 1.7 widths from the left edge,
		// and the right one, placed at Screen.width - 2.7 widths, ends 1.7 widths from the right
		// edge.
		positionX1 = width1 * 1.7f;
		positionY1 = Screen.height * 0.022f;
		
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CarrouselTitleFlippedSideTex);

		// RightTitleDeco
		positionX1 = Screen.width - width1 * 2.7f;
		
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CarrouselTitleSideTex);
		
		// PlayerNumberFrame
		positionX1 = Screen.width * 0.655f;
		width1 = Screen.width * 0.22f;
		height1 = Screen.height * 0.155f;
		positionY1 = Screen.height * 0.11f;
		
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CarrouselPlayerNumberChoiceTex);
		
		// PlayerNumber Label
		int playerNumber = -1;
		
		// The count starts at -1, so it equals the number of active civilizations other than the
		// selected one. With all five active it shows 4. The banner guard below reads this value.
		foreach (KeyValuePair<CivilizationType, bool> kv in _playersActivation)
		{
			if (kv.Value)
				++playerNumber;
		}
		
		text = playerNumber.ToString();
		
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperCenter,Color.white);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		// The number is centred on the point 78% across the frame, to the right of the label
		// placed at 45%.
		textPositionX = positionX1 + width1 * 0.78f - textWidth / 2.0f;
		textPositionY = positionY1 + height1 * 0.5f - textHeight / 2.0f;

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// PlayerNumber Label 'joueurs'
		text = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CARROUSEL_PLAYERS_NUMBER_LABEL);
		
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleLeft, Color.black,true,false);
		// The label is measured at 70% of its natural width, and CalcHeight gives the height the
		// style needs at that narrower width.
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x * 0.7f;
		textHeight = labelStyle.CalcHeight(new GUIContent(text), textWidth);
		
		textPositionX = positionX1 + width1 * 0.45f - textWidth / 2.0f;
		textPositionY = positionY1 + height1 * 0.5f - textHeight / 2.0f;

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Player active Banners
		List<KeyValuePair<Texture, CivilizationType>> PlayerActiveBanners = new List<KeyValuePair<Texture, CivilizationType>>();
		// Index i is cast to CivilizationType and used as a dictionary key, so banner array
		// positions must match enum values. The selected civilization's index is skipped, leaving
		// only opponents.
		for (int i = 0 ; i < _assetHolder.CivBannerTex.Length ; ++i)
		{
			if ( i != (int)_selectedCivilization )
				PlayerActiveBanners.Add(new KeyValuePair<Texture, CivilizationType>(_playersActivation[(CivilizationType)i] ? _assetHolder.CivBannerTex[i] : _assetHolder.CivDisabledBannerTex[i], (CivilizationType)i));
		}
		
		// Each banner is a quarter of the frame width, so four banners span the frame exactly.
		// They sit just below the frame.
		float bannerWidth = width1 * 0.25f;
		float bannerHeight = height1 * 0.8f;
		positionX2 = positionX1;
		positionY2 = positionY1 + height1 * 0.85f;
		
		for (int i = 0; i < PlayerActiveBanners.Count; ++i, positionX2 += bannerWidth)
		{
			Rect bannerRect = new Rect(positionX2, positionY2, bannerWidth, bannerHeight);
			GUI.DrawTexture(bannerRect, PlayerActiveBanners[i].Key);
			// The invisible button covers the banner just drawn. A click is refused only when the
			// banner is active and playerNumber is 1 or less, so the last opponent cannot be
			// switched off. Enabling a disabled banner is always allowed.
			if(GUI.Button(bannerRect, string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
			{
				// Au moins 2 joueurs
				if (!(playerNumber <= 1 && _playersActivation[PlayerActiveBanners[i].Value]))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// The toggle takes effect on the next OnGUI pass, when playerNumber and the
					// banner textures are recomputed.
					_playersActivation[PlayerActiveBanners[i].Value] = !_playersActivation[PlayerActiveBanners[i].Value];
				}
			}
		}
		
		// VictoryConditionFrame
		positionY1 = positionY1 + height1 * 1.55f;
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CarrouselVictoryChoiceTex);

		text = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CARROUSEL_DIFFICULTY);
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		textPositionY = positionY1 + height1 * 0.35f - textHeight / 2.0f;
		textPositionX = positionX1 + width1 * 0.5f - textWidth / 2.0f;
		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// The key is built from the enum's numeric value, so localization needs one "AILevel/"
		// entry per Difficulty value.
		text = LocalizationManager.Instance.GetString("AILevel/" + ((int)_difficulty).ToString());
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.white);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		textPositionY = positionY1 + height1 * 0.62f - textHeight / 2.0f;
		textPositionX = positionX1 + width1 * 0.5f - textWidth / 2.0f;
		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Buttons
		positionY2 = positionY1 + height1 * 0.88f;
		float buttonWidth = width1 * 0.3f;
		float buttonHeight = height1 * 0.7f;
		
		positionX2 = positionX1 + buttonWidth * 0.18f;

		// Each button is handled before its texture is drawn, so a click shows the new highlighted
		// texture in the same pass.
		if (GUI.Button(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			_difficulty = Difficulty.Easy;
		}
		GUI.DrawTexture(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), (_difficulty == Difficulty.Easy) ? _assetHolder.CarrouselEasyButtonTex : _assetHolder.CarrouselEasyButtonDisabledTex);
		positionX2 += buttonWidth;
		
		if (GUI.Button(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			_difficulty = Difficulty.Medium;
		}
		GUI.DrawTexture(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), (_difficulty == Difficulty.Medium) ? _assetHolder.CarrouselMediumButtonTex : _assetHolder.CarrouselMediumButtonDisabledTex);
		positionX2 += buttonWidth;
		
		if (GUI.Button(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			_difficulty = Difficulty.Hard;
		}
		GUI.DrawTexture(new Rect(positionX2, positionY2, buttonWidth, buttonHeight), (_difficulty == Difficulty.Hard) ? _assetHolder.CarrouselHardButtonTex : _assetHolder.CarrouselHardButtonDisabledTex);
		
		// PlayMode
		positionY1 = positionY1 + height1 * 1.51f;
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CarrouselVictoryChoiceTex);
		
		text = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CARROUSEL_VICTORY_CONDITION);
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		textPositionY = positionY1 + height1 * 0.35f - textHeight / 2.0f;
		textPositionX = positionX1 + width1 * 0.5f - textWidth / 2.0f;
		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// The name is read before the click below is handled, but the description is read after
		// it, so the two can differ for one pass.
		text = LocalizationManager.Instance.GetString("VictoryCondition/" + _selectedPlayModeIndex + "/Name");
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.white);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		textPositionY = positionY1 + height1 * 0.62f - textHeight / 2.0f;
		textPositionX = positionX1 + width1 * 0.5f - textWidth / 2.0f;
		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// The whole frame is one button. Each click moves to the next mode and wraps around, so
		// index 4 becomes 0.
		if (GUI.Button(new Rect(positionX1, positionY1, width1, height1), string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			_selectedPlayModeIndex = (_selectedPlayModeIndex + 1)%PLAY_MODES_NUMBER;
		}

		text = LocalizationManager.Instance.GetString("VictoryCondition/" + _selectedPlayModeIndex + "/Description");

		int fontsize = 14;
		if(Screen.width > 1900)
		{
			fontsize = 20;
		}
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, fontsize, TextAnchor.MiddleLeft, Color.black, true, true);
		// The description wraps at 90% of the frame width, starts near the frame's bottom edge and
		// is centred at 55% across the frame.
		textWidth = width1 * 0.9f;
		textHeight = labelStyle.CalcHeight(new GUIContent(text), textWidth);
		
		textPositionY = positionY1 + height1 * 0.9f;
		textPositionX = positionX1 + width1 * 0.55f - textWidth / 2.0f;

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Player information
		
		positionX1 = Screen.width * 0.12f;
		positionY1 = Screen.height * 0.7f;

		width1 = Screen.width * 0.055f;
		height1 = width1 * 1.68f;

		// The selected civilization's banner is indexed by its enum value, so the same index rule
		// applies as for the opponent row.
		GUI.DrawTexture(new Rect(positionX1, positionY1, width1, height1), _assetHolder.CivBannerTex[(int)_selectedCivilization]);
		
		// Civilization Name
		text = LocalizationManager.Instance.GetString(string.Format("{0}/Designation",_selectedCivilization.ToString()));
		// Localization keys use the enum name, for example "Rome/Designation" when Rome is
		// selected.
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleLeft, Color.black);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		textPositionY = positionY1 + textHeight * 0.3f;
		textPositionX = positionX1 + width1;

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Civilization History presentation
		fontsize = 16;
		if(Screen.width > 1900)
		{
			fontsize = 24;
		}
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, fontsize, TextAnchor.MiddleLeft, Color.black, true, true);
		text = LocalizationManager.Instance.GetString(string.Format("{0}/Description",_selectedCivilization.ToString()));
		
		// The name's height is saved here because textHeight is overwritten below. The description
		// then starts 1.3 name heights below the banner top.
		float offsetTextY = textHeight;
		textPositionY = positionY1 + offsetTextY * 1.3f;
		textPositionX = positionX1 + width1;
		textWidth = Screen.width * 0.5f;
		textHeight = labelStyle.CalcHeight(new GUIContent(text), textWidth);

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Civilization Hero Name - Information
		
		text = LocalizationManager.Instance.GetString(string.Format("{0}/HeroDetails",_selectedCivilization.ToString()));

		// Fonts config
		fontsize = 14;
		if(Screen.width > 1900)
		{
			fontsize = 18;
		}
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, fontsize, TextAnchor.MiddleLeft, Color.black);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		// The hero line sits at the bottom of the screen, 1.2 text heights above the bottom edge,
		// independent of the description's length.
		textPositionY = Screen.height - textHeight * 1.2f;
		textPositionX = positionX1 + width1;

		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);

		// Confirm / Play Button
		width1 = Screen.width * 0.12f;
		height1 = width1 * 0.9f;
		positionX1 = Screen.width * 0.88f - width1;
		positionY1 = Screen.height * 0.79f;

		// Everything in this block runs once, on the click event. It stops the music, builds the
		// board and players, picks the scenario by _selectedPlayModeIndex and starts it.
		if (GUI.Button(new Rect(positionX1, positionY1, width1, height1), string.Empty, CarrouselInterfaceSkin.GetStyle("PlayButton_D28")))
		{
			// Stop music
			MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
			musicPlayer.StopPlaying();
			
			// Create player list
			var boardRulesManager = GameSingleton.Instance.CreateBoardRulesManager(true, _difficulty);

			// Active civilizations are collected in a fixed enum order, so player order does not
			// depend on which banners were clicked.
			List<CivilizationType> OpponentsOrder = new List<CivilizationType>();
			if(_playersActivation[CivilizationType.Rome])
				OpponentsOrder.Add(CivilizationType.Rome);
			if(_playersActivation[CivilizationType.Grece])
				OpponentsOrder.Add(CivilizationType.Grece);
			if(_playersActivation[CivilizationType.Perse])
				OpponentsOrder.Add(CivilizationType.Perse);
			if(_playersActivation[CivilizationType.Egypte])
				OpponentsOrder.Add(CivilizationType.Egypte);
			if(_playersActivation[CivilizationType.Carthage])
				OpponentsOrder.Add(CivilizationType.Carthage);
			
			// This count includes the selected civilization, so three active civilizations give 3.
			int playersCount = OpponentsOrder.Count;
			
			// Rotates left until the selected civilization is first, keeping cyclic order. For
			// example, [Rome, Grece, Egypte] with Egypte selected becomes [Grece, Egypte, Rome],
			// then [Egypte, Rome, Grece]. The loop ends only because Update keeps the selected
			// civilization active and therefore in the list.
			while ( OpponentsOrder[0] != _selectedCivilization )
			{
				CivilizationType tmp = OpponentsOrder[0];
				
				for (int i = 1 ; i < OpponentsOrder.Count ; ++i)
					OpponentsOrder[i-1] = OpponentsOrder[i];
				OpponentsOrder[OpponentsOrder.Count - 1] = tmp;
			}
			
			for (int i = 0 ; i < OpponentsOrder.Count; ++i)
				boardRulesManager.BoardState.AddPlayer(new Player(0, !(OpponentsOrder[i] == _selectedCivilization), OpponentsOrder[i], string.Empty));

			switch(_selectedPlayModeIndex)
			{
			    // Each case builds a different scenario class with the same difficulty, board and
			    // count, and registers a victory callback before StartScenario.
			    case 0:
			    {
				    var scenario = new ScenarioTotale(_difficulty, boardRulesManager);
				    scenario.set_opponents_count(playersCount);
				    // The callback tracks the mode's own event, then one event each for the
				    // human's civilization, opponents_count and difficulty. Counts outside 1 to 4
				    // send no count event.
				    scenario.set_victory_event((Scenario self) => {
						    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionFullVictory");

						    switch(self.HumanCivilization)
						    {
						    case CivilizationType.Carthage:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionKorf");
							    break;
						    case CivilizationType.Egypte:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEgipt");
							    break;
						    case CivilizationType.Grece:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionGrec");
							    break;
						    case CivilizationType.Perse:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionPers");
							    break;
						    case CivilizationType.Rome:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionRim");
							    break;
						    }

						    switch(self.opponents_count())
						    {
						    case 1:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent1");
							    break;
						    case 2:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent2");
							    break;
						    case 3:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent3");
							    break;
						    case 4:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent4");
							    break;
						    }

						    switch(self.Difficulty)
						    {
						    case Difficulty.Easy:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEasy");
							    break;
						    case Difficulty.Medium:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionAverage");
							    break;
						    case Difficulty.Hard:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionHard");
							    break;
						    }
					    });
				    
				    GameSingleton.Instance.StartScenario (scenario);
				    break;
			    }
			    case 1:
			    {
				    // Same setup and callback shape as case 0; only the scenario class and the
				    // first tracked event differ.
				    var scenario = new ScenarioSpeedDating(_difficulty, boardRulesManager);
				    scenario.set_opponents_count(playersCount);
				    scenario.set_victory_event((Scenario self) => {
						    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionExpress");

						    switch(self.HumanCivilization)
						    {
						    case CivilizationType.Carthage:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionKorf");
							    break;
						    case CivilizationType.Egypte:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEgipt");
							    break;
						    case CivilizationType.Grece:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionGrec");
							    break;
						    case CivilizationType.Perse:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionPers");
							    break;
						    case CivilizationType.Rome:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionRim");
							    break;
						    }

						    switch(self.opponents_count())
						    {
						    case 1:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent1");
							    break;
						    case 2:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent2");
							    break;
						    case 3:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent3");
							    break;
						    case 4:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent4");
							    break;
						    }

						    switch(self.Difficulty)
						    {
						    case Difficulty.Easy:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEasy");
							    break;
						    case Difficulty.Medium:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionAverage");
							    break;
						    case Difficulty.Hard:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionHard");
							    break;
						    }
					    });
				    
				    GameSingleton.Instance.StartScenario(scenario);
				    break;
			    }
			    case 2:
			    {
				    // Same pattern as the cases above, using the Megalopolis scenario and its own
				    // first event.
				    var scenario = new ScenarioMegalopolis(_difficulty, boardRulesManager);
				    scenario.set_opponents_count(playersCount);
				    scenario.set_victory_event((Scenario self) => {
						    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionMegapolis");
						    
						    switch(self.HumanCivilization)
						    {
						    case CivilizationType.Carthage:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionKorf");
							    break;
						    case CivilizationType.Egypte:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEgipt");
							    break;
						    case CivilizationType.Grece:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionGrec");
							    break;
						    case CivilizationType.Perse:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionPers");
							    break;
						    case CivilizationType.Rome:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionRim");
							    break;
						    }

						    switch(self.opponents_count())
						    {
						    case 1:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent1");
							    break;
						    case 2:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent2");
							    break;
						    case 3:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent3");
							    break;
						    case 4:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent4");
							    break;
						    }

						    switch(self.Difficulty)
						    {
						    case Difficulty.Easy:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEasy");
							    break;
						    case Difficulty.Medium:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionAverage");
							    break;
						    case Difficulty.Hard:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionHard");
							    break;
						    }
					    });			    
				    GameSingleton.Instance.StartScenario(scenario);
				    break;
			    }
			    case 3:
			    {
				    // Same pattern as the cases above, using the TresorDeGuerre scenario.
				    var scenario = new ScenarioTresorDeGuerre(_difficulty, boardRulesManager);
				    scenario.set_opponents_count(playersCount);
				    scenario.set_victory_event((Scenario self) => {
						    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionSpoilsOfWar");

						    switch(self.HumanCivilization)
						    {
						    case CivilizationType.Carthage:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionKorf");
							    break;
						    case CivilizationType.Egypte:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEgipt");
							    break;
						    case CivilizationType.Grece:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionGrec");
							    break;
						    case CivilizationType.Perse:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionPers");
							    break;
						    case CivilizationType.Rome:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionRim");
							    break;
						    }

						    switch(self.opponents_count())
						    {
						    case 1:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent1");
							    break;
						    case 2:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent2");
							    break;
						    case 3:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent3");
							    break;
						    case 4:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent4");
							    break;
						    }

						    switch(self.Difficulty)
						    {
						    case Difficulty.Easy:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEasy");
							    break;
						    case Difficulty.Medium:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionAverage");
							    break;
						    case Difficulty.Hard:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionHard");
							    break;
						    }
					    });	    
				    GameSingleton.Instance.StartScenario(scenario);
				    break;
			    }
			    case 4:
			    {
				    // Last mode in the cycle, reached when the index is 4. It follows the same
				    // pattern.
				    var scenario = new ScenarioCapitales(_difficulty, boardRulesManager);
				    scenario.set_opponents_count(playersCount);
				    scenario.set_victory_event((Scenario self) => {
						    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionFullCapital");

						    switch(self.HumanCivilization)
						    {
						    case CivilizationType.Carthage:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionKorf");
							    break;
						    case CivilizationType.Egypte:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEgipt");
							    break;
						    case CivilizationType.Grece:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionGrec");
							    break;
						    case CivilizationType.Perse:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionPers");
							    break;
						    case CivilizationType.Rome:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionRim");
							    break;
						    }

						    switch(self.opponents_count())
						    {
						    case 1:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent1");
							    break;
						    case 2:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent2");
							    break;
						    case 3:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent3");
							    break;
						    case 4:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionOpponent4");
							    break;
						    }

						    switch(self.Difficulty)
						    {
						    case Difficulty.Easy:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionEasy");
							    break;
						    case Difficulty.Medium:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionAverage");
							    break;
						    case Difficulty.Hard:
							    TalriNix.SDK.Utils.Analytics.track("WinFreeMissionHard");
							    break;
						    }
					    });
				    
				    GameSingleton.Instance.StartScenario(scenario);
				    break;
			    }
			}
			
			// Tracked once per Play click, after the chosen scenario has been started.
			TalriNix.SDK.Utils.Analytics.track("FreeMissionStart");
		}
		
		text = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PLAY);
		labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.white);
		textWidth = labelStyle.CalcSize(new GUIContent(text)).x;
		textHeight = labelStyle.CalcSize(new GUIContent(text)).y;
		
		// The label position is computed here from the play button's geometry, before the return
		// button below overwrites width1, height1 and positionX1.
		textPositionY = positionY1 + height1 * 0.5f - textHeight * 0.5f;
		textPositionX = positionX1 + width1 * 0.5f - textWidth * 0.5f;
		
		// ButtonReturn
		width1 = Screen.width * 0.06f;
		height1 = width1;
		positionX1 = Screen.width * 0.115f;
		positionY1 = Screen.height - height1;
		
		// Drawn after the play button, so the text appears on top of it, using the position saved
		// before the geometry changed.
		GUI.Label(new Rect(textPositionX, textPositionY, textWidth, textHeight), text, labelStyle);
		
		// Plays the close sound, then goes to the main menu directly, without the transition that
		// Escape uses.
		if (GUI.Button(new Rect(positionX1, positionY1, width1, height1), string.Empty, CarrouselInterfaceSkin.GetStyle("ReturnButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundCloseWindow, SaveManager.Instance.SoundVolume);
			GameSingleton.Instance.GotoMainMenu();
		}
	}
	
	#endregion
}
