/// <summary>
/// The main menu scene's controller. Start allocates the main-menu arrays and calls resetPhysic to
/// place every button above its resting spot, then draws the intro background. Each OnGUI pass
/// draws the button set chosen by the static _selectedMenu (the main set of _MAIN_BUTTONS_QTE
/// buttons or the solo set of three) and stores a click in _clickedButton. The next Update acts on
/// that click, clears it, and, once TimeBeforeAnimation has run out, moves the buttons with a
/// falling-and-bouncing simulation. Each button's Vector2 holds its speed in x and its vertical
/// position in y.
/// </summary>
public class MenuIntroGameManager : UnityEngine.MonoBehaviour {
    private const int _SOLO_BUTTONS_QTE = 3;
    public UnityEngine.GUISkin Skin;
    public UnityEngine.GUISkin SkinSmall;
    public UnityEngine.Texture[] DisabledMenuButtonsText;
    public float BounceFactor;
    public float Gravity;
    public float InitialSpeed;
    public float TimeBeforeAnimation;
    public int BounceNumbers;
    public UnityEngine.Texture CreditsTexture;
    private int _clickedButton;
    /// <summary>
    /// x is the vertical speed and y is the button's bottom edge as a fraction of column height,
    /// where 0 is the top and 1 is the bottom; see the rectangle built in OnGUI.
    /// </summary>
    private UnityEngine.Vector2[] _mainCurrentVerticalPositions;
    private string[] _mainButtonsText;
    private int[] _mainBounceNumbers;
    private float[] _mainEndingVerticalPositions;
    private AssetHolder _assetHolder;
    /// <summary>
    /// This is an instance field, and field initializers cannot read instance fields, so the main
    /// arrays are created in Start rather than here; resetPhysic fails if it is called before Start
    /// has allocated them.
    /// </summary>
    private int _MAIN_BUTTONS_QTE = 6;
    private UnityEngine.Vector2[] _soloCurrentVerticalPositions = new UnityEngine.Vector2[_SOLO_BUTTONS_QTE];
    private bool[] _mainButtonsEnabled = new bool[]{true, true, true, true, true, true};
    private bool[] _soloButtonsEnabled = new bool[]{true, true, true};
    private string[] _soloButtonsText = new string[_SOLO_BUTTONS_QTE];
    private int[] _soloBounceNumbers = new int[_SOLO_BUTTONS_QTE];
    private float[] _soloEndingVerticalPositions = new float[_SOLO_BUTTONS_QTE];
    /// <summary>
    /// The separations and bottom spaces are fractions of column height that resetPhysic uses to
    /// compute each button's resting y.
    /// </summary>
    private float _soloVerticalPositionSeparation = 0.1953125f;
    private float _mainVerticalPositionSeparation = 0.12890625f;
    private float _soloBottomSpace = 0.234375f;
    private float _mainBottomSpace = 0.1171875f;
    private System.Collections.Generic.IList<UnityEngine.GameObject> _objectsToActivate = new System.Collections.Generic.List<UnityEngine.GameObject>();
    /// <summary>
    /// Being static, the value survives scene reloads. The value 1 selects the main button set and
    /// 2 the solo set, both in OnGUI and in Update.
    /// </summary>
    private static int _selectedMenu = 1;
    private void setButtonsText() {
    }
    private void onResolutionChanged() {
    }
    private void Start() {
        // -1 is Unity's SleepTimeout.NeverSleep, so the screen stays on while the menu is shown.
        UnityEngine.Screen.sleepTimeout = -1;
        _mainCurrentVerticalPositions = new UnityEngine.Vector2[_MAIN_BUTTONS_QTE];
        _mainButtonsText = new string[_MAIN_BUTTONS_QTE];
        _mainBounceNumbers = new int[_MAIN_BUTTONS_QTE];
        _mainEndingVerticalPositions = new float[_MAIN_BUTTONS_QTE];
        GameSingleton.Instance.Reset();
        _clickedButton = 0;
        _assetHolder = UnityEngine.Object.FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        // The arrays above must exist before resetPhysic writes into them, and _assetHolder must
        // be found before Update plays bounce sounds.
        resetPhysic();
        setButtonsText();
        UnityEngine.Texture introTexture = UnityEngine.Resources.Load("intro_ipad") as UnityEngine.Texture;
        // The intro image is scaled to screen height at a 1280x720 aspect and centred
        // horizontally. For example, a 1024x768 screen gives introWidth 1365 and x = (1024-1365)/2
        // = -170, so both sides are cropped.
        int introWidth = 1280 * UnityEngine.Screen.height / 720;
        UnityEngine.Rect introRect = new UnityEngine.Rect((float)((UnityEngine.Screen.width - introWidth) / 2), 0f, (float)introWidth, (float)UnityEngine.Screen.height);
        AUICreator.createTexMesh(introRect, introTexture, 1f, UnityEngine.Camera.main);
    }
    public void ReActivate() {
        PRIREREN.Logger.Log("ReActivating menu");
        // The list is cleared after reactivation so that a later call does not reactivate the same
        // objects a second time.
        foreach (UnityEngine.GameObject objectToActivate in _objectsToActivate) {
            objectToActivate.SetActive(true);
        }
        _objectsToActivate.Clear();
        (UnityEngine.Object.FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer).Restart();
        // A missing profile name opens the profile window as soon as the menu returns.
        if (PRIREREN.SaveManager.Instance.GetProfileName() == null) {
            PRIREREN.Logger.Log("No profile - opening window");
            base.gameObject.AddComponent<ProfileWindow>();
        }
    }
    private void Update() {
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            UnityEngine.Application.Quit();
        }
        // The startup popup is added only when no window component is on this object. The profile
        // is marked and saved at once, so the popup appears for a profile's first play only.
        if (base.gameObject.GetComponents<PRIRERENWindow>().Length == 0 && PRIREREN.SaveManager.Instance.FirstPlay) {
            base.gameObject.AddComponent<MenuStartupPopup>();
            PRIREREN.SaveManager.Instance.MarkAsFirstPlayed();
            PRIREREN.SaveManager.Instance.SaveProfile();
        }
        // OnGUI sets _clickedButton, and Update handles it on the following frame. Because it is
        // reset to 0 afterwards, each click acts once.
        if (_clickedButton != 0) {
            if (_selectedMenu == 1) {
                switch (_clickedButton) {
                case 1:
                    HUBTransition.Instance.StartTransition("Menu_Campaign");
                    break;
                case 2:
                    HUBTransition.Instance.StartTransition("Menu_Solo");
                    break;
                case 3:
                    // In a quick battle the player side is random, with the two random armies
                    // given opposite player flags; music stops before the puzzle scene loads.
                    bool firstArmyIsPlayer = UnityEngine.Random.Range(0, 2) == 0;
                    GameSingleton.Instance.InitPuzzleFight(PRIREREN.Enums.Difficulty.Medium, PRIREREN.Army.GetRandomArmy(5000, false), firstArmyIsPlayer, PRIREREN.Army.GetRandomArmy(5000, false), !firstArmyIsPlayer, -1f, 0, 0);
                    MusicPlayer musicPlayer = UnityEngine.Object.FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                    musicPlayer.StopPlaying();
                    HUBTransition.Instance.StartTransition("PuzzleGame");
                    break;
                case 4:
                    HUBTransition.Instance.StartTransition("Menu_Training");
                    break;
                case 5:
                    SaveLoadWindow saveLoadWindow = base.gameObject.AddComponent<SaveLoadWindow>();
                    saveLoadWindow.SetMode(false);
                    break;
                case 6:
                    ParametersWindow parametersWindow = base.gameObject.AddComponent<ParametersWindow>();
                    // The options window calls back into this class when the resolution changes
                    // and when it closes.
                    parametersWindow.ResolutionChanged += new ParametersWindow.ResolutionChangedHandler(onResolutionChanged);
                    parametersWindow.WindowClosed += new PRIRERENWindow.WindowClosedHandler(setButtonsText);
                    break;
                }
            } else if (_selectedMenu == 2) {
                switch (_clickedButton) {
                case 1:
                    UnityEngine.Application.LoadLevel("Menu_Solo");
                    break;
                case 2:
                    SaveLoadWindow soloSaveLoadWindow = base.gameObject.AddComponent<SaveLoadWindow>();
                    soloSaveLoadWindow.SetMode(false);
                    break;
                case 3:
                    // Returning to the main menu reruns resetPhysic, so the main buttons drop in
                    // again from above.
                    resetPhysic();
                    _selectedMenu = 1;
                    break;
                }
            }
        }
        _clickedButton = 0;
        // The explicit Euler step adds the current speed to y and then adds Gravity to the speed.
        // Because y grows downward, a positive Gravity pulls buttons down.
        if (TimeBeforeAnimation > 0f) {
            TimeBeforeAnimation -= UnityEngine.Time.deltaTime;
        } else {
            int buttonCount = _selectedMenu == 1 ? _MAIN_BUTTONS_QTE : _SOLO_BUTTONS_QTE;
            UnityEngine.Vector2[] positions = _selectedMenu == 1 ? _mainCurrentVerticalPositions : _soloCurrentVerticalPositions;
            float[] endingPositions = _selectedMenu == 1 ? _mainEndingVerticalPositions : _soloEndingVerticalPositions;
            int[] bounceNumbers = _selectedMenu == 1 ? _mainBounceNumbers : _soloBounceNumbers;
            for (int index = 0; index < buttonCount; index++) {
                positions[index].y += positions[index].x * UnityEngine.Time.deltaTime;
                positions[index].x += Gravity * UnityEngine.Time.deltaTime;
                // Passing the resting y clamps the button there and reflects its speed scaled by
                // BounceFactor. The first bounce plays at full SoundVolume and later ones at
                // BounceFactor raised to the number of bounces done; for example, with
                // BounceFactor 0.5 and BounceNumbers 3, the bounces play at 1, 0.5 and 0.25 of
                // SoundVolume.
                if (positions[index].y > endingPositions[index]) {
                    positions[index].y = endingPositions[index];
                    if (bounceNumbers[index] > 0) {
                        positions[index].x = -(positions[index].x * BounceFactor);
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundMenuButtonsBounce, bounceNumbers[index] == BounceNumbers ? PRIREREN.SaveManager.Instance.SoundVolume : UnityEngine.Mathf.Pow(BounceFactor, (float)(BounceNumbers - bounceNumbers[index])) * PRIREREN.SaveManager.Instance.SoundVolume);
                        bounceNumbers[index]--;
                    } else {
                        // Once its bounces are used up, the speed is zeroed each time the button
                        // reaches its end, so it stays clamped there.
                        positions[index].x = 0f;
                    }
                }
            }
        }
    }
    private void OnGUI() {
        // The font scale is picked by screen-width thresholds; for example, a 1600-pixel-wide
        // screen gives 14.
        if (UnityEngine.Screen.width > 1800) {
            AFontHelper.scale_factor = 22;
        } else if (UnityEngine.Screen.width > 1400) {
            AFontHelper.scale_factor = 14;
        } else if (UnityEngine.Screen.width > 1200) {
            AFontHelper.scale_factor = 8;
        } else if (UnityEngine.Screen.width > 1000) {
            AFontHelper.scale_factor = 4;
        } else {
            AFontHelper.scale_factor = 0;
        }
        // While any PRIRERENWindow exists, the menu buttons are drawn but cannot be pressed, so a click
        // cannot get past a modal window.
        UnityEngine.GUI.enabled = UnityEngine.Object.FindObjectOfType(typeof(PRIRERENWindow)) == null;
        // The group is a 5:3 area sized from screen height and centred; the button column starts
        // at 23/32 of its width and is 7/32 wide. For example, at 768 high, groupWidth is 1280,
        // the column is at x 920 and 280 wide, and buttonHeight is 104*280/256 = 113.
        int groupWidth = UnityEngine.Screen.height * 5 / 3;
        int groupHeight = UnityEngine.Screen.height;
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)((UnityEngine.Screen.width - groupWidth) / 2), 0f, (float)groupWidth, (float)groupHeight));
        int columnHeight = groupHeight * 64 / 64;
        int columnWidth = groupWidth * 7 / 32;
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(groupWidth * 23 / 32), 0f, (float)columnWidth, (float)columnHeight));
        // Labels are fetched again on every GUI pass, so a language change shows on the next
        // frame.
        _mainButtonsText[0] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_CAMPAIGN);
        _mainButtonsText[1] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_SOLO);
        _mainButtonsText[2] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_QUICKBATTLE);
        _mainButtonsText[3] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_TRAINING);
        _mainButtonsText[4] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_LOAD);
        _mainButtonsText[5] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_OPTIONS);
        _soloButtonsText[0] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_FREEPLAY);
        _soloButtonsText[1] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_LOAD);
        _soloButtonsText[2] = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_RETURN);
        int buttonCount = _selectedMenu == 1 ? _MAIN_BUTTONS_QTE : _SOLO_BUTTONS_QTE;
        UnityEngine.Vector2[] positions = _selectedMenu == 1 ? _mainCurrentVerticalPositions : _soloCurrentVerticalPositions;
        bool[] buttonsEnabled = _selectedMenu == 1 ? _mainButtonsEnabled : _soloButtonsEnabled;
        string[] buttonsText = _selectedMenu == 1 ? _mainButtonsText : _soloButtonsText;
        UnityEngine.GUIStyle labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, UnityEngine.TextAnchor.MiddleCenter, UnityEngine.Color.black);
        for (int index = 0; index < buttonCount; index++) {
            int buttonWidth = columnWidth;
            // Style names are built from the 1-based index, such as "Button1_D20", and must exist
            // in Skin.
            UnityEngine.GUIStyle buttonStyle = Skin.GetStyle("Button" + (index + 1).ToString() + "_D20");
            int buttonHeight = 104 * buttonWidth / 256;
            // y times column height gives the button's bottom edge, so its height is subtracted to
            // get the top.
            UnityEngine.Rect buttonRect = new UnityEngine.Rect(0f, positions[index].y * columnHeight - buttonHeight, (float)buttonWidth, (float)buttonHeight);
            if (buttonsEnabled[index]) {
                if (UnityEngine.GUI.Button(buttonRect, string.Empty, buttonStyle)) {
                    // The stored value is 1-based to match the switch cases in Update.
                    _clickedButton = index + 1;
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundClic, PRIREREN.SaveManager.Instance.SoundVolume);
                }
                UnityEngine.GUI.Label(buttonRect, buttonsText[index], labelStyle);
            } else {
                // Disabled buttons need a texture at the same index in DisabledMenuButtonsText.
                UnityEngine.GUI.DrawTexture(buttonRect, DisabledMenuButtonsText[index]);
                UnityEngine.GUI.Label(buttonRect, buttonsText[index], labelStyle);
            }
        }
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        // GUI.enabled is restored so that it does not leak into other OnGUI code drawn after this.
        UnityEngine.GUI.enabled = true;
    }
    /// <summary>
    /// Each button's resting y is one minus its stacked offset. For the main set, the last button
    /// rests at 1-0.1171875 = 0.8828125 and the first at 1-(5*0.12890625+0.1171875) = 0.23828125.
    /// The solo set rests from 0.375 to 0.765625.
    /// </summary>
    private void resetPhysic() {
        for (int mainIndex = _MAIN_BUTTONS_QTE; mainIndex > 0; mainIndex--) {
            _mainEndingVerticalPositions[mainIndex - 1] = 1f - ((_MAIN_BUTTONS_QTE - mainIndex) * _mainVerticalPositionSeparation + _mainBottomSpace);
            // The start y is the resting y minus one plus Next(1000)/1000, so buttons begin above
            // the column and land at staggered times. For example, a resting y of 0.8828125 with
            // Next returning 500 starts at -0.6171875. The speed starts at InitialSpeed and the
            // bounce budget at BounceNumbers.
            _mainCurrentVerticalPositions[mainIndex - 1] = new UnityEngine.Vector2(InitialSpeed, _mainEndingVerticalPositions[mainIndex - 1] - (1f + System.Convert.ToSingle(PRIREREN.RandomGenerator.Instance.Next(1000)) / 1000f));
            _mainBounceNumbers[mainIndex - 1] = BounceNumbers;
        }
        for (int soloIndex = _SOLO_BUTTONS_QTE; soloIndex > 0; soloIndex--) {
            _soloEndingVerticalPositions[soloIndex - 1] = 1f - ((_SOLO_BUTTONS_QTE - soloIndex) * _soloVerticalPositionSeparation + _soloBottomSpace);
            _soloCurrentVerticalPositions[soloIndex - 1] = new UnityEngine.Vector2(InitialSpeed, _soloEndingVerticalPositions[soloIndex - 1] - (1f + System.Convert.ToSingle(PRIREREN.RandomGenerator.Instance.Next(1000)) / 1000f));
            _soloBounceNumbers[soloIndex - 1] = BounceNumbers;
        }
    }
}
