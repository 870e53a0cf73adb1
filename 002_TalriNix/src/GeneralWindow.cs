/*
 * Draws a centered, screen-scaled window for one General unit: portrait, localized type name,
 * name, detail-level badge, description, damage or healing and movement stats, a clipped life bar,
 * a close button and a drag-and-drop item inventory. SetSUToDisplay must run first, since it links
 * the unit, picks the scale and sets the window rectangle. Each frame, DrawPRIRERENWindow opens
 * the window group and calls GeneralWindowsDisplay, which lays everything out in window-local
 * coordinates. The grab fields carry a drag across frames: a mouse press picks up an item, and the
 * release either opens an ItemDescriptionWindow or swaps two inventory slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.SubUnits;
using PRIREREN.Items;

public class GeneralWindow : PRIRERENWindow
{
	/// <summary>
	/// Unit whose data is shown; set by SetSUToDisplay and checked for null on every draw.
	/// </summary>
	General _general;	

	/// <summary>
	/// Item being dragged, or null; its slot is left out of the grid and the item is drawn under
	/// the cursor instead.
	/// </summary>
	Item _grabbedItem;
	/// <summary>
	/// Inventory index the grabbed item came from; a swap writes the target slot's old content back
	/// here.
	/// </summary>
	int _grabbedItemPosition;
	
	/// <summary>
	/// Cursor offset from the grabbed slot's top-left corner at press time, so the dragged square
	/// keeps the same spot under the cursor.
	/// </summary>
	Vector2 _squareGrabbingPosition;

	/// <summary>
	/// Press and release positions, in grid-group coordinates because they are read inside the
	/// grid's GUI group; their distance decides between click and drag.
	/// </summary>
	Vector2 _lastClickPosition;
	Vector2 _lastReleasePosition;	
	#region General Variables
	/// <summary>
	/// Multiplier applied to positions and sizes laid out for a 597 by 484 window.
	/// </summary>
	float scale_ = 1.0f;
	
	#endregion
	
	#region Main Methods
	
	public GeneralWindow () : base()
	{
	
	}
	
	/// <summary>
	/// At 1920 pixels wide scale_ is 2, giving a 1194 by 968 window that is centered by halving the
	/// leftover screen space on each axis.
	/// </summary>
	public void SetSUToDisplay(General linkedPersonnage)
	{
		// The width thresholds set both the layout scale and the font scale; DrawPRIRERENWindow repeats
		// the font part each frame because AFontHelper's factor is shared state.
		if (Screen.width > 1900) {
				scale_ = 2.0f;
				AFontHelper.set_scale_factor(16);
			
			} else if (Screen.width > 1200) {
				scale_ = 1.4f;
				AFontHelper.set_scale_factor(10);
			} else if (Screen.width > 1000) {
				scale_ = 1.2f;
				AFontHelper.set_scale_factor(6);
			} else {
				AFontHelper.set_scale_factor(0);
			}
		_general = linkedPersonnage;
		_skin = _assetHolder.GeneralWindowSkin;
		_width = 597*scale_;
		_height = 484*scale_;
		_top = (Screen.height - _height)/2;
		_left = (Screen.width - _width)/2;
		allowDisplay();
	}
	
	public override void DrawPRIRERENWindow()
	{
		if (Screen.width > 1900) {
			AFontHelper.set_scale_factor(16);
			
			} else if (Screen.width > 1200) {
				AFontHelper.set_scale_factor(10);
			} else if (Screen.width > 1000) {
				AFontHelper.set_scale_factor(6);
			} else {
				AFontHelper.set_scale_factor(0);
			}
		GUI.skin = _skin;
		
		// Throws before any group is opened, so no BeginGroup is left without its EndGroup.
		if(_general == null)
		{
			throw new Exception("[PersonnageWindow] No Perso rattached");	
		}
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0,0, _width, _height), Resources.Load("GUI/GeneralWindow/Wallpaper") as Texture);
		GeneralWindowsDisplay(0);
		GUI.EndGroup();
	}
	
	#endregion
	
	void	GeneralWindowsDisplay(int id)
	{
		
		GUI.DrawTexture(new Rect(40*scale_, 34*scale_, 190*scale_, 404*scale_), Resources.Load("SubUnits/Full/" + _general.Civilization + "/" + _general.GetType().Name) as Texture);
		
		// The text column takes 12/30 of the window width and 24/32 of its height, offset 24/64
		// from the left and 7/96 from the top.
		float labelWidth = _width*12/30f;
		float labelHeight = _height*24/32f;
		
		GUI.BeginGroup(new Rect (_width*24/64f, _height*7/96f, labelWidth, labelHeight));
		
		GUI.Label(new Rect(0,labelHeight*3/48f,labelWidth,labelHeight/12f), LocalizationManager.Instance.GetString(_general.GetType().Name + "/TypeName"),
			AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black , false, true));
		
		GUI.Label(new Rect(0,labelHeight*6/40f,labelWidth,labelHeight/12f), _general.Name,
			AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black , false, true));
		
		// The badge is indexed by GraphicMedianLevel and centered by halving the column width left
		// over after its own width.
		GUI.DrawTexture(new Rect((labelWidth - _assetHolder.DetailLevelTextures[_general.GraphicMedianLevel].width) /2, labelHeight*11/48f, _assetHolder.DetailLevelTextures[_general.GraphicMedianLevel].width, _assetHolder.DetailLevelTextures[_general.GraphicMedianLevel].height), _assetHolder.DetailLevelTextures[_general.GraphicMedianLevel]);
		
		GUI.Label(new Rect(0,labelHeight*16/48f,labelWidth,labelHeight*15/24f), _general.Description,
			AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black , true, true));
		
		
		#region Icons	
		// The stats row fills the bottom 9/64 of the text column; icon widths keep each texture's
		// aspect ratio at that row height.
		float lineHeight = labelHeight*9/64f;
		float totalWidth = labelWidth;
		GUILayout.BeginArea(new Rect(0,labelHeight-lineHeight,totalWidth,lineHeight));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		float imageWidth = 0;
		KeyValuePair<float, List<int>> damagesStats = _general.GetDamagesStatsAndRow();
		// A negative key selects the shield icon, zero or positive the heal icon; the label shows
		// the magnitude, so -12.7 prints 12 after the truncating int cast.
		Texture image = damagesStats.Key < 0 ? _assetHolder.IconBouclier : _assetHolder.IconSoin;
		imageWidth = lineHeight*image.width/image.height;
		GUILayout.Label(image, GUILayout.Width(imageWidth),GUILayout.Height(lineHeight));
		
		GUILayout.BeginHorizontal(GUILayout.Height(lineHeight));
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label((damagesStats.Key < 0 ? -(int)damagesStats.Key : (int)damagesStats.Key).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		// Exactly five rows print as 1..5, a leading -1 prints +, and otherwise each zero-based
		// row prints one-based, so rows 0 and 2 show 1 and 3.
		if(damagesStats.Value.Count == 5)
			GUILayout.Label("1..5", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
		else if(damagesStats.Value.Count > 0 && damagesStats.Value[0] == -1)
			GUILayout.Label("+", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
		else
		{
			foreach(int row in damagesStats.Value)
			{
				GUILayout.Label((row + 1).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();

		image = _assetHolder.IconMovement;
		imageWidth = lineHeight*image.width/image.height;
		GUILayout.Label(image, GUILayout.Width(imageWidth),GUILayout.Height(lineHeight));
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label(_general.MovementPoints.ToString() + "/" + _general.MaxMovementPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		#endregion
		GUI.EndGroup();
		
		//LifeBar
		GUI.DrawTexture(new Rect(216*scale_,397*scale_,_assetHolder.SubUnitWindow_LifeBarEmpty.width*scale_,_assetHolder.SubUnitWindow_LifeBarEmpty.height*scale_),_assetHolder.SubUnitWindow_LifeBarEmpty);
		// The full texture is drawn inside a group whose width is HitPoints/RealMaxHitPoints of
		// the bar, so the group clips it; at 30 of 120 hit points only the left quarter shows
		// full.
		GUI.BeginGroup(new Rect(216*scale_,397*scale_,_assetHolder.SubUnitWindow_LifeBarEmpty.width*_general.HitPoints/_general.RealMaxHitPoints*scale_,_assetHolder.SubUnitWindow_LifeBarEmpty.height*scale_));
		GUI.DrawTexture(new Rect(0,0,_assetHolder.SubUnitWindow_LifeBarEmpty.width*scale_,_assetHolder.SubUnitWindow_LifeBarEmpty.height*scale_),_assetHolder.SubUnitWindow_LifeBarFull);
		GUI.EndGroup();
		GUI.Label(new Rect(453*scale_,402*scale_,37*scale_,24*scale_),_general.HitPoints.ToString("F0"),AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
			
			
		//Close Button
		float buttonWidth = _height * 0.14f;
		float buttonHeight = _height * 0.12f;
		float left = _width - buttonWidth * 1.2f;
		float top = _height - buttonHeight * 1.1f;
		if (GUI.Button (new Rect (left, top, buttonWidth, buttonHeight), "")) {
			closeWindow();
		}
		
		#region item Grid
		
		List<Rect> presentRects = new List<Rect>();
		// With one square per row, i % squaresPerRow is always 0, so every slot sits at x 0 and
		// the grid is one square wide.
		int squaresPerRow = 1;
		float gridHeight = _height * 45/128f;
		float gridTop = _height*80/256f;
		float gridLeft = _width * 219/256f;
		float squareSize = gridHeight * 17/64f;
		float gridWidth = squareSize;
		float gridLowerLineHeight = gridHeight*27/64f;
		
		GUI.BeginGroup(new Rect(gridLeft, gridTop, gridWidth, gridHeight));
		
		for(int i =0;i<_general.ItemInventory.Length;i++)
		{
			// The grabbed item's slot gets a zero-size Rect, which contains no point; presentRects
			// stays aligned with inventory indices while that slot is neither drawn nor a click or
			// drop target.
			if(_general.ItemInventory[i] != _grabbedItem || _general.ItemInventory[i] == null)
			{
				Rect rect;
				// The first third of the slots, by integer division, share y 0; the rest stack
				// below gridLowerLineHeight.
				if(i < _general.ItemInventory.Length /3)
				{
					rect  = new Rect((squareSize+(gridWidth - squaresPerRow*squareSize)/(squaresPerRow>1? (squaresPerRow -1): 1 ))*(i%squaresPerRow), 0, squareSize, squareSize);
				}
				else
				{
					// With grid height H, a square is 17H/64 and the step between lower slots is
					// 17H/64 plus the gap H - 27H/64 - 34H/64, i.e. 20H/64; lower slot 0 starts at
					// 27H/64, and slot 1 at 47H/64 ends exactly at H.
					rect  = new Rect((squareSize+(gridWidth - squaresPerRow*squareSize)/(squaresPerRow>1? (squaresPerRow -1): 1 ))*(i%squaresPerRow), gridLowerLineHeight +(squareSize+(gridHeight - gridLowerLineHeight - squareSize*2))*((i-_general.ItemInventory.Length/3)/squaresPerRow) , squareSize, squareSize);
				}
				
				presentRects.Add(rect);
				if(_general.ItemInventory[i] != null)
				{
					GUI.DrawTexture(rect, Resources.Load("items/" + _general.ItemInventory[i].ItemID.ToString()) as Texture);
				}
			}
			else
			{
				presentRects.Add(new Rect(0,0,0,0));
			}
		}
		
		
		
		
		
			
			// Cursor minus grab offset, clamped so the square stays inside the grid; also used as
			// the drop point when the cursor leaves the grid.
			float newPosX =Mathf.Max(0,Mathf.Min(gridWidth-squareSize, Event.current.mousePosition.x - _squareGrabbingPosition.x));
			float newPosY = Mathf.Max(0,Mathf.Min(gridHeight - squareSize, Event.current.mousePosition.y - _squareGrabbingPosition.y));
		if(_grabbedItem != null)
		{
			GUI.DrawTexture(new Rect(newPosX, newPosY, squareSize,squareSize), Resources.Load("items/" + _grabbedItem.ItemID.ToString()) as Texture);
		}
		
		// Only a press on an occupied slot starts a drag, and no drag starts while GUI.enabled is
		// false.
		if(GUI.enabled && Input.GetKeyDown(KeyCode.Mouse0))
		{
		
			_lastClickPosition = Event.current.mousePosition;
			
			for(int i=0; i< _general.ItemInventory.Length; i++)
			{
				
				if(presentRects[i].Contains(Event.current.mousePosition) && _general.ItemInventory[i] != null)
				{
					_grabbedItem = _general.ItemInventory[i];
					_grabbedItemPosition = i;
					_squareGrabbingPosition.x = Event.current.mousePosition.x - presentRects[i].x; 
					_squareGrabbingPosition.y =  Event.current.mousePosition.y - presentRects[i].y; 
					
				}
			}
		}
		if(Input.GetKeyUp(KeyCode.Mouse0))
		{
			
			_lastReleasePosition = Event.current.mousePosition;
			
			// A release within squared distance 3 of the press, under about 1.7 pixels, counts as
			// a click and opens a description window instead of moving the item.
			if(Vector2.SqrMagnitude(_lastClickPosition - _lastReleasePosition) <= 3)
			{
				if(_grabbedItem != null)
				{
					ItemDescriptionWindow windowItemDescription = base.gameObject.AddComponent<ItemDescriptionWindow>();
					windowItemDescription.SetItemToDisplay(_grabbedItem);
					
				}
				
			}
			else
			{
				for(int i=0; i< _general.ItemInventory.Length; i++)
				{
					if(_grabbedItem != null)
					{
						Vector2 positionToCheck;
						// The drop point is the cursor inside the grid, otherwise the center of
						// the clamped dragged square, so a release outside can still land on a
						// slot at the grid's edge.
						if(new Rect(0,0,gridWidth,gridHeight).Contains(Event.current.mousePosition))
							{
								positionToCheck = Event.current.mousePosition;
							}	
						else
						{
							positionToCheck = new Vector2(newPosX + squareSize/2, newPosY + squareSize/2);
						}
						if(presentRects[i].Contains(positionToCheck))
						{
							// Swapping onto an empty slot moves the item and leaves null in its
							// old slot; clearing _grabbedItem stops later iterations from swapping
							// again.
							Item tempItem = _general.ItemInventory[i];
							_general.ItemInventory[i] = _grabbedItem;
							_general.ItemInventory[_grabbedItemPosition] = tempItem;
							_grabbedItem = null;
							_assetHolder.GetComponent<AudioSource>().PlayOneShot(_assetHolder.SoundInventoryItemMoved, SaveManager.Instance.SoundVolume);
						}
					}
					
				}
			}
			
			// The grab ends on every release, whether a click, a swap or a drop on no slot, which
			// leaves the inventory unchanged.
			_grabbedItem = null;
			
		}
		// Closes the grid group opened before the slot loop.
		GUI.EndGroup();
		#endregion
	}
}
