using UnityEngine;

/// <summary>
/// This asset holder store all the assets needed for the trophies menu windows.
/// </summary>
public class TrophiesAssetHolder : MonoBehaviour
{
    /// <summary>
    /// Texture corresponding to a little amphore
    /// </summary>
    public Texture TitleAmphore;

    /// <summary>
    /// GUIskin of the MenuTrophies
    /// </summary>
    public GUISkin MenuTrophiesSkin;
}
