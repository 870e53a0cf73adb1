/*
 * Handles one inventory slot that toggles between selected and deselected each time its button
 * tween finishes. Start hooks onPressed to UIButtonTween.onFinished. A first press enlarges the
 * slot to 1.3 scale, tints its sliced sprite red and raises item_selected with index_. The next
 * press raises item_deselected and restores the scale through reset. OnDisable also calls reset,
 * so a slot disabled while selected starts unselected again.
 */
using UnityEngine;

public class GUIInventoryController : MonoBehaviour {
    private bool selected = false;
    /// <summary>
    /// Stays -1 until the owner calls set_index, and both events pass this value unchanged.
    /// </summary>
    private int index_ = -1;   

    public event ItemPressHandler item_selected;
    public event ItemPressHandler item_deselected;

	// Use this for initialization
	void Start () {
        gameObject.GetComponent<UIButtonTween>().onFinished += onPressed;
	}
	
    void OnDisable()
    {
        reset();
    }

	public UISlicedSprite get_sprite()
    {
        return gameObject.GetComponentInChildren<UISlicedSprite>();
    }

    public void activateSprite() {
        gameObject.GetComponentInChildren<UISlicedSprite>().enabled = true;
    }

    public void deactivateSprite() {
        gameObject.GetComponentInChildren<UISlicedSprite>().enabled = false;
    }

    public bool isActive() {
        return gameObject.GetComponentInChildren<UISlicedSprite>().enabled;
    }

    public void setItem(string name) {
        gameObject.GetComponentInChildren<UISprite>().spriteName = name;
    }

    public void set_index(int new_index) {
        index_ = new_index;
    }

    public int get_index() {
        return index_;
    }

    /// <summary>
    /// Only the x and y scale go back to 1, while z and the red tint from onPressed stay as they
    /// are.
    /// </summary>
    public void reset() {
        Vector3 scale = this.transform.localScale;
        scale.x = 1.0f;
        scale.y = 1.0f;
        this.transform.localScale = scale;

        selected = false;
    }

    void onPressed(UITweener tweener)
    {
        if (selected)
        {
            selected = false;
            // The event fires before reset, so handlers run while the slot is still enlarged.
            this.item_deselected(index_);
			
            this.reset();
        }
        else
        {
            Vector3 scale = this.transform.localScale;
            scale.x = 1.3f;
            scale.y = 1.3f;
            this.transform.localScale = scale;

            gameObject.GetComponentInChildren<UISlicedSprite>().color = Color.red;
            selected = true;
            this.item_selected(index_);
        }
    }
	
    /// <summary>
    /// Handlers receive the slot's index_ as item.
    /// </summary>
    public delegate void ItemPressHandler(int item);
}
