/*
 * Drives the game HUD built from NGUI widgets. It wires button tween completions to handlers that
 * work out which control was used from the parent object's name and then raise this class's public
 * events. It shows a panel of subunit portraits for the selected army and keeps split selections
 * against it. It updates the top labels and the hero and general portraits on the left, and it
 * places highlight arrows on HUD elements or on board objects. cur_unit_, portraits_ and
 * subunits_to_split_ are shared between showUnitPortraitsPanel and the split and double-click
 * handlers, so a panel must be shown before those handlers fire. Start fills the manager
 * references that every other method relies on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.SubUnits;

// Deals with the GUI,also listens to player action messages to update the gui accordingly
public class GUIManager : MonoBehaviour {

    #region Data

    // GUI anchors, To be dynamicly organized according to device screen size
    public GameObject anchor_top_;
    /// <summary>
    /// Besides being scaled in Start, this anchor parents the speculator and hero arrows, which are
    /// found by child name.
    /// </summary>
    public GameObject anchor_bottom_;
    public GameObject anchor_bottom_right_;
    /// <summary>
    /// Scaled in Start by the same screen-height multiplier as the bottom anchor.
    /// </summary>
    public GameObject anchor_left_;

    /// <summary>
    /// Both buttons route their tween completion to onUIButtonPressed, which tells them apart by
    /// their parent object's name.
    /// </summary>
    public GameObject next_turn_button_;
    public GameObject game_menu_button_;

    public GameObject hero_portrait_;
    /// <summary>
    /// Slot i shows the current player's i-th general. The click handlers only recognise
    /// General0_button to General4_button, so only the first five slots dispatch anything.
    /// </summary>
    public GameObject[] generals_portraits_;
    public GameObject army_portrait_;

    // Local referances 
    GameManager game_manager_;
    /// <summary>
    /// Taken from GameSingleton in Start rather than found in the scene like the other managers.
    /// </summary>
    PRIREREN.BoardRulesManager board_rules_manager_;
    BoardGameManager board_game_manager_;

    // The unit portraits for the unit details panel
    public UIAtlas unit_portraits_ref_atlas;
    /// <summary>
    /// One of these per-civilization atlases is chosen in set_civilization and plugged into
    /// unit_portraits_ref_atlas.
    /// </summary>
    public GameObject unit_portraits_barbare_atlas;
    public GameObject unit_portraits_carthage_atlas;
    public GameObject unit_portraits_egypte_atlas;
    public GameObject unit_portraits_grece_atlas;
    public GameObject unit_portraits_perse_atlas;
    public GameObject unit_portraits_rome_atlas;
    
    // the panel of units that are shown when 1 or several units are tapped (touched)
    public GameObject panel_units_0;
    /// <summary>
    /// setUnitPortraits picks one of these panels by portrait count and looks up its children named
    /// Unit_0, Unit_1 and so on.
    /// </summary>
    public GameObject panel_units_1;
    public GameObject panel_units_2;
    public GameObject panel_units_3;
    public GameObject panel_units_4;
    public GameObject panel_units_5;
    
    // active panel that shows the units
    GameObject cur_panel_ = null;

    // last tapped unit
    Unit cur_unit_ = null;

    // last tappped subunit
    SubUnit cur_subunit_ = null;

    // subunits marked for splitting
    List<int> subunits_to_split_;

    // reference to the units portraits for easier updating and handling
    GameObject[] portraits_;

    // current civilization
    string civilization_;

    // referances
    public FingerMouse finger_mouse;
    /// <summary>
    /// These arrows are assigned in Start. Afterwards only the flicker component's enabled flag is
    /// toggled, while the GameObject stays active.
    /// </summary>
    NGUIFlicker hero_arrow_;
    NGUIFlicker speculator_arrow_;
    MeshFlicker object_arrow_;

    // to stop incoming touches
    bool touch_locked_ = false;

    // current number of generals
    int generals_count_ = 0;

    // do not change state unless force arg is set
    bool force_activate_only_ = false;

    // for subunit double clicks
    float on_subunit_double_clicked_time_;

    /// <summary>
    /// Lets activateGUI and deactivateGUI return early when the GUI is already in the requested
    /// state, so repeated calls do nothing.
    /// </summary>
    bool gui_active_ = true;

    public delegate void ClickButtonDelegate();
    public event ClickButtonDelegate next_turn_button_clicked;
    public event ClickButtonDelegate game_menu_button_clicked;

    public delegate void UnitDoubleClickedDelegate(SubUnit unit);
    /// <summary>
    /// The army portrait click carries no argument, so it reuses the parameterless
    /// ClickButtonDelegate.
    /// </summary>
    public event ClickButtonDelegate left_panel_army_clicked;

    public delegate void UnitRecenteredDelegate(Unit unit);
    public event UnitRecenteredDelegate left_panel_unit_selected;
    public event UnitDoubleClickedDelegate left_panel_unit_double_clicked;
    
    /// <summary>
    /// Receives the army being split and its marked SubUnits, in the order they were marked.
    /// </summary>
    public delegate void SplitArmyHandler(Unit sourceUnit, List<SubUnit> SubUnitsToSplit);
    public event SplitArmyHandler split_army;

    public delegate void SubUnitDoubleClicked(SubUnit su);
    public event SubUnitDoubleClicked subunit_double_clicked;

    /// <summary>
    /// Raised when the ship's own portrait, the one with index -1, is double-clicked.
    /// </summary>
    public delegate void ShipDoubleClicked(Ship ship);
    public event ShipDoubleClicked ship_double_clicked;
    #endregion // Data

    #region Methods


    // whether touch is locked
    public bool IsTouchLocked {
        get { return touch_locked_; }
    }

    // to stop touch
    public void lockTouch() {
        // This only sets the flag. Nothing in this class blocks input because of it, so callers
        // must check IsTouchLocked themselves.
        touch_locked_ = true;
    }

    // to allow touch
    public void unlockTouch() {
        touch_locked_ = false;
    }

    public GameManager get_game_manager() { return game_manager_; }
    public PRIREREN.BoardRulesManager get_board_rules_manager() { return board_rules_manager_; }


    // Use this for initialization
    void Start () 
	{
		// Every reference later methods depend on is set here, so calling them before Start has
		// run leaves these fields null.
		finger_mouse = FindObjectOfType(typeof(FingerMouse)) as FingerMouse;
        game_manager_ = FindObjectOfType(typeof(GameManager)) as GameManager;
        board_rules_manager_ = GameSingleton.Instance.BoardRulesManager;
        board_game_manager_ = FindObjectOfType(typeof(BoardGameManager)) as BoardGameManager;


        // The portrait atlas follows the first player that is not CPU-driven. If there is no such
        // player, civilization_ stays null and the atlas is left as it is.
        foreach(Player player in board_rules_manager_.BoardState.Players) {

            if (!player.CPUDriven) {
                set_civilization(player.Civilization.ToString());
                break;
            }
        }

        subunits_to_split_ = new List<int>();
        portraits_ = null;


        // Handlers are attached to the tween's onFinished event, so they run when the button's
        // tween ends rather than at the moment of the press.
        UIButtonTween uibuttontween_next_turn = next_turn_button_.GetComponent<UIButtonTween>();
        uibuttontween_next_turn.onFinished += onUIButtonPressed;

        UIButtonTween uibuttontween_game_menu = game_menu_button_.GetComponent<UIButtonTween>();
        uibuttontween_game_menu.onFinished += onUIButtonPressed;


        // The hero portrait carries several UIButtonTween components, and they are told apart by
        // trigger. OnClick goes to onLeftButtonClicked, OnDoubleClick goes to
        // onLeftButtonDoubleClicked, and any other trigger is left unwired.
        UIButtonTween[] list = hero_portrait_.GetComponents<UIButtonTween>();
        foreach (UIButtonTween uibuttontween_hero in list) {

            if (uibuttontween_hero.trigger == AnimationOrTween.Trigger.OnClick) {
                uibuttontween_hero.onFinished += onLeftButtonClicked;
            } else if (uibuttontween_hero.trigger == AnimationOrTween.Trigger.OnDoubleClick) {
                uibuttontween_hero.onFinished += onLeftButtonDoubleClicked;
            }
        }
        list = null;


        foreach (GameObject go in generals_portraits_) {

            list = go.GetComponents<UIButtonTween>();
            foreach (UIButtonTween uibuttontween_general in list) {

                if (uibuttontween_general.trigger == AnimationOrTween.Trigger.OnClick) {
                    uibuttontween_general.onFinished += onLeftButtonClicked;
                } else if (uibuttontween_general.trigger == AnimationOrTween.Trigger.OnDoubleClick) {
                    uibuttontween_general.onFinished += onLeftButtonDoubleClicked;
                }
            }
        }

        // Only the first UIButtonTween on the army portrait is wired, and only as a click, so the
        // army has no double-click path.
        UIButtonTween uibuttontween = army_portrait_.GetComponent<UIButtonTween>();
        uibuttontween.onFinished += onLeftButtonClicked;



        // scale up GUI for retina and high resolution devices
        float mult = 1.0f;
        // Heights above 600 give 1.4 and heights from 481 to 600 give 1.2. For example, 768 gives
        // 1.4, 540 gives 1.2 and 480 keeps 1.0.
        if (Screen.height > 600)
            mult = 1.4f;
        else if (Screen.height > 480)
            mult = 1.2f;

        Vector3 s = anchor_left_.transform.localScale;
        s.x *= mult;
        s.y *= mult;
        s.z *= mult;
        anchor_left_.transform.localScale = s;

        Vector3 p = anchor_left_.transform.localPosition;
        p.x += 1;
        anchor_left_.transform.localPosition = p;



        s = anchor_bottom_.transform.localScale;
        s.x *= mult;
        s.y *= mult;
        s.z *= mult;
        anchor_bottom_.transform.localScale = s;

        p = anchor_bottom_.transform.localPosition;
        p.y -= 1;
        anchor_bottom_.transform.localPosition = p;



        // The next-turn button gets a fixed 1.2 factor whatever the screen height.
        s = next_turn_button_.transform.localScale;
        s.x *= 1.2f;
        s.y *= 1.2f;
        s.z *= 1.2f;
        next_turn_button_.transform.localScale = s;

        // Both updates query board_rules_manager_, so they must come after it is assigned above.
        updateHeroLeft();
        updateGeneralsLeft();

        // Each arrow object is switched active here with its flicker disabled. Later the activate
        // methods flip only the component, which needs the object to be active in order to run.
        GameObject speculator_arrow = anchor_bottom_.getChild("speculator_arrow");
        speculator_arrow_ = speculator_arrow.GetComponent<NGUIFlicker>();
        speculator_arrow.SetActive(true);
        speculator_arrow_.enabled = false;


        GameObject hero_arrow = anchor_bottom_.getChild("hero_arrow");
        hero_arrow_ = hero_arrow.GetComponent<NGUIFlicker>();
        hero_arrow.SetActive(true);
        hero_arrow_.enabled = false;

        // GameObject.Find only returns active objects, so object_arrow has to be active in the
        // scene when Start runs.
        GameObject object_arrow = GameObject.Find("object_arrow");
        object_arrow_ = object_arrow.GetComponent<MeshFlicker>();
        object_arrow.SetActive(true);
        object_arrow_.enabled = false;
	}
	
    /// <summary>
    /// These three helpers expect a UIButton component on the given object.
    /// </summary>
    public bool isUIButtonEnabled(GameObject go) {

        UIButton butt = go.GetComponent<UIButton>();
        return butt.isEnabled;
    }

    public void enableUIButton(GameObject go) {

        UIButton butt = go.GetComponent<UIButton>();
        butt.isEnabled = true;
    }

    public void disableUIButton(GameObject go) {
       
        UIButton butt = go.GetComponent<UIButton>();
        butt.isEnabled = false;
    }

    /// <summary>
    /// Portrait slot i is bound to sub_units[i]. For a ship, one extra slot at the end is bound to
    /// the ship itself with index -1. Every slot subscribes to split and double-click callbacks,
    /// which showUnitPortraitsPanel and onSplitButtonPressed remove again.
    /// </summary>
    void setUnitPortraits(List<SubUnit> sub_units, bool is_ship) {


        int uidx = 0;
        if (!is_ship)
            uidx = -1;

        // Armies use the panel numbered one less than their subunit count: 3 subunits select
        // panel_units_2, with slots Unit_0 to Unit_2. Ships use the panel numbered by their
        // subunit count, because the ship takes one more slot: 2 subunits select panel_units_2,
        // with Unit_2 being the ship. Any other count throws.
        switch(sub_units.Count + uidx) {

            case 0: panel_units_0.activateAllChildren();
                cur_panel_ = panel_units_0;
                break;

            case 1: panel_units_1.activateAllChildren();
                cur_panel_ = panel_units_1;
                break;

            case 2: panel_units_2.activateAllChildren();
                cur_panel_ = panel_units_2;
                break;

            case 3: panel_units_3.activateAllChildren();
                cur_panel_ = panel_units_3;
                break;

            case 4: panel_units_4.activateAllChildren();
                cur_panel_ = panel_units_4;
                break;

            case 5: panel_units_5.activateAllChildren();
                cur_panel_ = panel_units_5;
                break;

            default:
                throw new System.Exception("[GUIManager::setUnitPortraits] invalid units count : " + sub_units.Count);
        }

        if (is_ship) {

            portraits_ = new GameObject[sub_units.Count + 1];
            // The ship's portrait takes the last slot. Its GUI manager index is -1, and
            // onSubunitDoubleClicked reads that -1 as the ship itself.
            portraits_[sub_units.Count] = cur_panel_.getChild("Unit_" + sub_units.Count);
            portraits_[sub_units.Count].SetActive(true);
            portraits_[sub_units.Count].GetComponent<GUIUnitPortraitController>().setGUIManagerIndex(-1);
            portraits_[sub_units.Count].GetComponent<GUIUnitPortraitController>().setShip(this.cur_unit_ as PRIREREN.Ship);
            portraits_[sub_units.Count].GetComponent<GUIUnitPortraitController>().split_clicked += onSplit;
            portraits_[sub_units.Count].GetComponent<GUIUnitPortraitController>().split_button_pressed += onSplitButtonPressed;
            portraits_[sub_units.Count].GetComponent<GUIUnitPortraitController>().double_clicked += onSubunitDoubleClicked;
            // Split buttons start hidden. The portrait controller's split callbacks decide later
            // whether they appear.
            portraits_[sub_units.Count].deactivateChildren("split_button");

            for (int i = 0; i < sub_units.Count; ++i) {

                portraits_[i] = cur_panel_.getChild("Unit_" + i);
                portraits_[i].SetActive(true);
                portraits_[i].GetComponent<GUIUnitPortraitController>().setGUIManagerIndex(i);
                portraits_[i].GetComponent<GUIUnitPortraitController>().setSubunit(sub_units[i]);
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_clicked += onSplit;
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_button_pressed += onSplitButtonPressed;
                portraits_[i].GetComponent<GUIUnitPortraitController>().double_clicked += onSubunitDoubleClicked;
                portraits_[i].deactivateChildren("split_button");
            }
        }
        else {

            portraits_ = new GameObject[sub_units.Count];
            for (int i = 0; i < sub_units.Count; ++i) {

                portraits_[i] = cur_panel_.getChild("Unit_" + i);
                portraits_[i].SetActive(true);
                portraits_[i].GetComponent<GUIUnitPortraitController>().setGUIManagerIndex(i);
                portraits_[i].GetComponent<GUIUnitPortraitController>().setSubunit(sub_units[i]);
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_clicked += onSplit;
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_button_pressed += onSplitButtonPressed;
                portraits_[i].GetComponent<GUIUnitPortraitController>().double_clicked += onSubunitDoubleClicked;
                portraits_[i].deactivateChildren("split_button");
            }
        }
    }

    // get current player's civilization
    public string get_civilization() {
        return civilization_;
    }

    // set current player's civilization
    void set_civilization(string civil) {

        // to load the correct units portraits
        civilization_ = civil;
        // The name comes from the Civilization enum's ToString. Setting replacement on the
        // reference atlas makes every widget that uses it draw from that civilization's atlas. Any
        // other name leaves the current replacement unchanged.
        switch(civil) {

            case "Barbare" : unit_portraits_ref_atlas.replacement = unit_portraits_barbare_atlas.GetComponent<UIAtlas>();
                break;

            case "Carthage" : unit_portraits_ref_atlas.replacement = unit_portraits_carthage_atlas.GetComponent<UIAtlas>();
                break;

            case "Egypte" : unit_portraits_ref_atlas.replacement = unit_portraits_egypte_atlas.GetComponent<UIAtlas>();
                break;

            case "Grece" : unit_portraits_ref_atlas.replacement = unit_portraits_grece_atlas.GetComponent<UIAtlas>();
                break;
            
            case "Perse" : unit_portraits_ref_atlas.replacement = unit_portraits_perse_atlas.GetComponent<UIAtlas>();
                break;

            case "Rome" : unit_portraits_ref_atlas.replacement = unit_portraits_rome_atlas.GetComponent<UIAtlas>();
                break;
        }
    }

    #region unit interactive GUI

    // to prevent the player from touching the GUI
    public void deactivateGUI() {

        if (!gui_active_) return;

        if (portraits_ != null) {
            foreach (GameObject go in portraits_) {
                disableUIButton(go);
            }
        }

        // The two top buttons are null-checked, but the left portraits are used directly and must
        // be assigned.
        if (game_menu_button_ != null)
            disableUIButton(game_menu_button_);

        if (next_turn_button_ != null)
            disableUIButton(next_turn_button_);

        disableUIButton(hero_portrait_);

        disableUIButton(army_portrait_);

        foreach(GameObject go in generals_portraits_) {
            disableUIButton(go);
        }

        gui_active_ = false;
    }

    // next gui activation will be forced
    public void setForceActivateMode() {
        // After this call, only activateGUI(true) can re-enable the GUI.
        force_activate_only_ = true;
    }

   
    // to allow the player to interact with the GUI
    public void activateGUI(bool force = false) {

        // The active check comes first, so a call made while the GUI is already active returns
        // here and leaves force_activate_only_ set.
        if (gui_active_) return;
        if (force_activate_only_ && !force) return;
        // The force flag is cleared only by a call that actually re-enables the GUI.
        force_activate_only_ = false;

        if (portraits_ != null) {
            foreach (GameObject go in portraits_) {
                enableUIButton(go);
            }
        }

        if (game_menu_button_ != null)
            enableUIButton(game_menu_button_);

        if (next_turn_button_ != null)
            enableUIButton(next_turn_button_);

        enableUIButton(hero_portrait_);

        enableUIButton(army_portrait_);

        foreach (GameObject go in generals_portraits_) {
            enableUIButton(go);
        }

        gui_active_ = true;

    }


    // hide the unit details panel
    public void hideUnitPortraitsPanel() {

        // Hides the children of the current panel only; portraits_ and the event subscriptions are
        // left as they are.
        if (cur_panel_ != null)
            cur_panel_.deactivateAllChildren();

        hero_arrow_.enabled = false;
        speculator_arrow_.enabled = false;
    }

    // show the unit details panel
    public void showUnitPortraitsPanel(Unit army) {

        
        // A new army invalidates the earlier split selection, because the indices referred to the
        // previous unit's SubUnits.
        subunits_to_split_.Clear();
        cur_unit_ = null;
        cur_unit_ = army;

        // The same panel objects are reused from one selection to the next. Removing the old
        // handlers before setUnitPortraits adds new ones stops a controller from calling onSplit
        // or onSubunitDoubleClicked several times per click.
        if (portraits_ != null) {
            for (int i = 0; i < portraits_.Length; ++i) {
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_clicked -= onSplit;
                portraits_[i].GetComponent<GUIUnitPortraitController>().split_button_pressed -= onSplitButtonPressed;
                portraits_[i].GetComponent<GUIUnitPortraitController>().double_clicked -= onSubunitDoubleClicked;
            }

            portraits_ = null;
        }

        // A Ship gets the extra ship portrait. Any other Unit shows its SubUnits only.
        setUnitPortraits(army.SubUnits, army is Ship);
    }

   
    #endregion // unit interactive GUI

    #region non interactive GUI

    public void updateMoney(string money) {

        // The label is found by child name on every call rather than cached.
        GameObject panel = anchor_top_.getChild("money_label");
        panel.GetComponent<UILabel>().text = money;
    }

    public void updateScores(string scores) {

        GameObject panel = anchor_top_.getChild("scores_label");
        panel.GetComponent<UILabel>().text = scores;
    }

    public void updateRegions(string regions) {
        
        GameObject panel = anchor_top_.getChild("regions_label");
        panel.GetComponent<UILabel>().text = regions;
    }

    public void updateGeneralsLeft(bool force = false) {
        
        // Rebuilds the portraits when the general count changes or force is set; otherwise it only
        // refreshes the sprite names. The list must not be longer than generals_portraits_.
        List<General> generals = board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer());

        if(force || generals.Count != generals_count_) {

            for (int i = 0; i < generals_portraits_.Length; ++i) {
                // Every slot is cleared first, so slots beyond the new count stay hidden. For
                // example, going from 3 generals to 2 leaves slot 2 empty.
                generals_portraits_[i].deactivateAllChildren();
            }
            for (int i = 0; i < generals.Count; ++i) {
                generals_portraits_[i].activateAllChildren();
                // The sprite name is the general's runtime type name, so the atlas needs a sprite
                // for each general class.
                generals_portraits_[i].GetComponentInChildren<UISlicedSprite>().spriteName = generals[i].GetType().Name;
                disableUIButton(generals_portraits_[i]);
                // Disabling and then enabling leaves every rebuilt general button enabled.
                enableUIButton(generals_portraits_[i]);
            }

            generals_count_ = generals.Count;
        }
        else if (generals.Count == generals_count_) {
            for (int i = 0; i < generals.Count; ++i) {
                generals_portraits_[i].GetComponentInChildren<UISlicedSprite>().spriteName = generals[i].GetType().Name;
            }
        }

        generals = null;
    }

    public void updateHeroLeft() {

        // A grayscale sprite is shown when the current player has no hero unit.
        if(board_rules_manager_.GetHeroUnitForPlayer(board_rules_manager_.GetCurrentPlayer()) != null) {
            hero_portrait_.GetComponentInChildren<UISlicedSprite>().spriteName = "Hero";
        }else {
            hero_portrait_.GetComponentInChildren<UISlicedSprite>().spriteName = "Hero_grayscale";
        }
    }
    #endregion // no interactive GUI
    #endregion // Methods

    #region Listeners

    private void onLeftButtonClicked(UITweener tween) {

        // The tween sits on a child of the button, so the button is identified by its parent's
        // name.
        string go_name = tween.transform.parent.gameObject.name;

        switch (go_name) {

            case "Hero_button":
                // The details panel is hidden before the selection event is raised, so listeners
                // start from a closed panel.
                hideUnitPortraitsPanel();
                left_panel_unit_selected(board_rules_manager_.GetHeroUnitForPlayer(board_rules_manager_.GetCurrentPlayer()));
                break;

            case "General0_button":
                hideUnitPortraitsPanel();
                // The button's number indexes the current player's general list, which therefore
                // must still have that many entries. The general is cast to SubUnit so that its
                // owning Unit can be looked up and passed on.
                left_panel_unit_selected(board_rules_manager_.GetSubUnitUnit( (SubUnit) board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[0]));
                break;

            case "General1_button":
                hideUnitPortraitsPanel();
                left_panel_unit_selected(board_rules_manager_.GetSubUnitUnit((SubUnit)board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[1]));
                break;

            case "General2_button":
                hideUnitPortraitsPanel();
                left_panel_unit_selected(board_rules_manager_.GetSubUnitUnit((SubUnit)board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[2]));
                break;

            case "General3_button":
                hideUnitPortraitsPanel();
                left_panel_unit_selected(board_rules_manager_.GetSubUnitUnit((SubUnit)board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[3]));
                break;

            case "General4_button":
                hideUnitPortraitsPanel();
                left_panel_unit_selected(board_rules_manager_.GetSubUnitUnit((SubUnit)board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[4]));
                break;


            case "Army_button":
                hideUnitPortraitsPanel();
                left_panel_army_clicked();
                break;
        }
    }

  
    private void onLeftButtonDoubleClicked(UITweener tween) {

        string go_name = tween.transform.parent.gameObject.name;

        switch (go_name) {

            case "Hero_button":
                // The double-click passes the hero or general itself, not the Unit that contains
                // it as the click handler does.
                left_panel_unit_double_clicked(board_rules_manager_.GetHeroForPlayer(board_rules_manager_.GetCurrentPlayer()));
                break;

            case "General0_button":
                left_panel_unit_double_clicked(board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[0]);
                break;

            case "General1_button":
                left_panel_unit_double_clicked(board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[1]);
                break;

            case "General2_button":
                left_panel_unit_double_clicked(board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[2]);
                break;

            case "General3_button":
                left_panel_unit_double_clicked(board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[3]);
                break;

            case "General4_button":
                left_panel_unit_double_clicked(board_rules_manager_.GetGeneralListForPlayer(board_rules_manager_.GetCurrentPlayer())[4]);
                break;

        }
    }

    /// <summary>
    /// Called by a portrait controller when its split toggle changes. The return value tells the
    /// controller whether to keep the toggle on. A false return means this selection would mark
    /// every portrait.
    /// </summary>
    public bool onSplit(int index, bool split) {

        bool res = true; // signals that split button should show up

        if (split) {

            // With 4 portraits, the limit is 3 marked indices. Marking a fourth new index is
            // refused, while an index that is already marked passes through without being added
            // again.
            if(subunits_to_split_.Count == (portraits_.Length-1) && !subunits_to_split_.Contains(index)) {
                res = false; // user should not be able to select all units
            }
            else if(!subunits_to_split_.Contains(index)) {
                subunits_to_split_.Add(index);
            }
        }
        else {
            // Removing an index that was never marked leaves the list unchanged.
            subunits_to_split_.Remove(index);
        }

        return res;
    }

    
    public void onSplitButtonPressed() {

        // Indices map back to cur_unit_.SubUnits in marking order.
        List<SubUnit> sus = new List<SubUnit>();

        foreach (int index in subunits_to_split_) {
            sus.Add(this.cur_unit_.SubUnits[index]);
        }

        // The listener receives the still-current cur_unit_ and performs the actual split.
        this.split_army(cur_unit_, sus);

        sus = null;

        subunits_to_split_.Clear();

        // portraits_ is not cleared here. The next showUnitPortraitsPanel removes the handlers
        // again, and removing a handler that is not subscribed has no effect in C#.
        for (int i = 0; i < portraits_.Length; ++i) {
            portraits_[i].GetComponent<GUIUnitPortraitController>().split_clicked -= onSplit;
            portraits_[i].GetComponent<GUIUnitPortraitController>().split_button_pressed -= onSplitButtonPressed;
            portraits_[i].GetComponent<GUIUnitPortraitController>().double_clicked -= onSubunitDoubleClicked;
        }

        hideUnitPortraitsPanel();
    }

   
    public void onSubunitDoubleClicked(int index) {

        // The timestamp is updated even when a call is ignored. A second call within 0.3 s of the
        // previous one is dropped, so a rapid burst raises the event only once.
        if (Time.time - on_subunit_double_clicked_time_ < 0.3f) {
            on_subunit_double_clicked_time_ = Time.time;
            return;
        }
        on_subunit_double_clicked_time_ = Time.time;

        // Only a Ship's extra portrait reports index -1.
        if (this.cur_unit_ is PRIREREN.Ship && index == -1) {
            ship_double_clicked(this.cur_unit_ as PRIREREN.Ship);
        }
        else {
            // Any other index is a position in cur_unit_.SubUnits, as set up by setUnitPortraits.
            subunit_double_clicked(cur_unit_.SubUnits[index]);
        }
    }

    private void onUIButtonPressed(UITweener tween) {

        // Names other than the two listed are ignored.
        string go_name = tween.transform.parent.gameObject.name;

        switch (go_name) {

            case "next_turn_button" :
                next_turn_button_clicked();
                break;

            case "game_menu_button" :
                game_menu_button_clicked();
                break;
        }
    }

    /// <summary>
    /// The top arrows are found by child name and are shown or hidden together.
    /// </summary>
    public void activateTopPanelArrows(bool val) {

        if (val) {
            anchor_top_.getChild("menu_button_arrow").SetActive(true);
            anchor_top_.getChild("money_arrow").SetActive(true);
            anchor_top_.getChild("regions_arrow").SetActive(true);
        }
        else {
            anchor_top_.getChild("menu_button_arrow").SetActive(false);
            anchor_top_.getChild("money_arrow").SetActive(false);
            anchor_top_.getChild("regions_arrow").SetActive(false);
        }
    }

    public void activateNextTurnButtonArrow(bool val) {

        if (val) {
            anchor_bottom_right_.getChild("next_turn_button_arrow").SetActive(true);
        }
        else {
            anchor_bottom_right_.getChild("next_turn_button_arrow").SetActive(false);
        }
    }

    /// <summary>
    /// Only the flicker component is toggled, because Start left the arrow object active.
    /// </summary>
    public void activateSpeculatorArrow(bool val) {
        speculator_arrow_.enabled = val;
    }

    public void activateHeroArrow(bool val) {
        hero_arrow_.enabled = val;
    }

    /// <summary>
    /// data[0] is the on/off flag and data[1] is a region id, which is read only when the flag is
    /// true. The city's visual is found through BoardGameManager.
    /// </summary>
    public void activateCityArrow(object[] data) {

        bool active = (bool)data[0];
        if (active) {

            int regionID = (int)data[1];

            Vector3 city_tr = Vector3.zero;
            City city = board_rules_manager_.BoardState.CityForRegion(regionID);
            city_tr = ((Component)board_game_manager_.getCityVisual(city)).gameObject.transform.position;
            // The height is fixed at 0.6 and the arrow is pushed 0.2 further along z from the
            // object's position.
            city_tr.y = 0.6f;
            city_tr.z += 0.2f;

            this.object_arrow_.enabled = true;
            object_arrow_.transform.position = city_tr;

        }
        else {
            this.object_arrow_.enabled = false;
        }
    }

    /// <summary>
    /// Uses the same data layout and arrow offset as activateCityArrow, and shares the one
    /// object_arrow_, so whichever call comes last decides where the arrow is.
    /// </summary>
    public void activateVDLMArrow(object[] data) {

        bool active = (bool)data[0];
        if (active) {

            int regionID = (int)data[1];

            Vector3 vdlm_tr = Vector3.zero;
            VDLM vdlm = board_rules_manager_.BoardState.GetVDLMFromRegion(regionID);
            vdlm_tr = ((Component)board_game_manager_.getVDLMVisual(vdlm)).gameObject.transform.position;
            vdlm_tr.y = 0.6f;
            vdlm_tr.z += 0.2f;

            object_arrow_.enabled = true;
            object_arrow_.transform.position = vdlm_tr;

        }
        else {
            object_arrow_.enabled = false;
        }
    }

    public void followObjectArrow(object[] data) {

        bool active = (bool)data[0];
        if (active) {

            int regionID = (int)data[1];

            Vector3 unit_tr = Vector3.zero;
            // The unit is resolved from the region at the time of this call. After that, the
            // coroutine tracks its visual.
            Unit unit = board_rules_manager_.BoardState.UnitForRegion(regionID);
            UnitVisual unit_visual = board_game_manager_.getUnitVisual(unit);
            unit_tr = ((Component)unit_visual).gameObject.transform.position;
            unit_tr.y = 0.6f;
            unit_tr.z += 0.2f;

            object_arrow_.enabled = true;
            object_arrow_.transform.position = unit_tr;

            // The coroutine is started by name, because StopCoroutine with a string only stops
            // coroutines that were started the same way.
            StartCoroutine("coFollowObjectArrow", unit_visual);

        }
        else {
            object_arrow_.enabled = false;
            // Stops every coroutine on this behaviour running under that name.
            StopCoroutine("coFollowObjectArrow");
        }
    }

    /// <summary>
    /// Moves the arrow to follow the unit visual once per frame until it is stopped or the visual
    /// is destroyed.
    /// </summary>
    IEnumerator coFollowObjectArrow(object obj) {
        UnitVisual unit_visual = (UnitVisual)obj;
        while (true) {

            Vector3 pos = Vector3.zero;
            try {
                // Touching a destroyed Unity object throws MissingReferenceException. The loop
                // uses that to notice the unit visual is gone, then hides the arrow and exits.
                pos = ((Component)unit_visual).gameObject.transform.position;
            } catch (MissingReferenceException) {
                object_arrow_.enabled = false;
                break;
            }

            // The height while following is 0.8 rather than the 0.6 used for the first placement.
            pos.y = 0.8f;
            pos.z += 0.2f;
            object_arrow_.transform.position = pos;

            // Updates at the end of each frame, after the unit's movement for that frame.
            yield return new WaitForEndOfFrame();
        }
        object_arrow_.enabled = false;
    }

	#endregion // Listeners
}
