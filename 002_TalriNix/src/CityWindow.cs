/*
 * Draws an immediate-mode Unity GUI window for one city, with a lobby page and four tabs for
 * recruiting units, buying wall levels, buying buildings and raising the city level. Start sizes
 * the window once from the screen width. DrawPRIRERENWindow then runs on every GUI pass, moves the
 * window with the scroller and calls cityWindowsDisplay, which draws the active tab, the city
 * picture, the tab toggles, tutorial arrows and the close button. SetCityToDisplay must be called
 * first, since nothing is drawn while the city is null. All three carrousel tabs share one index
 * whose meaning changes per tab, and purchases go through the rules manager once the scenario's
 * restrictors approve them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using PRIREREN;
using PRIREREN.SubUnits;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using Tutorial1Scenario = PRIREREN.Scenarii.ScenarioRome1_1;
using Tutorial2Scenario = PRIREREN.Scenarii.ScenarioRome1_2;
using System.Reflection;

/// <summary>
/// L'interface utilisateur pour la gestion des villes
/// </summary>
public class CityWindow : PRIRERENWindow
{
    #region Variables
    
    /// <summary>
    /// La ville en cours
    /// </summary>
    private City _city;
	/// <summary>
	/// L'onglet en cours
	/// 0 : achat d'unités
	/// 1 : Achat de murailles
	/// 2 : Achat de batiments
	/// 3 : Niveau de la ville
	/// 4 : page d'accueil de la fenêtre ville
	/// </summary>
	private int _currentField;
    /// <summary>
    /// La description de l'unité dont la fiche est affichée dans la carrousel
    /// </summary>
    private string _suDetailsDisplay;
    /// <summary>
    /// L'unité que le joueur va recruter
    /// </summary>
    private Unit _newRecruitUnit;
    /// <summary>
    /// Si le joueur a décidé de recruter un bateau
    /// </summary>
    private bool _shipRequested;
    /// <summary>
    /// Position du carrousel
    /// </summary>
    private int _carrouselPosition;

    /// <summary>
    /// gestionnaire de scroll
    /// </summary>
    private AScroll scroller_;

    /// <summary>
    /// dernière valeur d'onglet
    /// </summary>
    private int _lastSelectedField = 4; // 4 means a non tab value

    /// <summary>
    /// indique si on est dans le tuto
    /// </summary>
    private bool is_tutorial_;

    /// <summary>
    /// on ne peut pas valider l'achat
    /// </summary>
    private bool buy_units_lock_;

    /// <summary>
    /// facteur d'échelle
    /// </summary>
    private float scale_ = 1.05f;
    #endregion

    #region Events
    /// <summary>
    /// Le delegate pour l'évènement sur un ordre d'achat de recrue
    /// </summary>
    public delegate void RecruitOrderHandler(int regionForRecruit, Unit newCreatedUnit);
    /// <summary>
    /// L'évènement sur la commande de recruter une nouvelle recrue
    /// </summary>
    public event RecruitOrderHandler RecruitOrdered;
    #endregion

    #region Methods
    /// <summary>
    /// Picks a layout scale and a font scale from the screen width, then sizes the window and
    /// centres it horizontally. On a 1920-pixel screen scale_ becomes 2, so the window is 948 by
    /// 1300 and _left is (1920 - 948) / 2 = 486. Screens 1000 pixels wide or less keep the field's
    /// default scale of 1.05 and get font factor 2. The vertical position comes from the scroller
    /// rather than from the screen height.
    /// </summary>
    void Start()
    {
        // The thresholds are tested from the widest down, so a 1400-pixel screen fails the first
        // test, passes the second and gets scale 1.5 with font factor 12.
        if (Screen.width > 1600)
        {
            scale_ = 2;
            AFontHelper.set_scale_factor(18);
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.5f;
            AFontHelper.set_scale_factor(12);
        }
        else if (Screen.width > 1000)
        {
            scale_ = 1.2f;
            AFontHelper.set_scale_factor(4);
        }
        else
            AFontHelper.set_scale_factor(2);

        // The skin comes from the shared asset holder. Every style looked up later by name, such
        // as the navigation buttons, BuyButton, CarrouselButton and the carrousel arrows, must
        // exist in it.
        _skin = _assetHolder.CityWindowSkin;
        // 474 by 650 is the base layout size. Almost every position in the tabs is a fraction of
        // _width or _height, so scale_ resizes the whole window proportionally.
        _width = 474f * scale_;
        _height = 650f * scale_;
        _left = (Screen.width - _width) / 2f;

        scroller_ = new AScroll();
        // init receives the window height and returns the starting top offset. update() replaces
        // that offset on each later GUI pass.
        _top = scroller_.init(_height, false, false, true);

        // A new window starts with no ship in the basket, so the first recruit cap comes from the
        // region limit rather than from the five ship slots.
        _shipRequested = false;
        allowDisplay(); // autorise l’affichage de la fenêtre
    }

    /// <summary>
    /// Called on each GUI pass. It re-applies the same width thresholds as Start to the font helper
    /// but leaves scale_ and the window size alone, so the layout stays as Start sized it.
    /// </summary>
    public override void DrawPRIRERENWindow()
    {
        if (Screen.width > 1600)
            AFontHelper.set_scale_factor(18);
        else if (Screen.width > 1200)
            AFontHelper.set_scale_factor(12);
        else if (Screen.width > 1000)
            AFontHelper.set_scale_factor(4);
        else
            AFontHelper.set_scale_factor(2);

        // The scroller only advances while GUI input is enabled. While GUI.enabled is off, the
        // window stays at its last top position.
        if (GUI.enabled)
            _top = scroller_.update();

        // Nothing is drawn until SetCityToDisplay has supplied a city, because every tab reads the
        // city's level, buildings and region.
        if (_city != null)
        {
            GUI.skin = _skin;
            // All drawing happens inside this group, so the coordinates in the display methods are
            // relative to the window's top-left corner.
            GUI.BeginGroup(new Rect(_left, _top, _width, _height));
            cityWindowsDisplay(0);
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Draws one frame of the window in a fixed back-to-front order. The active tab's content comes
    /// first, and each display method starts with its own full-size background layer. The city
    /// picture follows across the top, then the tab toggles, the tutorial arrows and the close
    /// button. The id argument is not read. Drawing order decides what lies on top, so the city
    /// picture must come after the tab content, or the full-window backgrounds would cover it.
    /// </summary>
    private void cityWindowsDisplay(int id)
    {
       
        // _currentField selects the content. A value outside 0 to 4 draws no tab content, but the
        // picture, tabs and close button still appear.
        switch (_currentField)
        {
	        case 0:
	            displayUnitsFeatures();
	            break;
	        case 1:
	            displayDefenseFeatures();
	            break;
	        case 2:
	            displayBuildingsFeatures();
	            break;
	        case 3:
	            displayUpgradeFeatures();
	            break;
            case 4:
                displayLobbyScreen();
                break;
            }
        // ---- Affichage des fonds ----
        drawCityPicture();

	    // ---- Affichage boutons d'onglets ----
	    int tabsWidth = Convert.ToInt32(_width * 15.0f / 16.0f);
        // The tab bar spans 15/16 of the window width and a twelfth of its height. At scale 1 that
        // is Convert.ToInt32(444.375) = 444 by Convert.ToInt32(54.17) = 54 pixels. tabsWidth / 4
        // is integer division, which gives one 111-pixel quarter per tab.
        int tabsHeight = Convert.ToInt32(_height / 12);

	    // The bar is centred horizontally and starts at 7/18 of the window height, about 252.8
	    // pixels down at scale 1.
	    GUI.BeginGroup( 
				    new Rect( (_width-tabsWidth)/2,_height * 7.0f/18.0f, tabsWidth, tabsHeight )
				    );
	
        // Each toggle is sized from its style's background texture times scale_ and centred inside
        // its quarter of the bar, so each tab's artwork decides its own size.
        GUIStyle quarterTabStyle = _skin.GetStyle("RecruitNavigationButton");
        float tmpTabBtnWidth = quarterTabStyle.normal.background.width * scale_;
        float tmpTabBtnHeight = quarterTabStyle.normal.background.height * scale_;

	    // Premier onglet :
	    // ----------
        if ((GUI.Toggle(new Rect((tabsWidth / 4 - tmpTabBtnWidth) / 2,
                            (tabsHeight - tmpTabBtnHeight) / 2,
                            tmpTabBtnWidth,
                            tmpTabBtnHeight), _currentField == 0, string.Empty, quarterTabStyle)) &&
		    (_lastSelectedField != 0))
	    {
			// GUI.Toggle returns true on every frame while its tab is the current one. The
			// _lastSelectedField test therefore lets this block run only on the frame the player
			// switches to the tab. Without it, the sound would replay and the basket and carrousel
			// would be reset on every frame.
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);


			// Entering the recruit tab empties the basket, which displayUnitsFeatures recreates
			// lazily. It also drops any ship request and puts the carrousel back on the first
			// recruitable type.
			_currentField = 0;
            _lastSelectedField = 0;
			_newRecruitUnit = null;
	        _suDetailsDisplay = string.Empty;
	        _shipRequested = false;
	        _carrouselPosition = 0;
			Logger.Log("[CityWindow] goto recruit section");
	    }
        // The caption is drawn as a label over the toggle, centred in the same quarter, in a
        // half-transparent black font at size 18.
        GUI.Label(new Rect((tabsWidth / 4 - quarterTabStyle.normal.background.width) / 2,
                           (tabsHeight - quarterTabStyle.normal.background.height) / 2,
                           quarterTabStyle.normal.background.width,
                           quarterTabStyle.normal.background.height), 
                           LocalizationManager.Instance.GetString(LocalizationID.ID_UNITS),
                           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, new Color(0,0,0,0.5f)));
        // ----------
        GUIStyle quarterTabStyle2 = _skin.GetStyle("DefenseNavigationButton");
        tmpTabBtnWidth = quarterTabStyle2.normal.background.width * scale_;
        tmpTabBtnHeight = quarterTabStyle2.normal.background.height * scale_;
	    // Deuxième onglet : 
	    // ----------
        if ((GUI.Toggle(new Rect(tabsWidth / 4 * 1 + (tabsWidth / 4 - tmpTabBtnWidth) / 2,
                            (tabsHeight - tmpTabBtnHeight) / 2,
                            tmpTabBtnWidth,
                            tmpTabBtnHeight), _currentField == 1, string.Empty, quarterTabStyle2)) &&
		    (_lastSelectedField != 1))
	    {
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			// On the wall tab the carrousel index is an absolute zero-based level slot, so it
			// starts at the city's current DefenseLevel. displayDefenseFeatures offers level
			// _carrouselPosition + 1 from that slot, which is the first level not yet built.
			_carrouselPosition = _city.DefenseLevel;
            _currentField = 1;
            _lastSelectedField = 1;
	    }
        GUI.Label(new Rect(tabsWidth / 4 * 1 + (tabsWidth / 4 - quarterTabStyle2.normal.background.width) / 2,
                           (tabsHeight - quarterTabStyle2.normal.background.height) / 2,
                           quarterTabStyle2.normal.background.width,
                           quarterTabStyle2.normal.background.height),
                           LocalizationManager.Instance.GetString(LocalizationID.ID_DEFENSES),
                           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, new Color(0, 0, 0, 0.5f)));
        // ----------

        GUIStyle quarterTabStyle3 = _skin.GetStyle("BatimentNavigationButton");
        tmpTabBtnWidth = quarterTabStyle3.normal.background.width * scale_;
        tmpTabBtnHeight = quarterTabStyle3.normal.background.height * scale_;
	    // Troisième onglet : 
	    // ----------
        if ((GUI.Toggle(new Rect(tabsWidth / 4 * 2 + (tabsWidth / 4 - tmpTabBtnWidth) / 2,
                            (tabsHeight - tmpTabBtnHeight) / 2,
                            tmpTabBtnWidth,
                            tmpTabBtnHeight), _currentField == 2, string.Empty, quarterTabStyle3)) &&
			(_lastSelectedField != 2))
	    {
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
			// The buildings tab indexes a list of missing buildings, so it restarts at the list's
			// first entry.
			_carrouselPosition = 0;
            _currentField = 2;
            _lastSelectedField = 2;
	    }
        GUI.Label(new Rect(tabsWidth / 4 * 2 + (tabsWidth / 4 - quarterTabStyle3.normal.background.width) / 2,
                           (tabsHeight - quarterTabStyle3.normal.background.height) / 2,
                           quarterTabStyle3.normal.background.width,
                           quarterTabStyle3.normal.background.height),
                           LocalizationManager.Instance.GetString(LocalizationID.ID_BUILDINGS),
                           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, new Color(0, 0, 0, 0.5f)));
        // ----------

        GUIStyle quarterTabStyle4 = _skin.GetStyle("UpgradeNavigationButton");
        tmpTabBtnWidth = quarterTabStyle4.normal.background.width * scale_;
        tmpTabBtnHeight = quarterTabStyle4.normal.background.height * scale_;
	    // Quatrième onglet : 
	    // ----------
        if ((GUI.Toggle(new Rect(tabsWidth / 4 * 3 + (tabsWidth / 4 - tmpTabBtnWidth) / 2,
                            (tabsHeight - tmpTabBtnHeight) / 2,
                            tmpTabBtnWidth,
                            tmpTabBtnHeight), _currentField == 3, string.Empty, quarterTabStyle4)) &&
			(_lastSelectedField != 3))
	    {
			// Switching to the upgrade tab leaves _carrouselPosition alone, because
			// displayUpgradeFeatures never reads it.
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            _currentField = 3;
            _lastSelectedField = 3;
	    }
        GUI.Label(new Rect(tabsWidth / 4 * 3 + (tabsWidth / 4 - quarterTabStyle4.normal.background.width) / 2,
                           (tabsHeight - quarterTabStyle4.normal.background.height) / 2,
                           quarterTabStyle4.normal.background.width,
                           quarterTabStyle4.normal.background.height),
                           LocalizationManager.Instance.GetString(LocalizationID.ID_UPGRADE),
                           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, new Color(0, 0, 0, 0.5f)));
        // ----------
	    GUI.EndGroup();



        // Flèches de direction pour le tutoriel au dessus des boutons d'onglets
        // ---------------------------
        if (ScenariiManager.Instance.Scenario.ScenarioID >= 0)
        {
            // A scenario ID of 0 or more means a single-player scenario is running. In the first
            // tutorial, while the objective is buying the infantry or the scout and the city can
            // recruit something, an arrow points at the units tab until that tab is open.
            if ((ScenariiManager.Instance.Scenario.ScenarioID == (int) Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL1) &&
                _city.CanRecruitSomething())
            {
                if ((ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial1Scenario.TutorialObjectives.BUY_INFANTERIE) ||
                    (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial1Scenario.TutorialObjectives.BUY_ESCLAIREUR))
                {
					// Arrows are one eighth of the window width: at scale 1, 474 * 2 / 16 = 59.25,
					// which Convert.ToInt32 rounds to 59.
					int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);

	                if (_currentField != 0)
	                    drawArrow(new Rect(_width * 7.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downleft");
                }
            }

            // In the second tutorial the arrow follows the current objective. The upgrade
            // objectives point at the upgrade tab, BUY_PORTES at the wall tab and BUY_INFANTERIE_2
            // at the units tab. BUY_LUMINAIRE points at the buildings tab until a Tir building
            // exists. Each arrow disappears once its target tab is open.
            if (ScenariiManager.Instance.Scenario.ScenarioID == (int)Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL2)
            {
                if ((ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.UPGRADE_CENTRE) ||
                    (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.CAPITALE_UPGRADE))
                {
					if (_currentField != 3)
					{
						int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
						drawArrow(new Rect(_width * 20.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downright");
					}
                }

                if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_PORTES)
                {
					if (_currentField != 1)
					{
						int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
						drawArrow(new Rect(_width * 5.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downright");
					}
                }
                if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_INFANTERIE_2)
                {
					if (_currentField != 0)
					{
						int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
						drawArrow(new Rect(_width * 7.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downleft");
					}
                }
                if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_LUMINAIRE)
                {
                    // After the Tir building exists, the BUY_LUMINAIRE arrow moves from the
                    // buildings tab to the units tab, where the matching recruit guidance takes
                    // over.
                    if (!_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Tir))
                    {
						if (_currentField != 2)
						{
							int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
							drawArrow(new Rect(_width * 12.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downright");
						}
                    }
                    else
                    {
						if (_currentField != 0)
						{
							int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
							drawArrow(new Rect(_width * 7.0f / 32.0f, _height * 9.0f / 32.0f, arrowSize, arrowSize), "downleft");
						}
                    }
                }
            }
        }


        // Width and height are recomputed from scale_ with the same formula as Start, so the close
        // button is always placed from the scale_-based size.
        _width = 474f * scale_;
        _height = 650f * scale_;
        // The close button sits in the bottom-right corner, placed by fractions of the window. At
        // scale 1 it starts at x = 474 - 76.3 = 397.7 and y = 650 - 61.75 = 588.25, and it is 66.4
        // by 52 pixels. It has no text, and its look comes from the button style of the active
        // skin.
        if (GUI.Button(new Rect(_width - (_width * 0.161f),
                                    _height - (_height * 0.095f),
                                    _width * 0.14f,
                                    _height * 0.08f),
                        string.Empty))
        {
            closeWindow();
        }
    }

    #region Public Methods

    /// <summary>
    /// Met à jour les informations de la ville concernée par l'interface graphique
    /// </summary>
    /// <param name="city">La ville avec locale de ses informations</param>
    public void SetCityToDisplay(City city)
    {
        // Stores the city that every tab reads and opens the lobby page, field 4. This must happen
        // before the window draws anything. The basket, the ship request and the carrousel index
        // are left as they are; clicking the recruit tab resets them.
        this._city = city;
        _currentField = 4;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Affichage de l'onglet de recrutement
    /// </summary>
    private void displayUnitsFeatures()
    {
        // Draws the recruit tab and handles buying. The carrousel walks over the city's
        // recruitable unit types, plus one extra ship slot at index Count when the city has a Fort
        // and a sea neighbour. Clicking the centre picture adds a fresh sub-unit to the
        // _newRecruitUnit basket or requests a ship. Clicking a basket slot removes it, and the
        // buy button packs the basket into a new Army or Ship and raises RecruitOrdered. The
        // method ends by updating the tutorial arrows and the purchase lock.
        float buttonWidth;
        // tmp holds the sub-unit shown in the carrousel centre for this frame. It stays null on
        // the ship slot or when nothing is recruitable, and that null later selects the ship token
        // and hides the stats row.
        SubUnit tmp = null;

        //Si c'est la première création de l'unité dans cette ville , instanciation d'une nouvelle unité
        _newRecruitUnit = (_newRecruitUnit == null ? new Army("Recruit", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization) : _newRecruitUnit);

        // The basket created just above persists across frames and belongs to the civilization
        // that owns the city's region. Only clicking the recruit tab sets it back to null, which
        // starts a new basket.
        int total = 0;
        string pricetxt = "0";

        //Récupération des soldats recrutables
        IList<Type> recruitableUnits = _city.GetRecruitableUnits();

        //Vérifie possibilité d'achat bateaux
        int[] neighbours = MapInfo.Instance.GetNeighbours(_boardRulesManager.GetRegionForCity(_city));
        // A ship can only be offered if at least one neighbouring region is sea. The |= loop
        // checks every neighbour without stopping early.
        bool sea = false;
        for (int i = 0; i < neighbours.Length; i++)
        {
            sea |= MapInfo.Instance.IsSea(neighbours[i]);
        }

        // harborShip adds the ship slot. With 3 recruitable types and a Fort by the sea,
        // maxDivisers is 4: carrousel positions 0 to 2 are units and position 3 is the ship.
        bool harborShip = _city.GetBuildingPresence(BuildingType.Fort) && sea;
        int maxDivisers = recruitableUnits.Count + (harborShip ? 1 : 0);
        // maxSubUnit caps the basket at five when a ship is requested, or at the region limit from
        // the rules manager otherwise. It is recomputed on every frame, so toggling the ship
        // request changes the cap at once.
        int maxSubUnit = _shipRequested ? 5 :
                                          _boardRulesManager.GetMaxRecruitableSUNumberPerRegion(_boardRulesManager.GetRegionForCity(_city));
        
        //Affichage des slots
        if (maxDivisers > 0)
        {
            // When something can be offered, the recruit background is drawn. Otherwise the plain
            // upgrade background frames the "no recruitment buildings" message.
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/recruit_layer") as Texture);

            //Carrousel des soldats recrutables
            if (_carrouselPosition < recruitableUnits.Count)
            {
                // A fresh sub-unit is built on every frame through reflection. It uses the unit
                // type's constructor that takes a CivilizationType and passes the board's current
                // civilization, so each recruitable type must declare such a constructor. Because
                // a new object is built each frame, every object added to the basket on a click is
                // a distinct instance.
                tmp = recruitableUnits[_carrouselPosition] != null ? (SubUnit)recruitableUnits[_carrouselPosition].GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { GameSingleton.Instance.BoardRulesManager.BoardState.CurrentCivilization }) : null;
                _suDetailsDisplay = tmp.Description;
                // The price shown is the unit cost times the recruit price multiplier, rounded by
                // Convert.ToInt32. A cost of 4 with a multiplier of 1.5 shows 6.
                pricetxt = Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * tmp.Cost).ToString();
            }
            //Carrousel du bateau
            else
            {
                tmp = null;
                // The ship slot appears even when the city cannot take a ship right now. In that
                // case only the description changes, to the "no place for buying ship" text.
                if (_boardRulesManager.CanRecruitShipIntoCity(_city))
                {
                    _suDetailsDisplay = LocalizationManager.Instance.GetString(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() + "/Ship/Description");
                }
                else
                {
                    _suDetailsDisplay = LocalizationManager.Instance.GetString(LocalizationID.ID_NO_PLACE_FOR_BUYING_SHIP);
                }
                // The ship's price follows the same multiplier rule, applied to Ship.ShipOnlyCost.
                pricetxt = Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost).ToString();
            }
        }
		else
	    {
			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/upgrade_layer") as Texture);
	    }

        // The tab content starts below the city picture at 283/600 of the window height. At scale
        // 1.2 the height is 780, 780 * 283 = 220740, and integer division by 600 gives 367. The
        // panel takes the remaining 413 pixels.
        int panelWidth = Convert.ToInt32(_width);
        // Les 283 permettent le calcul du niveau selon le bandeau autour de la ville, un bonheur cela dit dans l'histoire
        int panelYOffset = Convert.ToInt32(_height * 283) / 600;
        int panelHeight = Convert.ToInt32(_height) - panelYOffset;

        GUI.BeginGroup(new Rect(0, panelYOffset, panelWidth,
                                panelHeight));
        // ---- Gestion du recrutement d'unitées ----
        //Calcul du nombre d'or requis pour le recrutement
        total = _shipRequested ? Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost) : 0;
        // total is the cost of the basket: the ship if requested, plus each sub-unit, each priced
        // as cost times multiplier and rounded on its own. With a multiplier of 1.5 and sub-units
        // costing 4 and 2, total is 6 + 3 = 9.
        foreach (SubUnit su in _newRecruitUnit.SubUnits)
        {
            total += Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * su.Cost);
        }

        // In a tutorial, once buy_units_lock_ is set, every control from here through the basket
        // slots is drawn disabled. GUI.enabled is switched back on before the total and the buy
        // button, and also in the empty-city branch, so the player can still confirm the purchase.
        if (is_tutorial_ && buy_units_lock_)
            GUI.enabled = false;

        if (maxDivisers > 0)
        {
            //Groupe de l'apercu des unitées que vous allez acheter
            int groupWidth = panelWidth * 1 / 2;
            // The carrousel takes the left half of the panel and 13/48 of its height, inset by a
            // sixteenth of the width and a thirty-second of the height.
            int groupHeight = panelHeight * 13 / 48;
            GUI.BeginGroup(
                new Rect(panelWidth / 16, panelHeight / 32, groupWidth,
                        groupHeight));

            // -- Affichage du carrousel --
            // ---- Boutons du carrousel ----
            int buttonMargin = groupHeight;
            // buttonMargin is the side of the square centre picture, equal to the full group
            // height. The side previews are three quarters of that size.
            int buttonDisplaySize = groupHeight * 3 / 4;

            // Highlight possible arrows
            if (maxDivisers > 2)
            {
                // Side previews appear only with three or more slots. With a ship slot, the left
                // neighbour of position 0 is the ship, and the right neighbour wraps modulo Count
                // + 1. With 3 types, position 2's right neighbour is (2 + 1) % 4 = 3, which is not
                // below Count, so the ship thumbnail is used.
                Texture leftImage;
                Texture rightImage;

                if (harborShip)
                {
                    leftImage = (_carrouselPosition - 1 < 0) ?
                                    Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/Bateau") as Texture
                                    : Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[_carrouselPosition - 1].Name) as Texture;
                    rightImage = ((_carrouselPosition + 1) % (recruitableUnits.Count + 1)) >= recruitableUnits.Count ?
                                    Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/Bateau") as Texture
                                    : Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[(_carrouselPosition + 1) % (recruitableUnits.Count + 1)].Name) as Texture;
                }
                else
                {
                    // Without a ship slot, both neighbours wrap over the unit list alone. Position
                    // 0's left neighbour is the last type, and the last type's right neighbour is
                    // (Count - 1 + 1) % Count = 0.
                    leftImage = (_carrouselPosition - 1 < 0) ?
                                    Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[recruitableUnits.Count - 1].Name) as Texture
                                    : Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[_carrouselPosition - 1].Name) as Texture;
                    rightImage = Resources.Load("SubUnits/Portraits_thumbs/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[(_carrouselPosition + 1) % recruitableUnits.Count].Name) as Texture;
                }

                // Previews are centred on the one-third and two-thirds points of the group. They
                // are drawn before the centre picture, so it covers them where they overlap.
                GUI.DrawTexture(new Rect(groupWidth / 3 - buttonDisplaySize / 2,
                                         (groupHeight - buttonDisplaySize) / 2,
                                         buttonDisplaySize, buttonDisplaySize), leftImage);
                GUI.DrawTexture(new Rect(groupWidth / 3 * 2 - buttonDisplaySize / 2,
                                         (groupHeight - buttonDisplaySize) / 2,
                                         buttonDisplaySize, buttonDisplaySize), rightImage);
            }

            // center button
            bool playerHasMoney, notMaxSoldiers;
            // On a unit slot, the centre picture is clickable only if the basket is below
            // maxSubUnit and the money left after the basket total still covers this unit. With 20
            // gold, a total of 9 and a price of 6, 11 >= 6, so the button is active. Otherwise the
            // _grayscale portrait is drawn and there is no button.
            if (_carrouselPosition < recruitableUnits.Count)
            {
                notMaxSoldiers = _newRecruitUnit.SubUnits.Count < maxSubUnit;
                playerHasMoney = (_boardRulesManager.GetCurrentPlayer().CurrentMoney - total >=
                                 Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * tmp.Cost));
                if (playerHasMoney && notMaxSoldiers)
                { // Affiche un bouton sur les unitées recrutables
                    // A click must also pass the scenario restrictors for a CityUnitShoppingEvent
                    // named after the unit's type, with notifyPlayer set. Only then is the unit
                    // added and the same event sent to the scenario.
                    if (GUI.Button(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    string.Empty, _skin.GetStyle("CarrouselButton")) &&
                        ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityUnitShoppingEvent(tmp.GetType().Name), notifyPlayer: true))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						_newRecruitUnit.AddSubUnit(tmp);
						ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CityUnitShoppingEvent(tmp.GetType().Name));
                    }
                    // The portrait is drawn after the button, so it appears over the button's
                    // style while the button still takes the click.
                    GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    Resources.Load("SubUnits/Portraits/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[_carrouselPosition].Name) as Texture);
                }
                else
                {
                    GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    Resources.Load("SubUnits/Portraits/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/" + recruitableUnits[_carrouselPosition].Name + "_grayscale") as Texture);
                }
            }
            else
            {
                // On the ship slot, the cap test becomes whether the rules allow a ship in this
                // city. The button is hidden once a ship is requested, so the basket never holds
                // more than one ship.
                notMaxSoldiers = _boardRulesManager.CanRecruitShipIntoCity(_city);
                playerHasMoney = (_boardRulesManager.GetCurrentPlayer().CurrentMoney - total >=
                                  Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost));
                if (playerHasMoney && notMaxSoldiers && !_shipRequested)
                {
                    // Affiche un bouton sur le bateau
                    if (GUI.Button(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    string.Empty, _skin.GetStyle("CarrouselButton")))
                    {
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						// Requesting a ship only sets the flag. The ship's price enters total, and
						// the cap rises to five, on the next frame.
						_shipRequested = true;
                    }
                    GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    Resources.Load("SubUnits/Portraits/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/Bateau") as Texture);
                }
                else
                {
                    GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0, buttonMargin, buttonMargin),
                                    Resources.Load("SubUnits/Portraits/" +
                                        _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                        "/Bateau_grayscale") as Texture);
                }
            }

            // Navigation arrows need at least two slots. Their size comes from the style textures,
            // enlarged by 1.5 on screens wider than 1200 pixels, independently of scale_.
            if (maxDivisers > 1)
            {
                // Affiche les flèches de navigation
                float leftCarrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                float leftCarrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (Screen.width > 1200)
                {
                    leftCarrouselButtonWidth *= 1.5f;
                    leftCarrouselButtonHeight *= 1.5f;
                }
                
                if (GUI.Button(new Rect(groupWidth / 16 - leftCarrouselButtonWidth / 2,
                                        (buttonMargin - leftCarrouselButtonHeight) / 2,
                                        leftCarrouselButtonWidth, leftCarrouselButtonHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
                {
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Moving left wraps from the first slot to the last one: the ship slot at
					// index Count when harborShip is true, otherwise Count - 1. With 3 types and a
					// harbour, position 0 goes to 3.
					_carrouselPosition = (harborShip) ? (_carrouselPosition <= 0) ? recruitableUnits.Count : _carrouselPosition - 1
					                     : (_carrouselPosition <= 0) ? recruitableUnits.Count - 1 : _carrouselPosition - 1;
                }

                float rightCarrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
                float rightCarrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
                if (Screen.width > 1200)
                {
                    rightCarrouselButtonWidth *= 1.5f;
                    rightCarrouselButtonHeight *= 1.5f;
                }
                if (GUI.Button(new Rect(groupWidth / 16 * 15 - rightCarrouselButtonWidth / 2,
                                        (buttonMargin - rightCarrouselButtonHeight) / 2,
                                        rightCarrouselButtonWidth, rightCarrouselButtonHeight),
                                        string.Empty, _skin.GetStyle("RightCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Moving right wraps modulo the slot count, which includes the ship slot when
					// harborShip is true. With 3 types and a harbour, position 3 goes to (3 + 1) %
					// 4 = 0.
					_carrouselPosition = (_carrouselPosition + 1) % ((harborShip) ? recruitableUnits.Count + 1 : recruitableUnits.Count);
				}
            }

            GUI.EndGroup();  // Groupe du carrousel d'unitées
            // ---- Fin des boutons du carrousel ----

            // ---- Le prix ----
            GUI.Label(new Rect(panelWidth / 6, panelHeight * 9 / 32, panelWidth / 6, panelHeight * 3 / 32),
                       pricetxt.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
            // -- Fin du carrousel -- 


            //Affichage du panier de recrue
            groupWidth = panelWidth * 2 / 5;
            // The basket panel takes the right two fifths of the panel width and half of its
            // height.
            groupHeight = panelHeight / 2;
            GUI.BeginGroup(
                new Rect(panelWidth * 3 / 5, 0, groupWidth,
                        groupHeight));

			// each soldier square width unit is better to set up with a square, 1/6 of the width of the panel, 1/2 of the height as maximum.
			int unitButtonSize = groupWidth * 7 / 30;
			// Basket slots are squares 7/30 of the group width, with margins and gaps taken as
			// small fractions of the group size.
			int unitButtonLeft = groupWidth * 3 / 96;
			int unitButtonTop = groupHeight * 5 / 96;
			int unitButtonVertOffset = groupHeight / 16;
			int unitButtonHorizOffset = groupWidth / 13;
            // Grid cell 0 belongs to the ship. While a ship is requested, its thumbnail is a
            // button there, and clicking it cancels the request, which lowers the cap back to the
            // region limit.
            if (_shipRequested && GUI.Button(new Rect(unitButtonLeft, unitButtonTop, unitButtonSize, unitButtonSize),
                            Resources.Load("SubUnits/Portraits_thumbs/" +
                                           _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization +
                                           "/Bateau") as Texture, _skin.GetStyle("CarrouselButton")))
            {
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
				_shipRequested = false;
            }

            // security for plentiful defense level
            while (_newRecruitUnit.SubUnits.Count > maxSubUnit)
                _newRecruitUnit.RemoveSubUnit(_newRecruitUnit.SubUnits[_newRecruitUnit.SubUnits.Count - 1]);

            // The loop above trims the basket from its end while it holds more than maxSubUnit, so
            // cancelling a ship drops the extra recruits. Sub-unit i then goes to column (i + 1) %
            // 3 and row (i + 1) / 3, leaving cell 0 for the ship: i = 0 and 1 fill the rest of the
            // first row, and i = 2 to 4 fill the second row. The grid shows at most five
            // sub-units.
            for (int i = 0; i < 5; i++)
            {
                // Filled slots are buttons, and clicking one removes that sub-unit. The later
                // sub-units then move down one cell on the next frame.
                if (i < _newRecruitUnit.SubUnits.Count && i < maxSubUnit)
                {
                    // It's a new soldier
                    if (GUI.Button(new Rect(unitButtonLeft + ((i + 1) % 3) *
                                          (unitButtonSize + unitButtonHorizOffset),
                                        unitButtonTop +
                                        ((unitButtonSize + unitButtonVertOffset) *
                                         ((i + 1) / 3)),
                                        unitButtonSize, unitButtonSize), string.Empty, _skin.GetStyle("CarrouselButton")))
                    {
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						_newRecruitUnit.RemoveSubUnit(_newRecruitUnit.SubUnits[i]);
                    }
                    GUI.DrawTexture(new Rect(unitButtonLeft + ((i + 1) % 3) *
                                            (unitButtonSize + unitButtonHorizOffset),
                                            unitButtonTop +
                                            ((unitButtonSize + unitButtonVertOffset) *
                                            ((i + 1) / 3)),
                                            unitButtonSize, unitButtonSize),
                                    Resources.Load("SubUnits/Portraits_thumbs/" + _newRecruitUnit.Civilization + "/" +
                                                   _newRecruitUnit.SubUnits[i].GetType().Name) as Texture);
                }
                else
                {
                    // Free slots below the cap draw nothing. Slots at or beyond the cap show the
                    // red cross texture instead.
                    if (i >= _newRecruitUnit.SubUnits.Count && i < maxSubUnit)
                    {
                        // It's an empty soldier square not yet defined
                        continue;
                    }
                    if (i >= maxSubUnit)
                    {
                        // It's a forbidden soldier square on a defenseless city
                        GUI.DrawTexture(new Rect(unitButtonLeft + ((i + 1) % 3 *
                                                (unitButtonSize + unitButtonHorizOffset)),
                                                unitButtonTop +
                                                ((unitButtonSize + unitButtonVertOffset) *
                                                ((i + 1) / 3)),
                                                unitButtonSize, unitButtonSize),
                                                _assetHolder.RedCrossTex);
                    }
                }
            }

            if (is_tutorial_ && buy_units_lock_)
                GUI.enabled = true;

            // The total and the buy button appear only when the basket costs something, so an
            // empty basket with no ship cannot be ordered. The button keeps the BuyButton
            // texture's aspect ratio: height = width * texture height / texture width.
            if (total > 0)
            {
                // Prix des recrues
                GUI.Label(new Rect(groupWidth * 1 / 4, groupHeight * 2 / 3, groupWidth * 1 / 3, groupHeight * 1 / 4),
                           total.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));

                // Bouton valider
                buttonWidth = groupWidth * 0.25f;
                float buttonHeight = buttonWidth * _skin.GetStyle("BuyButton").normal.background.height /
                                                   _skin.GetStyle("BuyButton").normal.background.width;

                if (GUI.Button(new Rect(groupWidth * 3 / 5, groupHeight * 41 / 60,
                                        buttonWidth, buttonHeight), string.Empty, _skin.GetStyle("BuyButton")))
                {
                    // Pressing buy creates a new Ship if one is requested, otherwise a new Army,
                    // owned by the region's owner civilization. The basket's sub-units are then
                    // added to it.
                    Unit newUnit;
                    if (_shipRequested)
                    {
                        newUnit = new Ship("CW ship", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization);
                    }
                    else
                    {
                        newUnit = new Army("CW Army", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization);
                    }
                    //Ajout recrues dans la nouvelle unité
                    foreach (SubUnit su in _newRecruitUnit.SubUnits)
                    {
                        newUnit.AddSubUnit(su);
                    }

                    // The order needs scenario approval through a RecruitOrderedEvent carrying the
                    // region, the sub-units, the current player's civilization and the new unit.
                    // If the order is refused, the window stays open and no event is raised. If it
                    // is approved, RecruitOrdered receives the region index and the new unit, and
                    // the window closes.
                    if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(
                                new RecruitOrderedEvent(_boardRulesManager.GetRegionForCity(_city),
                                                        newUnit.SubUnits,
                                                        _boardRulesManager.GetCurrentPlayer().Civilization,
                                                        newUnit), notifyPlayer: true))
                    {
                        RecruitOrdered(_boardRulesManager.GetRegionForCity(_city), newUnit);

                        closeWindow();
                    }
                }
            }
            GUI.EndGroup(); // Groupe du buyer

            // Descriptif des unités
            groupWidth = panelWidth * 14 / 16;
            // The description block sits below the carrousel at 13/36 of the panel height and
            // spans 7/8 of the width.
            groupHeight = panelHeight * 6 / 12;

            GUI.BeginGroup(
                new Rect(panelWidth / 16, panelHeight * 13 / 36, groupWidth,
                        groupHeight));
            // A square icon, a fifth of the group height, shows the token the shown sub-unit
            // requires, indexed by its RequiredToken value. On the ship slot, where tmp is null,
            // it shows the ship token instead.
            Rect rec1 = new Rect(0, 0, groupHeight / 5, groupHeight / 5);

            if (tmp != null)
            {
                GUI.DrawTexture(rec1, _assetHolder.TokenTextures[(int)tmp.RequiredToken]);
            }
            else
            {
                GUI.DrawTexture(rec1, _assetHolder.ShipToken);
            }
            // The title is the sub-unit's Name, or for the ship the localized key
            // "<Civilization>/Ship/Name" of the region's owner.
            GUI.Label(new Rect(groupHeight / 5, 0, groupWidth, groupHeight / 5),
                       (tmp == null ? LocalizationManager.Instance.GetString(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() + "/Ship/Name") : tmp.Name),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black));
            // _suDetailsDisplay was filled earlier in this frame by the carrousel branch, so the
            // text matches the slot shown in the centre.
            GUI.Label(new Rect(0, groupHeight / 5, groupWidth, groupHeight),
                       _suDetailsDisplay,
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 16, TextAnchor.UpperLeft, Color.black, true, true));
            GUI.EndGroup(); // Groupe du description

            // stats et loyers des soldats
            groupWidth = panelWidth * 6 / 8;
            groupHeight = panelHeight * 1 / 8;
            // The stats row is drawn only for a real sub-unit, not for the ship. It uses GUILayout
            // areas split into sections of 8, 8, 6 and 10 thirty-seconds of the row width. At
            // scale 1 the row is 355 pixels, giving sections of 88, 88, 66 and 110 pixels that
            // start at 0, 88, 176 and 242.
            if (tmp != null)
            {
                GUILayout.BeginArea(new Rect(panelWidth / 16, panelHeight * 3 / 4, groupWidth, groupHeight));

                GUILayout.BeginHorizontal();
                // vie maximale de l'unité
                int sectionWidth = groupWidth * 8 / 32;
                GUILayout.BeginArea(new Rect(0, 0, sectionWidth, groupHeight));
                GUILayout.BeginHorizontal();
                Texture tex = _assetHolder.IconCoeur;
                // Each icon keeps its texture's aspect ratio at the row height: width = height *
                // texture width / texture height.
                buttonWidth = groupHeight * tex.width / tex.height;
                GUILayout.Label(tex, GUILayout.Width(buttonWidth), GUILayout.Height(groupHeight));
                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(tmp.RealMaxHitPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, new Color(0.34f, 0.19f, 0.05f, 1)));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // stats de dégâts
                sectionWidth = groupWidth * 8 / 32;
                GUILayout.BeginArea(new Rect(sectionWidth, 0, sectionWidth, groupHeight));
                GUILayout.BeginHorizontal();
                // GetDamagesStatsAndRow returns a value and a list of rows. A negative value
                // selects IconBouclier and is shown as its absolute value, while zero or more
                // selects IconSoin. The value is cast to int before display, so -3.7 shows as 3.
                KeyValuePair<float, List<int>> damageStatsAndRow = tmp.GetDamagesStatsAndRow();
                tex = damageStatsAndRow.Key < 0 ? _assetHolder.IconBouclier : _assetHolder.IconSoin;
                buttonWidth = groupHeight * tex.width / tex.height;
                GUILayout.Label(tex, GUILayout.Width(buttonWidth), GUILayout.Height(groupHeight));
                GUILayout.BeginHorizontal(GUILayout.Height(groupHeight));
                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label((damageStatsAndRow.Key < 0 ? -(int)damageStatsAndRow.Key : (int)damageStatsAndRow.Key).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, new Color(0.34f, 0.19f, 0.05f, 1)));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.BeginVertical();
                GUILayout.BeginHorizontal();
                // The row list decides the small labels. Five entries show "1..5", and a first
                // entry of -1 shows "+". Otherwise each zero-based row is shown one-based, so rows
                // {0, 2} show "1" and "3". An empty list shows nothing.
                if (damageStatsAndRow.Value.Count == 5)
                {// special case unit can attack everywhere
                    GUILayout.Label("1..5", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 13, TextAnchor.MiddleRight, Color.black));
                }
                else if (damageStatsAndRow.Value.Count > 0 && damageStatsAndRow.Value[0] == -1)
                { // unit without attack or healing skill
                    GUILayout.Label("+", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 13, TextAnchor.MiddleRight, Color.black));  
                }
                else
                {
                    foreach (int damagestat in damageStatsAndRow.Value)
                    {
                        GUILayout.Label((damagestat + 1).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 13, TextAnchor.MiddleRight, Color.black));
                    }
                }
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // capacité de mouvement
                int sectionLeft = sectionWidth * 2;
                // The third section starts after the first two, at twice the previous section
                // width.
                sectionWidth = groupWidth * 6 / 32;
                GUILayout.BeginArea(new Rect(sectionLeft, 0, sectionWidth, groupHeight));
                GUILayout.BeginHorizontal();
                tex = _assetHolder.IconMovement;
                buttonWidth = groupHeight * tex.width / tex.height;
                GUILayout.Label(tex, GUILayout.Width(buttonWidth), GUILayout.Height(groupHeight));
                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(tmp.MaxMovementPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, new Color(0.34f, 0.19f, 0.05f, 1)));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                // prix de recrutement
                sectionLeft += sectionWidth;
                // The last section shows the sub-unit's UpKeep next to ItemsBuyButtonTex.
                sectionWidth = groupWidth * 10 / 32;
                GUILayout.BeginArea(new Rect(sectionLeft, 0, sectionWidth, groupHeight));
                GUILayout.BeginHorizontal();
                tex = _assetHolder.ItemsBuyButtonTex;
                buttonWidth = groupHeight * tex.width / tex.height;
                GUILayout.Label(tex, GUILayout.Width(buttonWidth), GUILayout.Height(groupHeight));
                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(tmp.UpKeep.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, new Color(0.34f, 0.19f, 0.05f, 1)));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                GUILayout.EndHorizontal();
                GUILayout.EndArea();
            }
        }
        else // Pas d'unité recrutable dans cette ville
        {
            // When there is no recruitable type and no ship slot, the lock is lifted and a
            // localized message says the city lacks recruitment buildings.
            if (is_tutorial_ && buy_units_lock_)
                GUI.enabled = true;
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_NO_RECRUITMENT_BUILDINGS),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));

        }

        GUI.EndGroup(); // Groupe du panel

		// Tutorial handling runs after the panel group is closed, so its arrows are drawn over the
		// panel. Any running scenario marks the window as a tutorial from then on, because
		// is_tutorial_ is never set back to false here.
		if (ScenariiManager.Instance.Scenario.ScenarioID >= 0)
		{
			is_tutorial_ = true;
			if ((ScenariiManager.Instance.Scenario.ScenarioID == (int) Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL1) &&
			    _city.CanRecruitSomething())
			{
				if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial1Scenario.TutorialObjectives.BUY_INFANTERIE)
				{
					// For the target unit, the guidance has two steps. While the basket is empty,
					// the lock is off and an up-left arrow points at the centre picture. Once the
					// basket holds something, the lock turns on, which freezes the carrousel and
					// basket, and a right arrow points toward the basket side. When another unit
					// is in the centre, two up arrows point at the carrousel's navigation buttons.
					int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);

					if (tmp is Infanterie)
					{
						if (_newRecruitUnit.SubUnits.Count == 0)
						{
						    buy_units_lock_ = false;
							drawArrow(new Rect(_width * 13.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "upleft");
						}
						else
						{
							buy_units_lock_ = true;
							drawArrow(new Rect(_width * 20.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "right");
						}
					}
					else
					{
						drawArrow(new Rect(_width * 1.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
						drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
				    }
                }

				// The scout objective repeats the same two-step guidance, with Eclaireur as the
				// target unit.
				if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial1Scenario.TutorialObjectives.BUY_ESCLAIREUR)
				{
					int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
				    if (tmp is Eclaireur)
				    {
						if (_newRecruitUnit.SubUnits.Count == 0)
						{
						    buy_units_lock_ = false;
							drawArrow(new Rect(_width * 13.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "upleft");
						}
						else
						{
							buy_units_lock_ = true;
							drawArrow(new Rect(_width * 20.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "right");
						}				        
				    }
				    else
				    {
						drawArrow(new Rect(_width * 1.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
						drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
				    }
				}
			}

			if (ScenariiManager.Instance.Scenario.ScenarioID == (int)Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL2)
			{
				// The second tutorial repeats the guidance for Infanterie.
				if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int) Tutorial2Scenario.TutorialObjectives.BUY_INFANTERIE_2)
				{
					int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);

					if (tmp is Infanterie)
					{
						if (_newRecruitUnit.SubUnits.Count == 0)
						{
						    buy_units_lock_ = false;
							drawArrow(new Rect(_width * 13.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "upleft");
						}
						else
						{
							buy_units_lock_ = true;
							drawArrow(new Rect(_width * 20.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "right");
						}
					}
					else
					{
						drawArrow(new Rect(_width * 1.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
						drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
				    }
                }
				
				// For BUY_LUMINAIRE, this guidance starts only once the city has its Tir building,
				// with the Tir unit as the target. Before that, the buildings tab shows the arrow.
				if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_LUMINAIRE)
				{
				    if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Tir))
				    {
						int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);

						if (tmp is Tir)
						{
							if (_newRecruitUnit.SubUnits.Count == 0)
							{
							    buy_units_lock_ = false;
								drawArrow(new Rect(_width * 13.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "upleft");
							}
							else
							{
								buy_units_lock_ = true;
								drawArrow(new Rect(_width * 20.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "right");
							}
						}
						else
						{
							drawArrow(new Rect(_width * 1.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
							drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
					    }
				    }
				}
			}
		}
    }

    /// <summary>
    /// Affichage de l'onglet des murailles (défenses)
    /// </summary>
    private void displayDefenseFeatures()
    {
        // Draws the wall tab. Levels go up to maxDefense = 6 and require city level 2 or more. The
        // carrousel index is a zero-based level slot running from the current DefenseLevel to 5,
        // and slot p offers level p + 1 at GetDefenseUpgradesCost(city, p + 1). A purchase pays
        // through the rules manager after scenario approval, records the trophy, closes the window
        // and notifies the scenario.
        int panelWidth = Convert.ToInt32(_width);
        // Les 283 permettent le calcul du niveau selon le bandeau autour de la ville, un bonheur cela dit dans l'histoire
        int panelYOffset = Convert.ToInt32(_height * 283) / 600;
        int panelHeight = Convert.ToInt32(_height) - panelYOffset;

        int maxDefense = 6; // somewhat stupid trick to adapt the carrousel
		int cost = 0;

        // The wall background is used only when a level remains to buy and the city is at least
        // level 2. Otherwise the plain upgrade background frames a message.
        if ((maxDefense - _city.DefenseLevel) > 0 && _city.Level >= 2)
        {
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/defence_layer") as Texture);
        }
        else
        {
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/upgrade_layer") as Texture);
        }

        // Content is placed in the panel below the picture, using the same 283/600 offset as the
        // recruit tab.
        GUI.BeginGroup(new Rect(0, panelYOffset, panelWidth, panelHeight));

        if ((maxDefense - _city.DefenseLevel) > 0 && _city.Level >= 2)
        {
            // Groupe de l'apercu des murailles que vous allez acheter
            int groupWidth = panelWidth * 1 / 2;
            int groupHeight = panelHeight * 13 / 48;

            GUI.BeginGroup(new Rect(panelWidth / 16, panelHeight / 32, groupWidth,
                                    groupHeight));

            //Affichage du carrousel
            int buttonMargin = groupHeight;
            int buttonDisplaySize = groupHeight * 3 / 4;

			// highlight possible arrows
            cost = _boardRulesManager.GetDefenseUpgradesCost(_city, _carrouselPosition + 1);

			// Side previews need three or more remaining levels. Left of the first offered slot
			// wraps to slot 5, and right of slot 5 wraps back to DefenseLevel. With DefenseLevel
			// 2, slots 2 to 5 offer levels 3 to 6, slot 2's left preview is slot 5, and slot 5's
			// right preview is slot 2.
			if (maxDefense - _city.DefenseLevel > 2)
            {
                Texture leftImage = _assetHolder.CityDefenseCarrouselVisuals[(_carrouselPosition <= _city.DefenseLevel) ?
                                                                                maxDefense - 1 : _carrouselPosition - 1];
                Texture rightImage = _assetHolder.CityDefenseCarrouselVisuals[(_carrouselPosition + 1 >= maxDefense) ?
                                                                                _city.DefenseLevel : _carrouselPosition + 1];

                GUI.DrawTexture(new Rect(groupWidth / 3 - buttonDisplaySize / 2,
                                         (groupHeight - buttonDisplaySize) / 2,
                                         buttonDisplaySize, buttonDisplaySize), leftImage);
                GUI.DrawTexture(new Rect(groupWidth / 3 * 2 - buttonDisplaySize / 2,
                                         (groupHeight - buttonDisplaySize) / 2,
                                         buttonDisplaySize, buttonDisplaySize), rightImage);
            }

			// centered, with gray scale if not enough money
			bool playerHasMoney = _boardRulesManager.GetCurrentPlayer().CurrentMoney >= cost;

			// The centre shows the visual for the offered slot. When the player cannot pay, the
			// visual six entries further on is drawn over it. The buy button below depends on
			// CanBuyDefensesForCity, not on this money test.
			GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0,
			                         buttonMargin, buttonMargin),
			                _assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition]);
			if (!playerHasMoney)
			{
				GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0,
				                         buttonMargin, buttonMargin),
				                _assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition + 6]);
            }




			// Arrows need at least two remaining levels. They cycle over the same
			// DefenseLevel-to-5 range as the previews, wrapping at both ends.
			if (maxDefense - _city.DefenseLevel > 1)
            { // navigation arrows
				float leftCarrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
				float leftCarrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
				if ( Screen.width > 1200 )
                {
					leftCarrouselButtonWidth *= 1.5f;
					leftCarrouselButtonHeight *= 1.5f;
                }

				if (GUI.Button(new Rect(groupWidth / 16 - leftCarrouselButtonWidth / 2,
				                        (buttonMargin - leftCarrouselButtonHeight) / 2,
				                        leftCarrouselButtonWidth, leftCarrouselButtonHeight),
                                        string.Empty, _skin.GetStyle("LeftCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					_carrouselPosition = _carrouselPosition <= (_city.DefenseLevel) ? maxDefense - 1 : _carrouselPosition - 1;
				}

				float rightCarrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
				float rightCarrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
				if (Screen.width > 1200)
				{
					rightCarrouselButtonWidth *= 1.5f;
					rightCarrouselButtonHeight *= 1.5f;
				}

				// Button needed because it display a different sprite on click
				if (GUI.Button(new Rect(groupWidth / 16 * 15 - rightCarrouselButtonWidth / 2,
				                        (buttonMargin - rightCarrouselButtonHeight) / 2,
				                        rightCarrouselButtonWidth, rightCarrouselButtonHeight),
				                        string.Empty, _skin.GetStyle("RightCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					_carrouselPosition = _carrouselPosition + 1 >= maxDefense ? _city.DefenseLevel : _carrouselPosition + 1;
				}
            } // END display arrows

            // The price label under the carrousel uses MapInfo.GetCityDefensePrice for level p +
            // 1, while the purchase panel shows the city-specific cost from the rules manager. The
            // percentage below is GetDefenseValue for that level times 100.
            GUI.EndGroup();

            // Le prix
            GUI.Label(new Rect(panelWidth / 6, panelHeight * 9 / 32, panelWidth / 6, panelHeight * 3 / 32),
                       MapInfo.Instance.GetCityDefensePrice(_carrouselPosition + 1).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));

			// Pourcentages
			// ---------------------------------
			GUI.Label(new Rect(panelWidth * 13 / 96, panelHeight * 51 / 64, panelWidth * 5 / 48, panelHeight * 5 / 64),
			           (MapInfo.Instance.GetDefenseValue(_carrouselPosition + 1) * 100).ToString() + "%",
			           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleLeft, Color.black));



			// Descriptif des Murailles
            groupWidth = panelWidth * 14 / 16;
            // The name and description use localized keys built from the offered level, such as
            // "Defense/3/Name" for slot 2.
            groupHeight = panelHeight * 6 / 12;

            GUI.BeginGroup(new Rect(panelWidth / 16, panelHeight * 13 / 36, groupWidth,
                                    groupHeight));

            // Nom
            GUI.Label(new Rect(0, 0, groupWidth, groupHeight / 5),
                       LocalizationManager.Instance.GetString("Defense/" + (_carrouselPosition + 1).ToString() + "/Name"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black));
            // Description
            GUI.Label(new Rect(0, groupHeight / 5, groupWidth, groupHeight),
                       LocalizationManager.Instance.GetString("Defense/" + (_carrouselPosition + 1).ToString() + "/Description"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
            GUI.EndGroup(); // description group

            // Panel d'achat des murailles
            groupWidth = panelWidth * 2 / 5;
            groupHeight = panelHeight * 10 / 48;

            // The purchase panel starts at 11/20 of the width. The buy button keeps the BuyButton
            // texture's aspect ratio at the group height and is placed 1.3 button widths left of
            // the group's right edge.
            GUI.BeginGroup(new Rect(panelWidth * 11 / 20, panelHeight * 3 / 48, groupWidth,
                                    groupHeight));

            // Prix des murailles
            GUI.Label(new Rect(0, 0, groupWidth * 2 / 5, groupHeight * 1 / 2),
                        LocalizationManager.Instance.GetString(LocalizationID.PRICE),
                        AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black));
            // This label shows the cost computed at the top of the branch from
            // GetDefenseUpgradesCost.
            GUI.Label(new Rect(0, groupHeight * 2 / 5, groupWidth * 2 / 5, groupHeight * 1 / 2),
                        cost.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black));

            // Bouton d'achat
            int groupShieldBuyButtonWidth = groupHeight * _skin.GetStyle("BuyButton").normal.background.width /
                                            _skin.GetStyle("BuyButton").normal.background.height;
            int groupShieldBuyButtonHeight = groupHeight;
            Rect groupShieldBuyButtonPos = new Rect(groupWidth - groupShieldBuyButtonWidth * 1.3f, 0, groupShieldBuyButtonWidth, groupShieldBuyButtonHeight);

            // Grise le bouton d’achat s’il reste des murailles en phase de construction
            if (_boardRulesManager.CanBuyDefensesForCity(_city, _carrouselPosition + 1))
            {
	            // A click must pass the scenario restrictors for a CityDefenseConstructionEvent at
	            // level p + 1 before anything is bought.
	            if (GUI.Button(groupShieldBuyButtonPos, string.Empty, _skin.GetStyle("BuyButton")) &&
	                ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(
	                        new CityDefenseConstructionEvent(_boardRulesManager.GetRegionForCity(_city)
	                            , _boardRulesManager.GetCurrentPlayer().Civilization,
	                            _carrouselPosition + 1), notifyPlayer: true))
	            {
		            // The trophy is recorded before the purchase. Afterwards the carrousel is set
		            // to the city's DefenseLevel as read after BuyDefensesForCity.
		            SaveManager.Instance.Trophies.DefenseBuilt(_carrouselPosition + 1);
		            _boardRulesManager.BuyDefensesForCity(_city, _carrouselPosition + 1);
		            _carrouselPosition = _city.DefenseLevel;
		            // _playSoundAtEndup is cleared before closeWindow and the cash sound is played
		            // here directly. The city upgrade purchase does the same.
		            _playSoundAtEndup = false;
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
					closeWindow();
					// This event is built after the carrousel was set to the DefenseLevel, so it
					// carries that level rather than the p + 1 used in the authorization check.
					ScenariiManager.Instance.Scenario.ReceiveScenarioEvent
					(
							new CityDefenseConstructionEvent(_boardRulesManager.GetRegionForCity(_city)
								, _boardRulesManager.GetCurrentPlayer().Civilization,
								_carrouselPosition)
					);
	            }
	        }
            else
            {
                GUI.DrawTexture(groupShieldBuyButtonPos, _assetHolder.ItemsBuyButtonDisabledTex);
            }
            GUI.EndGroup(); // group buyer
        }
        else if (_city.DefenseLevel == 6)
        {
            // With all six levels built, the maximum message appears. Otherwise, a city below
            // level 2 gets the level requirement message. If both hold, the first test wins.
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_MAX_DEFENSE),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        }
        else if (_city.Level < 2)
        {
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_INSUFFICIENT_LEVEL_FOR_DEFENSE),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        }

        GUI.EndGroup(); // group panel


		// flèche tuto
		// ---------------------------
        if ((ScenariiManager.Instance.Scenario.ScenarioID >= 0) 
                && (ScenariiManager.Instance.Scenario.ScenarioID == (int) Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL2)) 
            if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_PORTES) 
            {
                // During BUY_PORTES in the second tutorial, an up-right arrow is drawn over the
                // tab toward the purchase panel.
                int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
                drawArrow(new Rect(_width * 21.0f / 32.0f, _height * 19.0f / 32.0f, arrowSize, arrowSize), "upright");	
            }
    }


	/// <summary>
	/// display the buildings tab
	/// </summary>
	private void displayBuildingsFeatures()
	{
		// Draws the buildings tab. The list holds only the buildings the city lacks, in a fixed
		// order: Caserne, Fort, Ecurie, Tir, Temple. The carrousel index points into this list,
		// and the list is rebuilt on every frame, so its entries and indices change after each
		// purchase. Buildings require city level 3 or more.
		List<BuildingType> buildableBuildings = new List<BuildingType>();

		if (!_city.GetBuildingPresence(BuildingType.Caserne))
		{
			buildableBuildings.Add(BuildingType.Caserne);
		}
		if (!_city.GetBuildingPresence(BuildingType.Fort))
		{
			buildableBuildings.Add(BuildingType.Fort);
		}
		if (!_city.GetBuildingPresence(BuildingType.Ecurie))
		{
			buildableBuildings.Add(BuildingType.Ecurie);
		}
		if (!_city.GetBuildingPresence(BuildingType.Tir))
		{
			buildableBuildings.Add(BuildingType.Tir);
		}
		if (!_city.GetBuildingPresence(BuildingType.Temple))
		{
			buildableBuildings.Add(BuildingType.Temple);
		}
     
        // The buildings background is used only when something remains to build at level 3 or
        // above; otherwise the upgrade background frames a message.
        if ((buildableBuildings.Count > 0) && (_city.Level >= 3))
        {
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/batiment_layer") as Texture);
        }
        else
        {
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/upgrade_layer") as Texture);
        }
        int panelWidth = Convert.ToInt32(_width);
        // Les 283 permettent le calcul du niveau selon le bandeau autour de la ville, un bonheur cela dit dans l'histoire
        int panelYOffset = Convert.ToInt32(_height * 283) / 600;
        int panelHeight = Convert.ToInt32(_height) - panelYOffset;

        GUI.BeginGroup(new Rect(0, panelYOffset, panelWidth, panelHeight));

        // The same test as the background choice decides whether the carrousel or a message is
        // shown.
        if (buildableBuildings.Count > 0 && _city.Level >= 3)
        {
            //Groupe de l'apercu des bâtiments que vous allez acheter
            int groupWidth = panelWidth * 1 / 2;
            int groupHeight = panelHeight * 13 / 48;

            GUI.BeginGroup(new Rect(panelWidth / 16, panelHeight / 32, groupWidth,
                                    groupHeight));

            //Affichage du carrousel
            int buttonMargin = groupHeight;
            int buttonDisplaySize = groupHeight * 3 / 4;

			// wide classic carrousel
			if (buildableBuildings.Count > 2)
			{
	            // Side previews need three or more entries and wrap at both ends. With 4 entries,
	            // position 0's left preview is entry 3, and position 3's right preview is (3 + 1)
	            // % 4 = 0. Icons load from "Cities/<Civilization>/buildings_icons/<BuildingType>".
	            Texture leftImage = (Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() +
		                                            "/buildings_icons/" + buildableBuildings[((_carrouselPosition - 1) < 0) ?
		                                                                    buildableBuildings.Count - 1 : _carrouselPosition - 1]) as Texture);
	            Texture rightImage = (Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() +
	                                                "/buildings_icons/" + buildableBuildings[(_carrouselPosition + 1) % buildableBuildings.Count]) as Texture);

	            GUI.DrawTexture(new Rect(groupWidth / 3 - buttonDisplaySize / 2,
	                                     (groupHeight - buttonDisplaySize) / 2,
	                                     buttonDisplaySize, buttonDisplaySize), leftImage);
	            GUI.DrawTexture(new Rect(groupWidth / 3 * 2 - buttonDisplaySize / 2,
	                                     (groupHeight - buttonDisplaySize) / 2,
	                                     buttonDisplaySize, buttonDisplaySize), rightImage);
			}

			// The centre icon turns grey when the player's money is below the map price of the
			// building. As on the wall tab, the buy button follows CanBuyBuildingForCity instead
			// of this test.
			bool playerHasMoney = _boardRulesManager.GetCurrentPlayer().CurrentMoney >=
	                        MapInfo.Instance.GetBuildingPrice(buildableBuildings[_carrouselPosition]);

			if (playerHasMoney) // centered icons with playermoney >= price
			{
	            // Center image
	            GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0,
	                                buttonMargin, buttonMargin),
	                                Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() +
	                                               "/buildings_icons/" + buildableBuildings[_carrouselPosition]) as Texture);
			}
			else // gray scale
			{
				GUI.DrawTexture(new Rect((groupWidth - buttonMargin) / 2, 0,
			                        buttonMargin, buttonMargin),
				                Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() +
			                                   "/buildings_icons/" + buildableBuildings[_carrouselPosition] + "_grayscale") as Texture);
			}

            if (buildableBuildings.Count > 1)
            {
                // Affiche les flèches de navigation
                float leftCarrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                float leftCarrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (Screen.width > 1200)
                {
                    leftCarrouselButtonWidth *= 1.5f;
                    leftCarrouselButtonHeight *= 1.5f;
                }
                
                if (GUI.Button(new Rect(groupWidth / 16 - leftCarrouselButtonWidth / 2,
                                        (buttonMargin - leftCarrouselButtonHeight) / 2,
                                        leftCarrouselButtonWidth, leftCarrouselButtonHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
                {
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Arrows cycle through the missing buildings. Left from 0 wraps to the last
					// entry, and right wraps modulo the list count.
					_carrouselPosition = (_carrouselPosition <= 0) ? buildableBuildings.Count - 1 : _carrouselPosition - 1;
				}

				float rightCarrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
				float rightCarrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
				if (Screen.width > 1200)
				{
					rightCarrouselButtonWidth *= 1.5f;
					rightCarrouselButtonHeight *= 1.5f;
				}
				if (GUI.Button(new Rect(groupWidth / 16 * 15 - rightCarrouselButtonWidth / 2,
				                        (buttonMargin - rightCarrouselButtonHeight) / 2,
				                        rightCarrouselButtonWidth, rightCarrouselButtonHeight),
				                        string.Empty, _skin.GetStyle("RightCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					_carrouselPosition = (_carrouselPosition + 1) % buildableBuildings.Count;
				}
            }

            GUI.EndGroup(); // Groupe du carrousel des bâtiments

            // Le prix
            GUI.Label(new Rect(panelWidth / 6, panelHeight * 9 / 32, panelWidth / 6, panelHeight * 3 / 32),
                       MapInfo.Instance.GetBuildingPrice(buildableBuildings[_carrouselPosition]).ToString(),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));

            // Panel d'achat des bâtiments
            groupWidth = panelWidth * 2 / 5;
            groupHeight = panelHeight * 10 / 48;

            GUI.BeginGroup(new Rect(panelWidth * 11 / 20, panelHeight * 3 / 48, groupWidth,
                                    groupHeight));

            // Prix des bâtiments
            GUI.Label(new Rect(0, 0, groupWidth * 2 / 5, groupHeight * 1 / 2),
                        LocalizationManager.Instance.GetString(LocalizationID.PRICE),
                        AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black));
            // Both price labels use MapInfo.GetBuildingPrice for the building in the centre.
            GUI.Label(new Rect(0, groupHeight * 2 / 5, groupWidth * 2 / 5, groupHeight * 1 / 2),
                        MapInfo.Instance.GetBuildingPrice(buildableBuildings[_carrouselPosition]).ToString(),
                        AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleRight, Color.black));

            // Bouton d'achat
            int groupShieldBuyButtonWidth = groupHeight * _skin.GetStyle("BuyButton").normal.background.width /
                                            _skin.GetStyle("BuyButton").normal.background.height;
            int groupShieldBuyButtonHeight = groupHeight;
            Rect groupShieldBuyButtonPos = new Rect(groupWidth - groupShieldBuyButtonWidth * 1.3f, 0, groupShieldBuyButtonWidth, groupShieldBuyButtonHeight);

            if (_boardRulesManager.CanBuyBuildingForCity(_city, buildableBuildings[_carrouselPosition]))
            {
            	// Buying needs scenario approval for a CityBuildingConstructionEvent. The rules
            	// manager then buys the building, the scenario receives the same event, and the
            	// trophy is recorded. Unlike the wall and level purchases, the window stays open.
            	if (GUI.Button(groupShieldBuyButtonPos, string.Empty, _skin.GetStyle("BuyButton")) &&
                    ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(
                        new CityBuildingConstructionEvent(_boardRulesManager.GetRegionForCity(_city),
                            buildableBuildings[_carrouselPosition]), notifyPlayer: true))
            	{
					_boardRulesManager.BuyBuildingAtCity(_city, buildableBuildings[_carrouselPosition]);
                    ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
                        new CityBuildingConstructionEvent(_boardRulesManager.GetRegionForCity(_city),
                                                          buildableBuildings[_carrouselPosition]));
					SaveManager.Instance.Trophies.BuildingBuilt(buildableBuildings[_carrouselPosition]);
					// The reset to 0 is needed because the bought building leaves the list on the
					// next frame. An index at the old last position would then be out of range for
					// the shorter list.
					_carrouselPosition = 0;
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
            	}
            }
            else
            {
                GUI.DrawTexture(groupShieldBuyButtonPos, _assetHolder.ItemsBuyButtonDisabledTex);
            }

            GUI.EndGroup(); // Groupe du buyer

            // Descriptif des bâtiments
            groupWidth = panelWidth * 14 / 16;
            groupHeight = panelHeight * 6 / 12;

            GUI.BeginGroup(new Rect(panelWidth / 16, panelHeight * 13 / 36, groupWidth,
                                    groupHeight));

            // Nom
            GUI.Label(new Rect(0, 0, groupWidth, groupHeight / 5),
                       LocalizationManager.Instance.GetString(buildableBuildings[_carrouselPosition].ToString() + "/Name"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black));

            // Description
            GUI.Label(new Rect(0, groupHeight / 5, groupWidth, groupHeight),
                       LocalizationManager.Instance.GetString(buildableBuildings[_carrouselPosition].ToString() + "/Description"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
            GUI.EndGroup(); // description
        }
        else if (buildableBuildings.Count == 0)
        {
            // When every building exists, the "all built" message appears, even if the city is
            // below level 3.
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_ALL_BUILDINGS_BUILT),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        }
        else if (_city.Level < 3)
        {
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_INSUFFICIENT_LEVEL_FOR_BUILDINGS),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        }


        GUI.EndGroup(); // group panel

		// flèche tuto
		// ---------------------------
        if ((ScenariiManager.Instance.Scenario.ScenarioID >= 0) 
                && (ScenariiManager.Instance.Scenario.ScenarioID == (int) Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL2))
            if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.BUY_LUMINAIRE) 
                if (!_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Tir))
                {
                    // During BUY_LUMINAIRE, before Tir is built, an up-right arrow points at the
                    // purchase panel while Tir is in the centre. Otherwise two up arrows point at
                    // the carrousel's navigation buttons.
                    int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);

					// The index is safe here only because Tir is absent, which keeps the
					// list non-empty.
					if (buildableBuildings[_carrouselPosition] == PRIREREN.Enums.BuildingType.Tir)
					{
						drawArrow(new Rect(_width * 21.0f / 32.0f, _height * 19.0f / 32.0f, arrowSize, arrowSize), "upright");
					}
					else
					{
						drawArrow(new Rect(_width * 1.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
						drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 20.0f / 32.0f, arrowSize, arrowSize), "up");
					}
                } 
    }

    /// <summary>
    /// Affichage de l'onglet des upgrades
    /// </summary>
    private void displayUpgradeFeatures()
    {
        // Draws the level-up tab. It shows the current and next level pictures side by side with
        // their names and income rates, plus a buy button with the price of the next level. Levels
        // stop at 4, and a level-4 city only gets the maximum-level message. A purchase asks the
        // scenario, upgrades the city through the rules manager, closes the window and then
        // notifies the scenario.
        GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/upgrade_layer") as Texture);
        int panelWidth = Convert.ToInt32(_width);
        // Les 283 permettent le calcul du niveau selon le bandeau autour de la ville, un bonheur cela dit dans l'histoire
        int panelYOffset = Convert.ToInt32(_height * 283) / 600;
        int panelHeight = Convert.ToInt32(_height) - panelYOffset;

        GUI.BeginGroup(new Rect(0, panelYOffset, panelWidth, panelHeight));

        if (_city.Level < 4)
        {
            //Affichage des deux apperçus
            int groupWidth = panelWidth;
            // The picture strip keeps an 876:372 proportion across the panel width. At a width of
            // 474 it is 372 * 474 / 876 = 201 pixels high, centred on 7/24 of the panel height.
            int groupHeight = 372 * groupWidth / 876;

            GUI.BeginGroup(new Rect(0, panelHeight * 7 / 24 - groupHeight / 2,
                                    groupWidth, groupHeight));

            if (_city.Level < 4)
            {
                // Picture names follow the level: a level-2 city shows left_lvl2 beside
                // right_lvl3.
                GUI.DrawTexture(new Rect(0, 0,
                                        groupWidth / 2, groupHeight),
                                        Resources.Load("GUI/CityWindow/left_lvl" + _city.Level) as Texture);
            }

            if (_city.Level < 4)
            {
                GUI.DrawTexture(new Rect(groupWidth / 2, 0, groupWidth / 2, groupHeight),
                                        Resources.Load("GUI/CityWindow/right_lvl" + (_city.Level + 1)) as Texture);
            }

            GUI.EndGroup();

            // Popup information ville
            int groupTextWidth = panelWidth * 5 / 12;

            // Shift prices to match with the upgrades, center vertically
            groupHeight = panelHeight * 1 / 6;
            groupWidth = panelWidth * 1 / 6;

            // The name and income labels share one rectangle per side, with the name anchored to
            // the top and the income to the bottom. Income is the level multiplier times 100, so a
            // multiplier of 1.25 shows as 125%.
            GUI.BeginGroup(new Rect(0, panelHeight / 2, panelWidth, groupHeight));

            GUI.Label(new Rect(panelWidth / 2 - (groupWidth / 2 + groupTextWidth), 0, groupTextWidth, groupHeight),
                       LocalizationManager.Instance.GetString("CityLevel/" + (_city.Level).ToString() + "/Name"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black));
            GUI.Label(new Rect(panelWidth / 2 - (groupWidth / 2 + groupTextWidth), 0, groupTextWidth, groupHeight),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_INCOME) + " " + (100 * MapInfo.Instance.IncomeMultiplierForCityLevel(_city.Level)) + "%",
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.LowerCenter, Color.black));

            GUI.Label(new Rect(panelWidth / 2 + groupWidth / 2, 0, groupTextWidth, groupHeight),
                       LocalizationManager.Instance.GetString("CityLevel/" + (_city.Level + 1).ToString() + "/Name"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black));
            GUI.Label(new Rect(panelWidth / 2 + groupWidth / 2, 0, groupTextWidth, groupHeight),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_INCOME) + " " + (100 * MapInfo.Instance.IncomeMultiplierForCityLevel(_city.Level + 1)) + "%",
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.LowerCenter, Color.black));

            GUI.EndGroup();

            // buyer
            int boutonWidth = panelWidth * 1 / 5;
            // The buy group keeps the BuyButton aspect ratio at a fifth of the panel width. The
            // price fills its top third, and the button, scaled to 70 percent, sits at the bottom
            // centre.
            int boutonHeight = boutonWidth * _skin.GetStyle("BuyButton").normal.background.height /
                               _skin.GetStyle("BuyButton").normal.background.width;
            float boutonFactor = 0.7f;
            
            GUI.BeginGroup(new Rect((panelWidth - boutonWidth) / 2, panelHeight / 3 - boutonHeight / 2,
                                    boutonWidth, boutonHeight));

            // Price
            GUI.Label(new Rect(0, 0, boutonWidth, boutonHeight / 3),
                       MapInfo.Instance.MoneyForCityUpgrade(_city.Level + 1).ToString(),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.LowerCenter, Color.black));
            Rect upgradeButtonPos = new Rect((boutonWidth - boutonWidth * boutonFactor) / 2,
                                  boutonHeight - boutonHeight * boutonFactor,
                                  boutonWidth * boutonFactor, boutonHeight * boutonFactor);

            // Upgrade button (modifies level)
            if (_boardRulesManager.CanUpgradeCity(_boardRulesManager.GetRegionForCity(_city)))
            {
	            // CanUpgradeCity decides whether the active button or the disabled texture is
	            // shown. A click must also pass the scenario restrictors for a CityUpgradeEvent.
	            if (GUI.Button(upgradeButtonPos, string.Empty, _skin.GetStyle("BuyButton")) &&
                    ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(
                        new CityUpgradeEvent(_boardRulesManager.GetRegionForCity(_city), _boardRulesManager.GetCurrentPlayer().Civilization), notifyPlayer: true))
	            {
					// The upgrade is applied before closeWindow, and the scenario receives its
					// event afterwards.
					_boardRulesManager.UpgradeCity(_boardRulesManager.GetRegionForCity(_city));
					_playSoundAtEndup = false;
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
					closeWindow();
                    ScenariiManager.Instance.Scenario.ReceiveScenarioEvent
                    (
						new CityUpgradeEvent(_boardRulesManager.GetRegionForCity(_city),
                                             _boardRulesManager.GetCurrentPlayer().Civilization)
					);
	            }
            }
            else
            {
                GUI.DrawTexture(upgradeButtonPos, _assetHolder.ItemsBuyButtonDisabledTex);
            }
    
			GUI.EndGroup(); // buyer
        }
        else
        {
            GUI.Label(new Rect(panelWidth / 16, 0, panelWidth * 14 / 16, panelHeight * 4 / 5),
                       LocalizationManager.Instance.GetString(LocalizationID.ID_CITY_MAX_LEVEL_REACHED),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.MiddleCenter, Color.black, true, true));
        }

        GUI.EndGroup(); // group panel

        // flèche tuto
        // ---------------------------
        if ((ScenariiManager.Instance.Scenario.ScenarioID >= 0) 
                && (ScenariiManager.Instance.Scenario.ScenarioID == (int) Scenario.SINGLEPLAYER_SCENARIOS.TUTORIAL2)) 
            if ((ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int)Tutorial2Scenario.TutorialObjectives.UPGRADE_CENTRE) ||
                    (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == (int) Tutorial2Scenario.TutorialObjectives.CAPITALE_UPGRADE)) 
            {
                // During the second tutorial's upgrade objectives, an up arrow points at the buy
                // button.
                int arrowSize = Convert.ToInt32(_width * 2.0f / 16.0f);
                drawArrow(new Rect(_width * 14.0f / 32.0f, _height * 24.0f / 32.0f, arrowSize, arrowSize), "up");	
            }
    }

	/// <summary>
	/// display lobby screen
	/// </summary>
	private void displayLobbyScreen()
	{
        // Draws the default page, shown when a city is set or its picture is clicked. It shows the
        // city's name and description from the map, then a row with the damage reduction as a
        // percentage, the building count and the level name.
        GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/CityWindow/Description_layer") as Texture);

        int panelWidth = Convert.ToInt32(_width);

        // Les 283 permettent le calcul du niveau selon le bandeau autour de la ville, un bonheur cela dit dans l'histoire
        int panelYOffset = Convert.ToInt32(_height * 283) / 600;
        int panelHeight = Convert.ToInt32(_height) - panelYOffset;

        GUI.BeginGroup(new Rect(0, panelYOffset, panelWidth, panelHeight));

        int groupWidth = panelWidth * 15 / 16;
        int groupHeight = panelHeight / 2;

        GUI.BeginGroup(new Rect(panelWidth / 32, panelHeight * 1 / 64, groupWidth, groupHeight));
        GUI.Label(new Rect(0, 0, groupWidth, groupHeight / 4), MapInfo.Instance.GetCityName(_boardRulesManager.GetRegionForCity(_city)),
                    AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black));
        GUI.Label(new Rect(0, groupHeight / 4, groupWidth, groupHeight * 3 / 4),
                    MapInfo.Instance.GetCityDescription(_boardRulesManager.GetRegionForCity(_city)),
                    AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
        GUI.EndGroup();

        // The stat row is a fourteenth of the panel high and starts at 81/128 of its height.
        groupHeight = Convert.ToInt32(panelHeight * 1 / 14);

        GUI.BeginGroup(new Rect(0, panelHeight * 81 / 128, _width, groupHeight));

		// The three stat labels are each 24/64 of the width wide and start at -1/64, 20/64 and
		// 40/64 of the width. The building label picks the singular word only when the count is
		// exactly 1.
		int unitWidth = Convert.ToInt32( _width * 24.0f / 64.0f );

        // Defense
        GUI.Label(new Rect(_width * -1.0f / 64.0f, 0, unitWidth, groupHeight),
                   ((_city.GetDamageReduction() * 100).ToString() + "%"),
                   AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));

		// building number
		GUI.Label(new Rect(_width * 20.0f / 64.0f, 0, unitWidth, groupHeight),
		           _city.GetBuildingsNumber().ToString() + " " + LocalizationManager.Instance.GetString(_city.GetBuildingsNumber() == 1?
			                                                       LocalizationID.ID_BUILDING : LocalizationID.ID_BUILDINGS),
		           AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));

		// level
		GUI.Label(new Rect(_width * 40.0f / 64.0f, 0, unitWidth, groupHeight),
                       LocalizationManager.Instance.GetString("CityLevel/" + _city.Level + "/Name"),
                       AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));
        GUI.EndGroup();

		GUI.EndGroup(); // group panel
	}

	/// <summary>
	/// draw city picture with button functionnalities (bg dimensions)
	/// </summary>
	private void drawCityPicture()
	{
		// Builds the city picture from stacked layers loaded under "Cities/<owner civilization>/".
		// The layers are drawn in list order, so later ones cover earlier ones, and the star
		// texture for the city level is drawn last. The whole picture is also an invisible button
		// that returns to the lobby page.
		CivilizationType owner = _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization;

		Texture bg = Resources.Load("Cities/" + owner + "/01_Fond") as Texture;
		// The picture starts a twelfth of the window height from the top and measures 474 by 188
		// times scale_; at scale 1.5 that is 711 by 282.
		Rect buttonRect = new Rect( 0.0f, _height/12.0f,
		                            474.0f*scale_, 188.0f*scale_); // original pic width and height

		// The button is drawn before the layers, so the layers hide its style while it still takes
		// the click. Setting _lastSelectedField to 4 lets any tab toggle react again.
		if (GUI.Button(buttonRect, string.Empty, _skin.GetStyle("CarrouselButton")))
		{
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
			_currentField = 4;
			_lastSelectedField = 4;
		}

		List<Texture> images = new List<Texture>();

		images.Add(bg);
		// Walls have a back layer, drawn before the decor and buildings, and a front layer drawn
		// near the end, so the buildings lie between the two. A level-2 wall loads
		// 02_Mur_lvl2_Arriere and 14_Mur_lvl2_Avant.
		if (_city.DefenseLevel > 0)
		{
			images.Add(Resources.Load("Cities/" + owner + "/02_Mur_lvl" +
			                          _city.DefenseLevel + "_Arriere") as Texture);
		}
		images.Add(Resources.Load("Cities/" + owner + "/03_Decor_01") as Texture); // goblet & barrel

		if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Temple))
		{
			images.Add( Resources.Load("Cities/" + owner + "/04_Temple") as Texture );
		}

		images.Add(Resources.Load("Cities/" + owner + "/05_Decor_02") as Texture); // lampe

		// The palace layer is added only when this city's region is the capital of its owner
		// civilization.
		if (_boardRulesManager.GetCapitalForCivilization(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization)
                == _boardRulesManager.GetRegionForCity(_city))
		{
            //Palais
			images.Add(Resources.Load("Cities/" + owner + "/06_Palais") as Texture);
		}

		if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Fort))
		{
			images.Add(Resources.Load("Cities/" + owner + "/07_Fort") as Texture);
		}

		// House layers are capped at level 3, so a level-4 city reuses 08_Maisons_lvl3, while
		// level 0 adds no houses.
		if (_city.Level > 0)
		{			
			images.Add(Resources.Load("Cities/" + owner + "/08_Maisons_lvl" +
			                          ((_city.Level >= 3) ? 3 : _city.Level)) as Texture);
		}
		
		if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Tir))
		{
			images.Add(Resources.Load("Cities/" + owner + "/09_Tir") as Texture);
		}
		
		if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Ecurie))
		{
			images.Add(Resources.Load("Cities/" + owner + "/10_Ecurie") as Texture);
		}
		
		if (_city.GetBuildingPresence(PRIREREN.Enums.BuildingType.Caserne))
		{
			images.Add(Resources.Load("Cities/" + owner + "/11_Caserne") as Texture);
		}
		
		images.Add(Resources.Load("Cities/" + owner + "/12_Decor_03") as Texture);

        // From wall level 3, the moat layer goes before the front wall and the spike layer after
        // it.
        if (_city.DefenseLevel >= 3)
        {
            images.Add(Resources.Load("Cities/" + owner + "/13_Douves") as Texture);
        }
        
        if (_city.DefenseLevel > 0)
		{
			images.Add(Resources.Load("Cities/" + owner + "/14_Mur_lvl" +
			                          _city.DefenseLevel + "_Avant") as Texture);
		}

        if (_city.DefenseLevel >= 3)
        {
            images.Add(Resources.Load("Cities/" + owner + "/15_Pics") as Texture);
        }

		images.Add(Resources.Load("Cities/" + owner + "/16_Decor_04") as Texture);

		// draw pictures on top of each other
		foreach (Texture image in images)
			GUI.DrawTexture(buttonRect, image);

		// stars level displayed separatly
		int starswidth = _assetHolder.CityStarsLevelTextures[_city.Level-1].width;
		// The star texture is indexed by Level - 1, so the city's level must be between 1 and the
		// number of star textures. It is drawn at its own pixel size, not scaled by scale_.
		int starsheight = _assetHolder.CityStarsLevelTextures[_city.Level-1].height;

		GUI.DrawTexture(new Rect(_width/12.0f,_height/12.0f,starswidth,starsheight),
		                _assetHolder.CityStarsLevelTextures[_city.Level-1]);
	}
    #endregion

    #endregion
}
