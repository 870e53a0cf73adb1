/*
 * Draws a centred records window that shows a title, then numbered rows of names and scores, with
 * a close button. Start loads the background, the skin and the window rectangle, setData fills the
 * rows, and show registers the window with a scene z-manager, creating one if none exists. setData
 * must run before the window draws, because the row loop reads players_. The close button
 * unregisters the window from that same manager and then closes it.
 */
using UnityEngine;

public class AGlobalRecordsWnd : PRIRERENWindow
{
	public AGlobalRecordsWnd()
	{

	}

	void Start()
	{
		back_ = Resources.Load("GUI/EndWIndow/Wallpaper") as Texture;

		// The height is 80% of the screen, capped at 900, and the width is 1.15 times the height;
		// a 1000-pixel screen gives 800 by 920.
		float height = Screen.height * 0.8f;
		height = Mathf.Min(height, 900.0f);
		rect_ = new Rect((Screen.width >> 1) - height * 0.5f, 0, height * 1.15f, height);

		skin_ = Resources.Load("A2GUIResources/MenuIntroSkinTest") as GUISkin;
	}

	public void setData(string title, int[] positions, string[] names, long[] scores)
	{
		title_ = title;

		// The row count comes from positions alone, so names and scores need at least that many
		// entries or the loop throws.
		players_ = new APlayer[positions.Length];
		for(int i = 0; i < players_.Length; i++)
		{
			// APlayer is a struct, so this writes the array element in place and needs no
			// allocation per row.
			players_[i].pos_ = positions[i];
			players_[i].name_ = names[i];
			players_[i].score_ = scores[i];
		}
	}

	public void show()
	{
		wzm_ = FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
		if(wzm_ == null)
		{
			wzm_ = new GameObject().AddComponent<PRIRERENWindowZManager>();
		}

		wzm_.RegisterWindow(this);
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.BeginGroup(rect_);
		Rect dest = new Rect(0, 0, rect_.width, rect_.height);
		GUI.DrawTexture(dest, back_);

		// The title font scales with the window, so an 800-high window gives (int)(800 × 0.0729) =
		// 58, plus the scale factor.
		GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(rect_.height * TITLE_COEF), 
			TextAnchor.UpperLeft, Color.black, true, true);

		// The title is measured first so that it can be centred horizontally inside the group.
		Vector2 size = style.CalcSize(new GUIContent(title_));

		dest.x = rect_.width * 0.5f - size.x * 0.5f;
		dest.y = rect_.height * 0.09f;
		dest.width = size.x;
		dest.height = size.y;
		GUI.Label(dest, title_, style);

		dest.y = rect_.height * 0.16f;
		dest.height = rect_.height * 0.07f;

		for(int i = 0; i < players_.Length; i++)
		{
			// Each column fetches its style again, because getStyle returns a shared instance that
			// the previous call already reconfigured.
			style = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperCenter, 
				Color.black, true, true);

			dest.x = rect_.width * 0.03f;
			dest.width = rect_.width * 0.05f;
			GUI.Label(dest, players_[i].pos_ + ".", style);

			style = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperLeft, Color.black, 
			                             true, true);

			dest.x = rect_.width * 0.12f;
			dest.width = rect_.width * 0.6f;
			GUI.Label(dest, players_[i].name_, style);

			style = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, (int)(rect_.height * OTHER_COEF), TextAnchor.UpperRight, 
				Color.red, true, true);

			// The score column spans 57% to 97% of the width and overlaps the name column, so
			// right alignment keeps the scores to the right.
			dest.x = rect_.width * 0.57f;
			dest.width = rect_.width * 0.4f;
			GUI.Label(dest, players_[i].score_ + "", style);

			// Each row moves down by its own height, 7% of the window, which is 56 pixels when the
			// window is 800 high.
			dest.y += dest.height;
		}

		style = skin_.GetStyle("button");

		dest.height = rect_.height * 0.15f;
		dest.width = rect_.width * 0.16f;
		dest.x = rect_.width - dest.width * 1.1f;
		dest.y = rect_.height - dest.height * 1.1f;

		if(GUI.Button(dest, string.Empty, style))
		{
			wzm_.UnRegisterWindow(this);
			closeWindow();
		}

		GUI.EndGroup();
	}

	Texture back_;
	Rect rect_;

	const float TITLE_COEF = 0.07291666f;
	const float OTHER_COEF = 0.0625f;

	GUISkin skin_;

	private struct APlayer
	{
		public int pos_;
		public string name_;
		public long score_;
	}

	string title_;
	PRIRERENWindowZManager wzm_;

	APlayer[] players_;
}
