/*
 * Shared base for the event preview and result windows, holding the displayed StrategicEvent and
 * its PuzzleRuleManager and drawing the strip of affected subunits and the items they receive.
 * drawInfosRect2 builds that strip with automatic GUILayout for the preview window, while
 * drawInfosRect places it by hand inside a given canvas for the result window. In both, clicking a
 * portrait raises EventWindowSubUnitClicked with a region ID, and clicking an item adds an
 * ItemDescriptionWindow component to this GameObject. Subclasses call set_scale during drawing so
 * the portraits use their multiplier.
 */
using UnityEngine;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.RuleManagers;

/// <summary>
/// Abstract class for EventPreviewWindow and EventResultWindow
/// </summary>
public abstract class EventWindow : PRIRERENWindow
{
	#region events
	/// <summary>
	/// Carries a region ID: the dictionary value for SubUnitAtRegion entries, or the region found
	/// through _boardRulesManager for PersonnageItemList entries.
	/// </summary>
	public event EventWindowSubUnitClickedHandler EventWindowSubUnitClicked;
	#endregion events
	
	/// <summary>
	/// Current event displayed in the window.
	/// </summary>
	protected StrategicEvent _currentEvent;

	/// <summary>
	/// RuleManager that involve the current event displayed in the window.
	/// </summary>
	protected PuzzleRuleManager _ruleManager;

	/// <summary>
	/// Distinct from the subclasses' own scale_; changed only through set_scale and 1 by default.
	/// </summary>
	private float scale_ = 1;

	protected void drawInfosRect2()
	{
		// Image for the SubUnit concerned and the items they get
		Texture image;
		float itemHeight = 1;
		float itemWidth = 1;

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Each SubUnitAtRegion entry pairs a subunit with an int that is passed on unchanged as
		// the region ID.
		foreach(KeyValuePair<SubUnit, int> _key in _currentEvent.SubUnitAtRegion)
		{
			// The portrait path combines the civilization with the subunit's runtime type name.
			image = Resources.Load("SubUnits/Portraits/" + _key.Key.Civilization + "/" + _key.Key.GetType().Name) as Texture;
			// Portraits are 16% of the window width, and only in this loop also multiplied by
			// scale_: a 630.4-wide window at 1.6 gives about 100.9, then 161.4.
			itemHeight = _width * 0.16f;
			itemWidth = itemHeight;

			// An invisible button reserves the slot and catches clicks; the texture is drawn
			// afterwards over the rect that GetLastRect returns.
			if(GUILayout.Button(string.Empty, _skin.GetStyle("InvisibleButton"), GUILayout.Width(itemWidth  * scale_), GUILayout.Height(itemHeight  * scale_)))
			{
				EventWindowSubUnitClicked(_key.Value);
			}

			Rect itemRect = GUILayoutUtility.GetLastRect();
			GUI.DrawTexture(itemRect, image);
		}
		
		// Each subunit/item pair is stacked vertically, with the portrait above the item icon,
		// both at the unscaled 16% size.
		foreach(KeyValuePair<SubUnit, Item> _key in _currentEvent.PersonnageItemList)
		{
			GUILayout.BeginVertical();
			image = Resources.Load("SubUnits/Portraits/" + _key.Key.Civilization + "/" + _key.Key.GetType().Name) as Texture;
			itemHeight = _width * 0.16f;
			itemWidth = itemHeight;
			if(GUILayout.Button(string.Empty, _skin.GetStyle("InvisibleButton"), GUILayout.Width(itemWidth), GUILayout.Height(itemHeight)))
			{
				// The region is found by mapping the subunit to its unit and that unit to its
				// region.
				EventWindowSubUnitClicked(_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(_key.Key)));
			}

			Rect itemRect = GUILayoutUtility.GetLastRect();
			GUI.DrawTexture(itemRect, image);
				
			image = Resources.Load("items/" + _key.Value.ItemID.ToString()) as Texture;
			
			if(GUILayout.Button(string.Empty, _skin.GetStyle("InvisibleButton"), GUILayout.Width(itemWidth), GUILayout.Height(itemHeight)))
			{
				// Each click adds another ItemDescriptionWindow component to this GameObject.
				ItemDescriptionWindow itemDescriptionWindow = gameObject.AddComponent<ItemDescriptionWindow>();
				itemDescriptionWindow.SetItemToDisplay(_key.Value);	
			}

			itemRect = GUILayoutUtility.GetLastRect();
			GUI.DrawTexture(itemRect, image);
			GUILayout.EndVertical();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	protected void drawInfosRect(Rect canvas)
	{
		// Image for the SubUnit concerned and the items they get
		Rect itemRect;
		Texture image;
		// Each block is skipped when its collection is empty.
		if(_currentEvent.SubUnitAtRegion.Count > 0)
		{
			int count = 0;
			// Thumbnails are 2/3 of the canvas height times scale_, and their centres sit at
			// canvas.width/(n+1)*(k+1); two subunits on a 302-wide canvas centre at about 100.7
			// and 201.3.
			float itemH = canvas.height*2/3; 
			itemH *= scale_;
			foreach(KeyValuePair<SubUnit, int> _key in _currentEvent.SubUnitAtRegion)
			{	
				image = Resources.Load("SubUnits/Portraits_thumbs/" + _key.Key.Civilization + "/" + _key.Key.GetType().Name) as Texture;
				
				itemRect = new Rect(
					canvas.width/(_currentEvent.SubUnitAtRegion.Count+1) *(count+1) - (itemH/2) ,
					0,
					itemH,
					canvas.height
					);
				GUI.BeginGroup(itemRect);
				
				// Inside the per-subunit group, the square thumbnail is centred vertically.
				itemRect = new Rect(0, (canvas.height - itemH)/2, itemH, itemH);
				GUI.DrawTexture(itemRect, image);
				// The invisible button shares the texture's rect, so clicks on the drawn thumbnail
				// reach it.
				if(GUI.Button(itemRect, string.Empty, _skin.GetStyle("InvisibleButton")))
				{
					EventWindowSubUnitClicked(_key.Value);
				}
				GUI.EndGroup();
				count++;
			}
		}
		if(_currentEvent.PersonnageItemList.Count > 0)
		{
			int count = 0;
			// Pairs use 5/11 of the canvas height times scale_, with the portrait at the top of
			// the column and the item at the bottom; a 120-high canvas gives about 54.5 before
			// scaling.
			float itemH = canvas.height*5/11;
			itemH *= scale_;
			foreach(KeyValuePair<SubUnit, Item> _key in _currentEvent.PersonnageItemList)
			{
				Rect bigRect = new Rect(
					canvas.width/(_currentEvent.PersonnageItemList.Count+1) * (count+1) - itemH/2 ,
					0,
					itemH,
					canvas.height
					);
				GUI.BeginGroup(bigRect);

				Rect subunitRect = new Rect(0, 0, itemH, itemH);
				image = Resources.Load("SubUnits/Portraits_thumbs/" + _key.Key.Civilization + "/" + _key.Key.GetType().Name) as Texture;
				GUI.DrawTexture(subunitRect, image); // Display the SubUnitTexture
				if(GUI.Button(subunitRect, string.Empty, _skin.GetStyle("InvisibleButton")))
				{
					EventWindowSubUnitClicked(_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(_key.Key)));
				}
				
				// Same for Item
				itemRect = new Rect(0, canvas.height - itemH, itemH, itemH);
				image = Resources.Load("items/" + _key.Value.ItemID.ToString()) as Texture;
				GUI.DrawTexture(itemRect, image);
				if(GUI.Button(itemRect, string.Empty, _skin.GetStyle("InvisibleButton")))
				{
					ItemDescriptionWindow itemDescriptionWindow = gameObject.AddComponent<ItemDescriptionWindow>();
					itemDescriptionWindow.SetItemToDisplay(_key.Value);
				}
				GUI.EndGroup();
				count++;
			}
		}
	}

	/// <summary>
	/// Delegate called when a SubUnit is clicked within the EventWindow
	/// </summary>
	public delegate void EventWindowSubUnitClickedHandler (int regionID);


	/// <summary>
	/// Called by subclasses on each draw, before the strip is laid out.
	/// </summary>
	public void set_scale(float scale)
	{
		scale_ = scale;
	}
}
