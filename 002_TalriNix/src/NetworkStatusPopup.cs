/*
 * Shows a popup centred on screen at half the screen's width and height; Start allows display, and
 * each draw recomputes the size and clips doWindow's content to that group.
 */
using UnityEngine;

class NetworkStatusPopup : PRIRERENWindow {
	//***************************************
	// MonoBehaviour
	//***************************************
	void Start() {
		allowDisplay();
	}
	
	public override void DrawPRIRERENWindow() {
		_width  = Screen.width  / 2;
		_height = Screen.height / 2;
		
		// Half the leftover space centres the group: a 1024-wide screen gives width 512 at x 256.
		GUI.BeginGroup(new Rect((Screen.width - _width) / 2f, (Screen.height - _height) / 2f, _width, _height));
		doWindow(0);
		GUI.EndGroup();
	}
	
	//***************************************
	// Privates
	//***************************************
	private void doWindow(int id) {
	}
}
