/*
 * Shows the credits panel over a wallpaper. Awake takes the skin from the scene's AssetHolder and
 * attaches a GUITexture. Start loads the wallpaper and calls allowDisplay. DrawPRIRERENWindow, the
 * base window's draw hook, centres the wallpaper at a size picked from the screen height, draws
 * the credit text inset inside it, and adds a close button. coQuit clears a render texture to
 * white for about half a second, then destroys the created objects and closes the window.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : PRIRERENWindow
{
	public float _scrollSpeed = 90.0f;
	
	float _yPos;
	GameObject _go;
	GUITexture _guiTexture;
	float _t0;
	bool _fading;
	
	/// <summary>
	/// Resolves the skin and adds the GUITexture in Awake so both exist before Start and the first
	/// DrawPRIRERENWindow.
	/// </summary>
	void Awake()
	{
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		_skin = _assetHolder.CreditsManagerSkin;
		_guiTexture = gameObject.AddComponent<GUITexture>();
		
		_guiTexture.texture = Resources.Load("Credits") as Texture;
		transform.localScale = Vector3.zero;
		_purgeMemoryInOpening = false;
	}
	
	IEnumerator coQuit()
	{
		// k climbs from 0 to 1 by deltaTime/0.5 per frame, so the loop runs for about half a
		// second. At 60 fps that is roughly 15 frames.
		float k = 0.0f;
		while(k < 1.0f)
		{
			// Waiting for the end of the frame makes the clear happen after that frame has
			// rendered.
			yield return new WaitForEndOfFrame();
			// The texture must be a RenderTexture, or the cast throws. The active target is reset
			// to null afterwards so that later rendering goes back to the screen.
			RenderTexture.active = (RenderTexture)_go.guiTexture.texture;
			GL.Clear(false, true, new Color(1f,1f,1f,1f));
			RenderTexture.active = null;
			k = Mathf.Min(1.0f, k + Time.deltaTime / 0.5f);
		}
		Destroy(_go);
		Destroy(_guiTexture);
		closeWindow();
		yield return 0;
	}
	
	// Use this for initialization
	void Start () 
	{
		allowDisplay();
		back_tex_ = Resources.Load("GUI/EndWindow/Wallpaper") as Texture;
	}

	void Update()
	{
	}

	Texture back_tex_;

	public override void DrawPRIRERENWindow()
	{
		// The scale comes in three tiers by screen height. At 1080 it is 1.5, at 900 it is 1.2,
		// and at 768 it is 0.9. The font scale factor follows the same tiers.
		float increment = 1.0f;
		if(Screen.height > 1000)
		{
			AFontHelper.set_scale_factor(10);
			increment = 1.5f;
		}
		else if(Screen.height > 800)
		{
			AFontHelper.set_scale_factor(6);
			increment = 1.2f;
		}
		else
		{
			AFontHelper.set_scale_factor(2);
			increment = 0.9f;
		}
		
		float back_width = back_tex_.width * increment;
		float back_height = back_tex_.height * increment;
		
		// Screen.width>>1 is an integer halving, which gives the centre. For example, a 1920-wide
		// screen and a 600-wide panel give 960 - 300 = 660.
		float x_pos = (Screen.width>>1) - back_width*0.5f;
		float y_pos = (Screen.height>>1) - back_height*0.5f;
		
		GUI.DrawTexture(new Rect(x_pos, y_pos, back_width, back_height),
		                back_tex_);
		
		// The horizontal 10% margin is also used as the top and bottom inset, so the text area
		// shrinks by the same amount on every side.
		float x_off = back_width * 0.1f;
		GUI.BeginScrollView(new Rect(x_pos + x_off, y_pos + x_off, 
		                             back_width - 2*x_off, back_height - 2*x_off), 
		                    new Vector2(0,0),
		                    new Rect(x_pos + x_off, y_pos + x_off, 
		         					back_width - 2*x_off, back_height - 2*x_off));
		
		GUI.Label(new Rect(x_pos + x_off, y_pos + x_off, 
		                             back_width - 2*x_off, back_height - 2*x_off),
		          "Original idea\nME\n\nGame Design\nME\n\nProgramming\nME\n",
		         AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperCenter, Color.black, true, true));
	
		GUI.EndGroup();
		
		
		// The close button is 14% by 13% of the panel. It sits near the bottom-right corner,
		// offset by 8% of its own width and 15% of its own height. It has no label, so its look
		// comes only from the skin.
		float b_w = back_width * 0.14f;
		float b_h = back_height * 0.13f;
		if(GUI.Button(new Rect(x_pos + back_width - b_w * 1.08f, 
		                       y_pos + back_height - b_h * 1.15f,
		                       b_w, b_h),
		              string.Empty))
		{
			closeWindow();
		}
	}
}
