/*
 * Shows the mission victory screen, placed vertically by AScroll. It holds a splash picture, the
 * victory text, main and annex goals with scores, a button that submits the total score online, a
 * leaderboard button, and a next button that leaves for the campaign menu. SetDefinition must
 * supply the definition before the first draw, since the layout reads it. Submitting hides the
 * window through gui_active_; the score callbacks then open a user records window and from it a
 * global ranking window, each turning gui_active_ back on when closed, and a failed request turns
 * it back on directly.
 */
using UnityEngine;
using System.Collections.Generic;

using TalriNix.SDK;
using TalriNix.SDK.Components;
using PRIREREN.Enums;

public class MissionClearedWindow : PRIRERENWindow
{
	private PRIREREN.Scenarii.Scenario.MissionClearedWindowDefinition _definition;
	private bool _hasBeenRegistered = false;
	private int _associatedOFLeaderBoard;
	
	/// <summary>
	/// These layout fractions set the content row height, the text column width and the goal row
	/// height, each as a fraction of _height. As public fields they can be set per instance in the
	/// Unity inspector.
	/// </summary>
	public float _heightContent = 0.81f;
	public float _textWidth = 0.87f;
	public float _goalHeight = 0.08f;
	
	
	private float scale_ = 1f;
	private bool gui_active_ = true; // specified if any windows overlays MissionClearedWindow
	private AScroll scroller_;
	
	public MissionClearedWindow()
	{
	}
	
	void Start ()
	{
		_skin = _assetHolder.MissionClearedWindowSkin;
        if (Screen.width > 1900) 
		{
			scale_ = 2.1f;
			AFontHelper.scale_factor = 16;
		}
		else if (Screen.width > 1600) 
		{
       		scale_ = 1.6f;
			AFontHelper.scale_factor = 8;
		}
		else if (Screen.width > 1400) 
		{
			scale_ = 1.4f;
			AFontHelper.scale_factor = 4;
		}
		else if (Screen.width > 900) 
		{
			scale_ = 1.2f;
			AFontHelper.scale_factor = 1;
		}
		else
		{
			scale_ = 1.1f;
			AFontHelper.scale_factor = 0;
		}
		
		// A 1280-pixel-wide screen lands in the over-900 band with scale 1.2, giving an 840 by
		// 580.8 window.
		_width = 700 * scale_;
		_height = 484 * scale_;
		
		scroller_ = new AScroll();
		
		// The vertical position comes from AScroll: init gives the starting top, and each draw
		// replaces it with the value from update.
		_top = scroller_.init(_height);
		_left = (Screen.width - _width) / 2;
		
		allowDisplay();
		
		// The SDK core component is enabled only when an object named SDKCoreObj exists in the
		// scene.
		GameObject sdk_obj = GameObject.Find("SDKCoreObj");
		if (sdk_obj != null)
		{
			CoreCmp cmp = ((CoreCmp)sdk_obj.GetComponent<CoreCmp>());
			cmp.set_enabled(true);
		}
	}
	
	public override void DrawPRIRERENWindow()
	{
		// While a records window is open, the whole victory screen, buttons included, is skipped.
		if (!gui_active_)
			return;
		
		_top = scroller_.update();
		
		if (Screen.width > 1900) 
			AFontHelper.scale_factor = 16;
		else if (Screen.width > 1600) 
			AFontHelper.scale_factor = 8;
		else if (Screen.width > 1400) 
			AFontHelper.scale_factor = 4;
		else if (Screen.width > 900) 
			AFontHelper.scale_factor = 1;
		else
			AFontHelper.scale_factor = 0;
		
		GUI.skin = _skin;
		
		GUILayout.BeginArea(new Rect(_left, _top, _width, _height));
		{
			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/MissionClearedWindow/Wallpaper") as Texture);
			missionClearedWindowDisplay(0);
		}
		GUILayout.EndArea();
	}
	
	private void missionClearedWindowDisplay(int id)
	{
		
		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();
			
			
			
			
			float splashHeight;
			float splashWidth;
			
			GUILayout.BeginHorizontal(GUILayout.Height(_height * _heightContent));
			{
				GUILayout.FlexibleSpace();
				
				Texture splashImage = Resources.Load(_definition.SplashPicturePath) as Texture;
				
				// The splash width equals the row height and its height follows a 500:254 ratio.
				// For a 580.8-high window it is 470.4 by about 239, and its x is then forced to
				// 0.0939 of the height whatever the layout chose.
				splashWidth = _height * _heightContent;
				splashHeight = splashWidth * 254 / 500;
				Rect splashRect = GUILayoutUtility.GetRect(splashWidth,splashHeight);
				splashRect.x = _height * 0.09391434f;
				GUI.DrawTexture(splashRect, splashImage);
				
				// The online button uses absolute rects outside the layout flow, anchored toward
				// the bottom right. For that window it is about 128 by 64 and starts 3.25 button
				// widths from the right edge.
				float SynchButtonW = _height * 0.22f;
				float SynchButtonH = _height * 0.11f;
				float SynchButtonX = _width - SynchButtonW*3.25f;
				float SynchButtonY = _height- SynchButtonH*1.28f;
				if(GUI.Button(new Rect(SynchButtonX,SynchButtonY,SynchButtonW,SynchButtonH), string.Empty, "SynchButton"))
				{
					// The saved total score is stored, not this mission's score, and then
					// submitted. The window stays hidden until onSubmitScoresResult runs.
					ProfileManager.setScore("scores", ASaveMng.Instance.getTotalScore());
					ProfileManager.submitServerScores("scores", onSubmitScoresResult);
					gui_active_ = false;
				}
				GUI.Label(new Rect(SynchButtonX,SynchButtonY,SynchButtonW,SynchButtonH), "Online",
					AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
				
				
				GUILayout.FlexibleSpace();
				
				MakeText();
				
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
			
			
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
		
		
		
		// The next button is an empty-content button near the bottom-right corner, so its look
		// comes from the skin's default button style.
		float NextButtonW = _height * 0.14f;
		float NextButtonH = _height * 0.12f;
		float NextButtonX = _width - NextButtonW*1.1f;
		float NextButtonY = _height- NextButtonH*1.1f;
		if(GUI.Button(new Rect(NextButtonX,NextButtonY,NextButtonW,NextButtonH), string.Empty))
			closeWindow();
		
		
		// The leaderboard button appears only for a nonzero leaderboard id and once the user has
		// approved OpenFeint.
		if (_associatedOFLeaderBoard != 0 && OpenFeint.hasUserApprovedFeint)
		{
			
			int buttonHeightAndWidth = System.Convert.ToInt32(_width / 14);
			if(GUI.Button(new Rect(_width *   1/32, _height * 115/128, buttonHeightAndWidth, buttonHeightAndWidth), string.Empty, _skin.GetStyle("OpenFaintButton")))
			{
				OpenFeint.LaunchDashboardWithLeaderboardID((long)_associatedOFLeaderBoard);
			}	
		}
		
	}
	private void MakeText()
	{
		// The column width is a fraction of _height, not _width, so it scales with the window the
		// same way the splash does.
		GUILayout.BeginVertical(GUILayout.Width(_height*_textWidth));
		{	
			GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_VICTORY), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 48, TextAnchor.MiddleCenter, Color.black, true, true), GUILayout.Height(_height*0.1f));
			
			GUILayout.FlexibleSpace();
			
			
			GUILayout.Label(LocalizationManager.Instance.GetString(_definition.VictoryText), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
			
			GUILayout.FlexibleSpace();
			
			List<PRIREREN.Scenarii.Scenario.VisualGoalContainer> list = _definition.MainGoals;
			GUILayout.BeginVertical();
			// Each goal group and its heading are drawn only when its list has entries.
			if(list.Count>0)
			{
				GUILayout.BeginVertical();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_MAIN_GOAL) + " :", AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
				
				foreach(PRIREREN.Scenarii.Scenario.VisualGoalContainer container in list)
				{
					MakeGoalText(container, true);
				}
				GUILayout.EndVertical();
			}
			
			list = _definition.AnnexGoalsAccomplished;
			if(list.Count>0)
			{
				GUILayout.BeginVertical();
				
				GUILayout.BeginHorizontal();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOALS) + " :", AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				foreach(PRIREREN.Scenarii.Scenario.VisualGoalContainer container in list)
				{
					MakeGoalText(container, false);
				}
				GUILayout.EndVertical();
			}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}
	
	private void MakeGoalText(PRIREREN.Scenarii.Scenario.VisualGoalContainer goal, bool isMainGoal)
	{			
		float goalHeight = _height * _goalHeight;
		GUILayout.BeginHorizontal(GUILayout.MinHeight(goalHeight));
		{
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(_height*_goalHeight));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(LocalizationManager.Instance.GetString(goal.GoalLabel), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.MiddleLeft, Color.black, true, true), GUILayout.Width(_width * 0.3324675f));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			// Main goals show the game's overall score from GameSingleton, while annex goals show
			// each goal's own score.
			GUILayout.Label(isMainGoal ? GameSingleton.Instance.Score.ToString() : goal.Score.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black, true, true), GUILayout.Width(_width * 0.08311688f));
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			GUILayout.EndHorizontal();
		}
		GUILayout.EndHorizontal();
	}
	
	/// <summary>
	/// A leaderboard id of 0 hides the leaderboard button, and the definition is read again on
	/// every draw.
	/// </summary>
	public void SetDefinition(PRIREREN.Scenarii.Scenario.MissionClearedWindowDefinition definition, int leaderBoardID)
	{
		_definition = definition;
		_associatedOFLeaderBoard = leaderBoardID;
	}
	
	public void DisplayHighScorePopUp()
	{
		_hasBeenRegistered = true;
	}
	
	/// <summary>
	/// After the base close, this stops the board audio if present, clears the current puzzle and
	/// loads the Menu_Campaign scene.
	/// </summary>
	protected override void closeWindow()
	{
		base.closeWindow();
		
		BoardDualAudioPlayer boardAudioPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
		if(boardAudioPlayer != null)
			boardAudioPlayer.StopPlaying();
		
		GameSingleton.Instance.InitPuzzle(null);
		Application.LoadLevel("Menu_Campaign");
	}
	
	private void onSubmitScoresResult(int error, int global_pos, int mounth_pos, int week_pos)
	{
		PRIREREN.Enums.LocaleID locale_id = PRIREREN.SaveManager.Instance.LocaleID;
		// The saved locale is mapped to a Strings locale code before the records texts are read.
		// Other locale ids leave the previous locale in place.
		switch (locale_id)
		{
		case PRIREREN.Enums.LocaleID.English:
			Strings.setLocale("en");
			break;
		case PRIREREN.Enums.LocaleID.French:
			Strings.setLocale("fr");
			break;
		case PRIREREN.Enums.LocaleID.German:
			Strings.setLocale("de");
			break;
		case PRIREREN.Enums.LocaleID.Russian:
			Strings.setLocale("ru");
			break;
		}
		
		if (error == 0)
		{
			// The ARecordsObj object and its records component are reused when they exist, and
			// either one is created only when missing.
			GameObject rec_obj = GameObject.Find("ARecordsObj");
			if (rec_obj == null)
				rec_obj = new GameObject("ARecordsObj");
			
			AUserRecordsWnd rec = rec_obj.GetComponent<AUserRecordsWnd>();
			if (rec == null)
				rec = rec_obj.AddComponent<AUserRecordsWnd>();
			
			rec.setScores(global_pos, mounth_pos, week_pos);
			rec.setStrings(Strings.getKeyString(Strings.KeyString.USER_RECORDS_TITLE),
				Strings.getKeyString(Strings.KeyString.USER_RECORDS_WEEK),
				Strings.getKeyString(Strings.KeyString.USER_RECORDS_MOUNTH),
				Strings.getKeyString(Strings.KeyString.USER_RECORDS_TOTAL),
				Strings.getKeyString(Strings.KeyString.GLOBAL_RECORDS_REQ));
			
			// Closing the records window shows the victory screen again. Asking for global scores
			// requests a ranking page and keeps the screen hidden until onGetScoresResult runs.
			rec.WindowClosed += delegate() {
				gui_active_ = true;
			};
			
			rec.show_global_scores_ += delegate()
			{
				ProfileManager.getServerScores("scores", 0, 5, 3, 1, onGetScoresResult);
				gui_active_ = false;
			};
			rec.show();
			ProfileManager.synchToServer();
			gui_active_ = false;
		}
		else
			gui_active_ = true;
	}
	
	private void onGetScoresResult(int error, int[] positions, string[] names, long[] records)
	{
		if (error == 0)
		{
			// This follows the same find-or-create pattern on the same object, adding a global
			// ranking component instead.
			GameObject robj = GameObject.Find("ARecordsObj");
			if (robj == null)
				robj = new GameObject("ARecordsObj");
			
			AGlobalRecordsWnd rec_rank = robj.GetComponent<AGlobalRecordsWnd>();
			if (rec_rank == null)
				rec_rank = robj.AddComponent<AGlobalRecordsWnd>();
			
			rec_rank.setData(Strings.getKeyString(Strings.KeyString.GLOBAL_RECORDS_TITLE), positions, names, records);
			rec_rank.WindowClosed += delegate() {
				gui_active_ = true;
			};
			rec_rank.show();
			gui_active_ = false;
		}
		else
			gui_active_ = true;
	}
}
