/*
 * Holds the City a board object shows and, when clicked while interaction is allowed and touch is
 * unlocked, raises Selected with itself to any subscribers.
 */
using PRIREREN;
using UnityEngine;

public class CityVisual : VisualBase {
    public delegate void CitySelectedHandler(CityVisual visual);
    private PRIREREN.City _city;
    private GUIManager gui_manager_;

    public event CitySelectedHandler Selected;

    public PRIREREN.City City {
        get {
            return _city;
        }

        set {
            _city = value;
        }
    }

    void Start() {
        gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
    }

    void Awake() {
        InteractionEnabled = true;
    }

    void OnMouseDown() {
        if (CanInteract && !gui_manager_.IsTouchLocked && Selected != null)
            Selected.Invoke(this);
    }
}
