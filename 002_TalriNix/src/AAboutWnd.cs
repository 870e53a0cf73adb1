/*
 * Shows a scrolling About window drawn through Unity's immediate-mode GUI. Start loads the
 * background, skin and localized text. show() registers the window with a z-order manager,
 * creating one if the scene has none. Update moves pos_, the text's vertical offset, first by
 * auto-scroll after a pause, then by mouse drag and decaying momentum. DrawPRIRERENWindow draws
 * the text at pos_, measures it to set bottom_limit_, and offers a close button. That button and
 * closeWnd both unregister before closing.
 */
using UnityEngine;
using PRIREREN;

public class AAboutWnd : PRIRERENWindow {

	private Texture back_;
	private Rect rect_;
	private Rect touch_rect_;
	private GUISkin skin_;

	private PRIRERENWindowZManager wzm_;
	private string text_;
	private float speed_ = 200.0f;

	/// <summary>
	/// Seconds to wait before auto-scroll starts.
	/// </summary>
	private const float AUTO_SCROLL_PAUSE = 1.5f;
	//auto scroll properties
	private float top_limit_;
	private float bottom_limit_;
	private float pos_;
	private float auto_scroll_timer_;
	private bool auto_scroll_ = true;

	//drag scroll properies
	private bool enable_momentum_;
	private float momentum_;
	private float momentum_time_;


	private float touch_begin_pos_;
	private float touch_pos_;

	private bool pressed_;

	private const float MOMENTUM_FACTOR = 0.95f;
	private const float MOMENTUM_AMOUNT = 2.0f;
	private const float MIN_MOMENTUM = 70.0f;

	/// <summary>
	/// Font size as a fraction of the window height.
	/// </summary>
	private const float TEXT_COEF = 0.0525f;


	// Use this for initialization
	void Start () {
		back_ = Resources.Load("GUI/EndWIndow/Wallpaper") as Texture;

		// The window is a square 80% of screen height, capped at 900 and centered. At 1080 high,
		// 864 is under the cap, so the side is 864.
		float tmp = Screen.height*0.8f;
		tmp = Mathf.Min (tmp, 900);
	    rect_ = new Rect((Screen.width>>1) - tmp*0.5f, (Screen.height>>1) - tmp*0.5f, tmp, tmp);

		touch_rect_.x = rect_.x;
		touch_rect_.width = rect_.width;
		touch_rect_.height = rect_.height;
		// Flips y because Input.mousePosition counts from the bottom of the screen, while GUI
		// rects count from the top.
		touch_rect_.y = Screen.height-rect_.y-rect_.height;

		skin_ = Resources.Load("A2GUIResources/MenuIntroSkinTest") as GUISkin;

		if(SaveManager.Instance.LocaleID == PRIREREN.Enums.LocaleID.Russian)
		{
			TextAsset ta = Resources.Load("A2GUIResources/About_ru") as TextAsset;
			text_ = ta.text;
		}else {
			TextAsset ta = Resources.Load("A2GUIResources/About_mul") as TextAsset;
			text_ = ta.text;
		}

		pos_ = top_limit_;
		auto_scroll_timer_ = AUTO_SCROLL_PAUSE;

		// Puts the running application version in place of the <APP_VER> placeholder.
		text_ = text_.Replace("<APP_VER>", TalriNix.SDK.Core.getApplicationVersion());

		if (TalriNix.SDK.Core.isDefUp())
		{
			text_ += "...";
		}

	}

	public void show()
	{
		wzm_ = FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
		if (wzm_ == null)
			wzm_ = (new GameObject()).AddComponent<PRIRERENWindowZManager>();
		wzm_.RegisterWindow(this);
		allowDisplay();
	}


	void Update()
	{

		if(auto_scroll_)
		{
			if(auto_scroll_timer_ > 0.0f)
			{
				auto_scroll_timer_ -= Time.deltaTime;
			}
			else
			{
				// bottom_limit_ is only set in DrawPRIRERENWindow, so before the first draw this clamps
				// at 0.
				pos_ -= Time.deltaTime * (float)speed_;
				if(pos_ < bottom_limit_) pos_ = bottom_limit_;
			}
		}


		if (Input.GetMouseButtonDown(0))
		{
			// A press inside the window turns auto-scroll off, and nothing here turns it back on.
			if(touch_rect_.Contains(Input.mousePosition))
			{
				auto_scroll_ = false;
				pressed_ = true;
				touch_pos_ = Input.mousePosition.y;
				touch_begin_pos_ = touch_pos_;

				momentum_time_ = Time.realtimeSinceStartup;
				momentum_ = 0.0f;
				enable_momentum_ = false;
			}
		}

		if(pressed_)
		{
			if(Input.GetMouseButtonUp(0))
			{
				pressed_ = false;
				enable_momentum_ = true;
				// Speed in pixels per second over the whole drag. Dragging 100 px up in 0.25 s
				// gives -400, doubled to -800, which moves the text up.
				momentum_ = (touch_begin_pos_ - Input.mousePosition.y) / (Time.realtimeSinceStartup - momentum_time_);
				momentum_ *= MOMENTUM_AMOUNT;
			}
		}

		if(enable_momentum_)
		{
			// Momentum is scaled by frame time, but it decays by a fixed 0.95 each frame. At -800,
			// it drops under MIN_MOMENTUM after about 48 frames, or stops sooner when a limit is
			// hit.
			float momentum_for_cur_frame = momentum_*Time.deltaTime;

			if((momentum_for_cur_frame+pos_) > top_limit_)
			{
				pos_ = top_limit_;
				momentum_ = 0;
				enable_momentum_ = false;

			}else if((momentum_for_cur_frame+pos_) < bottom_limit_)
			{
				pos_ = bottom_limit_;
				momentum_ = 0;
				enable_momentum_ = false;

			}else
				pos_ += momentum_for_cur_frame;

			if( Mathf.Abs(momentum_) < MIN_MOMENTUM)
			{
				momentum_ = 0;
				enable_momentum_ = false;
			}

			momentum_ *= MOMENTUM_FACTOR;

		}



		if(pressed_)
		{
			float current_touch_pos_ = Input.mousePosition.y;
			// While held, the text follows the pointer one to one and is kept between
			// bottom_limit_ and top_limit_.
			float dPos = touch_pos_ - current_touch_pos_;
			pos_ += dPos;
			touch_pos_ = current_touch_pos_;

			if(pos_ > top_limit_) pos_ = top_limit_;
			if(pos_ < bottom_limit_) pos_ = bottom_limit_;
		}


	}

	public override void DrawPRIRERENWindow() {

		GUI.BeginGroup(rect_);
		Rect dr = new Rect(0, 0, rect_.width, rect_.height);
		GUI.DrawTexture(dr, back_);

		// The text size follows the window: 864 * 0.0525 gives a 45 px font.
		GUIStyle style = AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, (int)((float)rect_.height*TEXT_COEF), TextAnchor.UpperCenter, Color.black, true, true);
		dr.y = rect_.height*0.1f;
		dr.height = rect_.height*0.8f;

		GUI.BeginGroup(dr);
		dr.y = pos_;
		dr.height = style.CalcSize(new GUIContent(text_)).y;
		// Visible height minus text height. It is negative when the text is taller, so pos_ can
		// scroll down to show the last line.
		bottom_limit_ = (rect_.height*0.8f) - dr.height;
		GUI.Label(dr, text_, style);

		GUI.EndGroup();


		style = skin_.GetStyle("button");
		dr.height = rect_.height * 0.15f;
		dr.width = rect_.width*0.16f;
		// Puts the close button in the bottom-right corner, with a margin of 10% of the button's
		// own size.
		dr.x = rect_.width - dr.width*1.1f;
		dr.y = rect_.height - dr.height*1.1f;


		if(GUI.Button(dr, string.Empty, style))
		{
			wzm_.UnRegisterWindow(this);
			closeWindow();
		}


		GUI.EndGroup();
	}

	public void closeWnd()
	{
		wzm_.UnRegisterWindow(this);
		closeWindow();
	}
}
