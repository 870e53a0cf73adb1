/*
 * A mesh-based button built from two children found by name through getChild: "TextMesh" for its
 * label and "TextureMesh" for its image. Update raycasts from the mouse at this collider, but only
 * while button_active_ is set. Press, release and cancel give feedback in one of two ways, chosen
 * by use_shader_. With it set they tint the material's _Color; without it they swap _MainTex
 * between the normal, active and inactive textures. A release over the button sends receiver_func_
 * to receiver_ through SendMessage.
 */
using UnityEngine;

public class AButtonMng : MonoBehaviour {
	
	private GameObject text_obj_;
	private GameObject texture_obj_;
	private bool pressed_;
	
	public Texture texture_;
	public Color active_color_;
	public Color inactive_color_;
	
	private bool button_active_;
	
	public Texture active_texture_;
	public Texture inactive_texture_;
	
	public GameObject receiver_;
	public string receiver_func_;
	public bool use_shader_ = true;
	
	
	
	// Use this for initialization
	void Start () {
		text_obj_ = gameObject.getChild("TextMesh");
		// Both children must exist when Start runs, because their renderers are used right away.
		text_obj_.renderer.material.color = Color.black;
		
		texture_obj_ = gameObject.getChild("TextureMesh");
		
		texture_obj_.renderer.material.SetTexture("_MainTex", texture_);
		button_active_ = true;
		pressed_ = false;
		
	}
	
	void Update()
	{
		if(button_active_)
		{
			RaycastHit hit;
			
			// Only hits within 300 world units count.
			if (collider.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 300.0F)) 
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
	}
	
	public void setText(string text)
	{
		// text_obj_ is set in Start, so a call made before Start does nothing.
		if(text_obj_)
			text_obj_.GetComponent<TextMesh>().text = text;
	}
	
	void activateButton()
	{
		button_active_ = true;
		if(use_shader_)
		{
			texture_obj_.renderer.material.SetColor("_Color", Color.white);
		}else{
			texture_obj_.renderer.material.SetTexture("_MainTex", texture_);
		}
	}
	
	void deactivateButton()
	{
		button_active_ = false;
		if(use_shader_)
		{
			// Disabling also stops Update from handling input, so the button can't be pressed
			// while inactive.
			texture_obj_.renderer.material.SetColor("_Color", inactive_color_);
		}else{
			texture_obj_.renderer.material.SetTexture("_MainTex", inactive_texture_);
		}
	}
	
	void pressButton()
	{
		if(use_shader_)
		{
			texture_obj_.renderer.material.SetColor("_Color", active_color_);
		}else{
			texture_obj_.renderer.material.SetTexture("_MainTex", active_texture_);
		}
	}
	
	void releaseButton()
	{
		if(use_shader_)
		{
			texture_obj_.renderer.material.SetColor("_Color", Color.white);
		}else{
			texture_obj_.renderer.material.SetTexture("_MainTex", texture_);
		}
		
		// Sends nothing unless a receiver and a method name are both set.
		if(receiver_ && !string.IsNullOrEmpty(receiver_func_))
		{
			receiver_.SendMessage(receiver_func_);
		}
	}
	
	void cancelButton()
	{
		if(use_shader_)
		{
			texture_obj_.renderer.material.SetColor("_Color", Color.white);
		}else{
			texture_obj_.renderer.material.SetTexture("_MainTex", texture_);
		}
	}
}
