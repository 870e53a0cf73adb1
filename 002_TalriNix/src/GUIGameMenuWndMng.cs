/*
 * Drives an in-game menu made of four window objects and shows one at a time. wnd_ records which
 * window is current. init(type) stores that id and activates the window's children, and for the
 * main menu it also fills the four button labels from the localization manager. onUIButtonPressed
 * receives a button's tween, deinit closes the current window, and for load, save and options the
 * matching window then opens. deinit reads wnd_, so it must run before init overwrites it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIGameMenuWndMng : MonoBehaviour
{
	//State
	private int wnd_ = NONE_WND;
	
	//Widgets
	private GUIManager gui_manager_;
	
	//Windows
	public GameObject game_menu_wnd;
	public GameObject game_load_wnd;
	public GameObject game_save_wnd;
	public GameObject game_options_wnd;
	
	
	private const int NONE_WND 		= -1;
	public const int MENU_WND 		= 0;
	public const int LOAD_WND 		= 1;
	public const int SAVE_WND 		= 2;
	public const int OPTIONS_WND	= 3;
	
	static Dictionary<string, int> dn;
	

	
	void Start ()
	{
		gui_manager_ = GetComponent<GUIManager>();
	}
	
		//Init windows
	public void init(){ init(MENU_WND); }
	
	//Init windows
	void init(int type)
	{	
		// Stored before activation so that the next deinit knows which window to close.
		wnd_ = type;
		
		switch(wnd_)
		{
			case MENU_WND: 
			game_menu_wnd.activateAllChildren();
			// The labels are reassigned from GetString every time the menu opens, not only once.
			game_menu_wnd.getChild("load_button").GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.GetString(LocalizationID.ID_LOAD);
			game_menu_wnd.getChild("save_button").GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.GetString(LocalizationID.ID_SAVE);
			game_menu_wnd.getChild("options_button").GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.GetString(LocalizationID.ID_PARAMETERS);
			game_menu_wnd.getChild("quit_button").GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.GetString(LocalizationID.ID_QUIT);
			break;
			
			case LOAD_WND: 
			game_load_wnd.activateAllChildren();
			break;
			
			case SAVE_WND: 
			game_save_wnd.activateAllChildren();
			break;
			
			case OPTIONS_WND: 
			game_options_wnd.activateAllChildren();
			break;
		}
	}
	
	//Deinit windows
	void deinit()
	{
		switch(wnd_)
		{
			case MENU_WND: game_menu_wnd.deactivateAllChildren(); break;
			case LOAD_WND: game_load_wnd.deactivateAllChildren(); break;
			case SAVE_WND: game_save_wnd.deactivateAllChildren(); break;
			case OPTIONS_WND: game_options_wnd.deactivateAllChildren(); break;
		}
		
	}
	
	//Input
	void onUIButtonPressed(UITweener tween)
	{
		
		 // The tween sits on a child of the button, so the parent's GameObject name identifies it.
		 // A name not listed below falls through the switch and nothing happens.
		 string clicked_name = tween.transform.parent.gameObject.name;
		
		switch(clicked_name)
		{
			// Closing leaves wnd_ at its old value.
			case "wnd_close_button": 
				deinit();
				break;
			case "load_button": deinit();init(LOAD_WND); break;
			case "save_button": deinit();init(SAVE_WND); break;
			case "options_button": deinit();init(OPTIONS_WND); break;
			case "quit_button": deinit(); break;
		}	
		
	}
}
