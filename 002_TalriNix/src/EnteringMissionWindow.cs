/*
 * Shows the mission briefing window before a mission starts, using the scenario's current
 * entering-window definition. It draws a splash picture, the mission title and text, and lists of
 * main and optional goals, plus a button that closes the window. Start sizes an 800x600 window by
 * screen width and lets an AScroll object supply its top. Each draw reapplies the font scale,
 * updates that position while GUI is enabled, and redraws the content. The goal lists are laid out
 * with GUILayout in an area whose screen position is measured inside the nested groups, because
 * the area is opened only after those groups are closed.
 */
using UnityEngine;
using System.Collections.Generic;

using PRIREREN;
using PRIREREN.Scenarii;

public class EnteringMissionWindow : PRIRERENWindow
{
    #region members
    AScroll scroller_;
	float scale_ = 1.0f;
    #endregion
    
    #region accessors
    #endregion
    
    #region methods
	private void Start()
    {
		_skin = this._assetHolder.EnteringMissionWindowSkin;

        if (Screen.width > 1900)
        {
			// On screens up to 1000 pixels wide scale_ stays at 1, giving 800x600.
			scale_ = 2.0f;
			AFontHelper.set_scale_factor(18);
        }
		else if (Screen.width > 1200)
		{
			scale_ = 1.4f;
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1000)
        {
			scale_ = 1.2f;
			AFontHelper.set_scale_factor(4);
        }
        else
        {
            AFontHelper.set_scale_factor(2);
        }

		_width = 800.0f * scale_;
		_height = 600.0f * scale_;

		_left = (Screen.width - _width) / 2.0f;
		_top = (Screen.height - _height) / 2.0f;
		scroller_ = new AScroll();
		_top = scroller_.init(_height, false, false, true);
		
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(18);
        }
		else if (Screen.width > 1200)
		{
			AFontHelper.set_scale_factor(10);
		}
		else if (Screen.width > 1000)
        {
			AFontHelper.set_scale_factor(4);
        }
        else
        {
            AFontHelper.set_scale_factor(2);
        }

		if (GUI.enabled)
		{
			_top = scroller_.update();
		}
		
        GUI.skin = _skin;
        GUI.BeginGroup(new Rect(_left, _top, _width, _height));
			GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/EnteringMissionWindow/Wallpaper") as Texture);
        	enteringMissionWindowDisplay(0);
        GUI.EndGroup();
    }

    private void enteringMissionWindowDisplay(int id)
    {
        // Screen position of this window's own origin, used later to turn a screen point back into
        // window-relative coordinates.
        Vector2 upperLeftCorner = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
        
        int entryContainerWidth = System.Convert.ToInt32(_width * 58f / 64f);
        int entryContainerHeight = System.Convert.ToInt32(_height * 58f / 64f);
        // The entry area is 58/64 of the window on each axis, with a 3/64 margin; for 800x600 that
        // is 725x544 at (37.5, 28.125).
        GUI.BeginGroup(new Rect(_width * 3 / 64, _height * 3 / 64, entryContainerWidth, entryContainerHeight));
        
        // picture
        Scenario.QuestWindowDefinition definition = ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition;
		// A missing splash picture stops drawing with an exception that carries the path.
		Texture pictureTexture = Resources.Load(definition.MissionSplashPicturePath) as Texture;

        if (pictureTexture == null)
        {
            throw new System.Exception("[MissionClearedWindow] couldn't find following splash picture: " + definition.MissionSplashPicturePath);
        }
        
        int pictureContainerHeight = entryContainerHeight * 9 / 10;
        // The picture is 90% of the entry height, with its width fixed at a 254:500 ratio; a
        // 544-pixel entry height gives 489 tall and 248 wide.
        int pictureContainerWidth = pictureContainerHeight * 254 / 500;
        GUI.DrawTexture(new Rect(0, entryContainerHeight * 7 / 100, pictureContainerWidth, pictureContainerHeight), pictureTexture);
        
        // text
        int textContainerWidth = entryContainerWidth * 42 / 64;
        int textContainerHeight = entryContainerHeight;
        GUI.BeginGroup(new Rect(entryContainerWidth - textContainerWidth, 0, textContainerWidth, textContainerHeight));

        int missionLabelHeight = textContainerHeight * 9 / 64;
        GUI.Label(new Rect(0, 0, textContainerWidth, missionLabelHeight),
                                    LocalizationManager.Instance.GetString(definition.MissionTitle),
                                    AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, false, true));

        int mainGoalsLabelHeight = textContainerHeight * 224 / 64;
        GUI.Label(new Rect(0, textContainerHeight * 8 / 64, textContainerWidth, mainGoalsLabelHeight),
                                        LocalizationManager.Instance.GetString(definition.MissionAnnexe),
                                        AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));


        int bouttonHeight = textContainerHeight * 26 / 64;
        int bouttonWidth = textContainerWidth * 56 / 64;
        int margin = textContainerWidth * 6 / 64;

        // The goal list box starts at 63% of the text container's height and is 56/64 of its width
        // wide and 26/64 of its height tall.
        Rect lRect = new Rect(0, textContainerHeight * 0.63f, bouttonWidth, bouttonHeight);
        GUI.BeginGroup(lRect);
        // The empty group is opened only to read its screen origin. The GUILayout area below is
        // placed relative to the window group, so subtracting upperLeftCorner gives the box's
        // offset inside the window.
        Vector2 coords = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
        GUI.EndGroup();

        GUI.EndGroup(); // text container

        GUI.EndGroup();  // entryContainer
        

        GUILayout.BeginArea(new Rect(coords.x - upperLeftCorner.x,
            coords.y - upperLeftCorner.y, bouttonWidth, bouttonHeight));
        GUILayout.BeginVertical();
        // Flexible space above and below centers the goal lists vertically in the box.
        GUILayout.FlexibleSpace();
        
        
        
        GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_MAIN_GOAL), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.UpperLeft, Color.black, false, true));

        // Only each entry's string is shown; the two bool flags in its key are not used here.
        List<KeyValuePair<KeyValuePair<bool, bool>, string>> mainGoalDisplay = ScenariiManager.Instance.Scenario.GetMainGoalsLabelForDisplay();
        for (int i = 0; i < mainGoalDisplay.Count; i++)
        {
            GUILayout.BeginHorizontal();
            // An empty label as wide as margin (6/64 of the text width) indents each goal.
            GUILayout.Label(string.Empty, GUILayout.Width(margin));
            GUILayout.Label(mainGoalDisplay[i].Value, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
            GUILayout.EndHorizontal();
        }

        List<KeyValuePair<KeyValuePair<bool, bool>, string>> mAnnexeGoalDisplay = ScenariiManager.Instance.Scenario.GetAnnexGoalsLabelForDisplay();
        // The optional-goals heading is drawn only when there is at least one optional goal.
        if (mAnnexeGoalDisplay.Count > 0)
        {
            GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOALS), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 24, TextAnchor.UpperLeft, Color.black, false, true));

            for (int i = 0; i < mAnnexeGoalDisplay.Count; i++)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Empty, GUILayout.Width(margin));
                GUILayout.Label(mAnnexeGoalDisplay[i].Value, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
                GUILayout.EndHorizontal();
            }
        }

        GUILayout.FlexibleSpace();
        
        GUILayout.EndVertical();
        GUILayout.EndArea();

		// The close button's size comes from _height alone: 0.14 of it wide and 0.12 of it tall,
		// near the bottom-right corner. For 800x600 it is 84x72 at (707.6, 520.8).
		float quitButtonHeight = _height * 0.14f;
		float quitButtonWidth = _height * 0.12f;
		float xquit = _width - quitButtonHeight * 1.1f;
		float yquit = _height - quitButtonWidth * 1.1f;
        if (GUI.Button(new Rect(xquit,
										yquit,
										quitButtonHeight,
										quitButtonWidth),
							string.Empty))
        {
			closeWindow();
        }

    }
	#endregion
}
