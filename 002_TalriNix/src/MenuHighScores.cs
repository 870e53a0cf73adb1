/*
 * Draws the high-score screen with GUILayout. The layout has a title between a column texture and
 * its mirror image, a table box for mission or fight scores, two toggles that pick the pane, and a
 * back button to the main menu. Awake must run first: it finds the HighScoresAssetHolder, sets the
 * column widths and starts on the mission entries. Start then normalises the skin from that holder
 * and loads the localized texts. _fightPane, _entries and _currentBox change together, and
 * displayBox uses the pane index for headers, widths and column choice. Sizes scale with
 * Screen.height.
 */
using UnityEngine;
using PRIREREN;

public class MenuHighScores : MonoBehaviour
{
	private string _titleText;
	
	public float _titleScale = 0.5f;
	
	
	/// <summary>
	/// Indexed [pane][column]. Pane 0 (mission) has five columns and pane 1 (fight) has four, so
	/// the texts and _columnSize must match in length.
	/// </summary>
	private string[][] _columnText;
	private float[][] _columnSize;
	
	public float _interColumn = 0.051f;
	public float _interTitleColumn = 0.07f;
	
	public float _columScale = 0.17f;
	
	private string[] _buttonText;
	public float _buttonScale = 0.3f;
	
	public float _quitScale = 0.63f;	
	
	private GUISkin _skin;
	
	private CurrentBox _currentBox;
	
	private bool _fightPane;
	
	private HighScoresAssetHolder _assetHolder;
	
	private HighScores.ScoreEntry[] _entries;

	/// <summary>
	/// Pairs the box texture, used for its aspect ratio, with the style name that draws the box.
	/// </summary>
	private struct CurrentBox
	{
		public Texture _texture;
		public string _style;
	}
	
	void Start()
	{
		GeneralSkin norm = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
		// Relies on _assetHolder, which is set in Awake; Unity runs Awake before Start.
		_skin = norm.NormalizeSkin(_assetHolder.HighScoresSkin);
		
		_titleText = LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_TITLE);
		
		_columnText = new string[][] {
			new string[5] { 
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_NATION),
				LocalizationManager.Instance.GetString(LocalizationID.ID_NAME),
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_DIFFICULTY),
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_MISSION),
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_SCORE)
			},
			new string[4] { 
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_NATION),
				LocalizationManager.Instance.GetString(LocalizationID.ID_NAME),
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_BUDGET),
				LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_SCORE)
			}
		};
		
		_buttonText = new string[2] {
			LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_BUTTON_MISSION),
			LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_HIGHSCORES_BUTTON_FIGHT)
		};
	}
	
	void Awake()
	{
		_assetHolder = FindObjectOfType(typeof(HighScoresAssetHolder)) as HighScoresAssetHolder;
		
		// Widths are fractions of the screen height. At 768 px the nation column is 0.2*768 ≈ 154
		// px.
		_columnSize = new float[][] {
			new float[] {0.200f, 0.155f, 0.230f, 0.37f, 0.180f},
			new float[] {0.230f, 0.160f, 0.230f, 0.245f}
		};
		
		_entries = SaveManager.Instance.HighScores.MissionEntries;
		
		_fightPane = false;
		_currentBox._texture = _assetHolder.HiBox;
		_currentBox._style = "MissionBox_D56";
	}
	
	/// <summary>
	/// These delegates let one routine draw any column by taking its text or texture from each
	/// entry.
	/// </summary>
	private delegate string MemberHandler(HighScores.ScoreEntry entry);
	
	private delegate Texture TextureHandler(HighScores.ScoreEntry entry);
	
	private void displayColumn(MemberHandler handler, float columnSize)
	{		
		GUILayout.BeginVertical();
			// One row per entry, each _interColumn of the height tall (≈39 px at 768). Every
			// column has the same row count and row height, which keeps the rows aligned.
			foreach(HighScores.ScoreEntry entry in _entries)
			{
				GUILayoutOption[] options = new GUILayoutOption[] {
					GUILayout.Width(columnSize * Screen.height),
					GUILayout.Height(_interColumn * Screen.height)};
				
				GUILayout.Label(handler(entry), GUI.skin.GetStyle("TextBox_D14"), options);
			}
		GUILayout.EndVertical();
	}
	
	private void displayColumnTexture(TextureHandler handler, float columnSize)
	{
		GUILayout.BeginVertical();
			foreach(HighScores.ScoreEntry entry in _entries)
			{
				GUILayoutOption[] options = new GUILayoutOption[] {
					GUILayout.Width(columnSize * Screen.height),
					GUILayout.Height(_interColumn * Screen.height)};
				
				GUILayout.Label(handler(entry), GUI.skin.GetStyle("ImageBox_D20"), options);
			}
		GUILayout.EndVertical();
	}
	
	void displayBox(int type)
	{
		// Flexible spaces on all sides centre the header and table inside the box.
		GUILayout.FlexibleSpace();
				
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			for(int i = 0; i < _columnText[type].Length; ++i)
			{
				GUILayoutOption[] options = new GUILayoutOption[] {
					GUILayout.Width(_columnSize[type][i] * Screen.height),
					GUILayout.Height(_interTitleColumn * Screen.height)};
				
				GUILayout.Label(_columnText[type][i], GUI.skin.GetStyle("TitleTextBox_D18"), options);
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			
			// The columns follow the header: the civilization's banner, then the name.
			displayColumnTexture(delegate(HighScores.ScoreEntry x) { 
			                     	// The banner is picked by the civilization's integer value.
			                     	return _assetHolder.CivBannerTex[(int)x.Civilization]; }, 
			                     _columnSize[type][0]);
			displayColumn(delegate(HighScores.ScoreEntry x){ return x.PlayerName; },
		        	_columnSize[type][1]);
			if(type == 0) 
			{
				displayColumnTexture(delegate(HighScores.ScoreEntry x) 
				                      	{ return _assetHolder.Difficulty[(int)x.Difficulty]; }, 
				                      _columnSize[type][2]);
				displayColumn(delegate(HighScores.ScoreEntry x)
				              	{ return LocalizationManager.Instance
				              					.GetString(x.MissionLocalizationID); },
				              _columnSize[type][3]);
				displayColumn(delegate(HighScores.ScoreEntry x) 
				              	{ return x.Score.ToString(); }, _columnSize[type][4]);
			}
			else
			{
				// The fight pane shows a Money texture picked by the entry's Difficulty value,
				// under the budget header.
				displayColumnTexture(delegate(HighScores.ScoreEntry x) 
				                     	{ return _assetHolder.Money[(int)x.Difficulty]; }, 
				                     _columnSize[type][2]);
				displayColumn(delegate(HighScores.ScoreEntry x) 
				              	{ return x.Score.ToString(); }, _columnSize[type][3]);
			
			}
			
			GUILayout.FlexibleSpace();
			
		GUILayout.EndHorizontal();
			
		GUILayout.FlexibleSpace();
	
	}
	
	void OnGUI()
	{	
		// The skin is set on every call because GUI.skin applies only to the current OnGUI pass.
		GUI.skin = _skin;
		
		// The box height is height/1.55, which is 495 at 768 px. Its width follows the texture's
		// aspect ratio.
		int boxVertSize = (int)(Screen.height / 1.55f);
		
		GUILayout.BeginArea(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height));
		
		GUILayout.Space(Screen.height * 0.01f);
		
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal(GUILayout.Height(_columScale * Screen.height));
		
			GUILayout.FlexibleSpace();
			
			GUILayoutOption[] options = new GUILayoutOption[] {
				GUILayout.Width(_columScale * Screen.height * _assetHolder.Column.width / 
					_assetHolder.Column.height),
				GUILayout.Height(_columScale * Screen.height)
			};
				
			// An empty label reserves the space, and GetLastRect gives the rectangle to draw the
			// texture into.
			GUILayout.Label(string.Empty, options);
			GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.Column);
	
				GUILayout.BeginVertical();
				
					GUILayout.FlexibleSpace();
			
					GUILayout.Label(_titleText, GUI.skin.GetStyle("LabelTitle_D56"), 
				                GUILayout.Width(Screen.height * _titleScale));
					GUILayout.FlexibleSpace();
					
				GUILayout.EndVertical();
			
			GUILayout.Label(string.Empty, options);
			Rect tempRect = GUILayoutUtility.GetLastRect();
			// Shifting x by the width and negating the width makes DrawTexture draw the column
			// mirrored.
			tempRect.x += tempRect.width;
			tempRect.width = tempRect.width * -1;
			GUI.DrawTexture(tempRect, _assetHolder.Column);
			
			GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();			
		GUILayout.BeginHorizontal();
			
			// Looked up on every call, so a "BGScore" object with a GUITexture must exist. Its
			// texture follows the pane: 0 for mission, 1 for fight.
			GameObject bgScore = GameObject.Find("BGScore");
			
			GUITexture tex = bgScore.GetComponent("GUITexture") as GUITexture;
			
			tex.texture = _assetHolder.Background[((_fightPane) ? 1 : 0)];
			
			GUILayout.FlexibleSpace();
			
			// Integer width from the aspect ratio. For example, an 800x600 texture at height 495
			// gives 660.
			int boxHorSize = boxVertSize * _currentBox._texture.width / _currentBox._texture.height;
			
			options = new GUILayoutOption[]
			{
				GUILayout.Width(boxHorSize), GUILayout.Height(boxVertSize)
			};
			
			GUILayout.BeginVertical(GUI.skin.GetStyle(_currentBox._style), options);
			
				displayBox(_fightPane?1:0);
				
			GUILayout.EndVertical();
			
			GUILayout.FlexibleSpace();
			
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
	
		float buttonSize = Screen.height * _buttonScale;
		options = new GUILayoutOption[]{
			GUILayout.Width(buttonSize), 
			GUILayout.Height(buttonSize * _assetHolder.MissionDisable.height / 
				_assetHolder.MissionDisable.width)
		};
		
			GUILayout.FlexibleSpace();
		
			// Each toggle shows as on for the active pane and returns true while that pane stays
			// active, so the active branch reassigns the same values every frame. Clicking the
			// active toggle returns false and changes nothing, so one pane is always selected.
			if(GUILayout.Toggle(_fightPane? false : true, _buttonText[0], 
				GUI.skin.GetStyle("MissionButton_D28"), options))
			{
				_entries = SaveManager.Instance.HighScores.MissionEntries;
				_currentBox._style = "MissionBox_D56";
				_currentBox._texture = _assetHolder.HiBox;
				_fightPane = false;
			}
			
			GUILayout.Space(Screen.height * 0.1f);
		
			if(GUILayout.Toggle(_fightPane, _buttonText[1], GUI.skin.GetStyle("FightButton_D28"), options))
			{
				_entries = SaveManager.Instance.HighScores.CombatEntries;
				_currentBox._style = "FightBox";
				_currentBox._texture = _assetHolder.HiFightBox;
				_fightPane = true;
			}		
			
			GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea();
		
		// The back button's height scales from 91 px at 768, and its width keeps a 98:91 ratio. At
		// 1080 that gives 127 by about 136.
		int qHeight = 91 * Screen.height / 768;
		
		buttonSize = 98f  * qHeight / 91;
		
		// Placed _quitScale screen heights left of centre, with a 10% margin below.
		if(GUI.Button(new Rect(Screen.width * 0.5f - Screen.height * _quitScale, 
		                       Screen.height - qHeight*1.1f, buttonSize, qHeight),
			string.Empty, GUI.skin.GetStyle("BackButton_D56")))
			{
				GameSingleton.Instance.GotoMainMenu();
			}
	}
}
