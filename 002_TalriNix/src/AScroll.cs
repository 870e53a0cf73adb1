using UnityEngine;

/// <summary>
/// Vertical (or horizontal) position of a window that may be larger than the screen. A window that
/// fits is centred and never moves; a larger one starts at its top edge and follows the mouse
/// while a button is held, then glides on with the momentum of the drag until it slows down or
/// reaches an edge. Windows call update() once per draw and use its result as their top.
/// </summary>
public class AScroll
{
	private const float AUTO_SCROLL_PAUSE = 1.5f;
	private const float AUTO_SCROLL_SPEED = 200.0f;
	private const float MOMENTUM_FACTOR = 0.95f;
	private const float MOMENTUM_AMOUNT = 2.0f;
	private const float MIN_MOMENTUM = 70.0f;

	private float size_;
	private bool auto_scroll_;
	private bool horizontal_;
	private bool momentum_enabled_;

	private float top_limit_;
	private float bottom_limit_;
	private float pos_;
	private float auto_scroll_timer_;

	private bool pressed_;
	private float touch_pos_;
	private float touch_begin_pos_;
	private float momentum_time_;
	private bool gliding_;
	private float momentum_;

	/// <summary>
	/// size is the window's height (its width when horizontal). auto_scroll slides a window larger
	/// than the screen towards its far edge after a pause, until the first touch; momentum lets a
	/// released drag glide on. Returns the starting position.
	/// </summary>
	public float init(float size, bool auto_scroll = false, bool horizontal = false, bool momentum = true)
	{
		auto_scroll_ = auto_scroll;
		horizontal_ = horizontal;
		momentum_enabled_ = momentum;
		auto_scroll_timer_ = AUTO_SCROLL_PAUSE;
		pressed_ = false;
		gliding_ = false;
		setSize(size);
		pos_ = top_limit_;
		return pos_;
	}

	/// <summary>
	/// Takes a new size, keeping the current position within the new limits.
	/// </summary>
	public float reinit(float size)
	{
		setSize(size);
		pos_ = Mathf.Clamp(pos_, bottom_limit_, top_limit_);
		return pos_;
	}

	public float update()
	{
		float screen_size = horizontal_ ? Screen.width : Screen.height;
		if (size_ <= screen_size)
		{
			// The screen may have been resized since init.
			setSize(size_);
			pos_ = top_limit_;
			return pos_;
		}

		if (Input.GetMouseButtonDown(0))
		{
			auto_scroll_ = false;
			gliding_ = false;
			pressed_ = true;
			touch_pos_ = mouse();
			touch_begin_pos_ = touch_pos_;
			momentum_time_ = Time.realtimeSinceStartup;
		}

		if (pressed_)
		{
			float current = mouse();
			pos_ += current - touch_pos_;
			touch_pos_ = current;
			if (!Input.GetMouseButton(0))
			{
				pressed_ = false;
				float duration = Time.realtimeSinceStartup - momentum_time_;
				if (momentum_enabled_ && duration > 0.0f)
				{
					// Drag speed over the whole press, doubled.
					momentum_ = (touch_pos_ - touch_begin_pos_) / duration * MOMENTUM_AMOUNT;
					gliding_ = Mathf.Abs(momentum_) >= MIN_MOMENTUM;
				}
			}
		}
		else if (gliding_)
		{
			pos_ += momentum_ * Time.deltaTime;
			momentum_ *= MOMENTUM_FACTOR;
			gliding_ = Mathf.Abs(momentum_) >= MIN_MOMENTUM && pos_ < top_limit_ && pos_ > bottom_limit_;
		}
		else if (auto_scroll_)
		{
			if (auto_scroll_timer_ > 0.0f)
				auto_scroll_timer_ -= Time.deltaTime;
			else
				pos_ -= Time.deltaTime * AUTO_SCROLL_SPEED;
		}

		pos_ = Mathf.Clamp(pos_, bottom_limit_, top_limit_);
		return pos_;
	}

	private void setSize(float size)
	{
		size_ = size;
		float screen_size = horizontal_ ? Screen.width : Screen.height;
		if (size <= screen_size)
		{
			top_limit_ = (screen_size - size) / 2.0f;
			bottom_limit_ = top_limit_;
		}
		else
		{
			top_limit_ = 0.0f;
			bottom_limit_ = screen_size - size;
		}
	}

	/// <summary>
	/// Mouse position along the scrolled axis, in GUI direction: screen y grows upwards while a
	/// window's top grows downwards.
	/// </summary>
	private float mouse()
	{
		return horizontal_ ? Input.mousePosition.x : Screen.height - Input.mousePosition.y;
	}
}
