/*
 * Draws a centred window that previews a StrategicEvent before it is played. Start picks a size
 * multiplier and a font scale factor from the screen width, sizes and centres the window
 * horizontally, and takes its top offset from an AScroll. Each DrawPRIRERENWindow call does
 * nothing until SetEvent has supplied an event. After that it refreshes the offset while GUI is
 * enabled, passes the multiplier to the base class and lays out the title, event image, name,
 * description, annexe and subunit/item strip. When a PuzzleRuleManager exists it also adds a
 * challenge button. SetEvent looks up that rule manager for the board difficulty and raises
 * EventPreviewWindowRegionCentred when the event names a region.
 */
using UnityEngine;
using PRIREREN;

/// <summary>
/// EventWindow prefab
/// </summary>
public class EventPreviewWindow : EventWindow 
{
	// Image from StrategicEvent, displayed in the middle of the window
	public float _imageScale = 0.68f;
	/// <summary>
	/// Selects the top spacing in eventPreviewWindowDisplay: 0.09 of the window height when true,
	/// 0.08 otherwise.
	/// </summary>
	private bool _isSmallWindow;
	/// <summary>
	/// height of the subtitle bar
	/// </summary>
	public float _subtitleHeight = 0.06f;
	/// <summary>
	/// scale of the ok button
	/// </summary>
	public float _buttonScale = 0.37f;
	/// <summary>
	/// Fraction of the window height left empty below the challenge button; at the default 0.085
	/// and a window 560*1.15 = 644 high, that is about 55 pixels.
	/// </summary>
	public float _bottomMarging = 0.085f;
	/// <summary>
	/// Created in Start; supplies _top, first from init and then from update on each draw while GUI
	/// is enabled.
	/// </summary>
	private AScroll scroller_;
	/// <summary>
	/// Size multiplier chosen from the screen width in Start; it scales the 394x560 base window and
	/// the close button, and is pushed to the base class on every draw.
	/// </summary>
	private float scale_ = 1;
	
	#region events
	/// <summary>
	/// Raised when the close button is clicked, just before closeWindow.
	/// </summary>
	public event EventPreviewWindowClosedHandler EventPreviewWindowClosed;
	/// <summary>
	/// Raised from SetEvent with the event's FocusedRegion when that is non-zero.
	/// </summary>
	public event EventPreviewWindowRegionCentredHandler EventPreviewWindowRegionCentred;
	#endregion
	
	#region methods
	///<summary>
	///Initialize the window instance
	///</summary>
	private void Start()
	{
        _skin = _assetHolder.EventWindowSkin;
    	// Brackets are tested from the widest down with strict comparisons, so a 1920-wide screen
    	// takes 1.8 and factor 16, while exactly 1200 falls into the 1.3 bracket.
    	if (Screen.width > 1900) {
			scale_ = 1.8f;
			AFontHelper.set_scale_factor(16);
		} else if (Screen.width > 1200) {
			scale_ = 1.6f;
			AFontHelper.set_scale_factor(10);
		} else if (Screen.width > 1000) {
			scale_ = 1.3f;
			AFontHelper.set_scale_factor(4);
		} else {
			scale_ = 1.15f;
			AFontHelper.set_scale_factor(0);
		}
		
		// Base size 394x560 times the multiplier; for example, 1.6 gives 630.4x896.
		_width = 394f * scale_;
		_height = 560f * scale_;
		
        //Window initialization
        _left = (Screen.width - _width) / 2;
		
		scroller_ = new AScroll();
		
		// Only _left is centred by arithmetic; the vertical position comes from the scroller.
		_top = scroller_.init( _height, false, false, true);

        // Called last, once size, position and scroller are set.
        allowDisplay();
	}
	
	/// <summary>
	/// Draw the window
	/// </summary>
    override public void DrawPRIRERENWindow()
    {
		// Nothing is drawn until SetEvent has supplied an event.
		if (_currentEvent == null) return;
		
		if (GUI.enabled)
			_top = scroller_.update();

		// Pushes the multiplier into the base class so drawInfosRect2 sizes its subunit buttons
		// with it.
		set_scale(scale_);

		// Re-applies the font scale factor on every draw, using the same brackets as Start, so the
		// styles built below get this window's factor.
		if (Screen.width > 1900) {
			AFontHelper.set_scale_factor(16);
		} else if (Screen.width > 1200) {
			AFontHelper.set_scale_factor(10);
		} else if (Screen.width > 1000) {
			AFontHelper.set_scale_factor(4);
		} else {
			AFontHelper.set_scale_factor(0);
		}

		GUI.skin = _skin;
        GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);

		// Coordinates inside BeginArea are relative, so the wallpaper starts at the window's
		// corner.
		GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/EventWindow/Wallpaper") as Texture);

        eventPreviewWindowDisplay(0);

        GUILayout.EndArea();
    }
	
	/// <summary>
	/// Draw the content of the window : title (not using GUI.TextArea because of rendering problems), description, icon, annexe, subunits concerned, "OK" Button.
	/// </summary>
	private void eventPreviewWindowDisplay(int id)
	{
		
		GUILayout.BeginVertical();

		GUILayout.Space( _height * (_isSmallWindow?0.09f:0.08f) );

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.Label( LocalizationManager.Instance.GetString("Events/WindowTitle"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		// The image keeps a 2:1 aspect; with _width 630.4 and scale 0.68, w is about 428.7 and h
		// about 214.3.
		float w = _width * _imageScale;
		float h = w*256/512;
		// An empty fixed-size label reserves the layout slot, and GetLastRect reads it back so the
		// event texture, chosen by TypeID, is drawn over it.
		GUILayout.Label("",GUILayout.Width(w), GUILayout.Height(h));
		Rect lastRect = GUILayoutUtility.GetLastRect();
		GUI.DrawTexture(new Rect(lastRect.left, lastRect.top, lastRect.width, lastRect.height), Resources.Load("Windows/EventWindow/EventDisplay" + _currentEvent.TypeID + "") as Texture);
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();

		GUILayout.Label(_currentEvent.Name.OutputString, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.UpperCenter, Color.black));
		
		GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
		
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
        // Description and annexe wrap at the same width as the image above them.
        GUILayout.Label(_currentEvent.Description.OutputString,AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black,true, true),GUILayout.Width(_imageScale*_width));
		GUILayout.FlexibleSpace();

        GUILayout.Label(_currentEvent.Annexe.OutputString, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true), GUILayout.Width(_imageScale * _width));
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		drawInfosRect2();

		GUILayout.FlexibleSpace();
		
		// The challenge button appears only when SetEvent found a rule manager for the current
		// difficulty.
		if (_ruleManager != null)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			// PA Button
			h = _height * _buttonScale;
			// h comes from the window height and w from h times the background's height/width
			// ratio; the button then uses h as its width and w as its height.
			w = h * _skin.GetStyle("DefiButton").normal.background.height / _skin.GetStyle("DefiButton").normal.background.width;
			if(GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.ID_ACCEPT_CHALLENGE), _skin.GetStyle("DefiButton"), GUILayout.Width(h), GUILayout.Height(w)))
			{
				GameSingleton.Instance.StartPuzzle(_ruleManager);
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.Space( _height * _bottomMarging);
		
		GUILayout.EndVertical();
		
		// The close button is placed by absolute rect after the layout closes: x and y sit at
		// 736/1024 and 456/512 of the window size, and its 61.57x52.17 size is multiplied by
		// scale_.
		if( GUI.Button (new Rect( 
            _width * (736.00f / 1024.00f),
            _height * (456.00f / 512.00f),
            (61.57f) * scale_, (52.17f) * scale_
            ), string.Empty)  ){
                // Listeners are notified before the window closes itself.
                EventPreviewWindowClosed();
                closeWindow();
        }
	}
	
	/// <summary>
	/// Update the fields of the window
	/// </summary>
	public void SetEvent(StrategicEvent eventToDisplay)
	{
		_currentEvent = eventToDisplay;
		// The rule manager depends on the board difficulty and may be null, which hides the
		// challenge button.
		_ruleManager = _currentEvent.GetRuleManager(_boardRulesManager.Difficulty);
		
		// A FocusedRegion of 0 means no region is raised.
		if(_currentEvent.FocusedRegion != 0)
		{
			EventPreviewWindowRegionCentred(_currentEvent.FocusedRegion);
		}
	}
	#endregion methods
	
	#region delegates
	public delegate void EventPreviewWindowClosedHandler();
	public delegate void EventPreviewWindowRegionCentredHandler(int regionID);
	#endregion delegates
}
