using UnityEngine;

/// <summary>
/// The player's own ranks after a score submission: this week, this month and overall. A link
/// under them closes the window and asks for the global records, which the caller shows in an
/// AGlobalRecordsWnd.
/// </summary>
public class AUserRecordsWnd : PRIRERENWindow
{
	public delegate void ShowGlobalScoresHandler();
	public event ShowGlobalScoresHandler show_global_scores_;

	void Start()
	{
		back_ = Resources.Load("GUI/EndWIndow/Wallpaper") as Texture;

		// Same frame as AGlobalRecordsWnd: 80% of the screen height, capped at 900, and 1.15 times
		// as wide.
		float height = Screen.height * 0.8f;
		height = Mathf.Min(height, 900.0f);
		rect_ = new Rect((Screen.width >> 1) - height * 0.5f, 0, height * 1.15f, height);

		skin_ = Resources.Load("A2GUIResources/MenuIntroSkinTest") as GUISkin;
	}

	public void setScores(int global_pos, int mounth_pos, int week_pos)
	{
		global_pos_ = global_pos;
		mounth_pos_ = mounth_pos;
		week_pos_ = week_pos;
	}

	public void setStrings(string title, string week, string mounth, string total, string global_req)
	{
		title_ = title;
		week_ = week;
		mounth_ = mounth;
		total_ = total;
		global_req_ = global_req;
	}

	public void show()
	{
		// PRIRERENWindow.OnEnable found (or made) the z-manager; as AGlobalRecordsWnd, the window
		// registers once more here.
		wzm.RegisterWindow(this);
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.BeginGroup(rect_);
		Rect dest = new Rect(0, 0, rect_.width, rect_.height);
		GUI.DrawTexture(dest, back_);

		GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(rect_.height * TITLE_COEF),
			TextAnchor.UpperCenter, Color.black, true, true);
		dest.y = rect_.height * 0.09f;
		dest.height = rect_.height * 0.1f;
		GUI.Label(dest, title_, style);

		// One row per period, 10% of the window height each, from 25% down: the period on the
		// left, the rank on the right.
		dest.y = rect_.height * 0.25f;
		dest.height = rect_.height * 0.1f;
		drawRow(dest, week_, week_pos_);
		dest.y += dest.height;
		drawRow(dest, mounth_, mounth_pos_);
		dest.y += dest.height;
		drawRow(dest, total_, global_pos_);
		dest.y += dest.height * 1.5f;

		style = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperCenter,
			Color.blue, true, true);
		dest.x = rect_.width * 0.1f;
		dest.width = rect_.width * 0.8f;
		bool global_requested = GUI.Button(dest, global_req_, style);

		style = skin_.GetStyle("button");

		dest.height = rect_.height * 0.15f;
		dest.width = rect_.width * 0.16f;
		dest.x = rect_.width - dest.width * 1.1f;
		dest.y = rect_.height - dest.height * 1.1f;

		bool close_requested = GUI.Button(dest, string.Empty, style);

		GUI.EndGroup();

		if(global_requested || close_requested)
		{
			wzm.UnRegisterWindow(this);
			closeWindow();
			// Raised after the window is closed, so the caller's WindowClosed handler runs first.
			if(global_requested && show_global_scores_ != null)
				show_global_scores_();
		}
	}

	void drawRow(Rect dest, string period, int pos)
	{
		GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperLeft,
			Color.black, true, true);
		dest.x = rect_.width * 0.1f;
		dest.width = rect_.width * 0.5f;
		GUI.Label(dest, period, style);

		style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperRight,
			Color.red, true, true);
		dest.x = rect_.width * 0.6f;
		dest.width = rect_.width * 0.3f;
		GUI.Label(dest, pos + ".", style);
	}

	Texture back_;
	Rect rect_;

	const float TITLE_COEF = 0.07291666f;
	const float OTHER_COEF = 0.0625f;

	GUISkin skin_;

	string title_;
	string week_;
	string mounth_;
	string total_;
	string global_req_;

	int global_pos_;
	int mounth_pos_;
	int week_pos_;
}
