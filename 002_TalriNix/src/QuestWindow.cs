/*
 * Shows the current scenario's goals in a centered window: a title, the main goals, then the
 * optional goals, each marked accomplished, failed or blank, plus a close button. Start picks
 * scale and font factor from screen width, sizes and places the window once, then calls
 * allowDisplay. DrawPRIRERENWindow reapplies the font factor and draws only when a skin is set.
 * questWindowDisplay places the title with fixed GUI groups and the goal lists with a GUILayout
 * area, reading goal states from ScenariiManager on each draw.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

public class QuestWindow : PRIRERENWindow
{
    /// <summary>
    /// Set in Start; widths of 1000 or less still get 1.1, and a 1280-wide screen gives 1.4, so the
    /// window is 529.2 by 641.2.
    /// </summary>
    private float scale_ = 1f;

    public QuestWindow()
    {
    }

    private void Start()
    {
        this._skin = this._assetHolder.QuestWindowSkin;
        if (Screen.width > 1900)
        {
            this.scale_ = 2f;
            AFontHelper.set_scale_factor(18);
        }
        else if (Screen.width > 1400)
        {
            this.scale_ = 1.6f;
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1200)
        {
            this.scale_ = 1.4f;
            AFontHelper.set_scale_factor(6);
        }
        else if (Screen.width > 1000)
        {
            this.scale_ = 1.2f;
            AFontHelper.set_scale_factor(4);
        }
        else
        {
            this.scale_ = 1.1f;
            AFontHelper.set_scale_factor(2);
        }
        this._width = 378f * this.scale_;
        this._height = 458f * this.scale_;
        // Position is fixed here and is not recomputed in the draw method.
        this._top = ((float)Screen.height - this._height) / 2f;
        this._left = ((float)Screen.width - this._width) / 2f;
        base.allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        // The factor is set through a static call, so it is reapplied on every draw with the same
        // thresholds as Start.
        if (Screen.width > 1900)
        {
            AFontHelper.set_scale_factor(18);
        }
        else if (Screen.width > 1400)
        {
            AFontHelper.set_scale_factor(10);
        }
        else if (Screen.width > 1200)
        {
            AFontHelper.set_scale_factor(6);
        }
        else if (Screen.width > 1000)
        {
            AFontHelper.set_scale_factor(4);
        }
        else
        {
            AFontHelper.set_scale_factor(2);
        }
        if (this._skin != null)
        {
            GUI.skin = this._skin;
            GUI.BeginGroup(new Rect(this._left, this._top, this._width, this._height));
            GUI.DrawTexture(new Rect(0f, 0f, this._width, this._height), Resources.Load("GUI/QuestWindow/Wallpaper") as Texture);
            this.questWindowDisplay(0);
            GUI.EndGroup();
        }
    }

    private void questWindowDisplay(int id)
    {
        // Screen position of the window group's origin, used below to turn a nested group's screen
        // position back into window coordinates.
        Vector2 vector = GUIUtility.GUIToScreenPoint(new Vector2(0f, 0f));

        // Content area is 22/32 by 26/32 of the window, offset by 5/32 and 3/32; Convert.ToInt32
        // rounds, so 378 by 458 gives 260 by 372.
        int left = Convert.ToInt32(this._width * 22f / 32f);
        int height = Convert.ToInt32(this._height * 26f / 32f);
        GUI.BeginGroup(new Rect(this._width * 5f / 32f, this._height * 3f / 32f, (float)left, (float)height));
        int num = height * 1 / 8;
        GUI.Label(new Rect(0f, 0f, (float)left, (float)num), LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_QUESTWINDOW_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.UpperCenter, Color.black, true, true));
        // The title takes the top 1/8 and the list the rest; 372 gives a list height of 325,
        // starting 47 px down.
        int num2 = height * 7 / 8;
        // Indent is 2/32 and icon width 3/32 of the content width: 16 and 24 px for 260.
        int num3 = left * 2 / 32;
        int num4 = left * 3 / 32;
        // This empty group is opened only to read its screen position.
        GUI.BeginGroup(new Rect(0f, (float)(height - num2), (float)left, (float)num2));
        Vector2 vector2 = GUIUtility.GUIToScreenPoint(new Vector2(0f, 0f));
        GUI.EndGroup();
        GUI.EndGroup();
        // The area is begun inside the still-open window group, so the screen-position difference
        // gives its offset there: about 59.1 by 89.9 for a 378 by 458 window.
        GUILayout.BeginArea(new Rect(vector2.x - vector.x, vector2.y - vector.y, (float)left, (float)num2));
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_MAIN_GOAL), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 22, TextAnchor.UpperLeft, Color.black, true, true), new GUILayoutOption[0]);
        // Key.Key marks a goal accomplished, Key.Value marks it failed, and Value is its text;
        // accomplished is tested first, so it wins when both are true.
        List<KeyValuePair<KeyValuePair<bool, bool>, string>> mainGoalsLabelForDisplay = ScenariiManager.Instance.Scenario.GetMainGoalsLabelForDisplay();
        for (int i = 0; i < mainGoalsLabelForDisplay.Count; i++)
        {
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            // An empty fixed-width label serves as the indent.
            GUILayout.Label(string.Empty, new GUILayoutOption[]
			{
				GUILayout.Width((float)num3)
			});
            if (mainGoalsLabelForDisplay[i].Key.Key)
            {
                GUILayout.Label(this._assetHolder.AccomplishedGoalVisualTex, new GUILayoutOption[]
				{
					GUILayout.Width((float)num4)
				});
            }
            else if (mainGoalsLabelForDisplay[i].Key.Value)
            {
                GUILayout.Label(this._assetHolder.FailedGoalVisualTex, new GUILayoutOption[]
				{
					GUILayout.Width((float)num4)
				});
            }
            else
            {
                // A blank label of icon width keeps the text aligned with rows that show an icon.
                GUILayout.Label(string.Empty, new GUILayoutOption[]
				{
					GUILayout.Width((float)num4)
				});
            }
            GUILayout.Label(mainGoalsLabelForDisplay[i].Value, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.MiddleLeft, Color.black, true, true), new GUILayoutOption[0]);
            GUILayout.EndHorizontal();
        }
        // The gap is 2/32 of the list height: 20 px for 325.
        GUILayout.Space((float)(num2 * 2 / 32));
        List<KeyValuePair<KeyValuePair<bool, bool>, string>> annexGoalsLabelForDisplay = ScenariiManager.Instance.Scenario.GetAnnexGoalsLabelForDisplay();
        // The optional-goals heading appears only when there is at least one such goal.
        if (annexGoalsLabelForDisplay.Count > 0)
        {
            GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_DISPENSABLE_GOALS), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 22, TextAnchor.UpperLeft, Color.black, true, true), new GUILayoutOption[0]);
            for (int j = 0; j < annexGoalsLabelForDisplay.Count; j++)
            {
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Label(string.Empty, new GUILayoutOption[]
				{
					GUILayout.Width((float)num3)
				});
                if (annexGoalsLabelForDisplay[j].Key.Key)
                {
                    GUILayout.Label(this._assetHolder.AccomplishedGoalVisualTex, new GUILayoutOption[]
					{
						GUILayout.Width((float)num4)
					});
                }
                else if (annexGoalsLabelForDisplay[j].Key.Value)
                {
                    GUILayout.Label(this._assetHolder.FailedGoalVisualTex, new GUILayoutOption[]
					{
						GUILayout.Width((float)num4)
					});
                }
                else
                {
                    GUILayout.Label(string.Empty, new GUILayoutOption[]
					{
						GUILayout.Width((float)num4)
					});
                }
                GUILayout.Label(annexGoalsLabelForDisplay[j].Value, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 18, TextAnchor.MiddleLeft, Color.black, true, true), new GUILayoutOption[0]);
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.EndArea();
        // Close button is 14% by 12% of the window height, offset 1.3 button widths from the right
        // and 1.1 heights from the bottom; 378 by 458 gives 64.1 by 55.0 at x 294.6, y 397.5.
        float num5 = this._height * 0.14f;
        float num6 = this._height * 0.12f;
        float num7 = this._width - num5 * 1.3f;
        float num8 = this._height - num6 * 1.1f;
        if (GUI.Button(new Rect(num7, num8, num5, num6), string.Empty))
        {
            this.closeWindow();
        }
        // The arrow hint shows only in scenario 0 while objective index 5 is current; its square
        // side is 2/16 of the height, 57 px for 458.
        if (ScenariiManager.Instance.Scenario.ScenarioID >= 0 && ScenariiManager.Instance.Scenario.ScenarioID == 0 && ScenariiManager.Instance.Scenario.CurrentObjectiveIndex == 5)
        {
            int num9 = Convert.ToInt32(this._height * 2f / 16f);
            this.drawArrow(new Rect(this._width * 9f / 16f, this._height * 23f / 32f, (float)num9, (float)num9), "downright");
        }
    }
}
