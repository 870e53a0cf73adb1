/*
 * Shows the end-of-game screen for a civilization that has been wiped out. A caller passes the
 * beaten civilization to SetDefeatedCivilization, which stores it and plays a sound. The base
 * EndWindow then calls initializeWindow once and calls DrawSubset on each GUI pass with the text
 * area it has laid out. DrawSubset stacks three centered lines in the top 11/32 of that area and a
 * longer defeat text in the bottom 19/32, building localization keys from the stored
 * civilization's enum name.
 */
using UnityEngine;

public class CivilizationDestructionWindow : EndWindow
{
    #region members
    /// <summary>
    /// Set only through SetDefeatedCivilization; until then it holds the enum's default value,
    /// which DrawSubset still uses to build its keys.
    /// </summary>
    private PRIREREN.Enums.CivilizationType _defeatedCivilization;
    #endregion

    #region accessors
    #endregion

    #region delegates
    #endregion

    #region methods
    public void SetDefeatedCivilization(PRIREREN.Enums.CivilizationType defeatedCivilization)
    {
        _defeatedCivilization = defeatedCivilization;
        // The sound plays as soon as the civilization is assigned, at the volume stored in
        // SaveManager, rather than when the window is first drawn.
        _assetHolder.audio.PlayOneShot(
            _assetHolder.SoundCivilizationDestruction,
            PRIREREN.SaveManager.Instance.SoundVolume);
    }

    protected override void initializeWindow()
	{
        // Passing false makes EndWindow draw the defeat shield instead of the victory one.
        setSkinToDisplay(false);
	}

    //--------------------------------------------

    protected override void DrawSubset(Rect usableRect)
    {
        int width = System.Convert.ToInt32(usableRect.width);
        int height = System.Convert.ToInt32(usableRect.height);

        int labelsContainerWidth = width;
        // Integer math truncates: a 300-pixel-high area gives a 300*11/32 = 103 pixel label block,
        // split into three rows of 34 pixels.
        int labelsContainerHeight = height * 11 / 32;
        GUI.BeginGroup(new Rect(
            0, 0,
            labelsContainerWidth, labelsContainerHeight));

        // first label
        GUI.Label(new Rect(
            0, 0,
            labelsContainerWidth, labelsContainerHeight / 3),
            LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_CIVILIZATION_WIPED_1),
            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, true, true));

        GUI.Label(new Rect(
            0, labelsContainerHeight / 3,
            labelsContainerWidth, labelsContainerHeight / 3),
            LocalizationManager.Instance.GetString(LocalizationID.ID_PLAYER_CIVILIZATION_WIPED_2),
            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, true, true));

        // The third row shows the civilization's name, looked up with the enum name followed by
        // "/Name".
        GUI.Label(new Rect(
            0, labelsContainerHeight * 2 / 3,
            labelsContainerWidth, labelsContainerHeight / 3),
            LocalizationManager.Instance.GetString(_defeatedCivilization.ToString() + "/Name"),
            AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black, true, true));

        GUI.EndGroup();

        int defeatTextContainerWidth = width;
        // The defeat text is anchored to the bottom, so its top is height minus its own height;
        // for 300 pixels that is 300 - 178 = 122, leaving a gap below the 103-pixel label block.
        int defeatTextContainerHeight = height * 19 / 32;
        // The key chooses a variant by whether the board rules manager's current player is
        // CPU-driven, appending "/AI" or "/Player" after "Defeat/" and the civilization name.
        GUI.Label(new Rect(
            0, height - defeatTextContainerHeight,
            defeatTextContainerWidth, defeatTextContainerHeight)
            , LocalizationManager.Instance.GetString(
                    "Defeat/" + _defeatedCivilization.ToString() +
                    (_boardRulesManager.GetCurrentPlayer().CPUDriven ? "/AI" : "/Player")),
            AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 20, TextAnchor.UpperLeft, Color.black, true, true));
    }



	#region Unity events

	#endregion
	#endregion
}
