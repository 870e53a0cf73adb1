using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PRIRERENWindowZManager : MonoBehaviour {

	private GUIManager gui_manager_;
	
	/// <summary>
	/// Stack of the opened window
	/// </summary>
	private List<PRIRERENWindow> _windowStack = new List<PRIRERENWindow>();
	
	/// <summary>
	/// asset holder instance
	/// </summary>
	private AssetHolder _assetHolder;

    private bool gui_active_ = true;

    private bool deactivate_gui_ = false;
    private bool activate_gui_ = false;
    private bool force_action_only_ = false;

	// Use this for initialization
	void Start () 
	{
		_assetHolder = GameObject.Find("AssetHolder").GetComponent<AssetHolder>();
		try
		{
			gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		}
		catch (Exception)
		{ }
	}

    public bool gui_active()
    {
        return gui_active_;
    }

	// Draws the window stack
	void OnGUI() 
	{
        // let's draw the windows
        if (_windowStack.Count > 0)
        {
            GUI.skin = _assetHolder.PRIRERENWindowZManagerSkin;
            // All windows are drawn inside one full-screen window with a fixed id, brought to
            // front so it stays above other GUI.Window calls.
            GUI.Window(32767, new Rect(0.0f, 0.0f, Screen.width, Screen.height), windowsDisplay, string.Empty);
            GUI.BringWindowToFront(32767);
        }
	}

    public void set_force_action_only(bool action)
    {
        force_action_only_ = action;
    }

    void Update()
    {

        // GUI changes are requested in one Update and applied in the next, unless forced action
        // mode suppresses them.
        if (!force_action_only_ && deactivate_gui_)
        {
            deactivate_gui_ = false;
            // Assumes a GUIManager was found; only the block below checks for null.
            gui_manager_.deactivateGUI();
            gui_active_ = false;
        }
        if (!force_action_only_ && activate_gui_)
        {
            activate_gui_ = false;
            gui_manager_.activateGUI(false);
            gui_active_ = true;
        }
		if (gui_manager_ != null)
		{
	        // Any open window locks board touch; touch is restored only when the stack is empty
	        // and the current player is human.
	        if (_windowStack.Count > 0)
	        {
				gui_manager_.lockTouch();

                if (gui_active_)
                {
                    deactivate_gui_ = true;
                }
	        }
	        else if (!GameSingleton.Instance.BoardRulesManager.BoardState.CurrentPlayer.CPUDriven)
	        {
				gui_manager_.unlockTouch();

                if (!gui_active_)
                {
                    activate_gui_ = true;
                }
	        }
		}
	}

    private void windowsDisplay(int id)
    {
        for (int i = 0; i < _windowStack.Count; i++)
        {
            if (_windowStack[i].DisplayStarted)
            {
                // Only the topmost, last registered window is interactive; those below are drawn
                // disabled.
                if (i != _windowStack.Count - 1)
                {
                    GUI.color = new Color(1.0f, 1.0f, 1.0f, 2f);
                    // An alpha above 1 keeps disabled windows from looking faded.
                    GUI.enabled = false;
                }
                else
                {
                    
                    GUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    // Windows that have not called allowDisplay are skipped but still count toward
                    // the stack order.
                    GUI.enabled = true;
                }
                _windowStack[i].DrawPRIRERENWindow();
            }
        }
    }

	/// <summary>
	/// Adds the window to the window stack
	/// </summary>
	/// <param name="windowToRegister">the window to register</param>
	public void RegisterWindow(PRIRERENWindow windowToRegister)
	{
		// add the window to the stack
		_windowStack.Add(windowToRegister);
	}
	
	/// <summary>
	/// Removes the window from the stack
	/// </summary>
	/// <param name="windowToRegister">the window to remove</param>
	public void UnRegisterWindow(PRIRERENWindow windowToRegister)
	{
		// remove the window from the stack
		_windowStack.Remove(windowToRegister);
	}

	/// <summary>
	/// Flushes the windows stack
	/// </summary>
	public void FlushWindows()
	{
		_windowStack.Clear();
	}
}
