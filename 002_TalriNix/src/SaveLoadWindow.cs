/*
 * Lists the stored saves in one window that, depending on SetMode, either saves the current game
 * or loads or deletes a stored one. Start reads the mode to fill the default comment, and SetMode
 * clears the comment, so the mode must be set before Start runs for the default name to appear.
 * Start sizes the window and fills _currentIndexList from SaveManager. Each draw then lays out up
 * to six save rows, a details panel for the selected header, the action buttons and the comment
 * field. Deleting goes through a yes/no popup whose callback removes the save, rebuilds the list
 * and resets the first visible row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class SaveLoadWindow : PRIRERENWindow {
    /// <summary>
    /// Caps the list: once six headers exist, autosaves included, the save button is replaced by a
    /// disabled texture. It is also the row count used when the first visible row is reset after a
    /// deletion.
    /// </summary>
    private const int _MAX_SAVE_NUMBER = 6;

    private bool _saveMode;
    /// <summary>
    /// Header chosen by clicking a row; rows compare it with list entries by reference to find the
    /// highlighted one. While it is null, the details panel stays empty and the delete button is
    /// disabled.
    /// </summary>
    private PRIREREN.SaveHeader _selectedSave;
    /// <summary>
    /// Comment text for a new save; in save mode it starts as DefautNameSave and is replaced by the
    /// comment of any save that is clicked.
    /// </summary>
    private string _comment = string.Empty;
    /// <summary>
    /// Index of the list entry shown in the first row; only the deletion callback changes it.
    /// </summary>
    private int _savesListPosition;
    /// <summary>
    /// Headers in the order SaveManager.GetAllID returns the ids; rebuilt by refreshHeadersList.
    /// </summary>
    private List<PRIREREN.SaveHeader> _currentIndexList = new List<PRIREREN.SaveHeader>();

    private AScroll scroller_;
    private float scale_ = 1;

    private void Start () {
        // These thresholds differ from RegionWindow's; DrawPRIRERENWindow repeats them for the font
        // scale.
        if (Screen.width > 1900) {
            scale_ = 2;
            AFontHelper.set_scale_factor(8);
        } else if (Screen.width > 1200) {
            scale_ = 1.5f;
            AFontHelper.set_scale_factor(4);
        } else {
            AFontHelper.set_scale_factor(0);
        }


        // The window is square: 1024 pixels at scale 2, 768 at 1.5 and 512 otherwise, so on a 1920
        // wide screen _left is (1920 - 1024) / 2 = 448.
        _height = 512 * scale_;
        _width = 512 * scale_;
        _skin = _assetHolder.SaveLoadWindowSkin;

        scroller_ = new AScroll();
        _top = scroller_.init(_height, false, false, true);
        _left = (Screen.width - _width) / 2;

        // The header list is built once here and afterwards only after a deletion.
        refreshHeadersList();

        // The only action between create and load
        if (_saveMode)
            _comment = DefautNameSave;

        allowDisplay();
    }

    #region DISPLAY
    public override void DrawPRIRERENWindow() {
        // The font scale is reset at the start of every draw with the thresholds Start uses;
        // RegionWindow sets other factors for the same widths.
        if (Screen.width > 1900) {
            AFontHelper.set_scale_factor(8);
        } else if (Screen.width > 1200) {
            AFontHelper.set_scale_factor(4);
        } else {
            AFontHelper.set_scale_factor(0);
        }


        if (GUI.enabled == true) {
            _top = scroller_.update();
        }

        GUI.skin = _skin;
        GUI.BeginGroup(new Rect(_left, _top, _width, _height));
        GUI.DrawTexture(new Rect(0, 0, _width, _height), Resources.Load("GUI/SaveLoadWindow/Wallpaper") as Texture);
        saveLoadWindowDisplay(0);
        GUI.EndGroup();
    }

    private void saveLoadWindowDisplay (int id) {
        // All inner sizes derive from this content group using integer math: a 512 window gives a
        // 444 by 420 group, offset 32 across and 36 down.
        int g_width = Convert.ToInt32(_width * 111F / 128F);
        int g_height = Convert.ToInt32(_height * 105F / 128F);

        GUI.BeginGroup(new Rect(_width * 16F / 256F, _height * 18F / 256F, g_width, g_height));
        int labelw = g_width;
        int labelh = g_height / 12;
        GUI.Label(new Rect((g_width - labelw) / 2, 0, labelw, labelh), _saveMode ? LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_SAVEMODE_TITLE) : LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_LOADMODE_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 28, TextAnchor.MiddleCenter, Color.black));

        #region Upper part
        int savesListArea_x = g_width * 2 / 256;
        int savesListArea_width = g_width - savesListArea_x;
        // For the 444 by 420 group, the list area starts 3 in and 52 down and is 441 by 223.
        int savesListArea_height = g_height * 68 / 128;

        GUI.BeginGroup(new Rect(savesListArea_x, g_height * 16 / 128, savesListArea_width, savesListArea_height));


        #region Saves List
        // The saves list takes 150/256 of the area (258 of 441 pixels); the details panel gets the
        // remaining 183 pixels on the right.
        int savesList_width = savesListArea_width * 150 / 256;
        int savesList_height = savesListArea_height;

        // Saves list
        GUI.BeginGroup(new Rect(0, 0, savesList_width, savesList_height));
        {
            int nbClickableLines = 6;

            // Six rows share the list height: 223 / 6 gives rows 37 pixels high.
            int divUnitSaveContainer_height = savesList_height / nbClickableLines;

            // The row width keeps the SaveClickableZone background's aspect ratio; a 256 by 40
            // texture would give 37 * 256 / 40 = 236.
            int _div_width = divUnitSaveContainer_height * _skin.GetStyle("SaveClickableZone").normal.background.width / _skin.GetStyle("SaveClickableZone").normal.background.height;

            bool lineDisplayed = false;

            // Draws min(6, Count - _savesListPosition) rows: with 8 headers, position 0 shows 6
            // rows and position 5 shows 3.
            for (int i = 0; i < (nbClickableLines + _savesListPosition < _currentIndexList.Count ? nbClickableLines : _currentIndexList.Count - _savesListPosition); i++) {
                // In save mode autosave headers are not drawn; in load mode every header in range
                // is drawn.
                if (!_saveMode || !_currentIndexList[i + _savesListPosition].AutoSave) {
                    // False after the loop shows the empty-list message.
                    lineDisplayed = true;
                    GUI.BeginGroup(new Rect(0, divUnitSaveContainer_height * i, _div_width, divUnitSaveContainer_height));
                    // The selected row is a plain texture instead of a button, so clicking it
                    // again does nothing.
                    if (_selectedSave == _currentIndexList[i + _savesListPosition]) {
                        GUI.DrawTexture(new Rect(0, 0, _div_width, divUnitSaveContainer_height), _assetHolder.SelectedSaveTexture);
                    } else if (GUI.Button(new Rect(0, 0, _div_width, divUnitSaveContainer_height), string.Empty, _skin.GetStyle("SaveClickableZone"))) {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, PRIREREN.SaveManager.Instance.SoundVolume);
                        _selectedSave = _currentIndexList[i + _savesListPosition];
                        // Picking a row copies its comment into _comment, which in save mode
                        // replaces the text typed so far.
                        _comment = _selectedSave.Comment;
                    }


                    string comment;
                    if (_currentIndexList[i + _savesListPosition].AutoSave) {
                        comment = LocalizationManager.Instance.GetString(LocalizationID.ID_AUTOSAVE_NAME);
                    } else {
                        comment = getCommentForSave(i + _savesListPosition);
                    }

                    GUIStyle labelStyle = AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 16, TextAnchor.MiddleCenter, new Color(0, 0, 0, 1));

                    int startCharLimiter = 0;

                    string descriptionForLabel;
                    // Each pass drops one more character from the end until the label's screen
                    // width is at most 240. The first pass keeps the full text, so
                    // startCharLimiter above 1 means the text was cut. An empty comment ends after
                    // one pass.
                    do {
                        descriptionForLabel = comment.Substring(0, comment.Length - startCharLimiter);
                        startCharLimiter++;
                    } while (labelStyle.CalcScreenSize(labelStyle.CalcSize(new GUIContent(descriptionForLabel))).x > 240);

                    if (startCharLimiter > 1) {
                        // The ellipsis is added after measuring, so a cut label can end up
                        // slightly wider than 240.
                        descriptionForLabel += "...";
                    }

                    GUI.Label(new Rect(_div_width * 1 / 32, 0, _div_width * 30 / 32, divUnitSaveContainer_height), descriptionForLabel, labelStyle);

                    GUI.EndGroup();
                }
            }
            // This message also appears when every header in range was an autosave hidden in save
            // mode.
            if (!lineDisplayed) {
                GUI.Label(new Rect(0, 0, savesList_width, savesList_height), LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_NO_SAVES), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 20, TextAnchor.MiddleCenter, Color.black, true, true));
            }
        }
        GUI.EndGroup(); // saveListDisplay
        #endregion

        #region Preview zone
        int previewArea_width = savesListArea_width - savesList_width;
        int previewArea_height = savesListArea_height;
        
        // The x offset equals savesList_width, so the details panel starts where the list ends.
        GUI.BeginGroup(new Rect(savesListArea_width - previewArea_width, 0, previewArea_width, previewArea_height));
        int label1_height = previewArea_height * 6 / 32;
        GUI.Label(new Rect(previewArea_width / 32, 0, previewArea_width * 30 / 32, label1_height), LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DETAILS_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, new Color(0.32F, 0.18F, 0.04F)));
        if (_selectedSave != null) {
            // The date is formatted with the culture from the saved locale id. The id that
            // settings store for Russian is not Russian's culture id, so that one is named.
            CultureInfo dateCulture = PRIREREN.SaveManager.Instance.LocaleID == PRIREREN.Enums.LocaleID.Russian ? CultureInfo.GetCultureInfo("ru-RU") : CultureInfo.GetCultureInfo((int)PRIREREN.SaveManager.Instance.LocaleID);
            // Format "g" gives the culture's short date followed by its short time.
            GUI.Label(new Rect(previewArea_width / 16, label1_height * 1.1F, previewArea_width * 28 / 32, previewArea_height - label1_height), _selectedSave.CreationDate.ToString("g", dateCulture) + "\n" + LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DETAILS_CIVILIZATION) + " " + _selectedSave.PlayingCiv + "\n" + LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DETAILS_MISSION) + " " + LocalizationManager.Instance.GetString(_selectedSave.MissionNameIndex) + "\n" + LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DETAILS_TURN) + " " + _selectedSave.TurnNumber + "\n" + LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DETAILS_SCORE) + " " + _selectedSave.Score.ToString(), AFontHelper.getStyle(AFontHelper.AFontFamily.Komica, 14, TextAnchor.UpperLeft, new Color(0.32F, 0.18F, 0.04F)));
        }
        GUI.EndGroup(); // previewZone
        #endregion
        GUI.EndGroup(); // saveListArea
        #endregion

        #region Lower part
        int buttonArea_width = g_width;
        int buttonArea_height = g_height * 25 / 128;

        // row with save and delete button
        GUI.BeginGroup(new Rect(0, g_height - buttonArea_height, buttonArea_width, buttonArea_height));
        if (_saveMode) {
            int buttonSave_height = buttonArea_height * 11 / 16;
            int buttonSave_width = buttonSave_height * _skin.GetStyle("SaveButton").normal.background.width / _skin.GetStyle("SaveButton").normal.background.height;
            Rect buttonSaveRect = new Rect(0, buttonArea_height * 3 / 16, buttonSave_width, buttonSave_height);

            #region Save Button
            // The overwrite label below is drawn on the same rect whether the button or the
            // disabled texture is shown.
            if (_currentIndexList.Count < _MAX_SAVE_NUMBER) {
                if (GUI.Button(buttonSaveRect, string.Empty, _skin.GetStyle("SaveButton"))) {
                    // When isDefUp() returns true nothing is saved, but the window still closes.
                    if (!TalriNix.SDK.Core.isDefUp()) {
                        _selectedSave = new PRIREREN.SaveHeader(false);
                        _selectedSave.Comment = _comment.Length > 0 ? _comment : string.Empty;
                        // The header returned by SaveState replaces the one built here and becomes
                        // the selection.
                        _selectedSave = GameSingleton.Instance.SaveState(_selectedSave);
                    }
                    closeWindow();
                }
            } else {
                GUI.DrawTexture(buttonSaveRect, _assetHolder.AntiClockwiseButtonDisabledTex);
            }
            GUI.Label(buttonSaveRect, LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_OVERWRITE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
            #endregion
            #region Delete Button
            int buttonDestroy_height = buttonArea_height * 11 / 16;
            int buttonDestroy_width = buttonDestroy_height * _skin.GetStyle("DestroyButton").normal.background.width / _skin.GetStyle("DestroyButton").normal.background.height; ;
            // The delete button sits flush with the right edge of the button row, 7/32 of the row
            // height down.
            Rect deleteRect = new Rect(buttonArea_width - buttonDestroy_width, buttonArea_height * 7 / 32, buttonDestroy_width, buttonDestroy_height);

            if (_selectedSave == null) {
                GUI.DrawTexture(deleteRect, _assetHolder.ClockwiseButtonDisabledTex);
            } else if (GUI.Button(deleteRect, string.Empty, _skin.GetStyle("DestroyButton"))) {
                // The save is erased only after the popup answers yes.
                createYesNoPopUpForErase();
            }
            GUI.Label(deleteRect, LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DESTROY), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
            #endregion
        } else {
            int buttonLoad_height = buttonArea_height * 11 / 16;
            int buttonLoad_width = buttonLoad_height * _skin.GetStyle("SaveButton").normal.background.width / _skin.GetStyle("SaveButton").normal.background.height; ;
            Rect buttonLoadRect = new Rect(0, buttonArea_height * 3 / 16, buttonLoad_width, buttonLoad_height);

            int buttonDestroy_height = buttonArea_height * 11 / 16;
            int buttonDestroy_width = buttonDestroy_height * _skin.GetStyle("DestroyButton").normal.background.width / _skin.GetStyle("DestroyButton").normal.background.height;
            Rect deleteRect = new Rect(buttonArea_width - buttonDestroy_width, buttonArea_height * 7 / 32, buttonDestroy_width, buttonDestroy_height);

            if (_selectedSave != null) {
                if (GUI.Button(buttonLoadRect, string.Empty, _skin.GetStyle("SaveButton"))) {
                    // Any MusicPlayer in the scene is stopped before loading; if none is found,
                    // this step is skipped.
                    MusicPlayer mP = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                    if (mP != null)
                        mP.StopPlaying();
                    GameSingleton.Instance.LoadAndStart(PRIREREN.SaveManager.Instance.LoadFromID(_selectedSave.ID));

                    Destroy(this); //ne pas fermer la fenêtre comme ça mais passer par la destruction du singleton qui ouvre le canvas pour la load si game already started
                }

                // Autosaves can be loaded but not deleted from this window.
                if (!_selectedSave.AutoSave) {
                    if (GUI.Button(deleteRect, string.Empty, _skin.GetStyle("DestroyButton"))) {
                        createYesNoPopUpForErase();
                    }
                } else {
                    GUI.DrawTexture(deleteRect, _assetHolder.ClockwiseButtonDisabledTex);
                }
            } else {
                GUI.DrawTexture(buttonLoadRect, _assetHolder.AntiClockwiseButtonDisabledTex);
                GUI.DrawTexture(deleteRect, _assetHolder.ClockwiseButtonDisabledTex);
            }
            GUI.Label(buttonLoadRect, LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_LOAD), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
            GUI.Label(deleteRect, LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DESTROY), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, Color.black));
        }
        GUI.EndGroup();
        #endregion
        
        int labelLeftComment = g_width * 2 / 256;
        int labelWidthComment = g_width - savesListArea_x;
        int labelHeightComment = g_height * 3 / 32;

        int commentAreaX = g_width * 1 / 128;
        
        
        // For a 420 high group, the comment box is 311 down and 29 high, between the list area,
        // which ends at 275, and the button row, which starts at 338.
        Rect commentArea = new  Rect(commentAreaX, g_height * 95 / 128, g_width - commentAreaX, g_height * 9 / 128);

        // Save comment zone
        if (_saveMode) {
            GUI.Label(new Rect(labelLeftComment, g_width * 39 / 64, labelWidthComment, labelHeightComment), LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_COMMENT_TITLE), AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 24, TextAnchor.MiddleCenter, new Color(.33f, .04f, .18f)));
            GUI.SetNextControlName("FocusMe");
            // The text area caps input at 32 characters; naming the control and focusing it on
            // every draw keeps keyboard input in the comment field.
            _comment = GUI.TextArea(commentArea, _comment, 32, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black, true, true));
            GUI.FocusControl("FocusMe");
        } else if (_selectedSave != null) {
            // In load mode the selected save's comment is shown read-only in the same box.
            GUI.Label(commentArea, _selectedSave.Comment, AFontHelper.getStyle(AFontHelper.AFontFamily.Dalek, 18, TextAnchor.MiddleCenter, Color.black, true, true));
        }
        GUI.EndGroup(); // windowGroup

        // Close button
        float closeButtonWidth = _width * 0.13F;
        float closeButtonHeight = _height * 0.11F;
        // This button is drawn after the content group closes, so it uses whole-window
        // coordinates: in a 512 window it is about 66.6 by 56.3 at (419.8, 445.4).
        if (GUI.Button(new Rect(_width - (closeButtonWidth + _width * 0.05F), _height - (closeButtonHeight + _height * 0.02F), closeButtonWidth, closeButtonHeight), string.Empty)) {
            closeWindow();
        }
    }
    #endregion

    #region GAMELOGICCONTROLS
    /// <summary>
    /// Leaves the comment blank; in save mode, Start fills in DefautNameSave afterwards.
    /// </summary>
    public void SetMode (bool willBeSaveMode) {
        _saveMode = willBeSaveMode;
        _comment = string.Empty;
    }

    /// <summary>
    /// Rebuilt from scratch on each call, with one header fetched per id.
    /// </summary>
    private void refreshHeadersList () {
        _currentIndexList.Clear();
        foreach (int id in PRIREREN.SaveManager.Instance.GetAllID()) {
            _currentIndexList.Add(PRIREREN.SaveManager.Instance.GetSaveHeaderFromIndex(id));
        }
    }

    /// <summary>
    /// Joins the current turn and the localized mission title with " - ", so turn 12 yields "12 - "
    /// followed by the title.
    /// </summary>
    public string DefautNameSave {
        get {
            return GameSingleton.Instance.BoardRulesManager.BoardState.CurrentTurn + " - " + LocalizationManager.Instance.GetString(PRIREREN.Scenarii.ScenariiManager.Instance.Scenario.MissionTitleLocalizationID);
        }
    }

    /// <summary>
    /// A no answer changes nothing.
    /// </summary>
    private void onYesNoConfirmationForSaveDestruction (bool answer) {
        if (answer) {
            PRIREREN.SaveManager.Instance.DeleteSaveFromIndex(_selectedSave.ID);
            _selectedSave = null;

            refreshHeadersList();

            // With more than six saves left, the list starts six from the end: 8 headers give
            // position 2, which shows entries 2 to 7.
            _savesListPosition = _currentIndexList.Count > _MAX_SAVE_NUMBER ? _currentIndexList.Count - _MAX_SAVE_NUMBER : 0;

            if (_saveMode)
                _comment = DefautNameSave;
        }
    }

    private string getCommentForSave (int index) {
        // An empty comment falls back to GetString, called with the turn number and mission index
        // joined as "turn - index".
        return _currentIndexList[index].Comment.Length <= 0 ? LocalizationManager.Instance.GetString(_currentIndexList[index].TurnNumber + " - " + _currentIndexList[index].MissionNameIndex) : _currentIndexList[index].Comment;
    }

    #endregion
    #region POPUPS
    private void createYesNoPopUpForErase () {
        // The popup is added to this window's GameObject, and its answer is passed to
        // onYesNoConfirmationForSaveDestruction.
        StandardYesNoPopUp yesNoPopUpScript = gameObject.AddComponent<StandardYesNoPopUp>() as StandardYesNoPopUp;
        // The selected header's index is found by reference, so the popup text uses the same
        // fallback as the list rows.
        yesNoPopUpScript.SetTextToDisplay(getCommentForSave(_currentIndexList.FindIndex(delegate (PRIREREN.SaveHeader save) { return (save == _selectedSave); })) + "\n\n" + LocalizationManager.Instance.GetString(LocalizationID.ID_SAVELOAD_WINDOW_DELETE_POPUP_MESSAGE), false);
        yesNoPopUpScript.YesNoButtonClicked += onYesNoConfirmationForSaveDestruction;
    }
    #endregion

}
