/*
 * An NGUI sliced sprite with no border that fills the widget by repeating the sprite's inner area.
 * Geometry is built in normalized local space: x runs from 0 to 1 to the right and y from 0 to -1
 * downward. The transform's scale then stretches it to size. OnFill emits one four-vertex quad per
 * tile. Tiles in the last row and column are clipped at 1, and their UVs are shrunk by the same
 * fraction.
 */
using UnityEngine;

/// <summary>
/// Tiled sprite shows how a sprite can be repeated across an area.
/// </summary>

[AddComponentMenu("NGUI/UI/Sprite (Tiled)")]
[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Assume no border.
	/// </summary>

	public override Vector4 border { get { return Vector4.zero; } }

	/// <summary>
	/// Round the position and scale to whole pixels.
	/// </summary>

	public override void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		pos.x = Mathf.RoundToInt(pos.x);
		pos.y = Mathf.RoundToInt(pos.y);
		pos.z = Mathf.RoundToInt(pos.z);
		cachedTransform.localPosition = pos;

		Vector3 ls = cachedTransform.localScale;
		ls.x = Mathf.RoundToInt(ls.x);
		ls.y = Mathf.RoundToInt(ls.y);
		// z scale is always reset to 1, since the geometry is flat.
		ls.z = 1f;
		cachedTransform.localScale = ls;
	}

	/// <summary>
	/// Fill the draw buffers.
	/// </summary>

	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Texture tex = material.mainTexture;
		if (tex == null) return;

		Rect inner = mInner;

		// Converts the inner area to pixels when the atlas stores texture coordinates.
		if (atlas.coordinates == UIAtlas.Coordinates.TexCoords)
			inner = NGUIMath.ConvertToPixels(inner, tex.width, tex.height, true);

		Vector2 localSize = cachedTransform.localScale;
		float pixelSize = atlas.pixelSize;

		// Gives the tile size as a fraction of the widget. A 32 px inner width at x scale 128 with
		// pixelSize 1 gives 0.25, or four columns.
		float width = Mathf.Abs(inner.width / localSize.x) * pixelSize;
		float height = Mathf.Abs(inner.height / localSize.y) * pixelSize;

		// The 0.01 floor caps each axis at 100 tiles. Both axes are floored together, even if only
		// one was too small.
		if (width < 0.01f || height < 0.01f)
		{
			width = 0.01f;
			height = 0.01f;
		}

		Vector2 min = new Vector2(inner.xMin / tex.width, inner.yMin / tex.height);
		Vector2 max = new Vector2(inner.xMax / tex.width, inner.yMax / tex.height);
		Vector2 realMax = max;

		for (float ty = 0f; ty < 1f; )
		{
			float x0 = 0f;
			// realMax.x is reset each row because the clipped last column of the row before shrank
			// it.
			realMax.x = max.x;

			float y1 = ty + height;

			if (y1 > 1f)
			{
				// Clips the last row. With height 0.3 and ty 0.9, y1 is 1.2, so only (1 - 0.9) /
				// 0.3 = 1/3 of the tile's UV height is used.
				realMax.y = min.y + (max.y - min.y) * (1f - ty) / (y1 - ty);
				y1 = 1f;
			}

			for (; x0 < 1f; )
			{
				float x1 = x0 + width;

				if (x1 > 1f)
				{
					realMax.x = min.x + (max.x - min.x) * (1f - x0) / (x1 - x0);
					x1 = 1f;
				}

				verts.Add(new Vector3(x1, -ty, 0f));
				verts.Add(new Vector3(x1, -y1, 0f));
				verts.Add(new Vector3(x0, -y1, 0f));
				verts.Add(new Vector3(x0, -ty, 0f));

				// V is flipped with 1 - y because atlas pixel rows count from the top while UVs
				// count from the bottom.
				uvs.Add(new Vector2(realMax.x, 1f - min.y));
				uvs.Add(new Vector2(realMax.x, 1f - realMax.y));
				uvs.Add(new Vector2(min.x, 1f - realMax.y));
				uvs.Add(new Vector2(min.x, 1f - min.y));

				cols.Add(color);
				cols.Add(color);
				cols.Add(color);
				cols.Add(color);

				x0 += width;
			}
			ty += height;
		}
	}
}
