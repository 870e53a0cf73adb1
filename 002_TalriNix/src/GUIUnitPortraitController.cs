/*
 * Drives a unit portrait in the GUI. A single click, once the 0.2 s double-click window has
 * passed, toggles a split state that raises the portrait and shows its split button. A second
 * click inside that window fires double_clicked instead. Each frame, Update picks the sprite from
 * the bound ship or sub-unit and greys it out when no movement points remain, which also blocks
 * splitting. setSubunit or setShip must be called before the first Update, since the target is
 * read every frame.
 */
using UnityEngine;
using PRIREREN;

public class GUIUnitPortraitController : MonoBehaviour
{
	/// <summary>
	/// onSplit ignores calls within 5 frames of the last one it saw. If a call is accepted on frame
	/// 100, calls on frames 101 to 104 return at once and frame 105 passes. Calls during frames 0
	/// to 4 are also ignored, because frame_number_ starts at 0.
	/// </summary>
	const int FRAME_DELTA_ = 5;
	/// <summary>
	/// The bool result decides whether a split is accepted. With several subscribers, C# returns
	/// only the last handler's value.
	/// </summary>
	public delegate bool SplitHandler(int index, bool split);
	public delegate void SplitButtonHandler();
	public delegate void DoubleClickedHandler(int index);
	const float DOUBLE_CLICK_DELTA= 0.2f;
    public event SplitHandler split_clicked;
    public event SplitButtonHandler split_button_pressed;
    public event DoubleClickedHandler double_clicked;

    private Camera gui_camera_;
    private int index_ = -1;
    private int frame_number_;

    private float last_click_time_;
    private bool do_click_;
    private bool split_, no_moves_, is_ship_;

    GameObject split_button;
    GUIManager gui_manager_;
    SubUnit sub_unit_;
    Ship ship_;

	// Use this for initialization
	void Start ()
	{
        gui_camera_ = GameObject.Find("GUICamera").GetComponent<Camera>();
        gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
        split_button = this.gameObject.getChild("split_button");
        split_button.GetComponent<UIButtonTween>().onFinished += onSplitButtonPressed;
        UIButtonTween[] all_tweens = this.gameObject.GetComponents<UIButtonTween>();
        for (int i = 0; i < all_tweens.Length; ++i)
        {
            if (all_tweens[i].trigger == AnimationOrTween.Trigger.OnClick)
                all_tweens[i].onFinished = onSplit;
            else if (all_tweens[i].trigger == AnimationOrTween.Trigger.OnDoubleClick)
                all_tweens[i].onFinished = onDoubleClicked;                
        }
    }

    void OnMouseDown()
    {
        // Two presses within 0.2 s count as a double click, and the pending single click is
        // cancelled so Update never fires it. For example, presses at 1.00 s and 1.15 s give one
        // double click. Presses at 1.00 s and 1.30 s give two single clicks, because Update fires
        // the first one after 1.20 s.
        if (Time.realtimeSinceStartup - last_click_time_ <= DOUBLE_CLICK_DELTA)
        {
            double_clicked(index_);
            do_click_ = false;
        }
        else if (!do_click_)
            do_click_ = true;
        last_click_time_ = Time.realtimeSinceStartup;
    }

    void doClick()
    {
        onSplit(null);
    }
	
	// Update is called once per frame
	void Update ()
	{
        // Fires the delayed single click once the double-click window has passed with no second
        // press.
        if (do_click_)
            if (Time.realtimeSinceStartup - last_click_time_ > DOUBLE_CLICK_DELTA)
            {
                do_click_ = false;
                doClick();
            }

        // no_moves_ is recomputed every frame from the bound target, and onSplit reads it, so
        // running out of movement points blocks splitting from the next call onward.
        if (is_ship_)
        {
            if (ship_.MovementPoints > 0)
            {
                GetComponentInChildren<UISlicedSprite>().spriteName = "Bateau";
                no_moves_ = false;
            }
            else
            {
                GetComponentInChildren<UISlicedSprite>().spriteName = "Bateau_grayscale";
                no_moves_ = true;
            }
        }
        else
        {
            if (sub_unit_.MovementPoints > 0)
            {
                // Sprite names follow the runtime class name of the sub-unit, plus a "_grayscale"
                // suffix when it cannot move.
                GetComponentInChildren<UISlicedSprite>().spriteName = sub_unit_.GetType().Name;
                no_moves_ = false;
            }
            else
            {
                GetComponentInChildren<UISlicedSprite>().spriteName = sub_unit_.GetType().Name + "_grayscale";
                no_moves_ = true;
            }
        }
    }

    public void setGUIManagerIndex(int index)
    {
        index_ = index;
    }
    
    public void setSubunit(SubUnit su)
    {
        sub_unit_ = null;
        sub_unit_ = su;
        is_ship_ = false;
    }

    public void setShip(Ship ship)
    {
        ship_ = null;
        ship_ = ship;
        is_ship_ = true;
    }
    
    public void onSplit(UITweener tween)
    {
        if (Time.frameCount < frame_number_ + FRAME_DELTA_)
            return;
        // The frame stamp is updated before the no-moves and ship checks, so a call that is then
        // rejected still starts a new 5-frame block.
        frame_number_ = Time.frameCount;
        if (no_moves_)
            return;
        if (is_ship_)
            return;
        
        // Unsplitting always succeeds and reports false to the handler. Splitting takes effect
        // only when the handler returns true. The portrait sits 0.1 higher exactly while split_ is
        // set.
        if (split_)
        {
            split_ = false;
            split_button.deactivateAllChildren();
            Vector3 p = transform.position;
            p.y -= 0.1f;
            transform.position = p;
            split_clicked(index_, false);
        }
        else
        {
            if (split_clicked(index_, true))
            {
                split_ = true;
                split_button.activateAllChildren();
                Vector3 p = transform.position;
                p.y += 0.1f;
                transform.position = p;
            }
        }
    }
    
    public void onSplitButtonPressed(UITweener tween)
    {
        split_button_pressed();
    }
    
    public void onDoubleClicked(UITweener tween)
    {
    }

    
    /// <summary>
    /// Lowers the portrait back to its rest height so it is not raised twice after being
    /// re-enabled. The handler is not notified and the split button's children are left as they
    /// are.
    /// </summary>
    public void OnDisable()
    {
        if (split_)
        {
            split_ = false;
            Vector3 p = transform.position;
            p.y -= 0.1f;
            transform.position = p;
        }
    }
}
