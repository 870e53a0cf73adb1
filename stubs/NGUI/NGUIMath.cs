// Stand-in for NGUI's NGUIMath helpers (only what the scripts call).
using UnityEngine;

public static class NGUIMath
{
    /// <summary>
    /// Turns a rectangle in texture coordinates (0..1) into pixels of a width x height texture,
    /// rounding the edges to whole pixels when round is set.
    /// </summary>
    public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
    {
        float xMin = rect.xMin * width;
        float xMax = rect.xMax * width;
        float yMin = rect.yMin * height;
        float yMax = rect.yMax * height;
        if (round)
        {
            xMin = Mathf.RoundToInt(xMin);
            xMax = Mathf.RoundToInt(xMax);
            yMin = Mathf.RoundToInt(yMin);
            yMax = Mathf.RoundToInt(yMax);
        }
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }
}
