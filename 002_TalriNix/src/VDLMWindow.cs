/*
 * Draws a shop window for one VDLM on the board with Unity's immediate-mode GUI, in three
 * sections: a lobby, a generals market and an item trading screen. SetVDLMWindow must run first.
 * It binds the VDLM, looks up its region, picks a screen-size scale and builds the scroller that
 * DrawPRIRERENWindow reads on every pass for the vertical position. DrawPRIRERENWindow dispatches
 * on _navigation to one section method. The lobby buttons change _navigation and call
 * ReCalcNavigation to resize the window. Item trades go through _boardRulesManager, and a bought
 * general leaves the window through the GeneralBought event.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using UnityEngine;

public class VDLMWindow : PRIRERENWindow
{
	#region Calcul
	/// <summary>
	/// 0 = lobby, 1 = generals, 2 = items; any other value makes DrawPRIRERENWindow throw.
	/// </summary>
	private int _navigation = 0;
	/// <summary>
	/// Region the VDLM stands in, taken from the board state. It selects the unit whose Personnage
	/// trades items and which may buy generals, and it is passed to GeneralBought.
	/// </summary>
	private int _region;
	private VDLM _vdlm;
	/// <summary>
	/// General picked in the portrait row of the generals section. The purchase block appears only
	/// while it is set, and entering that section from the lobby clears it.
	/// </summary>
	private General _chosenGeneral;
	/// <summary>
	/// Item picked in either the shop grid or the unit's inventory grid. It drives the description
	/// panel and decides which of buy or sell is active. It is cleared after each trade and when
	/// entering the items section.
	/// </summary>
	private Item _selectedItem;
	/// <summary>
	/// Index of the first visible row of the shop grid; with three columns, row n starts at
	/// inventory index 3n. The selector block clamps it on every draw.
	/// </summary>
	private int _vdlmInventoryLine;
	
	/// <summary>
	/// Created in SetVDLMWindow and the source of _top, so ReCalcNavigation and DrawPRIRERENWindow
	/// both rely on SetVDLMWindow having run.
	/// </summary>
	private AScroll scroller_;

	/// <summary>
	/// Raised when a general is bought, with the VDLM's region and a fresh army holding only that
	/// general; placing the army is left to the subscriber.
	/// </summary>
	public delegate void GeneralBuyHandler(int VDLMRegion, Army generalArmy);
	public event GeneralBuyHandler GeneralBought;
	
	/// <summary>
	/// Size multiplier picked from Screen.width in SetVDLMWindow; on screens 1000 pixels wide or
	/// less it keeps its previous value, 1 by default.
	/// </summary>
	private float scale_ = 1f;
	
	#endregion
	
	/// <summary>
	/// Recomputes the window rectangle after _navigation changes. It takes the section's base size,
	/// multiplies it by scale_, reinitialises the scroller with the new height for _top and centres
	/// the window horizontally. The items section is wider (658 against 542), so entering it
	/// changes the width.
	/// </summary>
	private void ReCalcNavigation()
	{
		_width = _navigation==0 ? 542 : _navigation==1 ? 542 : 658;
		_height = _navigation==0 ? 512 : _navigation==1 ? 512 : 512;
		_width *= scale_;
		_height *= scale_;
		
		// reinit takes the new height and returns the top position to use; scroller_ must already
		// exist.
		_top = scroller_.reinit(_height);
		_left = (Screen.width - _width)/2;
	}
	
	/// <summary>
	/// Binds the window to a VDLM and prepares its first layout, so call it before the window is
	/// drawn. It sets the skin, the base size for the current section and the screen-dependent
	/// scale and font factor. It then creates the scroller and calls allowDisplay().
	/// </summary>
	public void SetVDLMWindow(VDLM vdlm)
	{
		_vdlm = vdlm;
		// A region of 0 makes DrawPRIRERENWindow skip drawing altogether.
		_region = _boardRulesManager.BoardState.GetRegionForVDLM(vdlm);
		_skin = _assetHolder.VDLMWindowSkin;
		_width = _navigation==0 ? 542 : _navigation==1 ? 542 : 658;
		_height = _navigation==0 ? 512 : _navigation==1 ? 512 : 512;

		// Screen width picks both the layout scale and the font scale factor. For example, at 1920
		// pixels wide scale_ is 2.1 and the factor is 18; at 1280 they are 1.3 and 6.
		if (Screen.width > 1900)
		{
			scale_ = 2.1f;
			AFontHelper.scale_factor = 18;
		}
		else if (Screen.width > 1400)
		{
			scale_ = 1.6f;
			AFontHelper.scale_factor = 10;
		}
		else if (Screen.width > 1200)
		{
			scale_ = 1.3f;
			AFontHelper.scale_factor = 6;
		}
		else if (Screen.width > 1000)
		{
			scale_ = 1.1f;
			AFontHelper.scale_factor = 4;
		}
		else
		{
			// At 1000 pixels or less only the font factor is reset; scale_ is left unchanged.
			AFontHelper.scale_factor = 0;
		}
		
		// Example at scale 2.1 in the lobby: 542 by 512 becomes about 1138 by 1075, and on a
		// 1920-wide screen _left is (1920 - 1138.2) / 2, about 391.
		_width *= scale_;
		_height *= scale_;
		
		// A new scroller is made for each binding; init receives the scaled height and returns the
		// starting _top.
		scroller_ = new AScroll();
		_top = scroller_.init( _height, false, false, true );
		_left = (Screen.width - _width)/2;
		
		allowDisplay();
	}
	
	/// <summary>
	/// Called on every GUI pass. It draws the current section inside a group at the window
	/// rectangle, so the section methods use coordinates relative to the window's top-left corner.
	/// </summary>
	override public void DrawPRIRERENWindow()
	{
		// The font factor is set again on each pass with the same thresholds as SetVDLMWindow, but
		// scale_ is not. The window size keeps following the scale chosen when the window was
		// bound.
		if (Screen.width > 1900) {
			AFontHelper.scale_factor = 18;
		}
		else if (Screen.width > 1400)
		{
			AFontHelper.scale_factor = 10;
		}
		else if (Screen.width > 1200)
		{
			AFontHelper.scale_factor = 6;
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.scale_factor = 4;
		}
		else
		{
			AFontHelper.scale_factor = 0;
		}
		
		GUI.skin = _skin;
		// Both checks guard the section methods, which dereference _vdlm without testing it.
		if (_region != 0 && _vdlm != null)
		{
			// The scroller moves _top only while the GUI is enabled; otherwise the last position
			// is kept.
			if ( GUI.enabled )
			{
				_top = scroller_.update();
			}
			
			GUI.BeginGroup(new Rect(_left, _top, _width, _height));
			switch (_navigation)
			{
				case 0:
					VDLMWindowLobbySectionDisplay(0);
					break;
				case 1:
					VDLMWindowGeneralSectionDisplay(0);
					break;
				
				case 2:
					VDLMWindowItemsSectionDisplay(0);
					break;
				
				default:
					throw new Exception("[VDLMWindow] out-of-range navigation exception");
			}
			GUI.EndGroup();
		}
	}
	
	
	
	/// <summary>
	/// Item trading screen for the Personnage of the unit in the region. The top bar shows the VDLM
	/// and unit images around a text panel for the selected item. The lower part holds the shop
	/// grid with its scroll buttons, the unit's inventory grid and a buy/sell bar. Both trade
	/// buttons clear _selectedItem after calling _boardRulesManager.
	/// </summary>
	private void VDLMWindowItemsSectionDisplay(int id)
	{
		Personnage pwu = _boardRulesManager.GetUnitForRegion(_region).GetPersonnage();
		// Everything below reads pwu, so a missing Personnage stops drawing with an exception.
		if (pwu == null) throw new Exception("[VDLMWindow] an unit without Personnage try to go to item trading section");
		if (pwu is General)
		{
			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/VDLMWindow/parchemin_VDLM_Objets_Generaux_Layer") as Texture);
		}
		else
		{
			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/VDLMWindow/Wallpaper_Objets") as Texture);
		}

		// Close button sized from the window height and inset from the bottom-right corner by 10%
		// of its own size. Here it calls closeWindow(), whereas the other two sections call
		// Destroy(this).
		float close_width = _height * 0.15f;
		float close_height = _height * 0.13f;
		float close_x = _width - close_width * 1.1f;
		float close_y = _height - close_height * 1.1f;
		
		if (GUI.Button(new Rect(close_x, close_y, close_width, close_height), string.Empty))
		{
			closeWindow();
		}
		
		// Block VDLM
		int blockVDLM_width = Convert.ToInt32((128f-13f)*_width/128f);
		// Area holding all the controls: 115/128 of the width and 210/256 of the height, offset by
		// 3/64 and 7/64. At the base items size of 658 by 512 that is 591 by 420 at (30.8, 56);
		// Convert.ToInt32 rounds to nearest.
		int blockVDLM_height = Convert.ToInt32((256f-46f)*_height/256f);
		GUI.BeginGroup(new Rect((3f/64f)*_width, (7f/64f)*_height, blockVDLM_width, blockVDLM_height));
		{
			// nav bar
			int navbar_width = blockVDLM_width;
			// Top 24/64 of the block with integer division: 420 * 24 / 64 gives 157. The square
			// images at both ends take the bar's full height.
			int navbar_height = blockVDLM_height*24/64;
			GUI.BeginGroup(new Rect(0, 0, navbar_width, navbar_height));
			{
				int navbar_square_height = navbar_height;
				// The left image is chosen by the VDLM's civilization. The right portrait is found
				// by the unit's civilization and its runtime class name.
				Texture tmp_tex = Resources.Load("Windows/VDLMWindow/VDLM_" + _vdlm.Civilization) as Texture;
				GUI.DrawTexture(new Rect(0, 0, navbar_square_height, navbar_square_height), tmp_tex);
				
				tmp_tex = Resources.Load("SubUnits/Portraits/" + pwu.Civilization + "/" + pwu.GetType().Name) as Texture;
				GUI.DrawTexture(new Rect(navbar_width-navbar_square_height, 0, navbar_square_height, navbar_square_height), tmp_tex);
				
				// blabla
				int blabla_width = navbar_width*29/64;
				int blabla_height = navbar_height*62/64;
				// Text panel between the two squares: 29/64 of the bar width, starting 35/128 of
				// the way across.
				GUI.BeginGroup(new Rect(navbar_width*35/128, navbar_height*4/128, blabla_width, blabla_height));
				{
					// show item announcement
					if (_selectedItem != null)
					{
						// With a selection, the top half holds the item icon, a square half the
						// panel height. The right two thirds of that half hold the name above a
						// price tag, and the bottom half holds the description.
						int sel_img_width = blabla_height/2;
						tmp_tex = Resources.Load("items/" + _selectedItem.ItemID) as Texture;
						GUI.DrawTexture(new Rect(0,0, sel_img_width, sel_img_width), tmp_tex);
						
						int subbla_x = blabla_width*2/3;
						int subbla_y = blabla_height/2;
						
						GUI.BeginGroup(new Rect(blabla_width - subbla_x, 0, subbla_x, subbla_y));
						GUI.Label(new Rect(
						              0,
						              0, 
						              subbla_x,
						              subbla_y*2/3),
						          _selectedItem.ItemName,
						          AFontHelper.getStyle(
						              AFontHelper.AFontFamily.Dalek,
						              20,
						              TextAnchor.MiddleLeft,
						              Color.black,
						              true,
						              true)
						          );
						
						// The price tag takes the left half of the name area and its bottom third.
						// The money token square sits at its right end, with the amount to its
						// left.
						int price_tag_width = subbla_x/2;
						int price_tag_height = subbla_y*1/3;
						
						// subsection lower on the right -> moneyImg + itemPrice
						GUI.BeginGroup(new Rect(0, subbla_y-price_tag_height, price_tag_width, price_tag_height));
						GUI.DrawTexture(new Rect(price_tag_width-price_tag_height, 0, price_tag_height, price_tag_height), _assetHolder.MoneyToken);
						
						// A shop item shows its BuyCost, an item the unit holds shows its
						// SellCost, and an item in neither place shows no amount. The shop check
						// comes first, so an item found in both lists shows the buy price.
						if (_vdlm.Inventory.Contains(_selectedItem))
						{
							if (_boardRulesManager.GetCurrentMoney() < _selectedItem.BuyCost)
								GUI.Label(new Rect(0,0, price_tag_width-price_tag_height, price_tag_height),
								          (_selectedItem.BuyCost).ToString(),
								          AFontHelper.getStyle(
								              AFontHelper.AFontFamily.Dalek,
								              20,
								              TextAnchor.MiddleRight,
								              Color.black,
								              true,
								              true)
								          );
							else
								GUI.Label(new Rect(0,0, price_tag_width-price_tag_height, price_tag_height),
								          (_selectedItem.BuyCost).ToString(),
								          AFontHelper.getStyle(
								              AFontHelper.AFontFamily.Dalek,
								              20,
								              TextAnchor.MiddleRight,
								              Color.black,
								              true,
								              true)
								          );
						}
						else if (pwu.HasItem(_selectedItem))
						{
							GUI.Label(new Rect(0,0, price_tag_width-price_tag_height, price_tag_height),
							          (_selectedItem.SellCost).ToString(),
							          AFontHelper.getStyle(
							              AFontHelper.AFontFamily.Dalek,
							              20,
							              TextAnchor.MiddleRight,
							              Color.black,
							              true,
							              true)
							          );
						}
						// Closes the price tag group, then the name-and-price group; each
						// BeginGroup must be matched by an EndGroup, in order.
						GUI.EndGroup(); // end price tag subsection
						GUI.EndGroup();
						
						GUI.Label(new Rect(0, blabla_height/2, blabla_width, blabla_height/2), _selectedItem.ItemDescription, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica,
						               18,
						               TextAnchor.UpperLeft,
						               Color.black,
						               true,
						               true)
						          );
					}
					else
					{
						// With no selection, the panel shows the VDLM name on its top fifth and a
						// localized welcome text below it.
						GUI.Label(new Rect(0, 0, blabla_width, blabla_height/5), _vdlm.Name, AFontHelper.getStyle(
						             AFontHelper.AFontFamily.Dalek,
						             24,
						             TextAnchor.MiddleLeft,
						             Color.black,
						             false,
						             true)
						          );
						
						GUI.Label(new Rect(0, blabla_height/5, blabla_width, blabla_height*4/5), LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_ITEMS_WELCOME), AFontHelper.getStyle(
						              AFontHelper.AFontFamily.Komica,
						              20,
						              TextAnchor.UpperLeft,
						              Color.black,
						              true,
						              true)
						          );
					}
				}
				GUI.EndGroup();
			}
			GUI.EndGroup();
			
			// list
			int nbCol = 3;
			// Shop grid of 3 columns by 4 visible rows. It is 20/64 of the block width and 77/128
			// of its height, anchored to the block's bottom-left corner.
			int nbRow = 4;
			int listLine_width = blockVDLM_width*20/64;
			int listLine_height = blockVDLM_height*77/128;
			GUI.BeginGroup(new Rect(0, blockVDLM_height-listLine_height, listLine_width, listLine_height));
			{
				// Each icon is a square 20/64 of the grid width; the remaining space is spread as
				// gaps between the icons.
				int i_width = listLine_width*20/64;
				
				// nbEl is the exclusive end of the visible range and startI its first index. With
				// _vdlmInventoryLine 1 and 17 items, indices 3 to 14 are drawn; the loop stops
				// earlier when the inventory runs out.
				int nbEl = nbRow*nbCol + _vdlmInventoryLine*nbCol;
				int startI = _vdlmInventoryLine*nbCol;
				for (;startI < (_vdlm.Inventory.Count > nbEl ? nbEl : _vdlm.Inventory.Count);)
				{
					Texture mT = Resources.Load("items/" + _vdlm.Inventory[startI].ItemID) as Texture;
					// seeI is the position within the visible range, giving column seeI % 3 and
					// row seeI / 3. Index 7 in the example above is seeI 4, which is column 1, row
					// 1. Horizontal gaps split the spare width in two; vertical gaps divide the
					// spare height by the column count.
					int seeI = startI-(_vdlmInventoryLine)*nbCol;
					
					if (GUI.Button(
					               new Rect((i_width + (listLine_width-nbCol*i_width)/(nbCol-1))*(seeI%nbCol),
					                  (i_width + (listLine_height-nbRow*i_width)/nbCol)*(seeI/nbCol),
					                  i_width, i_width),
					               mT,
					               _skin.GetStyle("GeneralButton"))
					   )
					{
						// Clicking an icon selects that shop item for the panel and the buy
						// button.
						_selectedItem = _vdlm.Inventory[startI];
					}
					++startI;
				}
			}
			GUI.EndGroup();
			
			// selector
			int selector_width = blockVDLM_width*1/9;
			// Scroll column to the right of the grid, one ninth of the block width and as tall as
			// the grid.
			int selector_height = listLine_height;
			GUI.BeginGroup(new Rect(listLine_width, blockVDLM_height-listLine_height, selector_width, selector_height));
			{
				// item buttons
				int i_height = selector_height*7/8;
				
				// downS holds the ItemUpButton style and upS the ItemDownButton style. Each
				// button's height keeps its background texture's aspect ratio, so both styles need
				// a background texture.
				GUIStyle downS = _skin.GetStyle("ItemUpButton");
				int down_width = selector_width*2/3;
				int down_height = down_width*(downS.normal.background.height)/(downS.normal.background.width);
				
				GUIStyle upS = _skin.GetStyle("ItemDownButton");
				int up_width = selector_width*2/3;
				int up_height = up_width*(upS.normal.background.height)/(upS.normal.background.width);
			
				// Clamps the scroll row on each draw. Under 12 items there is nothing to scroll.
				// Otherwise, if the range one row back would already reach the end, the row steps
				// back by one. With 13 items, row 2 gives (2 - 1 + 4) * 3 = 15 >= 13 and drops to
				// 1, while row 1 gives 12 and stays. Larger overshoots shrink by one row per
				// frame.
				if (_vdlm.Inventory.Count < nbCol*nbRow)
				{
					_vdlmInventoryLine = 0;
				}
				else
				{
					_vdlmInventoryLine = _vdlmInventoryLine < 0 ? 0 : _vdlmInventoryLine;
					_vdlmInventoryLine = (_vdlmInventoryLine-1+nbRow)*nbCol >= _vdlm.Inventory.Count ? _vdlmInventoryLine-1 : _vdlmInventoryLine;
				}
				// This button shows only when rows are hidden above and moves the view up one row.
				// It sits at the top of the central 7/8 of the column.
				if (_vdlmInventoryLine > 0 && GUI.Button(new Rect((selector_width-down_width)/2, selector_height/2 -i_height/2, down_width, down_height), string.Empty, downS ) )
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, PRIREREN.SaveManager.Instance.SoundVolume);
					_vdlmInventoryLine = _vdlmInventoryLine > 0 ? _vdlmInventoryLine-1 : 0;
				}
				// This button shows only while items lie past the last visible row, (row + 4) * 3
				// < count, and moves the view down one row. Its position is computed from
				// down_height.
				if ( (_vdlmInventoryLine + nbRow)*nbCol < _vdlm.Inventory.Count && GUI.Button(new Rect((selector_width-up_width)/2, selector_height/2 +(i_height/2-down_height), up_width, up_height), string.Empty, upS ) )
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, PRIREREN.SaveManager.Instance.SoundVolume);
					_vdlmInventoryLine = (_vdlmInventoryLine + nbRow)*nbCol > _vdlm.Inventory.Count ?
										_vdlmInventoryLine :
										_vdlmInventoryLine + 1;
				}
			}
			GUI.EndGroup();
			
			// Block person
			int blockPerson_width = 0;
			// Unit inventory block. Its height is 53/128 and its top one third of the window
			// height, measured inside the block group. Its x and width depend on the unit type: a
			// Hero gets three columns over 36/128 of the width, a General one column over 12/128.
			int blockPerson_height = Convert.ToInt32(_height*53f/128f);
			int blockPerson_x = 0;
			int blockPerson_y = Convert.ToInt32(_height*1f/3f);
			// Icon squares are 17/64 of the block height; the first lower row starts 27/64 of it
			// down.
			int itemIconI_width = blockPerson_height*27/64;
			int itemIconSeeMore_width = blockPerson_height*17/64;
			int nbGridCol = 0;

			if (pwu is Hero)
			{
				nbGridCol = 3;
				blockPerson_x = Convert.ToInt32((128f-49f)*_width/128f);
				blockPerson_width = Convert.ToInt32(36f*_width/128f);
			}
			else if (pwu is General)
			{
				nbGridCol = 1;
				blockPerson_x = Convert.ToInt32((128f-33f)*_width/128f);
				blockPerson_width = Convert.ToInt32(12f*_width/128f);
			}
			
			GUI.BeginGroup(new Rect(blockPerson_x, blockPerson_y, blockPerson_width, blockPerson_height));
			// Empty slots are skipped but keep their place, since the position comes from the slot
			// index.
			for (int seeI = 0; seeI < pwu.ItemInventory.Length; ++seeI)
			{
				if (pwu.ItemInventory[seeI] != null)
				{
					Texture mT = Resources.Load("items/" + pwu.ItemInventory[seeI].ItemID) as Texture;
					Rect rect;
					// The first third of the slots sits on the top row and the rest fill the rows
					// below. For a Hero with 9 slots, slots 0 to 2 are on top, slot 5 is column 2
					// of the first lower row ((5 - 3) / 3 = 0), and slot 6 starts the second lower
					// row.
					if (seeI < pwu.ItemInventory.Length/3)
					{
						rect = new Rect(
						               (itemIconSeeMore_width + (blockPerson_width-nbGridCol*itemIconSeeMore_width)/(nbGridCol>1?nbGridCol-1:1))*(seeI%nbGridCol),
						               0,
						               itemIconSeeMore_width, itemIconSeeMore_width
						               );
					}
					else
					{
						// Lower rows are spaced by the icon size plus the height left after the
						// top offset and two icon rows.
						rect = new Rect(
						               (itemIconSeeMore_width + (blockPerson_width-nbGridCol*itemIconSeeMore_width)/(nbGridCol>1?nbGridCol-1:1))*(seeI%nbGridCol),
						               itemIconI_width + (itemIconSeeMore_width +(blockPerson_height-itemIconI_width-itemIconSeeMore_width*2))*((seeI-pwu.ItemInventory.Length/3)/nbGridCol),
						               itemIconSeeMore_width, itemIconSeeMore_width
						               );
					}
					
					if (GUI.Button(
					               rect,
					               mT,
					               _skin.GetStyle("GeneralButton"))
					   )
					{
						// Clicking an owned item selects it; the sell button becomes active if the
						// rules allow the sale.
						_selectedItem = pwu.ItemInventory[seeI];
					}
				}
			}
			GUI.EndGroup();
			
			// Buy/sell bar, wider for a General (30/64 of the block) than for other units (21/64).
			// It sits a third of the way across and 36/64 down.
			int buyBar_width = blockVDLM_width*(pwu is General ? 30 : 21)/64;
			int buyBar_height = blockVDLM_height*14/64;
			GUI.BeginGroup(new Rect(blockVDLM_width*1/3, blockVDLM_height*36/64, buyBar_width, buyBar_height));
			int buy_height = buyBar_height;
			int button_height = buyBar_height * 2 / 3; // Roughly
			// Each button is two thirds of the bar height, with its width from its texture's
			// aspect ratio; the label under it takes the remaining third. buy_top is the spare
			// width in the left half of the bar. Half of it is used as an inset, which centres the
			// buy button in the left half.
			int buy_width = _skin.GetStyle("ItemsBuyButton").normal.background.width * button_height / _skin.GetStyle("ItemsBuyButton").normal.background.height; // Keep aspect ratio
			int buy_top = Mathf.Max(0, buyBar_width / 2 - buy_width);
			
			GUI.BeginGroup(new Rect(buy_top/2, 0, buy_width, buy_height));
			// Buy is active only for a selected item that is still in the shop's stock and that
			// the rules let this unit buy. Otherwise the disabled texture is drawn in its place.
			if (_selectedItem != null && _vdlm.Inventory.Contains(_selectedItem))
			{
				if (_boardRulesManager.CanBuyItemToVDLM(pwu, _vdlm, _selectedItem))
				{
					GUI.Label(new Rect(0, button_height, buy_width, buy_height - button_height), (_selectedItem.BuyCost).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,
					                                                                                            24,
					                                                                                            TextAnchor.MiddleCenter,
					                                                                                            Color.black,
					                                                                                            false,
					                                                                                            true)
					                                                                                            );
					
					if (GUI.Button(
					               new Rect(0, 0, buy_width, button_height),
					               string.Empty,
					               _skin.GetStyle("ItemsBuyButton"))
					   )
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, PRIREREN.SaveManager.Instance.SoundVolume);
						// Clearing the selection after the trade resets the panel and both buttons
						// on the next frame.
						_boardRulesManager.BuyItemToVDLM(pwu, _vdlm, _selectedItem);
						_selectedItem = null;
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(0, 0, buy_width, button_height), _assetHolder.ItemsBuyButtonDisabledTex);
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(0, 0, buy_width, button_height), _assetHolder.ItemsBuyButtonDisabledTex);
			}
			GUI.EndGroup();
			
			int sell_height = buyBar_height;
			int button2_height = buyBar_height * 2 / 3; // Roughly
			int sell_width = _skin.GetStyle("ItemsSellButton").normal.background.width * button2_height / _skin.GetStyle("ItemsSellButton").normal.background.height; // Keep aspect ratio
			// The sell button keeps the same half-slack inset from the right edge that the buy
			// button keeps from the left.
			GUI.BeginGroup(new Rect(buyBar_width-sell_width -buy_top/2, 0, sell_width, sell_height));
			// Sell is active only for a selected item the unit holds and that the rules let it
			// sell to this VDLM.
			if (_selectedItem != null && pwu.HasItem(_selectedItem))
			{
				if (_boardRulesManager.CanSellItemToVDLM(pwu, _vdlm, _selectedItem))
				{
					GUI.Label(new Rect(0, button2_height, sell_width, sell_height - button2_height), (_selectedItem.SellCost).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,
					                                                                                             24,
					                                                                                             TextAnchor.MiddleCenter,
					                                                                                             Color.black,
					                                                                                             false,
					                                                                                             true)
					                                                                                             );
					
					if (GUI.Button(
					               new Rect(0, 0, sell_width, button2_height),
					               string.Empty,
					               _skin.GetStyle("ItemsSellButton"))
					   )
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, PRIREREN.SaveManager.Instance.SoundVolume);
						_boardRulesManager.SellItemToVDLM(pwu, _vdlm, _selectedItem);
						_selectedItem = null;
					}
				}
				else
				{
					GUI.DrawTexture(new Rect(0, 0, sell_width, button2_height), _assetHolder.ItemsSellButtonDisabledTex);
				}
			}
			else
			{
				GUI.DrawTexture(new Rect(0, 0, sell_width, button2_height), _assetHolder.ItemsSellButtonDisabledTex);
			}
			GUI.EndGroup();
			
			GUI.EndGroup();
		}
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Entry screen with a civilization banner, the VDLM's name and description, and two buttons
	/// leading to the generals and items sections. Each button is active only when the unit in the
	/// region meets that section's condition; otherwise a disabled texture is drawn with a smaller
	/// label.
	/// </summary>
	private void VDLMWindowLobbySectionDisplay(int id)
	{
		GUI.DrawTexture(new Rect(0,0,_width,_height), Resources.Load("GUI/VDLMWindow/Wallpaper_intro") as Texture);
		
		float close_width = _height * 0.14f;
		float close_height = _height * 0.12f;
		float close_x = _width - close_width * 1.1f;
		float close_y = _height - close_height * 1.1f;
		
		if (GUI.Button(new Rect(close_x,close_y,close_width,close_height), string.Empty))
		{
			// Closing here destroys this component directly.
			Destroy(this);
		}

		int content_y = Convert.ToInt32(_height/15f);
		Texture tmp_tex = Resources.Load("Windows/VDLMWindow/VDLM_" + _vdlm.Civilization + "_Lobby") as Texture;
		// The banner height keeps the 166:542 proportion of the window width, so at base width 542
		// it is 166 pixels tall.
		int round_height = Convert.ToInt32(_width*(166f/542f));
		GUI.DrawTexture(new Rect(0, content_y, _width/1, round_height), tmp_tex);
		
		int content_width = Convert.ToInt32(_width*(10f/12f));
		int content_height = Convert.ToInt32(_height*(13f/16f));
		// Content area inset by 1/12 of the width, 10/12 wide and 13/16 tall. It starts at the
		// same 1/15 of the height as the banner.
		GUI.BeginGroup(new Rect(_width/12f, content_y, content_width, content_height));
		{
			int info_width = content_width;
			int info_height = content_height*2/5;
			// The info block begins at 95% of the banner height, slightly overlapping the banner's
			// bottom edge, and takes 2/5 of the content height.
			GUI.BeginGroup(new Rect(0, round_height*0.95f, info_width, info_height));
			{
				GUI.Label(new Rect(
				              0,
				              0, 
				              info_width,
				              info_height/4),
				          _vdlm.Name,
				          AFontHelper.getStyle(
				              AFontHelper.AFontFamily.Dalek,
				              24,
				              TextAnchor.MiddleLeft,
				              Color.black,
				              false,
				              true)
				          );
					
				// The description font is 18 instead of 20 on screens wider than 1400 pixels,
				// where the font scale factor is already 10 or 18.
				int descriptionSize = 20;
				if (Screen.width > 1400)
				{
					descriptionSize -= 2;
				}
				
				Rect descriptionRect = new Rect(
				              0,
				              info_height/5, 
				              info_width,
				              info_height*12/16);
				GUI.Label(descriptionRect,
				          _vdlm.Description,
				          AFontHelper.getStyle(
				              AFontHelper.AFontFamily.Komica,
				              descriptionSize,
				              TextAnchor.UpperLeft,
				              Color.black,
				              true,
				              true)
				          );
			}
			GUI.EndGroup();
			
			int buttonBar_width = info_width;
			int buttonBar_height = content_height/4;
			// Button bar a quarter of the content height, raised 5% of its height above the
			// content bottom. The generals button sits at its lower left and the items button at
			// its upper right. Each is four fifths of the bar height, with its width from its
			// texture's aspect ratio.
			GUI.BeginGroup(new Rect(0, content_height - buttonBar_height*0.95f, buttonBar_width, buttonBar_height));
			{
				GUIStyle buttonS = _skin.GetStyle("LobbyGeneralsButton");
				int generalButton_height = buttonBar_height*4/5;
				int generalButton_width = buttonS.normal.background.width*generalButton_height/buttonS.normal.background.height;
				Rect generalButton_rect = new Rect(0, buttonBar_height-generalButton_height, generalButton_width, generalButton_height);
				String generalButton_text = LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_WINDOW_GENERALS_SECTION_BUTTON);
				// Generals can be bought only when a unit occupies the region and shares the
				// VDLM's civilization.
				if (_boardRulesManager.GetUnitForRegion(_region) != null && _boardRulesManager.GetUnitForRegion(_region).Civilization == _vdlm.Civilization)
				{
					if (GUI.Button(generalButton_rect, string.Empty, buttonS))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, PRIREREN.SaveManager.Instance.SoundVolume);
						// Switching section changes the size ReCalcNavigation computes, so it runs
						// before the next draw. The chosen general is reset so the section opens
						// with nothing picked.
						_navigation = 1;
						ReCalcNavigation();
						_chosenGeneral = null;
					}

					// The label is drawn after the button so its text lies over the button
					// graphic.
					GUI.Label(generalButton_rect, generalButton_text, AFontHelper.getStyle(
						          AFontHelper.AFontFamily.Dalek,
						          28,
						          TextAnchor.MiddleCenter,
						          Color.black,
						          false,
						          true)
					          );
				}
				else
				{
					GUI.DrawTexture(generalButton_rect, _assetHolder.AntiClockwiseButtonDisabledTex);
					GUI.Label(generalButton_rect, generalButton_text,
					          AFontHelper.getStyle(
						          AFontHelper.AFontFamily.Dalek,
						          24,
						          TextAnchor.MiddleCenter,
						          Color.black)
					          );
				}

				GUIStyle buttonS2 = _skin.GetStyle("LobbyItemsButton");
				int itemsButton_height = buttonBar_height*4/5;
				int itemsButton_width = buttonS2.normal.background.width*itemsButton_height/buttonS2.normal.background.height;
				Rect itemsButton_rect = new Rect(buttonBar_width - itemsButton_width, 0, itemsButton_width, itemsButton_height);
				String itemsButton_text = LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_WINDOW_ITEMS_SECTION_BUTTON);
				// Items need a unit with a Personnage, the same condition on which
				// VDLMWindowItemsSectionDisplay throws.
				if (_boardRulesManager.GetUnitForRegion(_region) != null && _boardRulesManager.GetUnitForRegion(_region).GetPersonnage() != null)
				{
					if (GUI.Button(itemsButton_rect, string.Empty,buttonS2))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, PRIREREN.SaveManager.Instance.SoundVolume);
						// Entering items widens the window to 658 base pixels and resets both the
						// selection and the shop scroll row.
						_navigation = 2;
						ReCalcNavigation();
						_selectedItem = null;
						_vdlmInventoryLine = 0;
					}
					
					GUI.Label(itemsButton_rect, itemsButton_text, AFontHelper.getStyle(
					                                           AFontHelper.AFontFamily.Dalek,
					                                           28,
					                                           TextAnchor.MiddleCenter,
					                                           Color.black,
					                                           false,
					                                           true)
					          );
				}
				else
				{
					GUI.DrawTexture(itemsButton_rect, _assetHolder.ClockwiseButtonDisabledTex);
					GUI.Label(itemsButton_rect, itemsButton_text,
					          AFontHelper.getStyle(
					              AFontHelper.AFontFamily.Dalek,
					              24,
					              TextAnchor.MiddleCenter,
					              Color.black)
					          );
				}
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();
		
		// For this scenario objective, a guide arrow pointing left is drawn 46% across and 70%
		// down.
		if (ScenariiManager.Instance.Scenario.ScenarioID == 2 && ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 4)
		{
			int arrow_width = Convert.ToInt32(_width*2f/16f);
			drawArrow(new Rect(_width*0.46f, _height*0.70f, arrow_width, arrow_width), "left");
		}
	}
	
	/// <summary>
	/// Generals market: the VDLM's image and text on top, a row of portraits of the generals it
	/// sells, and below them the chosen general's details, stats and buy button. Buying builds a
	/// new single-general army, raises GeneralBought and destroys this component.
	/// </summary>
	private void VDLMWindowGeneralSectionDisplay(int id)
	{
		GUI.DrawTexture(new Rect(0,0,_width,_height), Resources.Load("GUI/VDLMWindow/general_Wallpaper") as Texture);
		int content_width = Convert.ToInt32(_width*15f/16f);
		int content_height = Convert.ToInt32(_height*30f/32f);
		GUI.BeginGroup(new Rect(_width*(1/32f),_height*(1/32f),content_width,content_height));
		
		{
			// The top bar is 40% of the content height. Its square image is 80% of the bar height
			// and placed 2/32 of the window height down.
			float selectionDescriptionBar_height = content_height*0.4f;
			int selectionDescriptionBar_width = content_width;
			GUI.BeginGroup(new Rect(0,0,selectionDescriptionBar_width,selectionDescriptionBar_height));
			{
				Texture selectedGeneralImg = Resources.Load("Windows/VDLMWindow/VDLM_" + _vdlm.Civilization) as Texture;
				
				float selectedImg_width = selectionDescriptionBar_height*0.8f;
				float selectedImg_height = selectionDescriptionBar_height*0.8f;
				GUI.BeginGroup(new Rect(0, _height*(2f/32f), selectedImg_width, selectedImg_height));
				{
					GUI.DrawTexture(new Rect(
					                   0,
					                   0, 
					                   selectedImg_width,
					                   selectedImg_height),
					                selectedGeneralImg
					                );
				}
				GUI.EndGroup();
				
				float description_width = selectionDescriptionBar_width-selectedImg_width;
				// The text group is 1.2 times the bar height, taller than the bar group around it,
				// which clips anything drawn past the bar's bottom.
				float description_height = selectionDescriptionBar_height*(1.2f);
				GUI.BeginGroup(new Rect(selectedImg_width, 0, description_width, description_height));
				{
					GUI.Label(new Rect(
					              0, 
					              0, 
					              description_width,
					              description_height/4f), _vdlm.Name,
					          AFontHelper.getStyle(
					              AFontHelper.AFontFamily.Dalek,
					              24,
					              TextAnchor.MiddleLeft,
					              Color.black,
					              false,
					              true)
					          );
					
					
					GUI.Label(new Rect(0,
					              description_height/5f,
					              description_width, 
					              description_height*3f/4f),
					          _vdlm.Description,
					          AFontHelper.getStyle(
					              AFontHelper.AFontFamily.Komica,
					              20,
					              TextAnchor.UpperLeft,
					              Color.black,
					              true,
					              true)
					          );
				}
				GUI.EndGroup();
			}
			GUI.EndGroup();
			
			// Portrait row placed just below the top bar, at 102% of its height, and a fifth of
			// the content tall. Icons are a sixth of the window width, and the spare width is
			// split into four gaps so that five icons span the row. At base width 542, icons are
			// 90 and content is 508, so the gap is (508 - 450) / 4 = 14 and slot 2 starts at 208.
			int graphicBlockCountL_width = Convert.ToInt32(_width/6f);
			int graphicBlockCountL_height = content_height*1/5;
			int graphicBlockCountL_width2 = content_width;
			GUI.BeginGroup(new Rect(0,
			               selectionDescriptionBar_height*(1.02f),
			               graphicBlockCountL_width2, graphicBlockCountL_height));
			{
				if (_vdlm.GeneralToSoldList.Count > 0) {
				
					int nbProposed = 10;
					// Ten slots are laid out with that spacing; a slot past the end of
					// GeneralToSoldList draws nothing.
					for (int i = 0 ; i < nbProposed; ++i)
					{
						Rect iconR = new Rect(i*(graphicBlockCountL_width+(graphicBlockCountL_width2-5*graphicBlockCountL_width)/4), 0, graphicBlockCountL_width, graphicBlockCountL_width);
						GUI.BeginGroup(iconR);
						{
							if (i < _vdlm.GeneralToSoldList.Count)
							{
								// A general the rules let this VDLM sell is a clickable portrait
								// that sets _chosenGeneral. Otherwise its grayscale portrait is
								// drawn and cannot be clicked.
								if (_boardRulesManager.CanBuyGeneral(_vdlm.GeneralToSoldList[i], _vdlm))
								{
									if (GUI.Button(
										new Rect(0, 0, graphicBlockCountL_width, graphicBlockCountL_width),
										Resources.Load("SubUnits/Portraits/" + _vdlm.GeneralToSoldList[i].Civilization + "/" + _vdlm.GeneralToSoldList[i].GetType().Name) as Texture,
										_skin.GetStyle("GeneralButton"))
									)
									{
										_chosenGeneral = _vdlm.GeneralToSoldList[i];
									}
								}
								else
								{
									GUI.DrawTexture(
										new Rect(0, 0, graphicBlockCountL_width, graphicBlockCountL_width),
										Resources.Load("SubUnits/Portraits/" + _vdlm.GeneralToSoldList[i].Civilization + "/" + _vdlm.GeneralToSoldList[i].GetType().Name + "_grayscale") as Texture
									);
								}
							}
						}
						GUI.EndGroup();
					}
				}
			}
			GUI.EndGroup();
			
			int graphicBlockCountL2_width = content_width;
			// The detail block takes the height left under the two rows, with its bottom 3% of its
			// own height above the content bottom. Its inner elements start 4/64 of its height
			// down.
			float graphicBlockCountL2_height = (content_height-(selectionDescriptionBar_height+graphicBlockCountL_height));
			float graphicBlockCountL2_y = graphicBlockCountL2_height*4f/64f;
			GUI.BeginGroup(new Rect(0, content_height-graphicBlockCountL2_height*(1.03f), graphicBlockCountL2_width, graphicBlockCountL2_height));
			{
				// Details and the buy button appear only for a chosen general, and only while the
				// region can take a new general.
				if (_chosenGeneral != null && _boardRulesManager.CanBuyGeneralIntoRegion(_vdlm) )
				{
					Texture chosenGeneralImg = Resources.Load("SubUnits/Full_thumbs/" + _chosenGeneral.Civilization + "/" + _chosenGeneral.GetType().Name) as Texture;
					
					
					float chosenImg_width = graphicBlockCountL2_height;
					float chosenImg_height = (89f*chosenImg_width/190f);
					// The Rect uses chosenImg_height as width and chosenImg_width as height, so
					// the thumbnail fills the block height at a width of 89/190 of it.
					GUI.DrawTexture(new Rect(
					               0,
					               0, 
					               chosenImg_height,
					               chosenImg_width),
					                               chosenGeneralImg
					                               );
					
					// chosenInfo_width, 123/128 of the block height, serves as the height of the
					// text group. The group starts a sixth of the way across and is 18/32 of the
					// block wide.
					float chosenInfo_width = graphicBlockCountL2_height*123f/128f;
					int subDescriptionBar_width = graphicBlockCountL2_width*18/32;
					GUI.BeginGroup(new Rect(
					                  graphicBlockCountL2_width/6, 
					                  graphicBlockCountL2_y,
					                  subDescriptionBar_width, chosenInfo_width
					                  ));
					{
						GUI.Label(new Rect(
							0,
							0, 
							subDescriptionBar_width,
							chosenInfo_width/6f), _chosenGeneral.Name,
							AFontHelper.getStyle(
								AFontHelper.AFontFamily.Dalek,
								24,
								TextAnchor.MiddleLeft,
								Color.black,
								false,
								true)
							);
						
						GUI.Label(new Rect(
									0,
							        chosenInfo_width/6f,
									subDescriptionBar_width,
									chosenInfo_width*3f/4f), _chosenGeneral.Description,
									  AFontHelper.getStyle(
									      AFontHelper.AFontFamily.Komica,
									      20,
									      TextAnchor.UpperLeft,
									      Color.black,
									      true,
									      true)
									  );
						
						// Military institute -- Show stats
						{
							int miIconSet_width = subDescriptionBar_width; // Set in terms of width available
							// Stats strip along the bottom 7/32 of the text group, split into a
							// damage area and a movement area, each two fifths wide. Icon widths
							// follow their textures' aspect ratio at the strip height.
							float miIconSet_height = chosenInfo_width*(7/32f);
							GUILayout.BeginArea(new Rect(0, chosenInfo_width-miIconSet_height, miIconSet_width, miIconSet_height));
							GUILayout.BeginHorizontal();
							{
								int miIcon_width = subDescriptionBar_width*2/5;
								GUILayout.BeginArea(new Rect(0, 0, miIcon_width, chosenInfo_width));
								GUILayout.BeginHorizontal();
								{
									float miIconLogo_width;
									Texture miIconLogo;
									// GetDamagesStatsAndRow gives a value and a list of rows. A
									// negative value shows IconBouclier and any other shows
									// IconSoin. The printed number is the magnitude truncated, so
									// -3.7 prints 3.
									KeyValuePair<float, List<int>> damageData = _chosenGeneral.GetDamagesStatsAndRow();
									
									miIconLogo = damageData.Key < 0?_assetHolder.IconBouclier:_assetHolder.IconSoin;
									miIconLogo_width = miIconSet_height*miIconLogo.width/miIconLogo.height;
									GUILayout.Label(miIconLogo, GUILayout.Width(miIconLogo_width), GUILayout.Height(miIconSet_height));
									
									GUILayout.BeginHorizontal(GUILayout.Height(miIconSet_height));
									GUILayout.BeginVertical();
									GUILayout.FlexibleSpace();
									GUILayout.Label((damageData.Key < 0?-(int)damageData.Key:(int)damageData.Key).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black, true, true));
									GUILayout.FlexibleSpace();
									GUILayout.EndVertical();
									
									GUILayout.BeginVertical();
									GUILayout.BeginHorizontal();
									// For the rows, a list of five prints 1..5 and a first entry
									// of -1 prints a plus sign. Otherwise each row prints
									// one-based, so {0, 2} prints 1 and 3.
									if (damageData.Value.Count == 5)
									{
										GUILayout.Label("1..5", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
									}
									else if (damageData.Value.Count>0 && damageData.Value[0] == -1)
									{
										GUILayout.Label("+", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
									}
									else
									{
										foreach (int row in damageData.Value)
										{
											GUILayout.Label((row+1).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
										}
									}
									GUILayout.EndHorizontal();
									GUILayout.FlexibleSpace();
									GUILayout.EndVertical();
									GUILayout.FlexibleSpace();
									GUILayout.EndHorizontal();
								}
								GUILayout.EndHorizontal();
								GUILayout.EndArea();
								
								GUILayout.BeginArea(new Rect(subDescriptionBar_width*2/5, 0, subDescriptionBar_width*2/5, chosenInfo_width));
								GUILayout.BeginHorizontal();
								float movementIconLogo_width;
								Texture movementIconLogo = _assetHolder.IconMovement;
								// The movement area, to the right of the damage area, shows
								// IconMovement and MaxMovementPoints.
								movementIconLogo_width = miIconSet_height*movementIconLogo.width/movementIconLogo.height;
								GUILayout.Label(movementIconLogo, GUILayout.Width(movementIconLogo_width), GUILayout.Height(miIconSet_height));
								GUILayout.Label((_chosenGeneral.MaxMovementPoints).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black, true, true));
								GUILayout.EndHorizontal();
								GUILayout.EndArea();
							}
							GUILayout.EndHorizontal();
							GUILayout.EndArea();
						}
					}
					GUI.EndGroup();
					
					
					// BUY gen block
					int displayBlockCountL_width = graphicBlockCountL2_width*5/16;
					int displayBlockCountL_x = graphicBlockCountL2_width-displayBlockCountL_width;
					float displayBlockCountL_height = graphicBlockCountL2_height*20f/32f;
					
					// Price and buy block on the right 5/16 of the detail block, 20/32 of its
					// height. The button is half that width, with its height from the BuyButton
					// texture's aspect ratio. It sits at the bottom, a quarter of the block width
					// in from the left.
					GUI.BeginGroup(new Rect(displayBlockCountL_x, graphicBlockCountL2_y, displayBlockCountL_width, displayBlockCountL_height));
					{
						int buyButton_width = (int)(displayBlockCountL_width*0.5f);
						int buyButton_height = buyButton_width*_skin.GetStyle("BuyButton").normal.background.height/_skin.GetStyle("BuyButton").normal.background.width;
						if (GUI.Button(new Rect(displayBlockCountL_width-buyButton_width*1.5f, displayBlockCountL_height-buyButton_height, buyButton_width, buyButton_height), string.Empty, _skin.GetStyle("BuyButton")))
						{
							// The army gets an empty name and the VDLM's civilization.
							// GeneralBought needs a subscriber, because invoking an event that has
							// none throws. This component is destroyed straight after.
							Army tmp = new Army(string.Empty, _vdlm.Civilization);
							tmp.AddSubUnit(_chosenGeneral);
							GeneralBought.Invoke(_region, tmp);
							Destroy(this);
						}
						
						GUILayout.BeginArea(new Rect(0,0, displayBlockCountL_width, displayBlockCountL_height*(0.35f)));
						{
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.BeginVertical();
							GUILayout.FlexibleSpace();
							
							// Price row in the top 35% of the block: the localized price label and
							// the general's Cost, centred with flexible space.
							GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.PRICE), AFontHelper.getStyle(
							                 AFontHelper.AFontFamily.Dalek,
							                 24,
							                 TextAnchor.MiddleLeft,
							                 Color.black,
							                 false,
							                 true)
							 );
							
							GUILayout.FlexibleSpace();
							GUILayout.EndVertical();
							GUILayout.FlexibleSpace();
							GUILayout.BeginVertical();
							GUILayout.FlexibleSpace();
							GUILayout.Label((_chosenGeneral.Cost).ToString(), AFontHelper.getStyle(
							               AFontHelper.AFontFamily.Dalek,
							               24,
							               TextAnchor.MiddleLeft,
							               Color.black,
							               false,
							               true)
							);
							GUILayout.FlexibleSpace();
							GUILayout.EndVertical();
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
						}
						GUILayout.EndArea();
					}
					GUI.EndGroup();
				}
				else if (_vdlm.GeneralToSoldList.Count == 0)
				{
					// Reached when no general is chosen or the region cannot take one. An empty
					// sale list gives this message first. Otherwise a full region gives the
					// no-place message, and a region with room but no chosen general shows
					// nothing.
					GUI.Label(new Rect(0, 0, graphicBlockCountL_width2, graphicBlockCountL_height), LocalizationManager.Instance.GetString("VDLM/NoGeneralsText/0"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black, true, true));
				}
				else if (!_boardRulesManager.CanBuyGeneralIntoRegion(_vdlm))
				{
					GUI.Label(new Rect(0, 0, graphicBlockCountL2_width, graphicBlockCountL2_height), LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_NO_PLACE_FOR_GENERAL), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black, true, true));
				}
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();
		
		// Close button drawn after the content so it lies on top; as in the lobby, it destroys
		// this component.
		float close_width = _height * 0.13f;
		float close_height = _height * 0.13f;
		float close_x = _width - close_width * 1.1f;
		float close_y = _height - close_height * 1.1f;
		
		if (GUI.Button(new Rect(close_x,close_y,close_width,close_height), string.Empty))
		{
			Destroy(this);
		}
		
		// Same scenario objective as in the lobby. The guide arrow points left at 23% across until
		// a general is chosen, then points down at 76% across and 55% down.
		if (ScenariiManager.Instance.Scenario.ScenarioID == 2 && ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 4)
		{
			int arrow_width = Convert.ToInt32(_width*2f/16f);
			if (_chosenGeneral == null)
			{
				drawArrow(new Rect(_width*0.23f, _height*0.43f, arrow_width, arrow_width), "left");
			}
			else
			{
				drawArrow(new Rect(_width*0.76f, _height*0.55f, arrow_width, arrow_width), "down");
			}
		}
	}
}
