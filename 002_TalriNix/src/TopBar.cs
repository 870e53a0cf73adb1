using System.Text;
// allows asecc to the scenario event for the winning/losing action
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

/// <summary>
/// Represents the topbar button showing the four last elements of the player's panel
/// </summary>
public class TopBar : MonoBehaviour
{
	// size of the button
	private float _top;
	private float _left;
	private float _width;
	private float _height;

    public float[] _buttonPos = new float[] { 1.10f, 0.83f};

	//rules stuff
	private BoardRulesManager _boardRulesManager;
	private BoardGameManager _boardGameManager;
	private UserMenuWindow _userMenuWindow;
	private AssetHolder _assetHolder;
	private GUIManager gui_manager_;

	private FingerMouse finger_mouse_;

	// Use this for initialization
	void Start () 
	{
		// Needs a GUIManager object in the scene; Update uses it without a null check.
		gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		finger_mouse_ = FindObjectOfType(typeof(FingerMouse)) as FingerMouse;

		// get a pointer on the boardgameManager
		_boardGameManager = GetComponent<BoardGameManager>();
		// Requires a BoardGameManager on the same object.
		_boardRulesManager = _boardGameManager.RulesManager;
		
		// retrieve the asset holder
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;

		_width = 689f;
		_height = 136f;
		_top = 0f;
		
	}

	public bool showing()
	{
		// Counts as showing while either menu window component is present on this object.
		return (gameObject.GetComponent<UserMenuWindow>() != null || gameObject.GetComponent<ParametersWindow>() != null);
	}
	
	
	public void showUserMenuWindow()
	{
		// user menu pane : create it only if there is no other immanence of it : From the window ZManager 
		if(_userMenuWindow == null && _boardGameManager.GetComponents<UserMenuWindow>().Length == 0)
		{
			// Save is always allowed when play authorizations are zero.
			bool always_authorize_save = _boardGameManager.PlayAuthorizations == 0 ? true : false;
			_userMenuWindow = gameObject.AddComponent<UserMenuWindow>();
			_userMenuWindow.SetSaveAuthorization (always_authorize_save, true);
		}
		if(finger_mouse_)
		{
			// Blocks board input under the bar's area while the menu opens.
			finger_mouse_.PushForbiddenRect(new Rect(_left,_top,_width,_height));
		}
	}

	// Update is called once per frame
	void Update () 
	{
        gui_manager_.updateMoney(_boardRulesManager.GetCurrentPlayer().CurrentMoney.ToString());
		// For a CPU player the score slot shows the localized civilization name instead of a
		// number.
		gui_manager_.updateScores(_boardRulesManager.GetCurrentPlayer().CPUDriven ? LocalizationManager.Instance.GetString(_boardRulesManager.GetCurrentPlayer().Civilization + "/Name") : GameSingleton.Instance.Score + "");
		// The region count is shown out of a fixed 60.
		gui_manager_.updateRegions(_boardRulesManager.GetOwnedRegionsNumberForPlayer(_boardRulesManager.GetCurrentPlayer()) + "/60");
	}


}
