/*
 * * EventResultWindow Draw frame :
 * *  _______________________
 * * |						|
 * * |		Event headline	|
 * * |    		Icon		|
 * * |		Infos rect		|
 * * |________________________|
 * * 
 * * */

using UnityEngine;
using PRIREREN;

/// <summary>
/// EventWindow prefab
/// </summary>
public class EventResultWindow : EventWindow 
{
	#region events
	/// <summary>
	/// Raised when the close button is clicked, before closeWindow.
	/// </summary>
	public event EventWindowClosedHandler EventResultWindowClosed;
	#endregion
	/// <summary>
	/// Created in Start; gives _top from init and later from update while GUI is enabled.
	/// </summary>
	private AScroll scroller_;
	/// <summary>
	/// Holds 1.15 until Start replaces it; the brackets here (2.4, 1.8, 1.4, 1.15) are larger than
	/// the preview window's.
	/// </summary>
	private float scale_ = 1.15f;
	
	#region methods
	///<summary>
	///Initialize the window instance
	///</summary>
	private void Start()
	{
		
        _skin = _assetHolder.EventWindowSkin;


    	// Above 1900 pixels Start sets font factor 20, but each draw then sets 18 for the same
    	// bracket.
    	if (Screen.width > 1900) {
			scale_ = 2.4f;
			AFontHelper.set_scale_factor(20);
		} else if (Screen.width > 1200) {
			scale_ = 1.8f;
			AFontHelper.set_scale_factor(10);
		} else if (Screen.width > 1000) {
			scale_ = 1.4f;
			AFontHelper.set_scale_factor(6);
		} else {
			scale_ = 1.15f;
			AFontHelper.set_scale_factor(0);
		}
		
		
		// With 2.4 the window is 945.6x1344.
		_width = 394f * scale_;
		_height = 560f * scale_;

		
        //Window initialization
        _left = (Screen.width - _width) / 2;
        
		
		scroller_ = new AScroll();
 
	   _top = scroller_.init( _height, false, false, true);

        allowDisplay();
	}
	
	/// <summary>
	/// Draw the window
	/// </summary>
    override public void DrawPRIRERENWindow()
    {
 		// Unlike the preview window, the offset and scaling run even before an event is set; only
 		// the drawing waits for one.
 		if (GUI.enabled)
			_top = scroller_.update();

		set_scale(scale_);

		if (Screen.width > 1900) {
			AFontHelper.set_scale_factor(18);
		} else if (Screen.width > 1200) {
			AFontHelper.set_scale_factor(10);
		} else if (Screen.width > 1000) {
			AFontHelper.set_scale_factor(6);
		} else {
			AFontHelper.set_scale_factor(0);
		}

		if(_currentEvent != null)
		{
			GUI.skin = _skin;
        	// BeginGroup makes all following coordinates relative to the window's corner.
        	GUI.BeginGroup(new Rect(_left, _top, _width, _height));

			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/EventWindow/Wallpaper") as Texture);
			
        	eventWindowDisplay(0);
        	
   			GUI.EndGroup();
		}
    }
	
	/// <summary>
	/// Draw the event window
	/// </summary>
	private void eventWindowDisplay(int id)
	{
		// The inner group is two thirds of the width and 54/64 of the height, one sixteenth down:
		// at 453.1x644 that is 302x543 at x 75.55, y 40.25.
		int width  = System.Convert.ToInt32(_width * 6/9);
		int height = System.Convert.ToInt32(_height * 54/64);
		GUI.BeginGroup(new Rect((_width - width)/2, _height/16, width, height));
		
		GUI.Label(new Rect(0 , 0, width, height/8),  _currentEvent.Name.OutputString, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.UpperCenter, Color.black)); // Title
		// Images for the choices 1 and 2
		GUI.DrawTexture(new Rect(0, height/8, width/2, width*256/512), Resources.Load("Windows/EventWindow/EventDisplay" + _currentEvent.TypeID + "_1") as Texture);
		// Two half-width images sit side by side with suffixes _1 and _2, each width*256/512 tall
		// in integer maths, so 151 for a width of 302.
		GUI.DrawTexture(new Rect(width/2, height/8, width/2, width*256/512), Resources.Load("Windows/EventWindow/EventDisplay" + _currentEvent.TypeID + "_2") as Texture);
		// The result text fills the space from 28/64 of the inner height for the next 36/64.
		GUI.Label(new Rect(0, height*28/64, width, height*36/64), _currentEvent.ResultText.OutputString, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 14, TextAnchor.UpperLeft, Color.black)); // Description of the result
		
		// Subunits and items
		int w = width;
		// The strip is 2/9 of the inner height (543*2/9 = 120), with its top 1.43 strip heights
		// above the inner bottom: 543 - 171.6 = 371.4.
		int h = height*2/9;
		GUI.BeginGroup(new Rect(0 , height - h *1.43f, w, h));
		drawInfosRect (new Rect(0, 0, w, h));
        GUI.EndGroup();
		
		
        // Closing the inner group first puts the close button back in window coordinates.
        GUI.EndGroup();
		
		// bH is used as the button width and bW as its height: at 453.1x644 the button is
		// 90.16x77.28 at x 335.9, y 559.0.
		float bH = _height*0.14f;
		float bW = _height*0.12f;
		float bX = _width-bH*1.3f;
		float bY = _height-bW*1.1f;
		
		if( GUI.Button (new Rect( bX, bY, bH, bW), string.Empty)  ){
            EventResultWindowClosed();
            closeWindow();
        }
		
		// The score row appears only while GameSingleton holds a PuzzleRuleManager, and it is
		// drawn in a fixed, unscaled 62-pixel band starting 113 pixels above the bottom.
		if(GameSingleton.Instance.PuzzleRuleManager != null)
		{
			GUILayout.BeginArea(new Rect(0, _height-113, _width, 62));
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(_assetHolder.ScoreTexture, GUILayout.Height(62));
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(GameSingleton.Instance.PuzzleRuleManager.Result.Score.ToString(), _skin.GetStyle("Score"));
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
	}
	
	/// <summary>
	/// Update the fields of the window
	/// </summary>
	public void SetEvent(StrategicEvent eventToDisplay)
	{
		// Only stores the event; no rule manager is looked up and no region event is raised.
		_currentEvent = eventToDisplay;
	}
	#endregion methods
	
	#region delegates
	public delegate void EventWindowClosedHandler();
	#endregion delegates
}
