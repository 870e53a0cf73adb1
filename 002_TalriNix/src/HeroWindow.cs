/*
 * Draws a hero sheet centered on screen: portrait, type name, name, level badge, description,
 * damage and movement figures, a clipped life bar, the blessings heading, a quest button, a close
 * button, and a drag-and-drop item inventory. SetSUToDisplay must run first, because
 * DrawPRIRERENWindow throws if no hero was given; it picks a resolution scale, then sizes and
 * centers the window. Each draw pass rebuilds the inventory slot rectangles and uses them both to
 * draw the slots and to hit-test mouse presses and releases. Drag state lives in the grab fields
 * between passes: a press sets them, and a release either swaps items or opens an
 * ItemDescriptionWindow, then clears the grab.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;
using UnityEngine;

public class HeroWindow : PRIRERENWindow
{
    /// <summary>
    /// Hero whose data is read on every draw; it is set only by SetSUToDisplay.
    /// </summary>
    private Hero _hero;
    /// <summary>
    /// Multiplier for the base 670 by 484 window size and for the fixed-pixel positions in
    /// heroWindowsDisplay; it stays 1 at screen widths of 1000 or less.
    /// </summary>
    private float scale_ = 1f;

    /// <summary>
    /// Item being dragged, or null. While it is set, its slot is left out of drawing and
    /// hit-testing and the item is drawn at the cursor instead.
    /// </summary>
    private Item _grabbedItem;
    /// <summary>
    /// Inventory index the dragged item came from, used as the other side of the swap on release.
    /// </summary>
    private int _grabbedItemPosition;
    /// <summary>
    /// Offset of the mouse from the top-left of the grabbed slot, kept so the dragged image does
    /// not jump to put its corner under the cursor.
    /// </summary>
    private Vector2 _squareGrabbingPosition;


    /// <summary>
    /// Press position, compared with the release position to tell a click from a drag.
    /// </summary>
    private Vector2 _lastClickPosition;

    private Vector2 _lastReleasePosition;

    public HeroWindow()
    {
    }

    /// <summary>
    /// Stores the hero and computes the window rectangle. For example, at 1920 pixels wide scale_
    /// is 2, which gives a 1340 by 968 window whose left edge is at (1920 - 1340) / 2 = 290.
    /// </summary>
    public void SetSUToDisplay(Hero linkedPersonnage)
    {
        // The font scale set here is set again in DrawPRIRERENWindow every frame, so the two threshold
        // ladders have to be kept in step.
        if (Screen.width > 1900)
        {
            scale_ = 2;
            AFontHelper.set_scale_factor(16);
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.4f;
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1000)
		{
			scale_ = 1.2f;
			AFontHelper.set_scale_factor(6);
		}
		else
		{
			AFontHelper.set_scale_factor(0);
		}

		_hero = linkedPersonnage;
		_skin = _assetHolder.HeroWindowSkin;
		_width = 670f * scale_;
		_height = 484f * scale_;
		_top = (Screen.height - _height) / 2f;
		_left = (Screen.width - _width) / 2f;
		allowDisplay();
	}

	/// <summary>
	/// Runs on each GUI pass: it reapplies the font scale, then draws the wallpaper and contents
	/// inside a group at the window position, so every coordinate in heroWindowsDisplay is relative
	/// to the window's top-left corner.
	/// </summary>
	public override void DrawPRIRERENWindow()
	{
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(16);
        }
        else if (Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(6);
        }
        else
        {
            AFontHelper.set_scale_factor(0);
        }

        GUI.skin = _skin; 
		// Throws when SetSUToDisplay has not been called, since every later draw step reads the
		// hero.
		if (_hero == null)
		{
			throw new Exception("[PersonnageWindow] No Perso rattached");
		}
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0f, 0f, _width, _height), Resources.Load("GUI/HeroWindow/Wallpaper") as Texture);
		heroWindowsDisplay(0);
		GUI.EndGroup();
	}

	private void heroWindowsDisplay(int id)
	{

        // Full-height portrait chosen by the hero's civilization, placed at fixed base-pixel
        // coordinates multiplied by scale_.
        GUI.DrawTexture(new Rect(40 * scale_, 34 * scale_, 190 * scale_, 404 * scale_), Resources.Load("SubUnits/Full/" + _hero.Civilization + "/Hero") as Texture);

        // subLeft and subTop are the width and height of the central text column, not its
        // position; at scale 1 they are about 248.6 by 363.
        float subLeft = _width * 95 / 256f;
        float subTop = _height * 24 / 32;
        GUI.BeginGroup(new Rect(_width*10/30, _height*7/126 ,(float)(subLeft), (float)subTop));
        {
            GUI.Label(new Rect(0, 0, subLeft, subTop / 12f), LocalizationManager.Instance.GetString(_hero.GetType().Name + "/TypeName"), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black, false, true));
            GUI.Label(new Rect(0, subTop * 3 / 40f, subLeft, subTop / 12f), _hero.Name, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.UpperCenter, Color.black, false, true));
            
            // The level badge is centered horizontally using the texture's own pixel width, so it
            // is not resized by scale_.
            GUI.DrawTexture(new Rect((subLeft - _assetHolder.DetailLevelTextures[_hero.GraphicMedianLevel].width) / 2f, subTop * 8 / 58f, _assetHolder.DetailLevelTextures[_hero.GraphicMedianLevel].width, _assetHolder.DetailLevelTextures[_hero.GraphicMedianLevel].height), _assetHolder.DetailLevelTextures[_hero.GraphicMedianLevel]);
            GUI.Label(new Rect(0, subTop * 11 / 50, subLeft, subTop * 15 / 24), _hero.Description, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));

			float soulLeft;
			float soulTop;
			soulTop = subTop * 9 / 64f;
			soulLeft = subLeft;

			// The stat strip is 9/64 of the column height and is bottom-aligned in the column,
			// then pushed 10 pixels further down.
			float localHeight = subTop * 9 / 64f;
			float localWidth = soulLeft;

			GUILayout.BeginArea(new Rect(0, subTop - localHeight + 10 /*Marge*/, localWidth, localHeight));
            {
                GUILayout.BeginHorizontal();
                {

                    GUILayout.FlexibleSpace();

                    Texture damagesTexture;
                    float damagesWidth;
                    // Key is the damage amount and Value the list of rows it applies to, as they
                    // are read below.
                    KeyValuePair<float, List<int>> stats = _hero.GetDamagesStatsAndRow();

                    // A negative key selects the shield icon, and the value is truncated to an int
                    // with its sign removed, so -12.7 appears as 12. Zero or positive shows the
                    // heal icon.
                    damagesTexture = (stats.Key < 0) ? _assetHolder.IconBouclier : _assetHolder.IconSoin;
                    // The icon width keeps the texture's aspect ratio at the strip height; for
                    // example, a 64 by 32 texture becomes 2 * localHeight wide.
                    damagesWidth = localHeight * damagesTexture.width / damagesTexture.height;
                    GUILayout.Label(damagesTexture, GUILayout.Width(damagesWidth), GUILayout.Height(localHeight));

                    GUILayout.BeginHorizontal(GUILayout.Height(localHeight));
                    {
                        GUILayout.BeginVertical();
                        {
                            GUILayout.FlexibleSpace();
                            GUILayout.Label((stats.Key < 0) ? (-(int)stats.Key).ToString() : ((int)stats.Key).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerRight, Color.black, true, true));
                            GUILayout.FlexibleSpace(); // To be in the middle
                        }
                        GUILayout.EndVertical();

                        GUILayout.BeginVertical();
                        {
                            GUILayout.BeginHorizontal();
                            {
                                // Exactly five entries are summarized as 1..5, and a list starting
                                // with -1 is shown as +. Otherwise each stored row is shown
                                // one-based, so rows 0 and 2 appear as 1 and 3.
                                if (stats.Value.Count == 5)
                                {
                                    GUILayout.Label("1..5", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
                                }
                                else if (stats.Value.Count > 0 && stats.Value[0] == -1)
                                {
                                    GUILayout.Label("+", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
                                }
                                else
                                {
                                    foreach (int row in stats.Value)
                                    {
                                        GUILayout.Label((row + 1).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
                                    }
                                }

                            }
                            GUILayout.EndHorizontal();
                            GUILayout.FlexibleSpace(); // To be in the middle
                        }
                        GUILayout.EndVertical();
                        GUILayout.FlexibleSpace(); // To be in the middle
                    }
                    GUILayout.EndHorizontal();

                    GUILayout.FlexibleSpace();

                    Texture remainingPMTexture = _assetHolder.IconMovement;
                    float remainingPMTextureWidth = localHeight * remainingPMTexture.width / remainingPMTexture.height;
                    GUILayout.Label(remainingPMTexture, GUILayout.Width(remainingPMTextureWidth), GUILayout.Height(localHeight));

                    GUILayout.BeginVertical();
                    {
                        GUILayout.FlexibleSpace();

                        GUILayout.Label(_hero.MovementPoints.ToString() + "/" + _hero.MaxMovementPoints.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerRight, Color.black, true, true));

                        GUILayout.FlexibleSpace(); // To be in the middle
                    }
                    GUILayout.EndVertical();

                    GUILayout.FlexibleSpace(); // To be in the middle

                }
                GUILayout.EndHorizontal();
            } GUILayout.EndArea();
        }
		GUI.EndGroup();

        //Barre de vie sous le "S"
        GUI.DrawTexture(new Rect(216 * scale_, 405 * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), _assetHolder.SubUnitWindow_LifeBarEmpty);
        // The group width is the empty bar's width times the hit-point fraction, and the full
        // texture drawn inside it at full size is clipped by the group. With 30 of 60 hit points,
        // only the left half of the full bar shows.
        GUI.BeginGroup(new Rect(216 * scale_, 405 * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.width * _hero.HitPoints / _hero.RealMaxHitPoints * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_));
        {
            GUI.DrawTexture(new Rect(0, 0, _assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), _assetHolder.SubUnitWindow_LifeBarFull);
        }
        GUI.EndGroup();

        // Hit points are rounded up for display, so 12.1 shows as 13.
        GUI.Label(new Rect(453 * scale_, 410 * scale_, 37 * scale_, 24 * scale_), System.Math.Ceiling(_hero.HitPoints).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));

		//Diplayed count of blessings
		float blessingLeft;
		float blessingTop;
		blessingLeft = _width * 28 / 128;
		blessingTop = _height * 55 / 128;
		GUI.BeginGroup(new Rect(_width * 95 / 128, _height * 31 / 128, blessingLeft, blessingTop));
		{
			GUI.Label(new Rect(0, _height * 0.02f, blessingLeft, blessingTop / 5), LocalizationManager.Instance.GetString((LocalizationID)2), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.UpperCenter, Color.black, true, true));
		}
		GUI.EndGroup();

		//Close button
		float closeWidth;
		float closeHeight;
		// The close button's size derives from the window height only, and the button sits one
		// tenth of its own size in from the bottom-right corner.
		closeWidth = _height * 0.14f;
		closeHeight = _height * 0.12f;
		float closeXButtonPos;
		float closeYButtonPos;
		closeXButtonPos = _width - closeWidth * 1.1f;
		closeYButtonPos = _height - closeHeight * 1.1f;
		if (GUI.Button(new Rect(closeXButtonPos, closeYButtonPos, closeWidth, closeHeight), string.Empty))
		{
			closeWindow();
		}

		//Flag of quests
		float questButtonLocationWidth;
		float questButtonLocationHeight;
		questButtonLocationHeight = _height * 9 / 64;
		questButtonLocationWidth = _width * 13 / 64;
		// The quest button's width keeps the aspect ratio of the QuestButton style's normal
		// background at the row height. The button is right-aligned in its row, while the label
		// spans the full row.
		float questButtonWidth = questButtonLocationHeight * _skin.GetStyle("QuestButton").normal.background.width / _skin.GetStyle("QuestButton").normal.background.height;
		GUI.BeginGroup(new Rect(_width * 95 / 128, _height * 87 / 128, questButtonLocationWidth, questButtonLocationHeight));
		{
			if (GUI.Button(new Rect(questButtonLocationWidth - questButtonWidth, 0, questButtonWidth, questButtonLocationHeight), string.Empty, _skin.GetStyle("QuestButton")))
			{
				// Adds a QuestWindow to this same GameObject on each click.
				gameObject.AddComponent<QuestWindow>();
			}
			GUI.Label(new Rect(0, 0, questButtonLocationWidth, questButtonLocationHeight), LocalizationManager.Instance.GetString((LocalizationID)141), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleLeft, Color.black, true, true));
		}
		GUI.EndGroup();

		//Inventaire
		
		List<Rect> positionItems = new List<Rect>();
		int widthInventory = 3; //On compte sur le fait que le nombre de slot dans l'inventaire est divisible par 3 (c'est censé être le cas !)
		float heightInventory = _height * 45 / 128;
		float topInventory = _height * 80 / 256;
		float leftInventory = _width * 190 / 256;
		// The inventory group is blocInventory by heightInventory, about 146.6 by 170.2 at scale
		// 1. Square slots are about 45.2 on a side, and the lower rows start at heightBotLine,
		// about 71.8.
		float blocInventory = _width * 56 / 256;

		float heightBotLine = heightInventory * 27 / 64;
		float squareSize = heightInventory * 17 / 64;

		GUI.BeginGroup(new Rect(leftInventory, topInventory, blocInventory, heightInventory));
		{
            for (int i = 0; i < _hero.ItemInventory.Length; i++)
            {
                // The slot holding the dragged item gets a zero-size placeholder instead of a real
                // rect, so positionItems stays indexed like ItemInventory and the item is drawn
                // only at the cursor. Empty slots always get a real rect so they can receive a
                // drop.
                if (_hero.ItemInventory[i] != _grabbedItem || _hero.ItemInventory[i] == null)
                {
                    Rect positionItem;
                    // Slots below Length / 3 go in the top row, and the rest fill rows below
                    // heightBotLine, three per row; column x comes from i % 3. The gap spreads the
                    // leftover width so the outer slots touch the group edges. At scale 1 the
                    // column step is about 45.2 + 5.5 = 50.7, and for a nine-slot inventory the
                    // two lower rows start at about 71.8 and 125.0, the last ending flush with
                    // heightInventory.
                    if (i < (_hero.ItemInventory.Length / 3))
                    {
                        positionItem = new Rect(i % widthInventory * (squareSize + (blocInventory - widthInventory * squareSize) / (widthInventory > 1 ? widthInventory - 1 : 1)), 0, squareSize, squareSize);
                    }
                    else
                    {
                        positionItem = new Rect( (i % widthInventory) * (squareSize + (blocInventory - widthInventory * squareSize) / (widthInventory > 1 ? widthInventory - 1 : 1)),
                                                (heightBotLine) + (squareSize + (heightInventory - heightBotLine - 2*squareSize)) * ((i - (_hero.ItemInventory.Length / 3)) / widthInventory),
                                                squareSize,
                                                squareSize);
                    }

                    positionItems.Add(positionItem);

                    if (_hero.ItemInventory[i] != null)
                        GUI.DrawTexture(positionItem, Resources.Load("items/" + _hero.ItemInventory[i].ItemID.ToString()) as Texture);
                }
                else
                {
                    positionItems.Add(new Rect(0, 0, 0, 0));
                }

            }

			// Top-left of the dragged image is the mouse position minus the grab offset, clamped
			// so the whole square stays inside the inventory group; the mouse position is already
			// relative to this group.
			float itemXPos = Mathf.Max(0, Mathf.Min((blocInventory-squareSize), Event.current.mousePosition.x - _squareGrabbingPosition.x));
			float itemYPos = Mathf.Max(0, Mathf.Min((heightInventory-squareSize), Event.current.mousePosition.y - _squareGrabbingPosition.y));

			if (_grabbedItem != null)
			{
				GUI.DrawTexture(new Rect(itemXPos, itemYPos, squareSize, squareSize), Resources.Load("items/" + _grabbedItem.ItemID.ToString()) as Texture);
			}


			// A press on a filled slot starts a drag. The press position is stored even when no
			// slot is hit.
			if (GUI.enabled && Input.GetKeyDown(KeyCode.Mouse0))
			{
				_lastClickPosition = Event.current.mousePosition;


				for (int i = 0; i < _hero.ItemInventory.Length; i++)
				{

					if (positionItems[i].Contains(Event.current.mousePosition) && _hero.ItemInventory[i] != null)
					{
						_grabbedItem = _hero.ItemInventory[i];
						_grabbedItemPosition = i;
						_squareGrabbingPosition.x = Event.current.mousePosition.x - positionItems[i].x;
						_squareGrabbingPosition.y = Event.current.mousePosition.y - positionItems[i].y;
					}
				}
			}

			if (Input.GetKeyUp(KeyCode.Mouse0))
			{
				_lastReleasePosition = Event.current.mousePosition;

				// A move of at most about 1.7 pixels (squared distance 3) counts as a click, which
				// opens the item's description window instead of moving the item.
				if (Vector2.SqrMagnitude(_lastClickPosition - _lastReleasePosition) <= 3) //To allow a small tolerance
				{
					if (_grabbedItem != null)
					{
						ItemDescriptionWindow soItemDescriptionWindow = gameObject.AddComponent<ItemDescriptionWindow>();
						soItemDescriptionWindow.SetItemToDisplay(_grabbedItem);
					}
				}
				else
				{
					for (int i = 0; i < _hero.ItemInventory.Length && _grabbedItem != null; i++)
					{
						Vector2 itemPosition;
						// The drop point is the mouse when it is inside the inventory group;
						// otherwise it is the center of the clamped dragged image. Releasing
						// outside the group therefore still targets whatever slot the image's
						// center covers.
						if (new Rect(0, 0, blocInventory, heightInventory).Contains(Event.current.mousePosition))
						{
							itemPosition = Event.current.mousePosition;	
						}
						else
						{
							itemPosition = new Vector2(itemXPos + squareSize / 2, itemYPos + squareSize / 2);
						}
						if (positionItems[i].Contains(itemPosition)) //Le joueur a relâché l'item sur une case de l'inventaire
						{
							// Swapping with an empty slot simply moves the item. Clearing
							// _grabbedItem here also ends the loop after the first matching slot.
							Item temporary = _hero.ItemInventory[i]; //Echange
							_hero.ItemInventory[i] = _grabbedItem;
							_hero.ItemInventory[_grabbedItemPosition] = temporary;
							_grabbedItem = null;

							_assetHolder.audio.PlayOneShot(_assetHolder.SoundInventoryItemMoved, SaveManager.Instance.SoundVolume);
						}
					}
				}

				// Every release ends the grab: the item has been dropped on a slot, shown in a
				// description window, or released over no slot, which leaves the inventory
				// unchanged.
				_grabbedItem = null;
			}
		}
		GUI.EndGroup();

        if (ScenariiManager.Instance.Scenario.ScenarioID >= 0)
        {
            // The two hint arrows are drawn only while scenario 0 is at objective index 5.
            if (ScenariiManager.Instance.Scenario.ScenarioID == 0 && ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 5)
            {
                float soArrowSize = _height * 5f / 32f;
				drawArrow(new Rect(_width * 12f / 16f, _height * 27f / 32f, soArrowSize, soArrowSize), "right");
                drawArrow(new Rect(_width * 24f / 32f, _height * 17f / 32f, soArrowSize, soArrowSize), "downright");
            }
        }
    }
}
