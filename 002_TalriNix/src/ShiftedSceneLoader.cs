/*
 * Loading screen. Start sets the font scale from the screen width, OnGUI draws a localized loading
 * label, and Update loads the scene named by HUBTransition.Instance.Destination once its countdown
 * drops below zero. Before loading, it also enables or disables the SDK core component.
 */
using UnityEngine;
using System.Collections;

using TalriNix.SDK.Components;

public class ShiftedSceneLoader : MonoBehaviour {
	private const float _CONSTANT_TIME_BEFORE_LOADING = 0.0f;
		
	private float _timeBeforeLoading;
	
	public GUISkin _skin;
		
	//
	//
	// ******
	// START
	// ******
	//
	//
	
	private void Start() {
		_timeBeforeLoading = _CONSTANT_TIME_BEFORE_LOADING;

		// Widths above 1900 get 14, widths above 1200 get 8, and anything else gets -4. For
		// example, a 1280-wide screen gives 8.
		if (Screen.width > 1900)
		{
			AFontHelper.scale_factor = 14;
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.scale_factor = 8;
		}
		else
		{
			AFontHelper.scale_factor = -4;
		}
	}
	
	//
	//
	// ******
	// UPDATE
	// ******
	//
	//
	
	private void Update() {
		_timeBeforeLoading -= Time.deltaTime;
		// With a countdown of 0, the first frame with a nonzero delta time makes it negative, so
		// loading begins at once.
		if (_timeBeforeLoading < 0) {
			string destination = HUBTransition.Instance.Destination;
			
			
			// The SDK core object is found by name. If it is absent, the scene still loads, and
			// its component is enabled only when the destination is "Menu".
			GameObject core = GameObject.Find("SDKCoreObj");
			if (core != null) {
				CoreCmp c = core.GetComponent<CoreCmp> ();
				
				if (destination != "Menu") {
					c.set_enabled(false);
				}
				else {
					c.set_enabled(true);
				}
			}
				
			Application.LoadLevel(HUBTransition.Instance.Destination);
		}
	}
	
	//
	//
	// ******
	// ONGUI
	// ******
	//
	//
	
	private void OnGUI() {
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), LocalizationManager.Instance.GetString(LocalizationID.ID_GAME_LOADING) , AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 44, TextAnchor.MiddleCenter, Color.black));
	}
	
	/// <summary>
	/// Fetches the bundle Streamed_&lt;destination&gt;.unity3d from persistentDataPath through the
	/// cache at version 0. It waits each frame until the level's stream progress reaches 1, then
	/// loads the level if it can be loaded.
	/// </summary>
	IEnumerator loadLevel() {
		WWW www = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath + "/Streamed_" +  HUBTransition.Instance.Destination + ".unity3d", 0);
		yield return www;
		
		// A download error ends the coroutine without loading anything.
		if (www.error != null) {
		}
		else {
			AssetBundle asset = www.assetBundle;
			while (Application.GetStreamProgressForLevel(HUBTransition.Instance.Destination) != 1) {
				// scene loading
				yield return new WaitForEndOfFrame();
			}
			
			if(Application.CanStreamedLevelBeLoaded(HUBTransition.Instance.Destination)){
				asset = www.assetBundle;
				Application.LoadLevel(HUBTransition.Instance.Destination);
			}
		}
	}
}
