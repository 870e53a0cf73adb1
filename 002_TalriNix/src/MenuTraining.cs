/*
 * Draws a training-mode setup screen with Unity's immediate-mode GUI: two armies are assembled
 * side by side, an AI difficulty and a spending budget are chosen, and a fight between the armies
 * is launched. Start finds the shared skin and AssetHolder and creates one ArmyBuilder per side.
 * OnGUI then redraws everything on each GUI pass: it draws the difficulty and budget selectors,
 * hands each half of the screen to its builder's DoGUI, and handles the play and back buttons. A
 * budget change is pushed into both builders through SetBudget, which trims their armies to fit.
 * When play is pressed, both armies go to GameSingleton and a handler is attached that records the
 * score once the fight ends.
 */
using UnityEngine;
using System;
using System.Linq;
using PRIREREN;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

/// <summary>
/// Immediate-mode GUI can run OnGUI several times per frame, so every choice is kept in fields and
/// every control is rebuilt on each pass rather than created once.
/// </summary>
public class MenuTraining : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector, then replaced in Start by GeneralSkin.NormalizeSkin's result
	/// before the builders are created, so both builders and GUI.skin use the normalized skin.
	/// </summary>
	public GUISkin _skin;
	
	private AssetHolder _assetHolder;
		
	private ArmyBuilder _attackerBuilder, _defenderBuilder;
	/// <summary>
	/// Index into _budgets in the range 0 to 2. The default of 0 selects 3500. It is changed only
	/// by the budget buttons, which also push the new value into both builders.
	/// </summary>
	private int _budgetNum;
	/// <summary>
	/// Its integer value picks the "AILevel/" display string, and it is passed both to the fight
	/// and to the high-score entry.
	/// </summary>
	private PRIREREN.Enums.Difficulty _difficulty = PRIREREN.Enums.Difficulty.Medium;
	/// <summary>
	/// Budget options in the order of the three budget buttons: index 0 sits under the money icon,
	/// 1 under the upkeep icon and 2 under the loot visual.
	/// </summary>
	private int[] _budgets = {3500, 5000, 8000};
	
	/// <summary>
	/// When false, every difficulty and budget option is drawn as its plain highlighted texture
	/// with no clickable button.
	/// </summary>
	private bool _interactionEnabled = true;
	
	private float scale_ = 1;
	
	/// <summary>
	/// Editor for one side of the screen: a civilization chooser, a sub-unit carousel and a
	/// five-slot strip of the army being built. OnGUI reads BuiltUnit to start the fight.
	/// </summary>
	private class ArmyBuilder
	{
		/// <summary>
		/// Sets the carousel order; _carrouselPosition indexes it. Each type must have a
		/// constructor taking a CivilizationType, because DoGUI builds instances by reflection.
		/// Each type's Name is also part of the portrait resource paths.
		/// </summary>
		private static Type[] _subUnitsTypes = {typeof(Infanterie), typeof(Cavalerie), typeof(Assassin), typeof(Artillerie), typeof(Tir), typeof(Mythique), typeof(Pretre), typeof(Eclaireur), typeof(Special)};
		/// <summary>
		/// Only its length is read: it sets the wrap count of the civilization arrows, so
		/// civilization values 0 to 4 are the ones reachable.
		/// </summary>
		private static CivilizationType[] _civTypes = {(CivilizationType) 0, (CivilizationType) 1, (CivilizationType) 2, (CivilizationType) 3, (CivilizationType) 4};
		
		private CivilizationType _civilization;
			
		private int _budget;
		
		/// <summary>
		/// Replaced by a fresh empty Army whenever the civilization arrow is pressed, so any
		/// sub-units already chosen are dropped.
		/// </summary>
		public Army BuiltUnit;
		
		private AssetHolder _assetHolder;
		private GUISkin _skin;
		
		/// <summary>
		/// Index into _subUnitsTypes. The arrow handlers keep it within 0 to 8 by wrapping with
		/// modulo.
		/// </summary>
		private int _carrouselPosition;
		/// <summary>
		/// True for the attacker side. It mirrors the layout, chooses which civilization arrow is
		/// shown, and sets the direction that arrow cycles.
		/// </summary>
		private bool _isLeft;

		/// <summary>
		/// The army starts empty, so the SetBudget call here only stores the budget and removes
		/// nothing.
		/// </summary>
		internal ArmyBuilder(AssetHolder assetHolder, GUISkin skin, CivilizationType civ, int budget, bool isLeft)
		{
			_civilization = civ;
			_assetHolder = assetHolder;
			BuiltUnit = new Army(string.Empty, _civilization);
			_skin = skin;
			_isLeft = isLeft;

			SetBudget(budget);
		}
		
		/// <summary>
		/// Removes sub-units from the end until the total fits. For example, with units costing
		/// 2000, 1500 and 1000 (4500 in total) and a new budget of 3500, only the last unit goes.
		/// The loop stops at the latest when the list is empty, because an empty army costs 0 and
		/// the budgets in use are not negative.
		/// </summary>
		public void SetBudget(int budget)
		{
			_budget = budget;
			
			while (getCost() > budget)
			{
				BuiltUnit.RemoveSubUnit(BuiltUnit.SubUnits[BuiltUnit.SubUnits.Count - 1]);
			}
		}
		
		/// <summary>
		/// Recomputed on every call with no cache, using SubUnitInfo's cost for the current
		/// civilization and each sub-unit's runtime type.
		/// </summary>
		private int getCost()
		{
			int cost = 0;
			
			foreach (SubUnit su in BuiltUnit.SubUnits)
			{
				cost += SubUnitInfo.Instance.Cost(_civilization, su.GetType());
			}
			
			return cost;
		}
		
		
		/// <summary>
		/// Allows a purchase only while the army has fewer than five sub-units and the new total
		/// stays within budget. For example, with a budget of 5000, a current cost of 4200 and a
		/// candidate costing 900, the total would be 5100, so this returns false. A stored budget
		/// of 0 skips the cost check.
		/// </summary>
		private bool canBuy(int carrouselPosition)
		{
			return BuiltUnit.SubUnits.Count < 5 && (_budget == 0 || !(getCost() + SubUnitInfo.Instance.Cost(_civilization, _subUnitsTypes[carrouselPosition]) > _budget));  
		}
		
		/// <summary>
		/// Draws one side inside area. Begin and End group calls must stay balanced, and
		/// coordinates are relative to the innermost open group.
		/// </summary>
		internal void DoGUI(Rect area)
		{
			// Base layout unit of 4% of screen height, used for icons, label rows and slot
			// spacing.
			float unitSize = Screen.height * .04f;			
			int cost = getCost();
			GUI.BeginGroup(area);
			// The left side is shifted right by 6% of the width to leave room for its civilization
			// arrow at 3%. The right side starts at 0, and its arrow sits near 98% of the width.
			Rect areaContent = new Rect(_isLeft ? area.width * .06f : 0, 0, area.width * .94f, area.height);
			
			
			GUI.BeginGroup(areaContent);
			
			float leftArrowWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
			float leftArrowHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
	
			float rightArrowWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
			float rightArrowHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
			
			float arrowScale = 1.75f;
			// On screens wider than 1200 pixels, the arrows are drawn at 1.75 times their native
			// background texture size.
			if( Screen.width > 1200 )
			{
				leftArrowWidth = leftArrowWidth * arrowScale;
				leftArrowHeight = leftArrowHeight * arrowScale;
				rightArrowWidth = rightArrowWidth * arrowScale;
				rightArrowHeight = rightArrowHeight * arrowScale;
			}
			
			// frame			
			Rect areaContentFrame = _isLeft ? new Rect(areaContent.width * .087f, areaContent.height * .194f, areaContent.width * .91f, areaContent.height * .76f) :  new Rect(0, areaContent.height * .194f, areaContent.width * .91f, areaContent.height * .76f);
			// The frame takes 91% of the content width. The left frame is moved 8.7% to the right.
			// The same rect later becomes the group for the carousel, the name row and the army
			// strip.
			GUI.DrawTexture(areaContentFrame, _isLeft ? _assetHolder.CadreGauche : _assetHolder.CadreDroite);
			
			
			// top of the frame
			Rect areaContentFrameNationPortrait = new Rect(0, 0, areaContent.width, areaContent.height * .442f);
			GUI.BeginGroup(areaContentFrameNationPortrait);
			
			// Points
			string civPointString = LocalizationManager.Instance.GetString((LocalizationID)((int)LocalizationID.ID_MENU_YOUR_ARMY + (_isLeft ? 0 : 1)));
			
			// The point caption's ID is ID_MENU_YOUR_ARMY for the left side and the next ID for
			// the right, so those two IDs must stay adjacent in that order in LocalizationID.
			if (_isLeft)
			{
				GUI.Label(new Rect(0, 0, areaContentFrameNationPortrait.width * .23f, unitSize), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_BALANCE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
				GUI.Label(new Rect(0, unitSize * .9f, areaContentFrameNationPortrait.width * .23f - unitSize, unitSize), (_budget - cost).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
				GUI.DrawTexture(new Rect((areaContentFrameNationPortrait.width * .23f - unitSize), unitSize, unitSize, unitSize), _assetHolder.IconMoney);
				
				// Text
				GUI.Label(new Rect((areaContentFrameNationPortrait.width * .22f), areaContentFrameNationPortrait.height * .39f, areaContentFrameNationPortrait.width, areaContentFrameNationPortrait.height / 4), civPointString, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 14, TextAnchor.UpperLeft, Color.black));
				// The civilization's display name is looked up under the key
				// "<civilization>/Name".
				GUI.Label(new Rect(areaContentFrameNationPortrait.width * .22f, areaContentFrameNationPortrait.height * .54f, areaContentFrameNationPortrait.width, areaContentFrameNationPortrait.height / 4), LocalizationManager.Instance.GetString(_civilization + "/Name"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperLeft, Color.black));
			}
			else
			{
				GUI.Label(new Rect(areaContentFrameNationPortrait.width * .75f, 0, areaContentFrameNationPortrait.width * .25f, unitSize), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_BALANCE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
				GUI.Label(new Rect(areaContentFrameNationPortrait.width * .75f, unitSize * .9f, areaContentFrameNationPortrait.width * .25f - unitSize, unitSize), (_budget - cost).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
				GUI.DrawTexture(new Rect((areaContentFrameNationPortrait.width - unitSize), unitSize, unitSize, unitSize), _assetHolder.IconMoney);
				
				// Text
				GUI.Label(new Rect(0, areaContentFrameNationPortrait.height * .39f, areaContentFrameNationPortrait.width * .78f, areaContentFrameNationPortrait.height / 4), civPointString, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 14, TextAnchor.UpperRight, Color.black));
				GUI.Label(new Rect(0, areaContentFrameNationPortrait.height * .54f, areaContentFrameNationPortrait.width * .78f, areaContentFrameNationPortrait.height / 4), LocalizationManager.Instance.GetString(_civilization + "/Name"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperRight, Color.black));
			}
			
			// Indexed by the civilization's integer value, so CivBannerTex needs one entry for
			// each reachable value.
			Texture civBannerTexture = _assetHolder.CivBannerTex[(int)_civilization];
			
			// The banner keeps a 76:128 width-to-height ratio. It fills the portrait height below
			// the 1.4-unit band taken by the balance rows.
			float civBannerWidth = (areaContentFrameNationPortrait.height - unitSize * 1.4f) * 76/128;
			float civBannerHeight = areaContentFrameNationPortrait.height - unitSize * 1.4f;
			
			Rect bannerPos = _isLeft ? new Rect(0, unitSize * (1 + .4f), civBannerWidth, civBannerHeight) : new Rect(areaContent.width - civBannerWidth, unitSize * (1 + .4f), civBannerWidth, civBannerHeight);
			
			GUI.DrawTexture(bannerPos, civBannerTexture);
			// Closes the portrait group and then the content group, so the civilization arrows
			// below are placed in the outer area's coordinates.
			GUI.EndGroup();
			
			GUI.EndGroup();
			

			// Carrousel			
			// Buttons
			if(_isLeft)
			{
				// The arrow is centered vertically on the banner. bannerPos can be reused here
				// because every group between it and the area starts at y = 0.
				if (GUI.Button(new Rect(area.width * .03f, bannerPos.yMin + (bannerPos.height - leftArrowHeight) / 2, leftArrowWidth, leftArrowHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Steps back with wraparound: adding the count before subtracting keeps the
					// value non-negative, so 0 becomes (0 + 5 - 1) % 5 = 4.
					_civilization = (CivilizationType) (((int)_civilization + _civTypes.Length - 1) % _civTypes.Length);
					BuiltUnit = new Army(string.Empty, _civilization);
				}
			}
			else
			{
				if( GUI.Button(new Rect(area.width * .98f - rightArrowWidth, bannerPos.yMin + (bannerPos.height - rightArrowHeight) / 2, rightArrowWidth, rightArrowHeight), string.Empty, _skin.GetStyle("RightCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Steps forward with wraparound, so 4 becomes (4 + 1) % 5 = 0.
					_civilization = (CivilizationType) (((int)_civilization + 1) % _civTypes.Length);
					BuiltUnit = new Army(string.Empty, _civilization);
				}
			}
			
			
			// Reopens the content group for the frame and carousel after the arrows were drawn
			// outside it.
			GUI.BeginGroup(areaContent);
			
			// cadre
			SubUnit currSubUnit = (SubUnit) _subUnitsTypes[ _carrouselPosition ].GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { _civilization });
			
			// The sub-unit built just above is a new instance on every pass, created for the
			// current civilization. It is used for the name, stats, token, details window and
			// purchase.
			GUI.BeginGroup(areaContentFrame);
			
			Rect carrouselArea = new Rect(areaContentFrame.width * .15f, areaContentFrame.height * .17f, areaContentFrame.width *.7f, areaContentFrame.height * .35f);
			
			// carousel
			GUI.BeginGroup(carrouselArea);			
			
			// buttons
			if (GUI.Button(new Rect(0, (carrouselArea.height - leftArrowHeight) / 2, leftArrowWidth, leftArrowHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
				// Steps back through the sub-unit types with wraparound, so 0 becomes 8.
				_carrouselPosition = (_carrouselPosition + _subUnitsTypes.Length - 1) % _subUnitsTypes.Length;
			}
						
			if (GUI.Button(new Rect(carrouselArea.width - rightArrowWidth, (carrouselArea.height - leftArrowHeight) / 2, rightArrowWidth, rightArrowHeight), string.Empty, _skin.GetStyle("RightCarrouselButton")))
			{
				_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
				_carrouselPosition = (_carrouselPosition + 1) % _subUnitsTypes.Length;
			}
			
			// middle button
			float middleButtonSize = carrouselArea.height;
			float ghostButtonSize = middleButtonSize * .75f;
			Rect middleButtonPosition = new Rect((carrouselArea.width - middleButtonSize) / 2, (carrouselArea.height - middleButtonSize) / 2, middleButtonSize, middleButtonSize);

			// Same wraparound as the arrows, written as a conditional: the previous type of index
			// 0 is index 8.
			int previousButtonIndex = (_carrouselPosition == 0 ? _subUnitsTypes.Length - 1 : _carrouselPosition - 1);
			// A type that cannot be bought shows the same portrait path with a "_grayscale"
			// suffix.
			Texture previousUnit = Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[previousButtonIndex].Name + (canBuy(previousButtonIndex) ? string.Empty : "_grayscale")) as Texture;
			GUI.DrawTexture(new Rect(middleButtonPosition.xMin - ghostButtonSize * .33f, (carrouselArea.height - ghostButtonSize) / 2, ghostButtonSize, ghostButtonSize), previousUnit);
			
			
			int nextButtonIndex = (_carrouselPosition == (_subUnitsTypes.Length - 1) ? 0 : _carrouselPosition + 1);
			Texture nextUnit = Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[nextButtonIndex].Name + (canBuy(nextButtonIndex) ? string.Empty : "_grayscale")) as Texture;
			GUI.DrawTexture(new Rect(middleButtonPosition.xMax - ghostButtonSize + ghostButtonSize * .33f, (carrouselArea.height - ghostButtonSize) / 2, ghostButtonSize, ghostButtonSize), nextUnit);
			
			// Only an affordable type gets a clickable button. The portrait is drawn after the
			// button so that it appears on top of it.
			if (canBuy(_carrouselPosition))
			{
				if (GUI.Button(middleButtonPosition, string.Empty))
				{
					// Each click adds the instance made on this pass, so no two slots share an
					// object.
					BuiltUnit.AddSubUnit (currSubUnit);
				}
				GUI.DrawTexture(middleButtonPosition, Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[_carrouselPosition].Name) as Texture);
			}
			else
			{
				GUI.DrawTexture(middleButtonPosition, Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[_carrouselPosition].Name + "_grayscale") as Texture);
			}
			
            // Display the element required token over the unit
			GUI.DrawTexture(new Rect(middleButtonPosition.x + 2 * middleButtonPosition.width / 3, middleButtonPosition.y, middleButtonPosition.width / 3, middleButtonPosition.height / 3), _assetHolder.TokenTextures[(int) currSubUnit.RequiredToken]);
            
			// Ends the carousel group. The details button, name row and army strip use the frame's
			// coordinates.
			GUI.EndGroup();
			
			// Details button			
			if (GUI.Button(new Rect( _isLeft ? areaContentFrame.width * .15f : areaContentFrame.width * .85f - unitSize * 1.2f, areaContentFrame.height * .52f - unitSize * 1.2f, unitSize * 1.2f, unitSize * 1.2f), string.Empty, _skin.GetStyle("DetailsButton_D14")))
			{
				// Open the window
				GameObject goSUWindow = new GameObject();
				SubUnitWindow suWindow = goSUWindow.AddComponent<SubUnitWindow>();
				// The window's GameObject is destroyed when the window closes. While it exists,
				// OnGUI disables the whole menu because it checks for any SubUnitWindow.
				suWindow.WindowClosed += () => UnityEngine.Object.Destroy(goSUWindow);
				suWindow.SetSUToDisplay(currSubUnit);
			}
			
			// Name
			carrouselArea = new Rect(areaContentFrame.width * .15f, areaContentFrame.height * .52f, areaContentFrame.width *.7f, 3 * unitSize);
			GUI.BeginGroup(carrouselArea);
			GUI.Label(new Rect(0, 0, carrouselArea.width, unitSize), currSubUnit.Name, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));
			
			float line1Y = unitSize;
			// Icons sit 2% of the row height below the labels.
			float line2Y = line1Y + carrouselArea.height * .02f;
			
			// Infos
			float costX = carrouselArea.width * .25f;
			GUI.Label(new Rect(0, line1Y, costX, unitSize), currSubUnit.Cost.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleRight, Color.black));
			GUI.DrawTexture(new Rect(costX, line2Y, unitSize, unitSize), _assetHolder.IconMoney);
			
			float atkDefX = carrouselArea.width * .45f;
			// A negative Key draws IconBouclier and shows the value without its sign; otherwise
			// IconSoin is drawn. For example, -12 is shown as 12 next to IconBouclier.
			var statsPair = currSubUnit.GetDamagesStats();
			float atkDef = statsPair.Key;
			if (atkDef < 0) 
            {
                atkDef = - atkDef;
                GUI.DrawTexture(new Rect(atkDefX, line2Y, unitSize, unitSize), _assetHolder.IconBouclier);
            }
            else
            {
                GUI.DrawTexture(new Rect(atkDefX, line2Y, unitSize, unitSize), _assetHolder.IconSoin);
            }
            
			GUIStyle leftAlignStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleLeft, Color.black);
			GUI.Label(new Rect(atkDefX + unitSize, line1Y, carrouselArea.width / 4, unitSize), atkDef.ToString(), leftAlignStyle);
			
			float hpX = carrouselArea.width * .7f;
			GUI.DrawTexture(new Rect(hpX, line2Y, unitSize, unitSize), _assetHolder.IconCoeur);
			GUI.Label(new Rect(hpX + unitSize, line1Y, carrouselArea.width / 4, unitSize), currSubUnit.HitPoints.ToString(), leftAlignStyle);
			
			GUI.EndGroup();
			
			// Unit Display
			float unitHeight = areaContentFrame.height * .18f;
			
			// The strip is 18% of the frame height tall and sits 1.6 strip heights above the
			// frame's bottom edge.
			drawUnit(new Rect(0, areaContentFrame.height - unitHeight * 1.6f, areaContentFrame.width, unitHeight), BuiltUnit);
			GUI.EndGroup();
			
			GUI.EndGroup();
			GUI.EndGroup();
		}

		/// <summary>
		/// Lays out five square slots whose side equals area height, centered horizontally. For
		/// example, with width 500 and height 60 the first slot starts at (500 - 300) / 2 = 100 and
		/// the next ones at 160, 220, 280 and 340.
		/// </summary>
		private void drawUnit(Rect area, Unit unit)
		{
			// Fixed positions, fixed models wins!
			GUI.BeginGroup(area);
			
			for(int i=0; i<5; i++)
			{
				Rect subUnitArea = new Rect((area.width - 5 * area.height) / 2 + i * area.height, 0, area.height, area.height);

				// Count is read again on each iteration, so a removal earlier in the loop empties
				// the later slots on the same pass.
				if (i < unit.SubUnits.Count)
				{
					bool buttonClick = GUI.Button(subUnitArea, string.Empty);
					
					if (buttonClick)
					{
						// Removes directly from the army's SubUnits list. Drawing is skipped for
						// this slot on this pass because, after RemoveAt, index i may now be past
						// the end of the list.
						unit.SubUnits.RemoveAt(i);
					}
					
					if (!buttonClick)
					{
						GUI.DrawTexture(subUnitArea, Resources.Load("SubUnits/Portraits_thumbs/" + unit.SubUnits[i].Civilization + "/" + unit.SubUnits[i].GetType().Name) as Texture);
						// Display the element required token over the unit
						GUI.DrawTexture(new Rect(subUnitArea.x + 2 * subUnitArea.width / 3, subUnitArea.y, subUnitArea.width / 3, subUnitArea.height / 3), _assetHolder.TokenTextures[(int) unit.SubUnits[i].RequiredToken]);
					}
				}
				else
				{
					// Slots beyond the army's size show the empty composition frame.
					GUI.DrawTexture(subUnitArea, _assetHolder.IconCadreComposition);
				}
			}
			
			GUI.EndGroup();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Expects a GeneralSkin and an AssetHolder to exist in the scene when Start runs.
		_skin = ((GeneralSkin) FindObjectOfType(typeof(GeneralSkin))).NormalizeSkin(_skin);

		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		
		// The attacker starts as Rome on the left and the defender as Carthage on the right. Both
		// get the budget at index 0.
		_attackerBuilder = new ArmyBuilder(_assetHolder, _skin, CivilizationType.Rome, _budgets[_budgetNum], true);
		_defenderBuilder = new ArmyBuilder(_assetHolder, _skin, CivilizationType.Carthage, _budgets[_budgetNum], false);
		
		// Screen-width thresholds are checked from widest to narrowest, so only the first match
		// sets scale_ and AFontHelper's font scale factor.
		if( Screen.width > 1900 )
		{
			scale_ = 1.6f;
			AFontHelper.set_scale_factor(18);
		}
		else if( Screen.width > 1400 ){
			scale_ = 1.2f;
			AFontHelper.set_scale_factor(10);
		}
		else if( Screen.width > 1000 )
		{
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			AFontHelper.set_scale_factor(0);
		}
	}
		
	void Update ()
	{
		// Escape leaves this screen through a transition to "Menu".
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			HUBTransition.Instance.StartTransition("Menu");
		}
	}
	
	void OnGUI()
	{
		GUI.skin = _skin;
		// All controls are disabled on every pass while any SubUnitWindow exists, which is checked
		// with a scene search each time.
		GUI.enabled = FindObjectOfType(typeof(SubUnitWindow)) == null;
		
		// Title
		float titleHeight = Screen.height * .18f;
		float titleWidth = titleHeight * 123 / 178;
		
		// The left ornament uses the right-hand texture with a negated width, so its rect extends
		// leftward from its x position, mirroring the right one about the center.
		GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.height * .22f, Screen.height *.036f, -titleHeight, titleWidth), _assetHolder.RightTitlePictureTex);
		GUI.DrawTexture(new Rect(Screen.width / 2 + Screen.height * .22f, Screen.height *.036f, titleHeight, titleWidth), _assetHolder.RightTitlePictureTex);
		GUI.Label(new Rect(0, Screen.height * .05f, Screen.width, titleWidth), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_INTRO_TRAINING), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 56, TextAnchor.MiddleCenter, Color.black));
		
		
		// Difficulty Choice
		Rect difficultyChoiceButtonPos = new Rect(0, 0, Screen.height * 256 * 1.17f / 10 / 104, Screen.height * 1.17f / 10);
		// The selector box has a 256:104 aspect ratio. At a screen height of 768 it is about 221
		// by 90 pixels. It spans from 1.35 to 0.35 box widths left of center, and the budget box
		// mirrors it on the right.
		Rect difficultyAreaPos = new Rect(Screen.width / 2 - 1.35f * difficultyChoiceButtonPos.width, Screen.height * (1.46f) / 10 + difficultyChoiceButtonPos.height /3, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height);
		
		GUI.BeginGroup(difficultyAreaPos);
		GUI.DrawTexture(difficultyChoiceButtonPos, _assetHolder.CarrouselDifficultyChoiceTex);
		GUI.Label(new Rect(0, -.16f * difficultyChoiceButtonPos.height, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_CARROUSEL_DIFFICULTY), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));
		GUI.Label(new Rect(0, .09f * difficultyChoiceButtonPos.height, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height), LocalizationManager.Instance.GetString("AILevel/" + (int) _difficulty), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleCenter, Color.white));
		
		GUI.EndGroup();
		
		float diffButtonY = difficultyAreaPos.yMax + difficultyChoiceButtonPos.height * .3f;
		
		// Each option follows one pattern: the current choice is drawn as a plain highlighted
		// texture, and any other choice is a button drawn with its disabled texture.
		if (_difficulty == PRIREREN.Enums.Difficulty.Easy || !_interactionEnabled)
		{
			// The option buttons are 60% of the box height with an 82:102 width-to-height ratio.
			// They are centered 0.3 box heights below the box.
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			GUI.DrawTexture(new Rect(difficultyAreaPos.xMin + diffButtonWidth * .5f, diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight), _assetHolder.CarrouselEasyButtonTex);
		}
		else
		{
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			Rect easyPosition = new Rect(difficultyAreaPos.xMin + diffButtonWidth * .5f, diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight);
			if (GUI.Button(easyPosition, string.Empty))
			{
				_difficulty = PRIREREN.Enums.Difficulty.Easy;
			}
			GUI.DrawTexture(easyPosition, _assetHolder.CarrouselEasyButtonDisabledTex);
		}
		
		if (_difficulty == PRIREREN.Enums.Difficulty.Medium || !_interactionEnabled)
		{
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			GUI.DrawTexture(new Rect((difficultyAreaPos.xMin + difficultyAreaPos.xMax - diffButtonWidth) / 2 , diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight), _assetHolder.CarrouselMediumButtonTex);
		}
		else
		{
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			Rect normalPosition = new Rect((difficultyAreaPos.xMin + difficultyAreaPos.xMax - diffButtonWidth) / 2 , diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight);
			if (GUI.Button(normalPosition, string.Empty))
			{
				_difficulty = PRIREREN.Enums.Difficulty.Medium;
			}
			GUI.DrawTexture(normalPosition, _assetHolder.CarrouselMediumButtonDisabledTex);
		}
		
		if (_difficulty == PRIREREN.Enums.Difficulty.Hard || !_interactionEnabled)
		{
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			GUI.DrawTexture(new Rect(difficultyAreaPos.xMax - diffButtonWidth * 1.5f, diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight), _assetHolder.CarrouselHardButtonTex);
		}
		else
		{
			float diffButtonHeight = difficultyChoiceButtonPos.height * .6f;
			float diffButtonWidth = diffButtonHeight * 82 / 102;
			Rect hardPosition = new Rect(difficultyAreaPos.xMax - diffButtonWidth * 1.5f, diffButtonY - diffButtonHeight / 2, diffButtonWidth, diffButtonHeight);
			if (GUI.Button(hardPosition, string.Empty))
			{
				_difficulty = PRIREREN.Enums.Difficulty.Hard;
			}
			GUI.DrawTexture(hardPosition, _assetHolder.CarrouselHardButtonDisabledTex);
		}
		
		//Budget Choice
		difficultyAreaPos = new Rect(Screen.width / 2 + .35f * difficultyChoiceButtonPos.width, Screen.height * (1.46f) / 10 + difficultyChoiceButtonPos.height /3, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height);
		
		// Uses the same box and button row height as the difficulty selector, placed symmetrically
		// right of center.
		GUI.BeginGroup(difficultyAreaPos);
		GUI.DrawTexture(difficultyChoiceButtonPos, _assetHolder.CarrouselVictoryChoiceTex);
		GUI.Label(new Rect(0, -.16f * difficultyChoiceButtonPos.height, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height), LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_BUDGET), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black));
		GUI.Label(new Rect(0, .09f * difficultyChoiceButtonPos.height, difficultyChoiceButtonPos.width, difficultyChoiceButtonPos.height), _budgets[_budgetNum].ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleCenter, Color.white));
		
		GUI.EndGroup();
		
		if (_budgetNum == 0 || !_interactionEnabled)
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .4f;
			// Each budget icon keeps its own texture's aspect ratio, with heights of 40%, 60% and
			// 50% of the box height.
			float buttonWidth = buttonHeight * _assetHolder.IconMoney.width / _assetHolder.IconMoney.height;
			GUI.DrawTexture(new Rect(difficultyAreaPos.xMin + buttonWidth * .5f, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.IconMoney);
		}
		else
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .4f;
			float buttonWidth = buttonHeight * _assetHolder.IconMoneyDisabled.width / _assetHolder.IconMoneyDisabled.height;
			if (GUI.Button(new Rect(difficultyAreaPos.xMin + buttonWidth * .5f, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.IconMoneyDisabled))
			{
				_budgetNum = 0;
				// Both armies are trimmed right away, so neither can stay over a lowered budget.
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
			}
		}
		
		if (_budgetNum == 1 || !_interactionEnabled)
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .6f;
			float buttonWidth = buttonHeight * _assetHolder.IconUpkeep.width / _assetHolder.IconUpkeep.height;
			GUI.DrawTexture(new Rect((difficultyAreaPos.xMin + difficultyAreaPos.xMax - buttonWidth) / 2, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.IconUpkeep);
		}
		else
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .6f;
			float buttonWidth = buttonHeight * _assetHolder.IconUpkeepDisabled.width / _assetHolder.IconUpkeepDisabled.height;
			if (GUI.Button(new Rect((difficultyAreaPos.xMin + difficultyAreaPos.xMax - buttonWidth) / 2, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.IconUpkeepDisabled))
			{
				_budgetNum = 1;
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
			}
		}
		
		if (_budgetNum == 2 || !_interactionEnabled)
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .5f;
			float buttonWidth = buttonHeight * _assetHolder.MoneyLootVisualTex.width / _assetHolder.MoneyLootVisualTex.height;
			GUI.DrawTexture(new Rect(difficultyAreaPos.xMax - buttonWidth * 1.35f, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.MoneyLootVisualTex);
		}
		else
		{
			float buttonHeight = difficultyChoiceButtonPos.height * .5f;
			float buttonWidth = buttonHeight * _assetHolder.MoneyLootVisualTexDisabled.width / _assetHolder.MoneyLootVisualTexDisabled.height;
			if (GUI.Button(new Rect(difficultyAreaPos.xMax - buttonWidth * 1.35f, diffButtonY - buttonHeight / 2, buttonWidth, buttonHeight), _assetHolder.MoneyLootVisualTexDisabled))
			{
				_budgetNum = 2;
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
			}
		}		
				
		// Armies Building
		float armyWidth = Screen.height * 4 / 3 * .5f;
		// Screen.height * 4 / 3 is integer arithmetic and truncates. For example, a height of 768
		// gives 1024, so each army panel is 512 wide, and together they fill a centered 4:3
		// region.
		float armyHeight = Screen.height * 4 / 3 * (.94f / 2);
		

		// The attacker fills the half left of center and the defender the half right of it. Both
		// panels are 1.1 times armyHeight tall.
		Rect attackerArea = new Rect(Screen.width / 2 - armyWidth, Screen.height * .27f, armyWidth, armyHeight * 1.1f);
		_attackerBuilder.DoGUI(attackerArea);
		
		Rect defenderArea = new Rect(Screen.width / 2, Screen.height * .27f, armyWidth, armyHeight * 1.1f);
		_defenderBuilder.DoGUI(defenderArea);
		

		float playButtonWidth = 237;
		float playButtonHeight = 211;
		float playSize = Screen.height / 5;
		// The play button is a fifth of the screen height wide, and its height keeps the 237:211
		// texture ratio.
		Rect playButtonPosition = new Rect((Screen.width - playSize) / 2, Screen.height * .35f, playSize, playSize * playButtonHeight / playButtonWidth);
		
		GUIStyle playButtonStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.white);
		
		// Play is active only when both armies hold at least one sub-unit; otherwise a disabled
		// texture is shown with the same label.
		if (_attackerBuilder.BuiltUnit.SubUnits.Count > 0 && _defenderBuilder.BuiltUnit.SubUnits.Count > 0)
		{
			if (GUI.Button(playButtonPosition, string.Empty, _skin.GetStyle("PlayButton_D28")))
			{
				TalriNix.SDK.Utils.Analytics.track("TrainingRun", null);
				
				MusicPlayer musicP = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
				musicP.StopPlaying();
				
				// The armies are passed as they stand when play is pressed. The builders still
				// hold the same Army objects afterward.
				GameSingleton.Instance.InitPuzzleFight(_difficulty, _attackerBuilder.BuiltUnit, false, _defenderBuilder.BuiltUnit, true, -1, 0, 0);
				// The handler reads _attackerBuilder and _difficulty when the puzzle finishes, not
				// when it is attached. The score is recorded under the current profile name, the
				// attacker's civilization and the difficulty.
				GameSingleton.Instance.PuzzleRuleManager.PuzzleFinished += () => {
						
						int score = GameSingleton.Instance.PuzzleRuleManager.Result.Score;
						
						bool highScoreTriggered = SaveManager.Instance.HighScores.AddEntry(SaveManager.Instance.GetProfileName(),
				                                             _attackerBuilder.BuiltUnit.Civilization,
							                                         _difficulty,
						                                         score);
						// The global save is written only when AddEntry reports that the score
						// entered the high-score table.
						if (highScoreTriggered)
						{
							SaveManager.Instance.SaveGlobal();
						}
					};
				
				// The transition starts after the fight and its finish handler are set up.
				HUBTransition.Instance.StartTransition("PuzzleGame");
			}
			
			// The label is drawn after the button so the text appears over the button's
			// background.
			GUI.Label(playButtonPosition, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PLAY), playButtonStyle);
		}
		else
		{
			GUI.DrawTexture(playButtonPosition, _assetHolder.ButtonPlayDisabledTex);
			GUI.Label(playButtonPosition, LocalizationManager.Instance.GetString(LocalizationID.ID_MENU_PLAY), playButtonStyle);
		}

		// Back
		float backButtonHeight = 91 * Screen.height / 768;
		// The height scales 91 pixels at a 768-pixel-tall screen, and the width keeps a 98:91
		// ratio.
		float backButtonWidth = 98f * backButtonHeight / 91f;
		// The button is aligned to the left edge of the centered 4:3 region used by the army
		// panels.
		if (GUI.Button(new Rect((Screen.width - Screen.height * 4 / 3) / 2, Screen.height - backButtonWidth, backButtonWidth, backButtonHeight), string.Empty, _skin.GetStyle("ReturnButton_D36")))
		{
			// Unlike Escape, this path resets GameSingleton before returning to the main menu.
			_assetHolder.audio.PlayOneShot(_assetHolder.SoundCloseWindow, SaveManager.Instance.SoundVolume);
			
			GameSingleton.Instance.Reset();
			GameSingleton.Instance.GotoMainMenu();
		}
	}
}
