/*
 * Shows the defeat end-screen text and, on close, resets the puzzle, stops board music and loads a
 * menu scene. initializeWindow fixes a random fallback text index, and DrawSubset draws a title
 * plus either the scenario's mission-failure text, filled with region counts, or that fallback.
 * WasFreeMode chooses which menu closeWindow loads.
 */
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using UnityEngine;

public class HumanPlayerDefeatWindow : EndWindow
{
	private int _defeatTextIndex;
	private bool _returnToFreeModeMenu;
	
	public HumanPlayerDefeatWindow()
	{
	}
	
    protected override void initializeWindow()
    {
		setSkinToDisplay(false);
		// The index is picked once here, so the fallback description stays the same on every
		// redraw.
		_defeatTextIndex = RandomGenerator.Instance.Next(5);
    }

    protected override void DrawSubset(Rect usableRect)
    {
		int widthSub = System.Convert.ToInt32(usableRect.width);
		int heightSub = System.Convert.ToInt32(usableRect.height);
		
		// Title

		int widthTitleSub = widthSub;
		int heightTitleSub = heightSub * 6 / 32;
		
		GUI.Label(new Rect(0, 0, widthTitleSub, heightTitleSub), LocalizationManager.Instance.GetString((LocalizationID)135), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 26, TextAnchor.MiddleCenter, Color.black, true, true));
		
		
		// Text
		
		int widthTextSub = widthSub;
		// heightBottomSub is taken out of the text height, but the text is bottom-aligned, so the
		// gap falls between title and text. With a height of 320, the title is 60, the gap 20, and
		// the text 240 starting at y 80.
		int heightBottomSub = heightSub * 2 / 32;
        
        int heightTextSub = heightSub - (heightTitleSub + heightBottomSub);
		
		Rect soTextRect = new Rect(0, heightSub - heightTextSub, widthTextSub, heightTextSub);
		
		string soText = string.Empty;
		if(ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition.MissionFailureDisplay.Length > 0)
		{
			// Finds the civilization holding the most regions. The strictly-greater test keeps the
			// first one on ties, and if no player holds any region the human civilization with 0
			// is used.
			int soCountMax = 0;
			CivilizationType soMaxCivilization = ScenariiManager.Instance.Scenario.HumanCivilization;
			foreach(Player player in _boardRulesManager.BoardState.Players)
			{
				int soCount = _boardRulesManager.BoardState.RegionCountForCivilization(player.Civilization);
				if(soCount > soCountMax)
				{
					soCountMax = soCount;
					soMaxCivilization = player.Civilization;
				}
			}
			soText = LocalizationManager.Instance.GetString(ScenariiManager.Instance.Scenario.CurrentEnteringWindowDefinition.MissionFailureDisplay, soMaxCivilization, soCountMax, _boardRulesManager.BoardState.CurrentTurn, _boardRulesManager.BoardState.RegionCountForCivilization(ScenariiManager.Instance.Scenario.HumanCivilization));
		}
		else
		{
			soText = LocalizationManager.Instance.GetString("PlayerDefeat/" + _defeatTextIndex + "/Description");
		}
		
        GUI.Label(soTextRect, soText, AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
    }

    protected override void closeWindow()
    {
		base.closeWindow();
		
		GameSingleton.Instance.InitPuzzle(null);

        BoardDualAudioPlayer bp = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;

        if (bp != null)
        {
            bp.StopPlaying();
        }

        // Loads the campaign menu unless WasFreeMode(true) was called before closing.
        if (_returnToFreeModeMenu)
		{
			Application.LoadLevel("Menu_Solo");
		}
		else
		{
            Application.LoadLevel("Menu_Campaign");
		}

	}
    
    public void WasFreeMode(bool soReturnToFreeModeMenu)
    {
        _returnToFreeModeMenu = soReturnToFreeModeMenu;
    }
}
