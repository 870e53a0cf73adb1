/*
 * Shows an end-of-mission victory window. Initialization picks a random victory description index,
 * and each draw lays out a title band, the description text and the current score along the
 * bottom. DrawSubset reads the definition stored by SetDefinition to append an optional scenario
 * victory text. Closing the window loads the solo menu scene.
 */
using System;
using UnityEngine;
using PRIREREN;
using PRIREREN.Scenarii;

public class CapitalsVictoryWindow : EndWindow
{
    private int _victoryTextIndex;
    private Scenario.MissionClearedWindowDefinition _definition;
    private bool _hasBeenRegistered = false;

    public CapitalsVictoryWindow()
    {   
    }

    protected override void initializeWindow()
    {
        setSkinToDisplay(true);
        // The index is chosen once here, so the same description is shown on every redraw.
        _victoryTextIndex = RandomGenerator.Instance.Next(5);
    }

    protected override void DrawSubset(Rect usableRect)
    {
        int usableWidth = Convert.ToInt32(usableRect.width);
        int usableHeight = Convert.ToInt32(usableRect.height);
        
        int victoryWidth = usableWidth;
        // Multiplying before dividing keeps integer precision; with height 640 the title band is
        // 640 * 6 / 32 = 120.
        int victoryHeight = usableHeight * 6 / 32;

        // VICTORY!
        GUI.Label(new Rect(0, 0, victoryWidth, victoryHeight), LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_VICTORY),
            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.black, true, true));

        int textWidth = usableWidth;
        int textHeight = usableHeight * 1 / 32;
        // For height 640: text height 20, so the offset is 640 - 140 = 500.
        int textYOffSet = usableHeight - (victoryHeight + textHeight);

        // The y position works out to the title height plus one text height (640 - 500 = 140), so
        // the description runs from there to the bottom.
        Rect victoryBrief = new Rect(0, usableHeight - textYOffSet, textWidth, textYOffSet);
        string key = "PlayerVictory/" + _victoryTextIndex + "/Description";
        string victoryString = LocalizationManager.Instance.GetString(key);
        if (_definition.VictoryText != null)
        {
            // The scenario text is formatted with the number of regions held by the human
            // civilization.
            victoryString += "\n\n" + LocalizationManager.Instance.GetString(_definition.VictoryText, _boardRulesManager.BoardState.RegionCountForCivilization(ScenariiManager.Instance.Scenario.HumanCivilization));
        }
        GUI.Label(victoryBrief, victoryString, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
        // The score icon and value are drawn over the bottom of the description area.
        GUI.Label(new Rect(17, usableHeight - 45, 50, 43), _assetHolder.ScoreTexture);
        GUI.Label(new Rect(75, usableHeight - 47, usableWidth - 75, 62), GameSingleton.Instance.Score.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.UpperLeft, Color.black, true, true));
    }

    protected override void closeWindow()
    {
        base.closeWindow();
        Application.LoadLevel("Menu_Solo");
    }

    public void SetDefinition(Scenario.MissionClearedWindowDefinition definition, int leaderBoardID)
    {
        _definition = definition;
        _associatedOFLeaderBoard = leaderBoardID;
    }

    public void DisplayHighScorePopUp()
    {
        _hasBeenRegistered = true;
    }
}
