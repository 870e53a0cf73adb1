/*
 * Board visual that raises Selected when pressed, unless GUIManager has locked touch or
 * interaction is disabled. Awake enables interaction, so it responds to presses by default.
 */
using UnityEngine;
using PRIREREN;

public class VDLMVisual : VisualBase
{
    #region Constants

    #endregion

    #region Types

    public delegate void VDLMSelectedHandler(VDLMVisual visual);

    #endregion

    #region Instance Variables

    private VDLM _vdlm;
    private GUIManager gui_manager_;

    #endregion

    #region Events

    public event VDLMSelectedHandler Selected;

    #endregion

    #region Properties

    public VDLM VDLM
    {
        get { return _vdlm; }
        set { _vdlm = value; }
    }

    #endregion


    void Start()
    {
        // GUIManager is looked up by GameObject name and must exist in the scene.
        gui_manager_ = GameObject.Find( "GUIManager" ).GetComponent<GUIManager>();
    }

    void Awake()
    {
        InteractionEnabled = true;
    }


    void OnMouseDown()
    {
        if (gui_manager_.IsTouchLocked) return;

        // Selected is null when nobody has subscribed, so the check avoids invoking it.
        if (CanInteract && Selected != null)
            Selected(this);
    }
}
