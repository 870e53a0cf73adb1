/*
 * Shows one map region in a centered window with its picture, name, description and income. An
 * unbuilt city site also gets a build button; clicking it raises BuildClicked with the region id
 * and closes the window. SetRegionToDisplay must run before drawing: it sets the scale, size,
 * position and a new scroller, and flags the text area to be sized on the next DrawPRIRERENWindow.
 * Each draw takes the window's top from the scroller and lays everything out relative to _width
 * and _height, so the whole window grows with the screen-width scale.
 */
using System;
using UnityEngine;

public class RegionWindow : PRIRERENWindow {
    /// <summary>
    /// Region id passed to SetRegionToDisplay; while it is 0, DrawPRIRERENWindow draws nothing.
    /// </summary>
    private int _region;
    /// <summary>
    /// Multiplier for the 420 by 376 base window; the default equals the value picked for screens
    /// 1200 pixels wide or less.
    /// </summary>
    private float scale_ = 1.35f;
    private int infoGroupHeight;
    private int infoGroupWidth;
    /// <summary>
    /// Set by SetRegionToDisplay and cleared by the next draw, which then sizes the info group from
    /// the new window size.
    /// </summary>
    private bool need_init_ = false;

    private AScroll scroller_;
    
    public delegate void BuildHandler(int regionID);
    /// <summary>
    /// Raised with the region id when the enabled build button is clicked, before the window
    /// closes.
    /// </summary>
    public event BuildHandler BuildClicked;


    public RegionWindow () {

    }

    public override void DrawPRIRERENWindow() {
        if(need_init_ == true) {
            need_init_ = false;
            // For a window of 1008 by 902.4 (scale 2.4), the info group is 945 wide and 301 high,
            // since Convert.ToInt32 rounds 300.8 to 301.
            infoGroupHeight = Convert.ToInt32(_height * 2F / 6F);
            infoGroupWidth = Convert.ToInt32(_width * 15F / 16F);

            string regionDescriptionString = PRIREREN.MapInfo.Instance.GetRegionDescription(_region);
            string cityNameString = PRIREREN.MapInfo.Instance.GetRegionName(_region);
            int cityNameHeight = (int)_skin.GetStyle("RegionNameLabel").CalcHeight(new GUIContent(cityNameString), infoGroupWidth);
            int descriptionHeight = (int)GUI.skin.GetStyle("Label").CalcHeight(new GUIContent(regionDescriptionString), infoGroupWidth);
            int textHeight = cityNameHeight + descriptionHeight + 10;
        }
        // The scroller drives the window's vertical position and is advanced only while GUI input
        // is enabled, so a disabled GUI leaves the window where it is.
        if(GUI.enabled == true) {
            _top = scroller_.update();
        }

        if (_region != 0)
        {
            // The font scale is set again on every draw, not just in SetRegionToDisplay;
            // SaveLoadWindow sets other factors for the same widths.
            if(Screen.width > 1600) {
                AFontHelper.set_scale_factor(16);
            } else if(Screen.width > 1200) {
                AFontHelper.set_scale_factor(10);
            } else {
                AFontHelper.set_scale_factor(4);
            }
            
            GUI.skin = _skin;
            GUI.BeginGroup(new Rect(_left, _top, _width, _height));
            // The wallpaper is drawn first inside the group, so every control drawn by
            // regionWindowDisplay lies on top of it.
            GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/RegionWindow/Wallpaper") as Texture);
            regionWindowDisplay(0);
            GUI.EndGroup();
        }
        
    }

    public void SetRegionToDisplay (int region) {
        // Screen width picks the window scale and font scale together; these thresholds must stay
        // in step with the ones in DrawPRIRERENWindow.
        if(Screen.width > 1600) {
            scale_ = 2.4f;
            AFontHelper.set_scale_factor(16);
        } else if(Screen.width > 1200) {
            scale_ = 1.8f;
            AFontHelper.set_scale_factor(10);
        } else {
            scale_ = 1.35f;
            AFontHelper.set_scale_factor(4);
        }

        _region = region;
        _skin = _assetHolder.RegionWindowSkin;
        _width = 420F * scale_;
        _height = 376F * scale_;
        scroller_ = new AScroll();
        _top = scroller_.init(_height, false, false, true);
        _left = (Screen.width - _width) / 2F;
        need_init_ = true;

        allowDisplay();
    }
    

    private void regionWindowDisplay (int id) {
        float closeButtonWidth = _width * 0.13F;
        float closeButtonHeight = _height * 0.13F;
        // The close button sits at the bottom right, with a margin of a tenth of its width on the
        // right and half its height below.
        float closeButtonLeft = _width - closeButtonWidth * 1.1F;
        float closeButtonTop = _height - closeButtonHeight * 1.5F;


        if (GUI.Button(new Rect(closeButtonLeft, closeButtonTop, closeButtonWidth, closeButtonHeight), string.Empty)) {
            closeWindow();
        }

        int cityImageWidth = Convert.ToInt32(_width);
        // With a 1008 wide window, 1008 * 133 / 420 gives 319 in integer division.
        int cityImageHeight = cityImageWidth * 133 / 420; //original ratio of this picture
        // The display id minus one picks the picture, so display id 1 loads RegionTypePicture0.
        GUI.DrawTexture(new Rect(0F, _height * 10F / 128F, cityImageWidth, cityImageHeight), Resources.Load("Windows/RegionWindow/RegionTypePicture" + (PRIREREN.MapInfo.Instance.GetRegionDisplayID(_region) -1) + string.Empty) as Texture);
        // The info group is centered horizontally and starts 5 pixels below 9/21 of the window
        // height.
        GUI.BeginGroup(new Rect((_width - infoGroupWidth) / 2F, (_height * 9F / 21F) + 5F, infoGroupWidth, infoGroupHeight));
        GUI.Label(new Rect(0, 0, infoGroupWidth, infoGroupHeight / 4), PRIREREN.MapInfo.Instance.GetRegionName(_region), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black));
        GUI.Label(new Rect(0, infoGroupHeight * 9 / 40, infoGroupWidth, (infoGroupHeight * 3 / 4) + 50), PRIREREN.MapInfo.Instance.GetRegionDescription(_region), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.UpperLeft, Color.black, true, true));
        GUI.EndGroup();

        GUI.Label(new Rect(_width * 3F / 16F, _height * 25F / 32F, _width / 8F, _height / 8F), PRIREREN.MapInfo.Instance.GetRegionIncome(_region).ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleLeft, Color.black));

        //Build Button
        if (PRIREREN.MapInfo.Instance.IsCitySite(_region) && _boardRulesManager.GetCityForRegion(_region).Level == 0) {
            //scale calc	
            float buttonHeight = 75f * scale_;
            // Keeps a 128 to 79 width to height ratio: at scale 2.4 the button is 180 high and
            // about 291.6 wide, centered, with a fifth of its height left below it.
            float  buttonWidth = buttonHeight * 128 / 79;
            Rect  buttonRect = new Rect((_width - buttonWidth) / 2, _height - buttonHeight*1.2F, buttonWidth, buttonHeight);
            // When the city can't be built, the same rect shows a disabled texture instead, so the
            // layout does not change.
            if (_boardRulesManager.CanBuildCity(_region)) {
                if (GUI.Button(buttonRect, string.Empty, _skin.GetStyle("ConstructButton"))) {
                    // The enclosing check requires Level 0, so the trophy call receives 1; it
                    // reads the level before BuildClicked runs.
                    PRIREREN.SaveManager.Instance.Trophies.CityBuiltOrUpgraded(_boardRulesManager.GetCityForRegion(_region).Level + 1);
                    BuildClicked(_region);


                    _playSoundAtEndup = false;
                    closeWindow();
                }
            }
            else {
                GUI.DrawTexture(buttonRect, _assetHolder.BuildButtonDisabled);
            }

            // This hint arrow is drawn only inside the build button block, for scenario 0 at
            // objective index 17 with region 15 displayed.
            if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID >= 0) {
                if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID == 0 && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 17 && _region == 15) {
                    int arrowSize = Convert.ToInt32(_width * 5F / 32F);
                    drawArrow(new Rect(_width * 10F / 16F, _height * 10F / 16F, arrowSize, arrowSize), "downleft");
                }
            }
        }
        if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID >= 0) {
            // This arrow ignores the region and the build button; it depends only on scenario 0
            // being at objective index 7.
            if (PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.ScenarioID == 0 && PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 7) {
                int arrowSize = Convert.ToInt32(_width * 5F / 32F);
                drawArrow(new Rect(_width * 20F / 32F, _height * 19F / 32F, arrowSize, arrowSize), "downright");                
            }
        }
        

    }


}
