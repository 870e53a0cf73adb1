/*
 * A clickable 3D quad that shows a normal or pressed texture and calls a delegate when released.
 * Start puts a screen-height size tag into both texture paths and loads them. Update casts a ray
 * from the mouse through the main camera at this collider. A press over the button sets the
 * pressed texture, and a release over it restores the normal one and calls click_. Leaving the
 * collider while pressed only restores the texture.
 */
using UnityEngine;

public class AButton : MonoBehaviour {
	private bool pressed_;

	public string normal_texture_name_;
	public string pressed_texture_name_;

	private Texture texture_normal_;
	private Texture texture_pressed_;

	public delegate void ButtonClickDeleagte();
	
	public ButtonClickDeleagte click_;

	// Use this for initialization
	void Start () {

		pressed_ = false;

		string size = null;
		// Heights above 1200 use "big", above 500 use "med", and anything else "min". At 1080, the
		// name gets "med"; at exactly 1200 it also gets "med".
		if(Screen.height > 1200)
		{
			size = "big";
		}else if(Screen.height > 500)
		{
			size = "med";
		}else{
			size = "min";
		}

		normal_texture_name_ = normal_texture_name_.Replace("<GRAPH>", size);
		pressed_texture_name_ = pressed_texture_name_.Replace("<GRAPH>", size);


		texture_normal_ = Resources.Load(normal_texture_name_) as Texture;
		texture_pressed_ = Resources.Load(pressed_texture_name_) as Texture;
		renderer.material.mainTexture = texture_normal_;
	}


	void Update()
	{
		RaycastHit hit;

		// Only hits within 100 world units of the camera count.
		if (collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 100.0F)) 
		{
			if(Input.GetMouseButtonDown(0))
			{
				pressed_ = true;
				pressButton();
			}else if(Input.GetMouseButtonUp(0) && pressed_)
			{
				pressed_ = false;
				releaseButton();
			}

		}else	if(pressed_)
		{
			cancelButton();
		}

	}
	

	public void setClickFunction(ButtonClickDeleagte func)
	{
		click_ = func;
	}


	

	
	void pressButton()
	{
		renderer.material.mainTexture = texture_pressed_;
	}
	
	void releaseButton()
	{
		renderer.material.mainTexture = texture_normal_;
		// With no delegate set, a release just resets the texture.
		if(click_ != null)
			click_();
	}
	
	void cancelButton()
	{
		renderer.material.mainTexture = texture_normal_;
	}
	
	
}
