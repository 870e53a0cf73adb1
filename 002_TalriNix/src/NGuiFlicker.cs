/*
 * Blinks the UISlicedSprite on this GameObject, toggling it every 0.4 s. It starts hidden on Awake
 * and is hidden again whenever the component is disabled.
 */
using UnityEngine;
using PRIREREN;
// fait clignoter un UI

public class NGUIFlicker : MonoBehaviour {
	private UISlicedSprite sprite_;
	private float cur_time_;
    private float FLICK_TIME = 0.4f;
    private bool auto_disable_;
   

	void Awake ()
	{
        cur_time_ = FLICK_TIME;
        sprite_ = gameObject.GetComponent<UISlicedSprite>();
        sprite_.enabled = false;
	}
	
	void OnDisable()
	{
		sprite_.enabled = false;
	}

    public void set_auto_disable(bool val)
    {
        auto_disable_ = val;
    }

	void Update ()
	{
        cur_time_ -= Time.deltaTime;
		if (cur_time_ < 0)
		{
			cur_time_ = FLICK_TIME;
			sprite_.enabled = !sprite_.enabled;
		}
	}
}
