// Stand-in for NGUI's widgets: UIWidget, UISprite, UISlicedSprite and UILabel. Nothing is drawn;
// each keeps what is set on it (colour, material, atlas, sprite name, text).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Transform mTrans;

    public Color color = Color.white;

    public virtual Material material { get; set; }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null) mTrans = transform;
            return mTrans;
        }
    }

    /// <summary>
    /// Snaps a widget to whole pixels: the project's sprites override it, nothing here calls it.
    /// </summary>
    public virtual void MakePixelPerfect()
    {
    }

    /// <summary>
    /// Adds the widget's quads to the draw buffers; a plain widget has none.
    /// </summary>
    public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
    {
    }
}

public class UISprite : UIWidget
{
    /// <summary>
    /// The sprite's rectangle in its atlas (mOuter) and the part inside its border (mInner).
    /// </summary>
    protected Rect mInner;
    protected Rect mOuter;

    public UIAtlas atlas;
    public string spriteName;
}

public class UISlicedSprite : UISprite
{
    /// <summary>
    /// Widths of the sprite's border on each side: the gaps between mOuter and mInner.
    /// </summary>
    public virtual Vector4 border
    {
        get { return new Vector4(mInner.xMin - mOuter.xMin, mInner.yMin - mOuter.yMin, mOuter.xMax - mInner.xMax, mOuter.yMax - mInner.yMax); }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}
