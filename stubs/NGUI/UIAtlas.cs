// Stand-in for NGUI's UIAtlas: the sprite sheet a sprite draws from. An atlas with a replacement
// stands for that replacement (a reference atlas whose art is swapped at run time).
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    public enum Coordinates
    {
        Pixels,
        TexCoords,
    }

    Coordinates mCoordinates = Coordinates.Pixels;
    float mPixelSize = 1f;

    public UIAtlas replacement { get; set; }

    public Coordinates coordinates
    {
        get { return replacement != null ? replacement.coordinates : mCoordinates; }
    }

    public float pixelSize
    {
        get { return replacement != null ? replacement.pixelSize : mPixelSize; }
    }
}
