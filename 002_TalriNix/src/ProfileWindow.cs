using System;
using System.Collections.Generic;
using System.Text;

using System.Linq;
using PRIREREN;

using UnityEngine;

public partial class ProfileWindow : PRIRERENWindow
{
    #region Data members

    private string _currentProfile;

    /// <summary>
    /// Size and position of the window
    /// </summary>
    Rect _windowRect;

    /// <summary>
    /// Is make window display or create
    /// </summary>
    bool _isCreateWindow;

    /// <summary>
    /// Static text sentence for the current profile
    /// </summary>
    string _currentProfilText;

    /// <summary>
    /// Static text sentence for the list of profilable profile
    /// </summary>
    string _profilAvailable;

    /// <summary>
    /// Static text sentence for the big button the bottom right
    /// </summary>
    string _choiceButton;

    /// <summary>
    /// Static text sentence for the big button the bottom left
    /// </summary>
    string _newButton;

    /// <summary>
    /// Static text sentence of the create profile page
    /// </summary>
    string _createButton;

    /// <summary>
    /// Static title sentence
    /// </summary>
    string _titleText;

    /// <summary>
    /// Current scroll position
    /// </summary>
    int _currentScrollPos;

    /// <summary>
    /// Scroll total size ( in number of element displayed on screeen )
    /// </summary>
    int _sizeScroll;

    /// <summary>
    /// Static text sentence of the create profile page
    /// </summary>
    string _newProfileText;

    /// <summary>
    /// Current list of available profile
    /// </summary>
    IList<string> _allProfiles = new List<string>();

    /// <summary>
    /// For speacial caractere
    /// </summary>
    private char[] _badChars = { '&', '\n', '.', '/', '\\', '?' };

    /// <summary>
    /// For error gestion
    /// </summary>
    string _errorCreate = string.Empty;

    /// <summary>
    /// for gestion of the textfield
    /// </summary>
    bool _isEnterCreate;

    /// <summary>
    /// Is the delete confirmation popup displayed
    /// </summary>
    bool _showPopup;

    /// <summary>
    /// New profile name
    /// </summary>
    string _newProfile = string.Empty;

    /// <summary>
    /// Log the window mode only once
    /// </summary>
    private static bool _dbg = true;

    #endregion

    #region Layout marging
    //-----------------------------------------------------------
    // Layout
    //-----------------------------------------------------------
    /// <summary>
    /// marging in %
    /// </summary>
    public float _upMarging = 0.06f;
    /// <summary>
    /// marging in %
    /// </summary>
    public float _bottomMarging = 0.225f;
    /// <summary>
    /// Marging in %
    /// </summary>
    public float _maskScale = 0.12f;
    /// <summary>
    /// Intern mask marging
    /// </summary>
    public float _interMask = 0.28f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _profileTextHeight = 0.21f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _currentProfileHeight = 0.07f;
    /// <summary>
    /// In % in x axis
    /// </summary>
    public float _tabCurrentProfile = 0.09f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _profileListHeight = 0.33f;
    /// <summary>
    /// Scale in percent of window width
    /// </summary>
    public float _arrowScale = 0.06f;
    /// <summary>
    /// in % of window width
    /// </summary>
    public float _interButton = 0.07f;
    /// <summary>
    /// ibn % of window height
    /// </summary>
    public float _bottomDisplay = 0.05f;
    /// <summary>
    /// Scale in percent of window width
    /// </summary>
    public float[] _buttonScale = new float[] { 0.26f, 0.11f };
    /// <summary>
    /// Scale in percent of window width
    /// </summary>
    public float[] _quitScale = new float[] { 1.62f, 0.75f };
    /// <summary>
    /// Scale in percent of window width
    /// </summary>
    public float[] _quitButtonScale = new float[] { 0.2f, 0.2f };
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _errorHeight = 0.04f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _newProfileTextHeight = 0.17f;
    /// <summary>
    /// Scale in % in x
    /// </summary>
    public float _newProfileScale = 0.3f;
    /// <summary>
    /// Scale in % in x
    /// </summary>
    public float _profileInput = 0.45f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _facebookHeight = 0.265f;
    /// <summary>
    /// In % in x axis
    /// </summary>
    public float _bottomFacebook = 0.06f;
    /// <summary>
    /// Height in % in Y axis
    /// </summary>
    public float _inputHeight = 0.052f;

    #endregion

    #region Mono Behaviour

    /// <summary>
    /// initialize list of profile, skin, current profile and size of layouts elements relative to the window
    /// </summary>
    void Start()
    {
        PRIREREN.Logger.Log("ProfileWindow - Start!");

        // _skin must be set before the style lookups at the end of Start.
        _skin = _assetHolder.ProfileWindowSkin;

        _currentProfilText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_CURRENT);
        _profilAvailable = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_AVAILABLE);
        _titleText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_OPTION);
        _newProfileText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_NAME);
        _choiceButton = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_CHOICE);
        _newButton = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_NEW);
        _createButton = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_CREATE);


        PRIREREN.Logger.Log("Loading profiles...");

        // If loading fails, the list stays empty and the current profile stays null, so the create
        // view opens.
        try
        {
            _allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
            _currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();
        }
        catch (Exception)
        { }
        PRIREREN.Logger.Log("...done");
        PRIREREN.Logger.Log("Current profile: " + _currentProfile + " (" + _allProfiles.Count + ")");

        // if there is no profile
        _isCreateWindow = _isEnterCreate = (_currentProfile == null);

        // Height of one line of profile text, used as the row height of the list.
        float sizeProfile = _skin.GetStyle("DynamicText").CalcSize(new GUIContent("WWWWWW")).y;

        // Number of list rows that fit. A 512-high background and 24-pixel rows give 512 * 0.33 /
        // 24 = 7.04, truncated to 7.
        _sizeScroll = (int)(_skin.GetStyle("WindowChoice").normal.background.height * _profileListHeight / sizeProfile);

        allowDisplay();
    }

    /// <summary>
    /// Make the Profile window
    /// </summary>
    public override void DrawPRIRERENWindow()
    {
        // Static, so the mode is logged once for all instances, not once per window.
        if (_dbg)
        {
            PRIREREN.Logger.Log("_isCreateWindow: " + _isCreateWindow);
            _dbg = false;
        }

        if (_isCreateWindow)
        {
            // Fixed 512x273 window centred on screen. On a 1024x768 screen, left is 256 and top is
            // 247.5.
            _width = 512;
            _height = 273;
            _top = (Screen.height - _height) * 0.5f;
            _left = (Screen.width - _width) * 0.5f;

            _windowRect = new Rect(_left, _top, _width, _height);

            GUILayout.BeginArea(_windowRect, _skin.GetStyle("WindowCreate"));
            profileWindowCreate(0);
            GUILayout.EndArea();
        }
        else
        {
            _width = 512;
            _height = 512;
            _top = (Screen.height - _height) * 0.5f;
            _left = (Screen.width - _width) * 0.5f;

            _windowRect = new Rect(_left, _top, _width, _height);

            GUILayout.BeginArea(_windowRect, _skin.GetStyle("WindowChoice"));
            profileWindowDisplay(0);
            GUILayout.EndArea();
        }

        // delete confirmation popup
        if (_showPopup)
        {
            GUIStyle popupStyle = _skin.GetStyle("PopupWindow");
            float popupWidth = 400;
            float popupHeight = 256;
            float popupTop = (Screen.height - popupHeight) * 0.5f;
            float popupLeft = (Screen.width - popupWidth) * 0.5f;

            GUILayout.BeginArea(new Rect(popupLeft, popupTop, popupWidth, popupHeight), popupStyle);
            PopupDelete(0);
            GUILayout.EndArea();
        }
    }

    #endregion

    #region Window display

    /// <summary>
    /// profile window "part 1"
    /// </summary>
    /// <param name="id"></param>
    void profileWindowCreate(int id)
    {
        // Any key press clears the last creation error.
        if (Event.current.rawType == EventType.KeyDown) _errorCreate = string.Empty;

        GUILayout.BeginVertical();

        // title
        makeTitle();


        //---profile part
        GUILayout.BeginVertical(GUILayout.Height(_width * _newProfileTextHeight));

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        // left marging
        GUILayout.Space(_width * _tabCurrentProfile);

        // new profile text label
        GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
        GUILayout.FlexibleSpace();
        GUILayout.Label(_newProfileText, _skin.GetStyle("StaticText"), GUILayout.Width(_width * _newProfileScale));
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
        GUILayout.FlexibleSpace();

        // input for a new profile
        GUI.SetNextControlName("FocusMe");
        // Input is capped at 10 characters.
        string txtInput = GUILayout.TextField(_newProfile, 10, _skin.GetStyle("DynamicText"), GUILayout.Width(_width * _profileInput));
        // on ecrit le texte uniquement si n'y a pas de caractères speciaux
        if (txtInput.IndexOfAny(_badChars) < 0)
            _newProfile = txtInput;

        // Focus is requested only once after entering the view, so the user can move focus away
        // afterwards.
        if (_isEnterCreate)
        {
            _isEnterCreate = false;
            GUI.FocusControl("FocusMe");
        }
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        // error
        GUILayout.Label(_errorCreate, _skin.GetStyle("ErrorText"), GUILayout.Height(_width * _errorHeight));


        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        
        GUILayout.FlexibleSpace();

        GUILayoutOption[] bigScaleButton;

        float heightBut = _width * _buttonScale[1];
        float widthBut = _width * _buttonScale[0];

        bigScaleButton = new GUILayoutOption[] { GUILayout.Width(widthBut), GUILayout.Height(heightBut) };

        // new profile button
        if (_newProfile.Length < 1) GUI.enabled = false;
        if (GUILayout.Button(_createButton, _skin.GetStyle("Button2"), bigScaleButton) ||
            (GUI.enabled && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))))
        {
            // a nouvau profil
            try
            {

                // If saving the name throws, the window stays open and shows the localised error.
                PRIREREN.SaveManager.Instance.SetProfileName(_newProfile);
                closeWindow();
            }
            catch (Exception)
            {
                _errorCreate = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_ERROR);

            }
        }

        // Restored so the controls drawn after this one are not disabled.
        GUI.enabled = true;

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.Space(_width * _bottomFacebook);

        GUILayout.EndVertical();

        // close button
        if (_allProfiles.Count != 0 && GUI.Button(new Rect(_height * _quitScale[0], _height * _quitScale[1], _height * _quitButtonScale[0], _height * _quitButtonScale[1]), string.Empty, _skin.GetStyle("Close")))
        {
            // Switching back reloads from SaveManager; the typed name is not saved.
            _currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();
            _allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
            _isCreateWindow = false;
        }
    }

    /// <summary>
    /// Title of both window parts: the title text centred under the top marging.
    /// </summary>
    void makeTitle()
    {
        GUILayout.Space(_height * _upMarging);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(_titleText, _skin.GetStyle("StaticText"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// profile window "part 2"
    /// </summary>
    /// <param name="id"></param>
    void profileWindowDisplay(int id)
    {
        // Main layout window
        GUILayoutOption[] mainLayout = new GUILayoutOption[] { GUILayout.Width(_width), GUILayout.Height(_height) };
        GUILayout.BeginVertical(mainLayout);

        // title
        makeTitle();


        //---displaying part
        GUILayout.BeginVertical(GUILayout.Height(_width * _profileTextHeight));
        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        // left marging
        GUILayout.Space(_width * _tabCurrentProfile);

        // current profile text label
        GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
        GUILayout.FlexibleSpace();
        GUILayout.Label(_currentProfilText, _skin.GetStyle("StaticText"));
        GUILayout.EndVertical();

        // marging
        GUILayout.Space(_width * 0.03f);

        // currentprofile
        GUILayout.BeginVertical(GUILayout.Height(_height * _currentProfileHeight));
        GUILayout.FlexibleSpace();
        // Shows the saved profile. _currentProfile is only the selection in the list below.
        GUILayout.Label(PRIREREN.SaveManager.Instance.GetProfileName(), _skin.GetStyle("DynamicText"));
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        // left marging
        GUILayout.Space(_width * _tabCurrentProfile);

        // "profile available" text label
        GUILayout.Label(_profilAvailable, _skin.GetStyle("StaticText"));

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        // List of available profiles.
        displayAvailableProfiles();

        GUILayout.BeginHorizontal();

        float heightBut = _width * _buttonScale[1];
        float widthBut = _width * _buttonScale[0];

        GUILayoutOption[] bigScaleButton = new GUILayoutOption[] { GUILayout.Width(widthBut), GUILayout.Height(heightBut) };

        GUILayout.FlexibleSpace();
        // left button
        GUILayout.BeginVertical(GUILayout.Height(_width * _bottomMarging));

        GUILayout.FlexibleSpace();
        if (GUILayout.Button(_newButton, _skin.GetStyle("Button1"), bigScaleButton))
        {
            // The create view opens with an empty name and a focused field.
            _newProfile = string.Empty;
            _isCreateWindow = true;
            _isEnterCreate = true;
        }
        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.Space(_width * _interButton);

        // chose button
        if (_currentProfile == null) GUI.enabled = false;
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(_choiceButton, _skin.GetStyle("Button2"), bigScaleButton))
        {
            // choisir profil
            try
            {
                // On failure the window stays open and nothing is shown.
                PRIREREN.SaveManager.Instance.SetProfileName(_currentProfile);
                closeWindow();
            }
            catch (Exception) { }
        }
        GUILayout.FlexibleSpace();
        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.Space(_width * _interButton * 0.4f);

        // delete button
        GUILayout.BeginVertical(GUILayout.Height(_width * _bottomMarging));

        GUILayout.FlexibleSpace();

        if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PROFIL_DELETE), _skin.GetStyle("Button1"), bigScaleButton))
        {
            _showPopup = true;
        }

        GUILayout.FlexibleSpace();
        GUILayout.FlexibleSpace();
        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.Space(_width * _interButton * 0.6f);
        GUI.enabled = true;

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();


        GUILayout.EndVertical();
    }

    /// <summary>
    /// Popup confirmation delete.
    /// </summary>
    /// <param name="id"></param>
    void PopupDelete(int id)
    {
        GUILayout.BeginVertical();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_SAVE_DESTRUCTION_CONFIRMATION), _skin.GetStyle("DynamicText"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Names the profile selected in the list, which is the one deleted.
        GUILayout.Label(_currentProfile, _skin.GetStyle("DynamicText"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ProfileDeleteAll), _skin.GetStyle("DynamicText"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        float heightBut = _width * _buttonScale[1];
        float widthBut = _width * _buttonScale[0];

        if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_YES), _skin.GetStyle("Button1"), GUILayout.Width(widthBut), GUILayout.Height(heightBut)))
        {
            // supprimer profil
            try
            {
                // The list and selection are reloaded afterwards, even when the deletion throws.
                PRIREREN.SaveManager.Instance.DeleteProfileName(_currentProfile);

            }
            catch (Exception)
            { }
            _allProfiles = PRIREREN.SaveManager.Instance.GetAllProfileNames();
            _currentProfile = PRIREREN.SaveManager.Instance.GetProfileName();

            _showPopup = false;
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_CANCEL), _skin.GetStyle("Button2"), GUILayout.Width(widthBut), GUILayout.Height(heightBut)))
        {
            _showPopup = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();


        GUILayout.EndVertical();
    }

    #endregion

    #region Private methods

    void displayAvailableProfiles()
    {
        GUILayout.BeginHorizontal(GUILayout.Height(_width * _profileListHeight));

        // left marging
        GUILayout.Space(_width * _tabCurrentProfile * 1.1f);
        GUILayout.BeginVertical();

        GUILayout.FlexibleSpace();

        // display each profile
        for (int i = _currentScrollPos; i < _currentScrollPos + _sizeScroll; i++)
        {
            // Slots past the end of the list become flexible space, so the arrows keep their
            // place.
            if (i >= _allProfiles.Count) { GUILayout.FlexibleSpace(); continue; }

            GUILayout.BeginHorizontal();
            // A click selects that profile. The toggle of the selected row returns true every
            // frame and reassigns the same name.
            if (GUILayout.Toggle(_currentProfile == _allProfiles[i], _allProfiles[i], _skin.GetStyle("DynamicText"))) _currentProfile = _allProfiles[i];

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();
        }


        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        // up arrow
        GUILayout.BeginVertical();

        // change height
        float heightArrow = _width * _arrowScale;
        // Arrow width keeps the texture's aspect ratio at a height of 6% of the window width,
        // 30.72 at a width of 512.
        float widthArrow = heightArrow * _skin.GetStyle("UpArrow").normal.background.width / _skin.GetStyle("UpArrow").normal.background.height;

        GUILayoutOption[] layoutArrow = new GUILayoutOption[] { GUILayout.Width(widthArrow), GUILayout.Height(heightArrow) };

        // Disabled at the top. It is drawn as a toggle so that it keeps its size and place.
        if (_currentScrollPos <= 0)
        {
            GUILayout.Toggle(true, string.Empty, _skin.GetStyle("UpArrowDisabled"), layoutArrow);
        }
        else
            if (GUILayout.Button(string.Empty, _skin.GetStyle("UpArrow"), layoutArrow))
            _currentScrollPos--;

        GUILayout.FlexibleSpace();

        // down arrow
        if (_currentScrollPos + _sizeScroll >= _allProfiles.Count)
            GUILayout.Toggle(true, string.Empty, _skin.GetStyle("DownArrowDisabled"), layoutArrow);
        else
            if (GUILayout.Button(string.Empty, _skin.GetStyle("DownArrow"), layoutArrow))
            _currentScrollPos++;

        GUILayout.EndVertical();
        GUILayout.Space(_height * _tabCurrentProfile);

        GUILayout.EndHorizontal();
    }


    #endregion
}
