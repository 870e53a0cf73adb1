/*
 * Draws the trophy screen with Unity's immediate-mode GUI: a title flanked by an image and its
 * mirror, five category tabs, a two-by-four grid of trophies for the chosen tab, and a back button
 * to the main menu. Awake hooks the save system's unlock event, finds the asset holder and reads
 * localized text. Start then builds the skin from that asset holder, so it relies on Awake having
 * run first. Each OnGUI pass lays out the sections top to bottom, and the selected tab index is
 * the state they share, choosing which eight trophies the grid shows.
 */
using UnityEngine;
using PRIREREN;

public class MenuTrophies: MonoBehaviour {
	private TrophiesAssetHolder	_assetHolder;
	private GUISkin				_skin;
	private int					_currentToggle;
	private string				_titleText;
	private LocalizationID[]	_toggleText;

	private void Awake() {
		if (Application.isEditor) {
			if (SaveManager.Instance.GetProfileName() == null) {
				SaveManager.Instance.SetProfileName("STD");
			}
		}
		SaveManager.Instance.Trophies.TrophyUnlocked += new Trophies.TrophyUnlockedHandler(onTrophyUnlocked);
		_assetHolder = FindObjectOfType(typeof(TrophiesAssetHolder)) as TrophiesAssetHolder;
		_titleText   = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_ACHIEVEMENTS);
		_toggleText  = new LocalizationID[] { LocalizationID.ID_MENU_TROPHIES_TOGGLE_1, LocalizationID.ID_MENU_TROPHIES_TOGGLE_2, LocalizationID.ID_MENU_TROPHIES_TOGGLE_3,
											  LocalizationID.ID_MENU_TROPHIES_TOGGLE_4, LocalizationID.ID_MENU_TROPHIES_TOGGLE_5};
	}
	
	private void Start() {
		GeneralSkin scriptSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;	
		_skin = scriptSkin.NormalizeSkin(_assetHolder.MenuTrophiesSkin);
	}
	
	/// <summary>
	/// These layout sizes are fractions of Screen.height, widths included, so the menu scales with
	/// screen height; the public ones can be tuned in the Unity inspector.
	/// </summary>
	public float	_topMarging		= 0.03f;
	public float	_titleHeight	= 0.12f;
	public float	_titleWidth		= 0.5f;
	private float	_bottomTitle	= 0.029f;
	private float	_toggleHeight	= 0.098f;
	private float	_bottomToggle	= 0.045f;
	public float	_interTrophy	= 0.023f;
	public float	_leftTrophies	= 0.028f;
	public float	_trophyHeight	= 0.305f;
	public float	_trophyWidth	= 0.26f;
	public float	_trophyScale	= 0.18f;
	public float	_trophyTitleHeight		= 0.01f;
	public float	_trophyDescHeight		= 0.1f;
	public float	_bottomMarging	= 0.04f;
	
	void OnDisable () {
		SaveManager.Instance.Trophies.TrophyUnlocked -= new Trophies.TrophyUnlockedHandler(onTrophyUnlocked);
	}

	void onTrophyUnlocked(int id) {
		// Reuses the window component on this object when one exists, otherwise adds one, so
		// repeated unlocks do not stack components.
		var script = gameObject.GetComponent<TrophyUnlockedWindow>() ?? gameObject.AddComponent<TrophyUnlockedWindow>();
		script.DisplayTrophy(id);
	}
	
	public string	_definition		= "definition";
	
	private bool	_cheatInterface	= false;
	private string	_cheatString	= null;
	
	void OnGUI() {
		GUI.skin = _skin;
		
		// Check debug cheat keys
		if (BuildInfo.DebugCheatCodes && (Event.current.rawType == EventType.KeyDown) && (Event.current.character != 0)) {
			// _cheatString starts null and appending a char to null yields a one-character string;
			// only the last eight typed characters are kept, so the phrase matches whatever was
			// typed before it.
			_cheatString += Event.current.character;
			_cheatString = _cheatString.Substring(Mathf.Max(0, _cheatString.Length - 8));
			if (_cheatString == @"debugkey") {
				_cheatInterface = !_cheatInterface;
				// Returning here skips drawing for the event that completed the phrase.
				return;
			}
		}
		
		GUILayout.BeginArea(new Rect(0.0f, 0.0f, Screen.width, Screen.height));
		GUILayout.BeginVertical();
		{
			GUILayout.Space(Screen.height * _topMarging);
			MakeTitle();
			GUILayout.Space(Screen.height * _bottomTitle);
			MakeToggle();
			GUILayout.Space(Screen.height * _bottomToggle);
			MakeTrophies();
			GUILayout.Space(Screen.height * _bottomMarging);
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
		makeBackButton();
	}
	
	private void MakeTitle() {
		GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * _titleHeight));
		{
			GUILayout.FlexibleSpace();
			float fWidth = getWidthRatio(_assetHolder.TitleAmphore, Screen.height * _titleHeight);
			GUILayoutOption[] options = { GUILayout.Width(fWidth), GUILayout.Height(Screen.height * _titleHeight) };
			// The empty label only reserves layout space; the texture is then drawn into the
			// rectangle it was given.
			GUILayout.Label(string.Empty, options);
			GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.TitleAmphore);
			GUILayout.BeginVertical();
			{
				GUILayout.FlexibleSpace();
				GUILayout.Label(_titleText, GUI.skin.GetStyle("Title_D56"), GUILayout.Width(Screen.height * _titleWidth), GUILayout.Height(Screen.height * _titleHeight));
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndVertical();
			GUILayout.Label(string.Empty, options);
			Rect rectLabel = GUILayoutUtility.GetLastRect();
			// Moving x to the right edge and negating the width draws the same image mirrored
			// horizontally on the other side of the title.
			rectLabel.x += rectLabel.width;
			rectLabel.width *= -1;
			GUI.DrawTexture(rectLabel, _assetHolder.TitleAmphore);
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// Width that keeps the texture's aspect ratio at the given height: a 200 by 100 texture at
	/// height 50 gives 100.
	/// </summary>
	private float getWidthRatio(Texture texture, float height) {
		return height * texture.width / texture.height;
	}
	
	private void MakeToggle() {
		GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * _toggleHeight));
		{
			GUILayout.FlexibleSpace();
			float	fHeight = Screen.height * _toggleHeight;
			// Tabs keep a 256:104 aspect; on a 768-pixel-high screen the height is about 75.3 and
			// the width about 185.3.
			float	fWidth  = fHeight * 256f / 104f;
			GUILayoutOption[] options = { GUILayout.Width(fWidth), GUILayout.Height(fHeight) };
			for (int i = 0; i < 5; ++i) {
				bool bToggle = GUILayout.Toggle(_currentToggle == i, LocalizationManager.Instance.GetString(_toggleText[i]), GUI.skin.GetStyle("Toggle" + (i + 1) + "_D16"), options);
				// Clicking the active tab makes Toggle return false, but _currentToggle is left
				// unchanged, so that tab stays selected.
				if (bToggle) {
					_currentToggle = i;
				}
			}
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndHorizontal();
	}
	
	private void MakeTrophies() {
		GUILayout.BeginVertical();
		{
			for (int j = 0; j < 2; ++j) {
				GUILayout.BeginHorizontal(GUILayout.Height(Screen.height * _trophyHeight));
				{
					GUILayout.FlexibleSpace();
					GUILayout.Space(Screen.height * _leftTrophies);
					for (int i = 0; i < 4; ++i) {	
						GUILayout.Space(Screen.height * _interTrophy);
						// Trophy ids are zero-based: tab 2, row 1, column 3 gives 2*8+4+3 = 23,
						// shown as trophy 24.
						MakeOneTrophy(_currentToggle * 8 + j * 4 + i);
						GUILayout.Space(Screen.height * _interTrophy);
					}
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
			}
		}
		GUILayout.EndVertical();
	}
	
	private void MakeOneTrophy(int id) {
		// Resource names, unlock checks and localization keys all use id + 1.
		Texture usedTexture		= Resources.Load("Trophies/Trophy" + (id + 1)) as Texture;
		Texture grayscaleTexture= Resources.Load("Trophies/Trophy" + (id + 1) + "_Grayscale") as Texture;
		float fHeight			= Screen.height * _trophyHeight;
		float fWidth			= Screen.height * _trophyWidth;
		GUILayoutOption[] options = { GUILayout.Width   (fWidth), GUILayout.Height(fHeight)	};
		GUILayout.BeginVertical(options);
		{
			fHeight				= Screen.height * _trophyScale;
			fWidth 				= getWidthRatio(usedTexture, fHeight);
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				bool bUnlocked	= SaveManager.Instance.Trophies.IsUnlocked(id + 1);
				if (bUnlocked) {
					GUILayout.Label(usedTexture,		GUILayout.Width(fWidth),	GUILayout.Height(fHeight)	);
				} else {
					GUILayout.Label(grayscaleTexture,	GUILayout.Width(fWidth),	GUILayout.Height(fHeight)	);
				}
				if (BuildInfo.DebugCheatCodes && _cheatInterface) {
					Rect r = GUILayoutUtility.GetLastRect();
					// The debug button covers the top-left part of the trophy image, a quarter of
					// its height and half of its width.
					r.height /= 4;
					r.width  /= 2;
					if (GUI.Button(r, bUnlocked ? "Lock" : "Unlock")) {
						// Passes the trophy's current unlock state, matching the Lock or Unlock
						// label shown.
						SaveManager.Instance.Trophies.DebugSetLock(id + 1, bUnlocked);
					}
				}
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			// GUI.enabled is saved and restored so a locked trophy's name and description draw
			// dimmed without disabling the controls drawn after them.
			bool backup = GUI.enabled;
			GUI.enabled = SaveManager.Instance.Trophies.IsUnlocked(id + 1);
			GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + (id + 1) + "/Name"), GUI.skin.GetStyle("TrophyName_D16"),
							GUILayout.Width(Screen.height * _trophyWidth), GUILayout.Height(Screen.height * _trophyTitleHeight));
			GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + (id + 1) + "/Description"), GUI.skin.GetStyle("TrophyDefinition_UDT"),
				GUILayout.Width(Screen.height * _trophyWidth), GUILayout.Height(Screen.height * _trophyDescHeight));
			GUI.enabled = backup;
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}
	
	public float	_quitWidth = 0.67f;
	
	private void makeBackButton() {
		// Computed in integer arithmetic before becoming a float, so it truncates: a
		// 1080-pixel-high screen gives 127, not about 128.
		float	fHeight = 91 * Screen.height / 768;	
		float	fWidth  = 98 * fHeight / 91;	
		// The button sits left of centre by _quitWidth screen heights, and its bottom edge is a
		// tenth of its height above the screen bottom.
		if (GUI.Button(
			new Rect(Screen.width * .5f - Screen.height * _quitWidth, Screen.height - fHeight * 1.1f, fWidth, fHeight),
			string.Empty, GUI.skin.GetStyle("BackButton")))
		{	
			GameSingleton.Instance.GotoMainMenu();	
		}
	}
}
