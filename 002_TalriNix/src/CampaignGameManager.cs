/*
 * Drives the campaign selection screen as an immediate-mode GUI. Awake finds the two asset holders
 * and, in the editor only, gives an empty profile a default name. Start then builds the five
 * mission descriptors, places the selection on the saved next mission and picks a font scale from
 * the screen width. OnGUI redraws every frame around _selectedCivilization and _selectedMission: a
 * mission list, a civilization switcher, a preview picture, and a play button that turns the pair
 * into a scenario ID. gui_enabled_ is cleared while a locked-civilization popup is open, and its
 * close callback sets it again.
 */
using System;
using System.Text;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;

public class CampaignGameManager : GameManager
{
    void Start()
    {
        // The lookup is by object name; when no such object exists, sdk_core_cmp_ stays null.
        var core_game_object = GameObject.Find("SDKCoreObj");
        if (core_game_object != null) {
            sdk_core_cmp_ = core_game_object.GetComponent<TalriNix.SDK.Components.CoreCmp>();
        }

        // Copy GUISkin informations
        GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
        // _assetHolder is set in Awake, which Unity runs before Start, so the campaign skin is
        // already available here.
        _skin = generalSkin.NormalizeSkin(_assetHolder.CampaignSkin);

        // Reset GameSingleton
        GameSingleton.Instance.Reset();

        // Create mission descriptors
        _civDescriptor = new CampaignDescriptor[5];
        initCivilizationMission();

        // OnGUI reloads these two strings each frame as well, so these values only cover the time
        // before the first GUI pass.
        _titleText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_CAMPAIGN);
        _playText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CAMPAIGN_PLAY);

        // The saved value packs civilization and mission as civ*4+mission. For example, 9 gives
        // civilization 2 (Perse) and mission 1. A value of 20 or more gives a civilization above
        // 4, and the check below falls back to Rome's first mission.
        _currentCiv = _nextCiv = SaveManager.Instance.GetNextMission(BuildInfo.DemoVersion) / 4;
        _currentMission = SaveManager.Instance.GetNextMission(BuildInfo.DemoVersion) % 4;
        if (_currentCiv > 4)
        {
            _currentCiv = _nextCiv = _currentMission = 0;
        }

        // The on-screen selection starts at the saved progress. _currentCiv indexes
        // _civilizations, whose order matches the descriptor slots.
        _selectedCivilization = _civilizations[_currentCiv];
        _selectedMission = _currentMission;

        // font handling
        if (Screen.width > 1900)
        {
            // Font scale steps by screen width: 1920 gives 16, 1280 gives 8, and anything at 1000
            // or below gives 0.
            AFontHelper.scale_factor = 16;
        }
        else if (Screen.width > 1600)
        {
            AFontHelper.scale_factor = 12;
        }
        else if (Screen.width > 1200)
        {
            AFontHelper.scale_factor = 8;
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.scale_factor = 4;
        }
        else
        {
            AFontHelper.scale_factor = 0;
        }
    }

    /// <summary>
    /// This order defines the meaning of the civ index in the saved mission number (value / 4).
    /// </summary>
    PRIREREN.Enums.CivilizationType[] _civilizations = {
        PRIREREN.Enums.CivilizationType.Rome,
        PRIREREN.Enums.CivilizationType.Grece,
        PRIREREN.Enums.CivilizationType.Perse,
        PRIREREN.Enums.CivilizationType.Egypte,
        PRIREREN.Enums.CivilizationType.Carthage
    };

    void Awake()
    {
        _assetHolder = FindObjectOfType(typeof(CampaignAssetHolder)) as CampaignAssetHolder;
        _realAssetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;

        // Only in the editor: a missing profile name is replaced so that save lookups have a
        // profile to use.
        if (UnityEngine.Application.isEditor && SaveManager.Instance.GetProfileName() == null)
        {
            SaveManager.Instance.SetProfileName("STD");
        }
    }

    /// <summary>
    /// The public values below are tuning fractions, multiplied by Screen.height where they are
    /// read. _bannerTab, _bannerScale, _validateScale and _missionHeight feed the layout in
    /// makeContent and makeContentTitle.
    /// </summary>
    public float _casqueScale = 0.1f;
    public float _upMarging = 0.055f;
    public float _bottomTitleMarging = 0.01f;

    public float _boardScale = 0.71f;
    public float _interCasque = 0.45f;
    public float _interBoard = 0.015f;

    public float _quitScale = 0.63f;
    public float _playScale = 0.2f;
    public float[] _playButtonPos = { 0.41f, 0.77f };

    public float _bannerWidth  = 0.645f;
    public float _bannerScale  = 0.1f;
    public float[] _bannerPos  = { 0.143f, 0.18f };
    public float _bannerTab    = 0.1f;

    public float _validateScale = 0.03f;
    public float _missionHeight = 0.04f;

    private string _titleText;
    private string _playText;

    /// <summary>
    /// _currentCiv and _currentMission hold the chosen mission for the layout list. _nextCiv is the
    /// civilization whose mission list makeContent expands.
    /// </summary>
    int _currentCiv;
    int _nextCiv;
    int _currentMission;
    private CampaignDescriptor[] _civDescriptor;

    private GUISkin _skin;

    /// <summary>
    /// This rolling buffer of typed characters is only filled when BuildInfo.DebugCheatCodes is
    /// set.
    /// </summary>
    private string _cheatString = string.Empty;

    void OnGUI()
    {
        // While the locked popup is open, this turns every control drawn below into a
        // non-interactive one.
        GUI.enabled = gui_enabled_;

        _titleText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_CAMPAIGN);
        _playText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CAMPAIGN_PLAY);

        if (BuildInfo.DebugCheatCodes &&
            Event.current.rawType == EventType.keyDown &&
            Event.current.character != '\0')
        {
            _cheatString += Event.current.character;
            // Only the last eight typed characters are kept. Matching the fixed word sets the
            // unlock flag and skips this frame's drawing; the return comes before any BeginGroup,
            // so no group is left open.
            _cheatString = _cheatString.Substring(Math.Max(0, _cheatString.Length - 8));
            if (_cheatString == "dranoza")
            {
                _faggotUnlocker = true;
                return;
            }
        }


        // The layout is a 4:3 area as tall as the screen, centred horizontally. For example, on
        // 1920x1080 the area is 1440 wide and starts at x=240. Every size below is an integer
        // fraction of w or h.
        int h = Screen.height;
        int w = h * 4 / 3;

        GUI.BeginGroup(new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h));

        // Title
        {
            var win_w = w;
            var win_h = h * 7 / 64;

            // The title strip starts 2/64 of the height from the top and is 7/64 tall.
            GUI.BeginGroup(new Rect(0, h * 2 / 64, win_w, win_h));

            // Title missions
            GUI.Label(new Rect(0, 0, win_w, win_h), _titleText, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 56, TextAnchor.MiddleCenter, Color.black));

            // Helmets
            {
                var helmet_h = win_h;
                // The width keeps the texture's aspect ratio at the strip height. The product is
                // computed before the division, so integer truncation happens only once.
                var helmet_w = helmet_h * _assetHolder.CasqueLeft.width / _assetHolder.CasqueLeft.height;
                GUI.DrawTexture(new Rect(win_w * 1 / 4 - helmet_w/2, 0, helmet_w, helmet_h), _assetHolder.CasqueLeft);
            }

            {
                var helmet_h = win_h;
                var helmet_w = helmet_h * _assetHolder.CasqueRight.width / _assetHolder.CasqueRight.height;
                GUI.DrawTexture(new Rect(win_w * 3 / 4 - helmet_w/2, 0, helmet_w, helmet_h), _assetHolder.CasqueRight);
            }
            GUI.EndGroup();
        }

        var card_index = 0;
        var cur_index = 0;
        var caption_index = 0;
        // Three indices follow the chosen civilization. card_index picks the civilization texture.
        // cur_index offsets the preview image number. caption_index offsets MissionStats. The last
        // two differ per civilization: for example, Grece mission 2 loads visual 14 but reads
        // MissionStats[6].
        switch (_selectedCivilization) {
        case PRIREREN.Enums.CivilizationType.Rome:
            card_index = 0;
            cur_index = 0;
            caption_index = 0;
            break;
        case PRIREREN.Enums.CivilizationType.Grece:
            card_index = 1;
            cur_index = 12;
            caption_index = 4;
            break;
        case PRIREREN.Enums.CivilizationType.Perse:
            card_index = 2;
            cur_index = 16;
            caption_index = 8;
            break;
        case PRIREREN.Enums.CivilizationType.Egypte:
            card_index = 3;
            cur_index = 8;
            caption_index = 12;
            break;
        case PRIREREN.Enums.CivilizationType.Carthage:
            card_index = 4;
            cur_index = 4;
            caption_index = 16;
            break;
        }

        {
            // The left card takes 37/64 of the width and 24/32 of the height, starting 5/32 down.
            var card_w = w * 37/64;
            var card_h = h * 24 / 32;
            GUI.BeginGroup(new Rect(w * 6 / 128, h * 5/32, card_w, card_h));


            // Select banner
            {
                GUI.DrawTexture(new Rect(0, 0, card_w, card_h), Resources.Load("GUI/cadre_gauche_campagnes") as Texture);
            }

            // title sub-civilization
            {
                // The localization key is the enum name followed by "/Name", for example
                // "Rome/Name".
                GUI.Label(new Rect(card_w * 5 / 32, card_h * 5 / 64, card_w * 28 / 32, card_h * 4 / 32), LocalizationManager.Instance.GetString(_selectedCivilization + "/Name"),
                    AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 48, TextAnchor.MiddleCenter, Color.black));
            }

            // script info
            {
                var win_w = card_w * 28 / 32;
                var win_h = card_h * 10 / 32;

                GUI.BeginGroup(new Rect(card_w * 16 / 128, card_h * 7 / 32, win_w, win_h));

                // The four mission titles come from keys of the form Scenarios/<Civ>/<1-4>/Title.
                var texts = new String[4];
                texts[0] = LocalizationManager.Instance.GetString("Scenarios/"+_selectedCivilization+"/1/Title");
                texts[1] = LocalizationManager.Instance.GetString("Scenarios/"+_selectedCivilization+"/2/Title");
                texts[2] = LocalizationManager.Instance.GetString("Scenarios/"+_selectedCivilization+"/3/Title");
                texts[3] = LocalizationManager.Instance.GetString("Scenarios/"+_selectedCivilization+"/4/Title");

                var title_w = win_w * 59 / 64;
                var title_h = win_h * 8 / 32;
                // title_h is a quarter of win_h, so the gap between rows is only the rounding
                // remainder. For example, h=1080 gives win_h=253 and title_h=63, so
                // interval=(253-252)/3=0.
                var interval = (win_h - 4 * title_h) / (4 - 1);

                GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleLeft, Color.black);
                for (int i = 0; i < 4; ++i) {
                    var y = title_h * (1 * i) + (interval * 1 * i);
                    Rect title_rect = new Rect(win_w - title_w, y, title_w, title_h);

                    // The highlight bar is drawn before the button and label, so it appears behind
                    // them.
                    if (_selectedMission == i) {
                        GUI.DrawTexture(new Rect(0, y, win_w, title_h), _assetHolder.SelectedBarre);
                    }

                    // The button has no text and the label is drawn over the same rect; a click
                    // only changes the selected mission.
                    if( GUI.Button(title_rect, "", _skin.GetStyle("StandardWideButton")) )
                    {
                        _selectedMission = i;
                        _realAssetHolder.audio.PlayOneShot(_realAssetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
                    }
                    GUI.Label(title_rect, texts[i], style);

                    // A check mark is drawn for missions whose saved score equals Completed. The
                    // index is caption_index plus the row number.
                    if (SaveManager.Instance.MissionStats[caption_index+i] == (int)PRIREREN.MissionScoreType.Completed)
                    {
                        GUI.DrawTexture(new Rect(0, y, title_h, title_h), _assetHolder.Validate);
                    }
                }

                GUI.EndGroup();
            }

            // Select civilization
            {
                // The selected civilization is skipped, so four logos are drawn, and cnt places
                // them left to right.
                var civs = new PRIREREN.Enums.CivilizationType[5] {
                    PRIREREN.Enums.CivilizationType.Rome, 
                    PRIREREN.Enums.CivilizationType.Grece,
                    PRIREREN.Enums.CivilizationType.Perse,
                    PRIREREN.Enums.CivilizationType.Egypte,
                    PRIREREN.Enums.CivilizationType.Carthage
                };

                var win_w = card_w * 30/32;
                var win_h = card_h * 11/32;
                GUI.BeginGroup(new Rect(card_w * 1/32, card_h * 19/32, win_w, win_h));

                var interval = win_w * 15/64;
                int cnt = 0;

                var logo_w = win_w * 15/64;
                var logo_h = win_h;
                for (int i = 0; i < civs.Length; i++) {
                    if (_selectedCivilization == civs[i]) continue;

                    // Four logos of 15/64 each fill 60/64 of the width, and the rest is split into
                    // three equal gaps. For example, win_w=600 gives logo 140 and gap 13, so x is
                    // 0, 153, 306 and 459.
                    Rect rect = new Rect(logo_w * cnt+(win_w - interval*4)/3 * cnt, 0, logo_w, logo_h);
                    GUI.DrawTexture(rect, _assetHolder.Civilization[i]);
                    // Array positions 3 and 4 (Egypte, Carthage) get a lock icon at 70% of the
                    // logo width, centred on the logo. The lock depends only on position, not on
                    // save data.
                    if (i >= 3) {
                        Rect icon_rect = new Rect();
                        icon_rect.width = rect.width * 0.7f;
                        icon_rect.height = rect.width * 0.7f;
                        icon_rect.x = rect.x + (rect.width - icon_rect.width) * 0.5f;
                        icon_rect.y = rect.y + (rect.height - icon_rect.height) * 0.5f;
                        // draw lock
                        GUI.DrawTexture(icon_rect, Resources.Load("A2GUIResources/MissionLockedIcon") as Texture);

                    }

                    if (GUI.Button(rect, "", _skin.GetStyle("StandardWideButton"))) {
                        // A locked logo opens the popup component instead of changing the
                        // selection. The GUI stays disabled until the popup's on_closed_ delegate
                        // runs.
                        if (i >= 3) {
                            // open win
                            var cmp = gameObject.AddComponent<AMissionLockedCmp>();
                            cmp.on_closed_ += delegate() {
                                gui_enabled_ = true;
                            };
                            gui_enabled_ = false;
                        } else {
                            _selectedCivilization = civs[i];
                        }
                        // The mission resets to the first one on any logo click, including a click
                        // on a locked logo.
                        _selectedMission = 0;
                        _realAssetHolder.audio.PlayOneShot(_realAssetHolder.SoundCharacterCarrouselSelector, SaveManager.Instance.SoundVolume);
                    }

                    cnt++;
                }

                GUI.EndGroup();
            }
            GUI.EndGroup();
        }

        // Multi-summary view
        {
            var win_h = h * 24/32;
            // The width is derived from the height to keep a 275:545 aspect ratio for the preview
            // frame.
            var win_w = win_h * 275/545;

            GUI.BeginGroup(new Rect(w * 40/64, h * 5/32, win_w, win_h));
            // The preview image name ends in cur_index plus the mission; for example, Perse
            // mission 3 loads MenuCampaignVisual19.
            var img = Resources.Load("Windows/InGameCampaignWindows/MenuCampaign/MenuCampaignVisual"+(cur_index + _selectedMission)) as Texture;
            GUI.DrawTexture(new Rect(0, 0, win_w, win_h), img);

            // select summary view
            {
                // The frame texture is drawn after the preview image so it overlays the picture's
                // edges.
                GUI.DrawTexture(new Rect(0, 0, win_w, win_h), (Resources.Load("GUI/cadre_Droite_campagne") as Texture));
            }
            GUI.EndGroup();
        }

        // Campaign's card
        {
            // The large civilization card sits at the top-left of the 4:3 area, picked by
            // card_index.
            GUI.DrawTexture(new Rect(w * 0/32, h * 8/64, w * 9/64, h * 10/32), _assetHolder.Civilization[card_index]);
        }

        // PLAY buttons
        {
            var play_w = w * 11/64;
            // The height keeps the play button texture's 237:211 aspect ratio.
            var play_h = play_w * 211/237;
            if (GUI.Button(new Rect(w * 213/256, h * 51/64, play_w, play_h), "", _skin.GetStyle("PlayButton_D28")) ) {
                {
                    MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                    musicPlayer.StopPlaying();

                    // The scenario ID uses the same civ*4+mission packing that Start decodes, for
                    // example Perse mission 2 gives ID 10. Only the first three civilizations send
                    // an analytics event.
                    int id = 0;
                    switch(_selectedCivilization) {
                    case PRIREREN.Enums.CivilizationType.Rome:
                        id = _selectedMission;
                        TalriNix.SDK.Utils.Analytics.track("CompanyRimRun");
                        break;

                    case PRIREREN.Enums.CivilizationType.Grece:
                        id = _selectedMission+4;
                        TalriNix.SDK.Utils.Analytics.track("CompanyGrecRun");
                        break;

                    case PRIREREN.Enums.CivilizationType.Perse:
                        id = _selectedMission+8;
                        TalriNix.SDK.Utils.Analytics.track("CompanyPersRun");
                        break;
                    
                    case PRIREREN.Enums.CivilizationType.Egypte:
                        id = _selectedMission+12;
                        break;
                    
                    case PRIREREN.Enums.CivilizationType.Carthage:
                        id = _selectedMission+16;
                        break;
                    }
                    GameSingleton.Instance.StartScenarioFromID(id);
                }
            }
            // The label is drawn after the button in the same rect, so the text sits on top of it.
            GUI.Label(new Rect(w * 213/256, h * 51/64, play_w, play_h), _playText, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.white));
        }

        // The back button is sized from a 768-pixel reference height. For example, at 1080 the
        // height is 137 and the width 137*91/98=127. It sits near the bottom-left corner.
        var back_h = 98 * Screen.height / 768;
        var back_w = back_h * 91 / 98;
        if (GUI.Button(new Rect((w * 5 / 384), h * 93 / 96 - back_w, back_h, back_w), "", _skin.GetStyle("BackButton"))) {
            _realAssetHolder.audio.PlayOneShot(_realAssetHolder.SoundCloseWindow, SaveManager.Instance.SoundVolume);
            GameSingleton.Instance.GotoMainMenu();
        }

        // This closes the 4:3 group opened at the start of the frame; every BeginGroup above has a
        // matching EndGroup.
        GUI.EndGroup();
    }

    /// <summary>
    /// Builds an auto-layout block for one civilization: first its title row, then, only when this
    /// civilization is the expanded one (_nextCiv), four mission rows. A row becomes a toggle when
    /// its saved score is above zero or the debug unlock is active, and, in a demo build, only for
    /// civilization 0. Other rows are drawn as grey labels.
    /// </summary>
    void makeContent(int index)
    {
        CampaignDescriptor civ = _civDescriptor[index];

        GUILayout.BeginVertical();

        makeContentTitle(index);

        if (_nextCiv == index)
        {

            for (int i = 0; i < 4; ++i)
            {
                // MissionStats is indexed with the same civ*4+mission packing, so civilization 2
                // mission 1 reads entry 9.
                if (SaveManager.Instance.MissionStats[i + index * 4] > 0 || (BuildInfo.DebugCheatCodes && _faggotUnlocker))
                {
                    if (!BuildInfo.DemoVersion || index == 0)
                    {
                        GUILayout.BeginHorizontal(AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, new Color(0.24f, 0.12f, 0.02f, 1f)));

                        // marge
                        GUILayout.Space(Screen.height * _bannerTab);
                        GUILayout.Space(Screen.height * _validateScale * 0.2f);

                        if (SaveManager.Instance.MissionStats[i + index * 4] == (int)MissionScoreType.Completed)
                        {
                            GUILayout.Label(_assetHolder.Validate,
                                            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, new Color(0.25f, 0.13f, 0.03f, 1f)),
                                            GUILayout.Width(Screen.height * _validateScale),
                                            GUILayout.Height(Screen.height * _missionHeight)
                                            );
                        }
                        else if (SaveManager.Instance.MissionStats[i + index * 4] == (int)MissionScoreType.Played)
                        {
                            // A Played mission reserves a gap the width of the check mark only
                            // when cheats or the unlock flag are on, so the toggles line up with
                            // Completed rows.
                            if (BuildInfo.DebugCheatCodes || _faggotUnlocker)
                            {
                                GUILayout.Space(Screen.height * _validateScale);
                            }
                        }
                        // The toggle shows as checked when the current selection is this
                        // civilization and mission. Clicking copies _nextCiv into _currentCiv, so
                        // the choice follows the expanded civilization.
                        bool mission_select = ((_civilizations[_currentCiv] == civ.Civilization && (_currentMission == i)));
                        if (GUILayout.Toggle(mission_select, LocalizationManager.Instance.GetString(civ.GetCampaignName(i)), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, new Color(0.25f, 0.13f, 0.03f, 1f))))
                        {
                            _currentCiv = _nextCiv;
                            _currentMission = i;
                        }

                        GUILayout.FlexibleSpace();

                        GUILayout.EndHorizontal();
                        // The row is done, so skip the greyed-out label drawn below for
                        // unavailable missions.
                        continue;
                    }
                }

                GUILayout.BeginHorizontal(AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, new Color(0.38f, 0.38f, 0.38f, 1f)));
                GUILayout.Space(Screen.height * _bannerTab);
                // The 1.2 factor equals the 0.2 margin plus the full check-mark width, so greyed
                // rows line up with available ones.
                GUILayout.Space(Screen.height * _validateScale * 1.2f);

                GUILayout.Label(LocalizationManager.Instance.GetString(civ.GetCampaignName(i)),
                                AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, new Color(0.38f, 0.38f, 0.38f, 1f)));

                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
            }
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws one civilization's header row. The banner is as tall as _bannerScale times the screen
    /// height, with a 152:256 width-to-height ratio. The civilization texture is painted over the
    /// banner rect. Clicking the banner or the name sets _nextCiv, which makes makeContent expand
    /// this civilization.
    /// </summary>
    void makeContentTitle(int index)
    {
        var civ = _civDescriptor[index];

        GUILayout.BeginHorizontal();

        float bannerHeight = Screen.height * this._bannerScale;
        var option = new GUILayoutOption[] {
            GUILayout.Height(bannerHeight),
            GUILayout.Width (bannerHeight * 152.0f/256.0f)
        };

        // Banner
        if (index < 5) {
            if (GUILayout.Button("", _skin.GetStyle("Banner_D32"), option)) {
                _nextCiv = index;
            }
            // GetLastRect returns the rect just laid out for the banner button, so the texture
            // lands exactly on it. The texture is picked by the enum's integer value.
            GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.Civilization[(int)civ.Civilization]);

            GUILayout.BeginVertical(new GUILayoutOption[] { GUILayout.Height(bannerHeight) });
            GUILayout.FlexibleSpace();

            if (GUILayout.Button(LocalizationManager.Instance.GetString(civ.Civilization + "/Name"),
                                 AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 32, TextAnchor.UpperLeft, new Color(0.24f, 0.11f, 0.02f, 1f)))) {
                _nextCiv = index;
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        } else {
            GUILayout.Label("", _skin.GetStyle("Banner_D32"), option);
            GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.Civilization[(int)civ.Civilization]);

            GUILayout.BeginVertical(new GUILayoutOption[] { GUILayout.Height(bannerHeight) });
            GUILayout.FlexibleSpace();

            GUILayout.Label(LocalizationManager.Instance.GetString(civ.Civilization + "/Name"),
                            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 32, TextAnchor.UpperLeft, new Color(0.24f, 0.11f, 0.02f, 1f)));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }


        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Escape starts a transition to the "Menu" target.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HUBTransition.Instance.StartTransition("Menu");
        }
    }

    /// <summary>
    /// Stops the music player and then starts the given scenario object directly, unlike the play
    /// button, which starts a scenario by ID.
    /// </summary>
    void startGame(Scenario scenario)
    {
        MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
        musicPlayer.StopPlaying();

        GameSingleton.Instance.StartScenario(scenario);
    }

    /*
     * Initialize Mission Description !
     * */
    void initCivilizationMission()
    {
        CampaignDescriptor civilization = new CampaignDescriptor(PRIREREN.Enums.CivilizationType.Rome);
        civilization.AddCampaign(0, "Scenarios/Rome/1/Title", typeof(ScenarioRome1_1));
        civilization.AddCampaign(1, "Scenarios/Rome/2/Title", typeof(ScenarioRome1_2), true);
        civilization.AddCampaign(2, "Scenarios/Rome/3/Title", typeof(ScenarioRome1_3), true);
        civilization.AddCampaign(3, "Scenarios/Rome/4/Title", typeof(ScenarioRome1_4), true);
        _civDescriptor[0] = civilization;

        civilization = new CampaignDescriptor(PRIREREN.Enums.CivilizationType.Grece);
        civilization.AddCampaign(0, "Scenarios/Grece/1/Title", typeof(ScenarioGrece2_1), true);
        civilization.AddCampaign(1, "Scenarios/Grece/2/Title", typeof(ScenarioGrece2_2), true);
        civilization.AddCampaign(2, "Scenarios/Grece/3/Title", typeof(ScenarioGrece2_3), true);
        civilization.AddCampaign(3, "Scenarios/Grece/4/Title", typeof(ScenarioGrece2_4), true);
        _civDescriptor[1] = civilization;

        civilization = new CampaignDescriptor(PRIREREN.Enums.CivilizationType.Perse);
        civilization.AddCampaign(0, "Scenarios/Perse/1/Title", typeof(ScenarioPerse3_1), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(1, "Scenarios/Perse/2/Title", typeof(ScenarioPerse3_2), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(2, "Scenarios/Perse/3/Title", typeof(ScenarioPerse3_3), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(3, "Scenarios/Perse/4/Title", typeof(ScenarioPerse3_4), true, PRIREREN.Enums.Difficulty.Hard);
        _civDescriptor[2] = civilization;

        civilization = new CampaignDescriptor(PRIREREN.Enums.CivilizationType.Egypte);
        civilization.AddCampaign(0, "Scenarios/Egypte/1/Title", typeof(ScenarioEgypte4_1), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(1, "Scenarios/Egypte/2/Title", typeof(ScenarioEgypte4_2), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(2, "Scenarios/Egypte/3/Title", typeof(ScenarioEgypte4_3), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(3, "Scenarios/Egypte/4/Title", typeof(ScenarioEgypte4_4), true, PRIREREN.Enums.Difficulty.Hard);
        _civDescriptor[3] = civilization;

        civilization = new CampaignDescriptor(PRIREREN.Enums.CivilizationType.Carthage);
        civilization.AddCampaign(0, "Scenarios/Carthage/1/Title", typeof(ScenarioCarthage5_1), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(1, "Scenarios/Carthage/2/Title", typeof(ScenarioCarthage5_2), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(2, "Scenarios/Carthage/3/Title", typeof(ScenarioCarthage5_3), true, PRIREREN.Enums.Difficulty.Hard);
        civilization.AddCampaign(3, "Scenarios/Carthage/4/Title", typeof(ScenarioCarthage5_4), true, PRIREREN.Enums.Difficulty.Hard);
        _civDescriptor[4] = civilization;
    }

        /// <summary>
        /// The fields below are read and changed across OnGUI frames: the selected pair drives the
        /// drawing and the play ID, and gui_enabled_ is owned by the popup flow.
        /// </summary>
        PRIREREN.Enums.CivilizationType _selectedCivilization;
        int _selectedMission;
        bool _faggotUnlocker = false;
        bool gui_enabled_ = true;
        CampaignAssetHolder _assetHolder;
        AssetHolder _realAssetHolder;
        private TalriNix.SDK.Components.CoreCmp sdk_core_cmp_;
}
