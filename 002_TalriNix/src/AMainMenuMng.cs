/*
 * Runs the main menu scene: it shows a screen-fitted intro backdrop, applies the saved language
 * and prepares the online profile, then draws all menu buttons with immediate-mode GUI each frame.
 * The Play and Online buttons slide two button panels between off-screen and on-screen, moving
 * them a little each OnGUI call. Windows opened from the menu (load, options, records) set
 * gui_active_ to false, and their close handlers set it back, so gui_active_ is the shared flag
 * that blocks the menu while a window is up. Profile load, save and server-compare callbacks are
 * registered once the SDK core reports itself initialized.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using PRIREREN;
using Enums = PRIREREN.Enums;
using TalriNix.SDK;

public class AMainMenuMng : MonoBehaviour
{
    /// <summary>
    /// Font size as a fraction of screen height: 6/125 = 0.048, so a 720-pixel-high screen gets
    /// (int)34.56 = 34 px text.
    /// </summary>
    private const float TEXT_COEF_24 = 6.0f / 125.0f;
    /// <summary>
    /// 7/120 ≈ 0.0583, so a 720-pixel-high screen gets (int)42.0 = 42 px text for the Play label.
    /// </summary>
    private const float TEXT_COEF_28 = 7.0f / 120.0f;


    public GUISkin skin_;
    /// <summary>
    /// Keeps the last applied language; it stays 0 if the saved locale matches none of the switch
    /// cases in Start.
    /// </summary>
    private PRIREREN.Enums.LocaleID prev_local_ = 0;
    private GameObject more_games_button_;
    private GameObject news_button_;
    /// <summary>
    /// Static, so it outlives this component; Start clears it, and quitDialogCallback clears it
    /// when the player declines to quit.
    /// </summary>
    private static bool quit_dialog_shown_;

    /// <summary>
    /// Vertical offset of the right-hand (campaign, solo, quick battle, training) panel: start is
    /// off-screen below, finish is the top, target is where it is heading and pos is where it is
    /// drawn this frame.
    /// </summary>
    private float gm_y_start_;
    private float gm_y_finish_;
    private float gm_y_target_;
    private float gm_y_pos_;

    /// <summary>
    /// Same slide state for the left-hand online panel; its on-screen position depends on the
    /// language and is chosen between om_y_mul_ and om_y_ukr_.
    /// </summary>
    private float om_y_start_;
    private float om_y_finish_;
    private float om_y_mul_;
    private float om_y_ukr_;
    private float om_y_target_;
    private float om_y_pos_;

    /// <summary>
    /// Slide speed in pixels per second, shared by both panels.
    /// </summary>
    private float speed_;

    private bool gui_active_;

	// Use this for initialization
	void Start ()
    {
        // The same flag is also written to ASaveMng at the end of Start, and quitDialogCallback
        // checks this SDK call again before saving.
        SaveManager.Instance.operation_ = !TalriNix.SDK.Core.isDefUp();
        Resources.UnloadUnusedAssets();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Texture tex = null;
        // Picks one of three backdrop sizes by screen height: above 1200, above 500, or anything
        // smaller.
        if (Screen.height > 1200)
            tex = Resources.Load("intro_ipad_big") as Texture;
        else if (Screen.height > 500)
            tex = Resources.Load("intro_ipad_med") as Texture;
        else
            tex = Resources.Load("intro_ipad_small") as Texture;

        // Scales a 1280x720 design to the screen height and centres it with integer math; a
        // 1024x720 screen gives width 1280 and x = (1024 - 1280) / 2 = -128, so both sides are
        // cropped equally.
        int width = 1280 * Screen.height / 720;
        Rect rect = new Rect((Screen.width - width) / 2, 0, width, (int)Screen.height);
        AUICreator.createTexMesh(rect, tex, 110, Camera.main);

        init();
        initMove();

        more_games_button_ = GameObject.Find("MoreGames");
        AButton btn = more_games_button_.GetComponent<AButton>();
        // The More Games button only opens the SDK's external page.
        btn.click_ = delegate() { TalriNix.SDK.Natives.openMoreGamesURL(); };
        btn = null;

        news_button_ = GameObject.Find("News");
        btn = news_button_.GetComponent<AButton>();
        // Opening news disables both corner buttons; Update turns them back on once the SDK stops
        // locking touch.
        btn.click_ = delegate()
        {
                TalriNix.SDK.ServerArticles.show();
                news_button_.GetComponent<AButton>().enabled = false;
                more_games_button_.GetComponent<AButton>().enabled = false;
        };
        quit_dialog_shown_ = false;

        // Applies the saved language through both Strings calls; a locale not in this switch
        // leaves the SDK strings untouched.
        switch (SaveManager.Instance.LocaleID)
        {
            case Enums.LocaleID.Russian:
                prev_local_=Enums.LocaleID.Russian;
                Strings.setLocale("ru");
                Strings.activateLocalization("ru");
                break;
            case Enums.LocaleID.English:
                prev_local_=Enums.LocaleID.English;
                Strings.setLocale("en");
                Strings.activateLocalization("en");
                break;
            case Enums.LocaleID.French:
                prev_local_=Enums.LocaleID.French;
                Strings.setLocale("fr");
                Strings.activateLocalization("fr");
                break;
            case Enums.LocaleID.German:
                prev_local_=Enums.LocaleID.German;
                Strings.setLocale("de");
                Strings.activateLocalization("de");
                break;
        }
        ASaveMng.Instance.operation_ = !TalriNix.SDK.Core.isDefUp();
	}

    private void init()
    {
        // Profile setup runs as a coroutine because it has to wait for the SDK core to finish
        // initializing.
        StartCoroutine("createProfile");
    }

    private IEnumerator createProfile()
    {
        // Polls once per frame until Core.initialized() returns true.
        while (!Core.initialized())
            yield return new WaitForEndOfFrame();
        // Callbacks are registered before the profile is looked up or created, so any load that
        // follows can already reach onProfileLoad.
        ProfileManager.registerLoadCallback(onProfileLoad);
        ProfileManager.registerSaveCallback(onProfileSave);
        ProfileManager.registerSynchCompareCallback(synchComparator);
        // An existing profile needs no further work; only a missing one is created.
        if (ProfileManager.profileNameExists("PRIREREN_Profile"))
        {
        }
        else
        {
            int index = ProfileManager.createProfile("PRIREREN_Profile");
            // A negative index means creation failed; the exception ends this coroutine.
            if (index < 0)
                throw new System.Exception("[AMainMenuMng::createProfile] Cant create profile!!!");
        }
    }

    /// <summary>
    /// Handles the quit dialog answer: true saves both the ASaveMng data and the profile (only when
    /// isDefUp() is false) and then quits.
    /// </summary>
    private static void quitDialogCallback(bool result)
    {
        if (result)
        {
            // Save errors are caught and ignored so that Application.Quit is still reached.
            try
            {
                if (!TalriNix.SDK.Core.isDefUp())
                {
                    ASaveMng.Instance.save();
                    ProfileManager.save();
                }
            }
            catch (System.Exception) { }
            Application.Quit();
        }
        else
            quit_dialog_shown_ = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the topmost thing in this order: the About window, the load window, the
        // options window, and otherwise opens the quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameObject.GetComponent<AAboutWnd>() != null)
            {
                gameObject.GetComponent<AAboutWnd>().closeWnd();
            }
            else if (gameObject.GetComponent<SaveLoadWindow>() != null)
            {
                // Destroying these windows directly skips their close handlers, so gui_active_ is
                // restored here by hand.
                DestroyImmediate(gameObject.GetComponent<SaveLoadWindow>());
                gui_active_ = true;
            }
            else if (gameObject.GetComponent<ParametersWindow>() != null)
            {
                DestroyImmediate(gameObject.GetComponent<ParametersWindow>());
                gui_active_ = true;
            }
            /// Quit dialog
            else if (!quit_dialog_shown_)
            {
                // The flag stops repeated Escape presses from opening more dialogs; both corner
                // buttons stay off until the dialog is answered.
                quit_dialog_shown_ = true;                    
                    news_button_.GetComponent<AButton>().enabled = false;
                    more_games_button_.GetComponent<AButton>().enabled = false;
                QuitDialog.show(quitDialogCallback);
            }
        }

        /// Fix for not unactivated buttons ////////////
        if (!TalriNix.SDK.Core.touch_locked() && !quit_dialog_shown_)
        {
            // Both corner buttons are enabled again once touch is unlocked and no quit dialog is
            // up.
            news_button_.GetComponent<AButton>().enabled = true;
            more_games_button_.GetComponent<AButton>().enabled = true;
        }
        // This block runs after the enabling one, so an open options window or a touch lock wins
        // within the same frame.
        if (gameObject.GetComponent<ParametersWindow>() != null || TalriNix.SDK.Core.touch_locked())
        {
            news_button_.GetComponent<AButton>().enabled = false;
            more_games_button_.GetComponent<AButton>().enabled = false;
        }
	}

    /// <summary>
    /// Both panels start fully below the screen with target equal to start, so nothing moves until
    /// a toggle button is pressed.
    /// </summary>
    private void initMove()
    {
        gui_active_ = true;
        gm_y_start_ = Screen.height;
        gm_y_finish_ = 0;
        gm_y_pos_ = gm_y_start_;
        gm_y_target_ = gm_y_start_;
        om_y_start_ = Screen.height;
        // Two possible on-screen offsets for the online panel: 27% of height normally, 12% when
        // the language is Russian.
        om_y_mul_ = Screen.height * 0.27f;
        om_y_ukr_ = Screen.height * 0.12f;
        if (SaveManager.Instance.LocaleID == Enums.LocaleID.Russian)
            om_y_finish_ = om_y_ukr_;
        else
            om_y_finish_ = om_y_mul_;
        om_y_pos_ = gm_y_start_;
        om_y_target_ = gm_y_start_;
        // At 1.6 screen heights per second, a full slide from Screen.height to 0 takes about 0.625
        // s.
        speed_ = Screen.height * 1.6f;
    }

    void OnGUI()
    {
        // Screens wider than 1000 px use a larger font scale factor for AFontHelper.
        if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(4);
        }

        // While active, the GUI follows the SDK touch lock; while a window is open it is always
        // disabled.
        if (gui_active_)
        {
            GUI.enabled = !TalriNix.SDK.Core.touch_locked();
        }
        else
        {
            GUI.enabled = gui_active_;
        }

        // Clips both sliding panels to the top 85% of the screen, so they stay hidden under the
        // bottom button row until they slide up.
        GUI.BeginGroup(new Rect(0,0, Screen.width , Screen.height * 0.85f));
        GUIStyle style;
        GUIStyle ltyle;
        ltyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(Screen.height * TEXT_COEF_24), TextAnchor.MiddleCenter, Color.black);

        //////////////////// new
        Rect r;
        // Moves the position toward the target by speed_ * deltaTime and clamps it so it never
        // overshoots; at 720 px high and 60 fps each step is 1152 / 60 ≈ 19.2 px.
        float diff = gm_y_target_ - gm_y_pos_;
        if (diff > 0)
        {
            gm_y_pos_ += speed_ * Time.deltaTime;
            if (gm_y_pos_ > gm_y_target_) gm_y_pos_ = gm_y_target_;
        }
        else if (diff < 0)
        {
            gm_y_pos_ += speed_ * -1 * Time.deltaTime;
            if (gm_y_pos_ < gm_y_target_) gm_y_pos_ = gm_y_target_;
        }
  

        // The panel's y comes from gm_y_pos_, so every button inside it moves with the slide.
        GUI.BeginGroup(new Rect(Screen.width * 0.7f, gm_y_pos_, Screen.width * 0.3f, Screen.height));
        




            r = new Rect(Screen.width * 0.03f, Screen.height * 0.09f, Screen.width * 0.25f, Screen.height * 0.1875f);
            style = skin_.GetStyle("Button" + 1 + "_D20");
            // Each menu button is drawn without text, and a label in the same rect prints the
            // localized caption on top of it.
            if (GUI.Button(r, string.Empty, style))
            {
                HUBTransition.Instance.StartTransition("Menu_Campaign");
            }
            GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_CAMPAIGN), ltyle);

            r = new Rect(Screen.width * 0.03f, Screen.height * 0.26f, Screen.width * 0.25f, Screen.height * 0.1875f);
            style = skin_.GetStyle("Button" + 4 + "_D20");
            // The Solo caption uses 90% of the normal text size.
            ltyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(Screen.height * TEXT_COEF_24 * 0.9f), TextAnchor.MiddleCenter, Color.black);
            if (GUI.Button(r, string.Empty, style))
            {
                HUBTransition.Instance.StartTransition("Menu_Solo");
            }
            GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_SOLO), ltyle);

            // Restores the normal caption size for the rest of the panel.
            ltyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(Screen.height * TEXT_COEF_24), TextAnchor.MiddleCenter, Color.black);
            r = new Rect(Screen.width * 0.03f, Screen.height * 0.43f, Screen.width * 0.25f, Screen.height * 0.1875f);               
            style = skin_.GetStyle("Button" + 3 + "_D20");
            if (GUI.Button(r, string.Empty, style))
            {
                // A single coin flip decides which of the two random armies is AI-controlled; the
                // other gets the opposite flag.
                bool attackerIsAI = Random.Range(0, 2) == 0;

                // Randomly selecting an enemy units determined by Difficulty
                GameSingleton.Instance.InitPuzzleFight(Enums.Difficulty.Easy, Army.GetRandomArmy(5000, false),
                                                       attackerIsAI, Army.GetRandomArmy(5000, false),
                                                       !attackerIsAI, -1,
                                                       0, 0);
                // Before the quick battle starts, the music is stopped, the rules manager is reset
                // and the scenario is cleared.
                MusicPlayer mp = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                mp.StopPlaying();
                TalriNix.SDK.Utils.Analytics.track("FastBattleRun", null);
                GameSingleton.Instance.resetBoardRulesManager();
                PRIREREN.Scenarii.ScenariiManager.Instance.SetScenario(null);

                HUBTransition.Instance.StartTransition("PuzzleGame");
            }
            GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_QUICKBATTLE), ltyle);

            r = new Rect(Screen.width * 0.03f, Screen.height * 0.6f, Screen.width * 0.25f, Screen.height * 0.1875f);           
            style = skin_.GetStyle("Button" + 2 + "_D20");
            if (GUI.Button(r, string.Empty, style))
            {
                // Training also starts from a reset rules manager and no scenario.
                GameSingleton.Instance.resetBoardRulesManager();
                PRIREREN.Scenarii.ScenariiManager.Instance.SetScenario(null);
                HUBTransition.Instance.StartTransition("Menu_Training");
            }
            GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_TRAINING), ltyle);

        GUI.EndGroup();

        //////////////////// old
        diff = om_y_target_ - om_y_pos_;
        // Same clamped step as the right panel, applied to the online panel.
        if (diff > 0)
        {
            om_y_pos_ += speed_ * Time.deltaTime;
            if (om_y_pos_ > om_y_target_) om_y_pos_ = om_y_target_;
        }
        else if (diff < 0)
        {
            om_y_pos_ += speed_ * -1 * Time.deltaTime;
            if (om_y_pos_ < om_y_target_) om_y_pos_ = om_y_target_;
        }
        GUI.BeginGroup(new Rect(0, om_y_pos_, Screen.width * 0.3f, Screen.height));
        r = new Rect(Screen.width * 0.01f, Screen.height * 0.09f, Screen.height * 0.16f, Screen.height * 0.16f);
        style = skin_.GetStyle("OL_BUTTON");            
        // Pushes the total score, submits it to the server and blocks the menu;
        // onSubmitScoresResult unblocks it or opens the records window.
        if (GUI.Button(r, string.Empty, style))
        {
            ProfileManager.setScore("scores", ASaveMng.Instance.getTotalScore());
                ProfileManager.submitServerScores("scores", onSubmitScoresResult);
            gui_active_ = false;
            TalriNix.SDK.Utils.Analytics.track("RecButtons", null);
        }
        r = new Rect(Screen.width * 0.01f, Screen.height * 0.25f, Screen.height * 0.16f, Screen.height * 0.16f);
        style = skin_.GetStyle("FB_BUTTON");            
        if (GUI.Button(r, string.Empty, style))
        {
            // Each network button opens the matching external network URL constant and logs its
            // own analytics event.
            ProfileManager.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_FACEBOOK);
            TalriNix.SDK.Utils.Analytics.track("FbButtons", null);
        }
        r = new Rect(Screen.width * 0.01f, Screen.height * 0.41f, Screen.height * 0.16f, Screen.height * 0.16f);
        style = skin_.GetStyle("TW_BUTTON");            
        if (GUI.Button(r, string.Empty, style))
        {
            ProfileManager.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_TWITTER);
            TalriNix.SDK.Utils.Analytics.track("TrButtons", null);
        }
        r = new Rect(Screen.width * 0.01f, Screen.height * 0.57f, Screen.height * 0.16f, Screen.height * 0.16f);            
        style = skin_.GetStyle("VK_BUTTON");
        if (GUI.Button(r, string.Empty, style))
        {
            ProfileManager.openExternalNetworkURL(ProfileManager.EXTERNAL_NETWORK_VKONTAKTE);
            TalriNix.SDK.Utils.Analytics.track("VkButtons", null);
        }
        GUI.EndGroup();

        // Closes the outer 85% clip group; the bottom buttons below are drawn at fixed positions
        // and do not move.
        GUI.EndGroup();

        ltyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(Screen.height * TEXT_COEF_28), TextAnchor.MiddleCenter, Color.black);
        style = skin_.GetStyle("Button" + 1 + "_D20");
        r = new Rect(Screen.width * 0.725f, Screen.height * 0.7708333f, Screen.width * 0.275f, Screen.height * 0.25f);
        // Play toggles the right panel's target between off-screen and top, so a second press
        // sends it back down.
        if (GUI.Button(r, string.Empty, style))
        {
            if (gm_y_target_ == gm_y_start_)
                gm_y_target_ = gm_y_finish_;
            else if (gm_y_target_ == gm_y_finish_)
                gm_y_target_ = gm_y_start_;
        }
        GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PLAY), ltyle);
        #region LOW BUTTONS
        style = skin_.GetStyle("Button" + 2 + "_D20");
        r = new Rect(Screen.width * 0.475f, Screen.height * 0.8333333f, Screen.width * 0.25f, Screen.height * 0.1875f);
        // The load window is added to this GameObject, and its close event restores gui_active_.
        if (GUI.Button(r, string.Empty, style))
        {                
                SaveLoadWindow slw = gameObject.AddComponent<SaveLoadWindow>();
                slw.SetMode(false);

                slw.WindowClosed += new PRIRERENWindow.WindowClosedHandler(delegate() { gui_active_ = true; });
            gui_active_ = false;  

        }
        GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_LOAD), ltyle);
        style = skin_.GetStyle("Button" + 3 + "_D20");
        r = new Rect(Screen.width * 0.2375f, Screen.height * 0.8333333f, Screen.width * 0.25f, Screen.height * 0.1875f);
        // The options window also reports language changes through onLocaleChanged.
        if (GUI.Button(r, string.Empty, style))
        {                
                ParametersWindow pw = gameObject.AddComponent<ParametersWindow>();
                pw.WindowClosed += new PRIRERENWindow.WindowClosedHandler(delegate() { gui_active_ = true; });
                pw.locale_changed_event_ += onLocaleChanged;
            gui_active_ = false;
            TalriNix.SDK.Utils.Analytics.track("SelectOptionsScreen", null);
        }
        GUI.Label(r, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_OPTIONS), ltyle);          
        style = skin_.GetStyle("Button" + 4 + "_D20");
        r = new Rect(0, Screen.height * 0.8333333f, Screen.width *0.25f, Screen.height * 0.1875f);           
        // The Online button toggles the left panel the same way; its caption is a fixed string,
        // not a localized one.
        if (GUI.Button(r, string.Empty, style))
        {
            if (om_y_target_ == om_y_start_)
                om_y_target_ = om_y_finish_;
            else if (om_y_target_ == om_y_finish_)
                om_y_target_ = om_y_start_;
        }
        GUI.Label(r, "Online", ltyle);
        #endregion
    }

    /// <summary>
    /// Applies a new language chosen in the options window and moves the online panel's on-screen
    /// offset to match.
    /// </summary>
    private void onLocaleChanged()
    {
        Enums.LocaleID lang = SaveManager.Instance.LocaleID;

        if (lang == Enums.LocaleID.Russian)
        {
            om_y_finish_ = om_y_ukr_;
            // Sending the panel off-screen keeps om_y_target_ equal to one of the two values the
            // Online toggle compares against, even though om_y_finish_ has just changed.
            om_y_target_ = om_y_start_;
        }
        if (lang != Enums.LocaleID.Russian)
        {
            om_y_finish_ = om_y_mul_;
            om_y_target_ = om_y_start_;
        }

        prev_local_ = lang;
        switch (lang)
        {
            case Enums.LocaleID.English:
                Strings.setLocale("en");
                Strings.activateLocalization("en");
                break;
            case Enums.LocaleID.French:
                Strings.setLocale("fr");
                Strings.activateLocalization("fr");
                break;
            case Enums.LocaleID.German:
                Strings.setLocale("de");
                Strings.activateLocalization("de");
                break;
            case Enums.LocaleID.Russian:
                Strings.setLocale("ru");
                Strings.activateLocalization("ru");
                break;
        }
    }

    /// <summary>
    /// Zero error opens the personal records window with the three positions; any other error just
    /// gives control back to the menu.
    /// </summary>
    private void onSubmitScoresResult(int error, int global_pos, int mounth_pos, int week_pos)
    {
        if (error == 0)
        {
            // Reuses an existing ARecordsObj and its component when present, and creates them
            // otherwise.
            GameObject temp = GameObject.Find("ARecordsObj");
            if (temp == null)
                temp = new GameObject("ARecordsObj");
            AUserRecordsWnd records = temp.GetComponent<AUserRecordsWnd>();
            if (records==null)
                records = temp.AddComponent<AUserRecordsWnd>();
            records.setScores(global_pos, mounth_pos, week_pos);
            records.setStrings(TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.USER_RECORDS_TITLE),
                TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.USER_RECORDS_WEEK),
                TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.USER_RECORDS_MOUNTH),
                TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.USER_RECORDS_TOTAL),
                TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.GLOBAL_RECORDS_REQ));
            records.WindowClosed += delegate() { gui_active_ = true; };
            // Asking for global scores from this window sends the server request whose reply goes
            // to onGetScoresResult.
            records.show_global_scores_ += delegate() { ProfileManager.getServerScores("scores", 0, 5, 3, 1, onGetScoresResult); };
            records.show();
            ProfileManager.synchToServer();
            gui_active_ = false;
        }
        else
            gui_active_ = true;            
    }

    /// <summary>
    /// Same pattern as onSubmitScoresResult: on success it fills and shows the global records
    /// window on the shared ARecordsObj.
    /// </summary>
    private void onGetScoresResult(int error, int[] positions, string[] names, long[] records)
    {
        if (error == 0)
        {
            GameObject temp = GameObject.Find("ARecordsObj");
            if (temp == null)
                temp = new GameObject("ARecordsObj");
            AGlobalRecordsWnd global_records = temp.GetComponent<AGlobalRecordsWnd>();
            if (global_records == null)
                global_records = temp.AddComponent<AGlobalRecordsWnd>();
            global_records.setData(TalriNix.SDK.Strings.getKeyString(TalriNix.SDK.Strings.KeyString.GLOBAL_RECORDS_TITLE),
                positions, names, records);
            global_records.WindowClosed += delegate() { gui_active_ = true; };
            global_records.show();
            gui_active_ = false;
        }
        else
            gui_active_ = true;
    }
    #region Client-server scores

    /// <summary>
    /// A null or empty profile blob is ignored, so local save data stays as it is.
    /// </summary>
    void onProfileLoad(byte[] data)
    {
        if (data != null && data.Length > 0)
        {
            ASaveMng.Instance.loadData(data);
        }
    }

    byte[] onProfileSave()
    {
        return ASaveMng.Instance.getData();
    }

    /// <summary>
    /// Reads the server blob as 20 score ints followed by 20 stat ints, 4 bytes each (160 bytes),
    /// and compares them with the local scores.
    /// </summary>
    private bool synchComparator(byte[] server_data)
    {
        ////////////// сравнение с сервером
        int[] server_scores = new int[20];
        MemoryStream ms_r = new MemoryStream(server_data);
        BinaryReader br_r = new BinaryReader(ms_r);
        for (int i = 0; i < server_scores.Length; ++i)
        {
            server_scores[i] = ASaveMng.Instance.bytes2Int(br_r.ReadBytes(4));
        }
        int[] server_stats = new int[20];
        for (int i = 0; i < server_stats.Length; ++i)
        {
            server_stats[i] = ASaveMng.Instance.bytes2Int(br_r.ReadBytes(4));
        }
        br_r.Close();
        br_r = null;
        ms_r.Close();
        ms_r.Dispose();
        ms_r = null;

        int[] stats = SaveManager.Instance.MissionStats;
        /// сравнение
        int[] scores = ASaveMng.Instance.get_scores();
        bool overwrite = false;
        // Any local score higher than the server's sets overwrite to true and skips the merge;
        // local [5,3] against server [4,9] gives true at i = 0.
        for (int i = 0; i < scores.Length; ++i)
        {
            if (scores[i] > server_scores[i])
            {
                overwrite = true;
                break;
            }
        }
        if (!overwrite)
        {
            // With no local score ahead, each score and stat is raised to the server's value;
            // local [4,3] against server [4,9] becomes [4,9], and the method returns false.
            for (int i = 0; i < scores.Length; ++i)
            {
                if (scores[i] < server_scores[i])
                    scores[i] = server_scores[i];
                if (stats[i] < server_stats[i])
                    stats[i] = server_stats[i];
            }
        }
        ////////////// конец сравнения
        return overwrite;
    }
    #endregion
}
