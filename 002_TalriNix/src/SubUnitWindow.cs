/*
 * Displays one SubUnit in a centered popup. It shows the unit's portrait, localized type name,
 * name, detail-level image and description, a row of damage, movement and upkeep stats, a clipped
 * life bar with the hit points and a close button. SetSUToDisplay stores the unit, reads the skin
 * from the _assetHolder that OnEnable set, sizes the window from the screen width and calls
 * allowDisplay; only after that does the Z manager draw the window. In scenario 0 at objective
 * index 4, a blinking arrow points at the close button.
 */
using System.Collections.Generic;
using System.Text;
using PRIREREN;
using UnityEngine;
using System;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;

/// <summary>
/// window n°3 : a window that display the military units
/// </summary>
public class SubUnitWindow : PRIRERENWindow
{
    private GUIManager gui_manager_;
    
	/*
	 * Sub-unit actually displayed
	 */
	private SubUnit _subUnit;

    private float scale_ = 1.0f;

    public SubUnitWindow()
	{
	}
	
	/// <summary>
	/// Set the sets the GUI manager.
	/// </summary>
	private void Start ()
	{
		try
		{
			gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
		}
		catch (Exception)
		{ }
	}

    //Set the SU to display
    public void SetSUToDisplay(SubUnit subUnit)
    {

        // There is no branch for widths of 1000 or less, so scale_ keeps its field value of 1.0
        // there. At 1920, scale 2.0 gives a 1024x968 window.
        if (UnityEngine.Screen.width > 1900)
        {
            scale_ = 2.0f;

        }
        else if (UnityEngine.Screen.width > 1200)
        {
            scale_ = 1.3f;

        }
        else if (UnityEngine.Screen.width > 1000)
        {
            scale_ = 1.1f;

        }
        _subUnit = subUnit;

        _skin = _assetHolder.GeneralSubUnitWindowSkin;
        _width = 512f * scale_;
        _height = 484f * scale_;
        _top = (UnityEngine.Screen.height - _height) / 2;
        _left = (UnityEngine.Screen.width - _width) / 2;

        allowDisplay();
    }

    /// <summary>
    /// Define the window's display
    /// </summary>
    public override void DrawPRIRERENWindow()
    {
        
        // These font factors differ from the popup's and include a step above 2400, since each
        // window sets the shared factor during its own draw.
        if (UnityEngine.Screen.width > 2400)
        {
            AFontHelper.set_scale_factor(16);
        }
        else if (UnityEngine.Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(14);

        }
        else if (UnityEngine.Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(7);

        }
        else if (UnityEngine.Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(5);
        }
        else
        {
            AFontHelper.set_scale_factor(0);

        }

        GUI.skin = _skin;
        
        // This throw is reached only if the window is drawn without a unit; the Z manager waits
        // for allowDisplay, which SetSUToDisplay calls after storing the unit.
        if (_subUnit == null)
        {
            throw new Exception("[SubUnitWindow] No SU rattached");
        }

        GUI.BeginGroup(new Rect(_left, _top, _width, _height));
        {
            GUI.DrawTexture(new Rect(0.0f, 0.0f, _width, _height), Resources.Load("GUI/SubUnitWindow/Wallpaper") as Texture);

            subUnitWindowsDisplay(0);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Define the window's display
    /// </summary>
    private void subUnitWindowsDisplay(int id)
    {
        // The portrait path combines the unit's civilization with its runtime class name; its
        // position is fixed while its size follows scale_.
        GUI.DrawTexture(new Rect( 40f, 34f , 190f*scale_, 404f*scale_), Resources.Load("SubUnits/Full/" + _subUnit.Civilization + "/" + _subUnit.GetType().Name) as Texture);
        
        // Inner column: with _width 1024 and _height 968, width = Convert.ToInt32(614.4 - 64) =
        // 550 and height = 726. The integer math below then places the detail image at 726*9/48 =
        // 136 and makes the stats row 726*9/64 = 102 high.
        int width = Convert.ToInt32(_width * 3f / 5f - _width / 16f);
        int height = Convert.ToInt32(_height * (24f / 32f));

        // Centers the detail-level texture horizontally; because the subtraction and the /2 are
        // done in int, any half pixel is dropped.
        float graph_level_x_pos = (width - _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].width) / 2;
        float graph_level_y_pos = (height * 9 / 48);
        int upkeep_icon_height = height * 9 / 64;

        GUI.BeginGroup(new Rect(_width * (13f / 30f), _height * (7f / 156f), width, height));
        {
            GUI.Label(new Rect(0, (float) (height * 2 / 48), width, (float) (height / 12)), LocalizationManager.Instance.GetString(_subUnit.GetType().Name + "/TypeName"),AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,24,TextAnchor.MiddleCenter,Color.black, false, true));
            GUI.Label(new Rect(0, (float) (height * 4 / 35), width, (float) (height / 12)), _subUnit.Name,AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek,24,TextAnchor.UpperCenter,Color.black, false, true));
            
            GUI.DrawTexture(new Rect(graph_level_x_pos, graph_level_y_pos, _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].width, _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].height), _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel]);

            GUI.Label(new Rect(0, (float)(height * 12 / 40), width, (float)(height * 15 / 24)), _subUnit.Description, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));

            // The stats row fills the bottom upkeep_icon_height pixels of the column, and the
            // flexible spaces on both sides center its icons.
            GUILayout.BeginArea(new Rect(0.0f, height - upkeep_icon_height, width, upkeep_icon_height));
            
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();

            DrawDamage(upkeep_icon_height);
            DrawMove(upkeep_icon_height);
            
            // Personnage units get no upkeep entry.
            if (!(_subUnit is Personnage))
            {
                DrawUpKeep(upkeep_icon_height);
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.EndArea();
        }
        GUI.EndGroup();
        
        // Dessin de la barre de vie
        GUI.DrawTexture(new Rect(216f * scale_, 378f * scale_ , _assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), _assetHolder.SubUnitWindow_LifeBarEmpty);
        // The group is clipped to the fraction HitPoints/RealMaxHitPoints of the bar's width, and
        // the full texture drawn inside at full width shows only that part. Example: a 200-wide
        // bar with 30 of 40 hit points shows 150 pixels before scaling.
        GUI.BeginGroup(new Rect(216f * scale_, 378f * scale_ , ((_assetHolder.SubUnitWindow_LifeBarEmpty.width * _subUnit.HitPoints) / _subUnit.RealMaxHitPoints) * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_));
        
        GUI.DrawTexture(new Rect(0f, 0f, _assetHolder.SubUnitWindow_LifeBarEmpty.width * scale_, _assetHolder.SubUnitWindow_LifeBarEmpty.height * scale_), _assetHolder.SubUnitWindow_LifeBarFull);
        
        GUI.EndGroup();
        // The hit points are rounded up for display, so a fractional value never shows as the
        // lower whole number.
        GUI.Label(new Rect(445f * scale_, 383f * scale_, 37f * scale_, 24f * scale_), Math.Ceiling(_subUnit.HitPoints).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
        
        // Close window button
        float closebuttonwidth = _height * 0.14f;
        // The button size comes from _height alone, and the 1.10 factor leaves a gap of a tenth of
        // the size from the bottom-right corner. At 1024x968, the button is about 135.5x116.2 at x
        // 874.9, y 840.2.
        float closebuttonheight = _height * 0.12f;

        float closeposx = _width - closebuttonwidth*1.10f;
        float closeposy = _height - closebuttonheight*1.10f;
        if(GUI.Button(new Rect(closeposx, closeposy, closebuttonwidth, closebuttonheight), string.Empty))
        {
            closeWindow();
        }
        // Tutorial display : arrow pointing to the close button
        if (ScenariiManager.Instance.Scenario != null)
        {
            if (ScenariiManager.Instance.Scenario.ScenarioID >= 0 && ScenariiManager.Instance.Scenario.ScenarioID.Equals(0))
            {
                // At this objective, a square arrow with side _width/8 (128 at a width of 1024) is
                // placed left of the close button, pointing right; drawArrow makes it blink.
                if (ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 4)
                {
                    int arrowwidth = Convert.ToInt32(_width*2.0f/16f);

                    drawArrow(new Rect(_width * 11f / 16f, _height * 27f / 32f, arrowwidth, arrowwidth), "right");
                }
            }
        }
    }

    void DrawDamage(int height)
    {
        Texture icon;

        // The pair's key is the number shown. A negative key selects IconBouclier and is shown as
        // its absolute value; otherwise IconSoin is used.
        KeyValuePair<float, List<int>> damages = _subUnit.GetDamagesStatsAndRow();

        if (damages.Key < 0)
        {
            icon = _assetHolder.IconBouclier;
        }
        else
        {
            icon = _assetHolder.IconSoin;
        }

        // The multiplication and division here run in int before the result becomes a float, which
        // keeps the icon's aspect ratio: a 64x48 icon at height 102 gives 6528/48 = 136.
        float width = height * icon.width / icon.height;

        GUILayout.Label(icon, GUILayout.Width(width), GUILayout.Height(height));

        GUILayout.BeginHorizontal(GUILayout.Height(height));

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        // The cast truncates before the sign is flipped, so -12.7 shows as 12.
        GUILayout.Label(damages.Key < 0 ? -((int)damages.Key) + "" : ((int)damages.Key) + "", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();

        // Five rows are shown as the range 1..5 and a leading -1 as +. Any other list shows each
        // row index plus one, so [0, 2] shows as 1 3; an empty list shows nothing.
        if (damages.Value.Count == 5)
        {
            GUILayout.Label("1..5", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
        }
        else if (damages.Value.Count > 0 && damages.Value[0] == -1)
        {
            GUILayout.Label("+", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
        } 
        else
        {
            foreach (int row in damages.Value)
            {
                GUILayout.Label((row + 1) + "", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.UpperLeft, Color.black, true, true));
            }
        }
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }



    void DrawMove(int height)
    {
        Texture icon = _assetHolder.IconMovement;

        float width = height * icon.width / icon.height;

        GUILayout.FlexibleSpace();
        GUILayout.Label(icon, GUILayout.Width(width), GUILayout.Height(height));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        // Movement is shown as current over maximum, for example 2/3.
        GUILayout.Label(_subUnit.MovementPoints + "/" + _subUnit.MaxMovementPoints, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
    }

    void DrawUpKeep(int height)
    {
        Texture icon = _assetHolder.ItemsBuyButtonTex;

        // The icon is drawn at 80% of the row height, with its width scaled the same way; this
        // time the math runs in float.
        float width = 0.8f * height * icon.width / icon.height;
        
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(icon, GUILayout.Width(width), GUILayout.Height(height*0.8f));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(_subUnit.UpKeep + "", AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.LowerCenter, Color.black, true, true));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
    }
}
