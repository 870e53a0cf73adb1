/*
 * Shows one item's icon, name, description and annex text with a close button, in a centered
 * window scaled to the screen width. SetItemToDisplay must be called first, because
 * DrawPRIRERENWindow throws while no item is set. The name and description use automatic layout,
 * so their rectangle is measured inside nested groups as a screen point, then converted back to
 * window-relative coordinates for the GUILayout area.
 */
using System;
using PRIREREN;
using UnityEngine;

public class ItemDescriptionWindow : PRIRERENWindow
{
	private PRIREREN.Items.Item _item;
    private float scale_ = 1f;

    public ItemDescriptionWindow()
    {
    }

    public void SetItemToDisplay(PRIREREN.Items.Item item)
    {
        _item = item;
        _skin = _assetHolder.ItemDescriptionWindowSkin;

        if (Screen.width > 1900)
        {
            scale_ = 1.8f;
            AFontHelper.set_scale_factor(14);
        }
        else if (Screen.width > 1200)
        {
            scale_ = 1.6f;
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1000)
        {
            scale_ = 1.4f;
            AFontHelper.set_scale_factor(4);
        }
        else
        {
            AFontHelper.set_scale_factor(0);
        }

        _width = 500f * scale_;
		_height = 400f * scale_;
		_top = (Screen.height - _height) / 2f;
		_left = (Screen.width - _width) / 2f;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(14);
        }
        else if (Screen.width > 1200)
        {
			AFontHelper.set_scale_factor(8);
		}
		else if (Screen.width > 1000)
		{
			AFontHelper.set_scale_factor(4);
		}
		else
		{
			AFontHelper.set_scale_factor(0);
		}

        GUI.skin = _skin;
		if (_item == null)
		{
			throw new Exception("[SubUnitWindow] No SU rattached");
		}
		GUI.BeginGroup(new Rect(_left, _top, _width, _height));
		GUI.DrawTexture(new Rect(0f, 0f, _width, _height), Resources.Load("GUI/ItemDescriptionWindow/Wallpaper") as Texture);
		ItemDescriptionWindowsDisplay(0);
		GUI.EndGroup();
	}
	
	private void ItemDescriptionWindowsDisplay(int id)
	{
		
		// Screen position of the window group's origin, subtracted later to turn a screen point
		// back into window-relative coordinates.
		Vector2 absolutePos = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
		int left = (System.Convert.ToInt32(_width * 48 / 64));
		int top = (System.Convert.ToInt32(_height * 43 / 64));

		Vector2 itemDescriptionPos;
		int width;
		int height2;

		GUI.BeginGroup(new Rect(_width * 9.0f/64, _height * 13/64, left, top));
		{
			int leftSub = left;
			int topSub = top * 37 / 80;
			GUI.BeginGroup(new Rect(0 , 0, leftSub, topSub));
			{
				// The icon is a square 15/16 of the header height. Sizes here use integers, so at
				// scale 1: left 375, top 269, topSub 124, icon 116, and text width 375 - 121 =
				// 254.
				int height = topSub * 15 / 16;
				GUI.DrawTexture(new Rect(0, (topSub - height) / 2, height, height), Resources.Load("items/"+_item.ItemID.ToString()) as Texture);

                // Take the remaining width (5% as margin)
                width = leftSub - height * 21/20;
				height2 = topSub;
				// This group only records where the text column starts, nudged up by 1/32 of its
				// height; nothing is drawn in it.
				GUI.BeginGroup(new Rect(leftSub - width, -(height2*1/32), width, height2));
				{
					itemDescriptionPos = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
				}
				GUI.EndGroup();

			}
			GUI.EndGroup();
        
			int leftSub2 = left;
			int height3 = top * 15 / 32;
			GUI.BeginGroup(new Rect(0 , top - height3, leftSub2, height3));
			{
                GUI.Label(new Rect(0, 0, leftSub2, height3), _item.ItemAnnex, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
			}
			GUI.EndGroup();
		}
		GUI.EndGroup();

        // Offsets the measured screen point by absolutePos, so the layout area lands on the text
        // column even though it is declared outside the nested groups.
        GUILayout.BeginArea(new Rect(itemDescriptionPos.x - absolutePos.x, itemDescriptionPos.y - absolutePos.y, width, height2));
        {
            GUILayout.BeginVertical();
            {
                GUILayout.Label(_item.ItemName, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 22, TextAnchor.UpperLeft, Color.black, true, true));
                GUILayout.Label(_item.ItemDescription, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
            }
            GUILayout.EndVertical();
        }
        GUILayout.EndArea();

		//Close button
		float closeWidth;
		float closeHeight;
		closeWidth = _height * 0.2f;
		closeHeight = _height * 0.17f;
		// The close button sits in from the right edge by half its width and from the bottom by
		// 15% of its height.
		float closeXButtonPos = _width - closeWidth * 1.5f;
		float closeYButtonPos = _height - closeHeight * 1.15f;

		if (GUI.Button(new Rect(closeXButtonPos, closeYButtonPos, closeWidth, closeHeight), string.Empty))
		{
			closeWindow();
		}
	}
}
