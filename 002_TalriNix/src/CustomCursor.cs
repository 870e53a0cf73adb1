/*
 * Draws a software mouse cursor as a textured screen quad after each camera render whenever the
 * saved settings turn the hardware cursor off. Awake builds an alpha-blended material drawn over
 * everything, then SetIndex chooses which entry of Textures it samples. Show and Hide set the flag
 * that decides whether either cursor appears.
 */
using UnityEngine;
using System.Collections;

public class CustomCursor : MonoBehaviour
{
    #region Instance Variables

    public Texture[] Textures;

    bool _hidden;
    int _textureIndex;
    Material _loadingMaterial;

    private int HotSpotX = 35;
    private int HotSpotY = 6;
    private float Scale = 0.4f;

    #endregion

    void Awake()
    {
        _loadingMaterial = new Material
        (@"Shader ""Basic"" { Properties { _MainTex(""Base"",2D)=""white"" {} } SubShader { Blend SrcAlpha OneMinusSrcAlpha Tags {""Queue"" = ""Transparent"" }  Pass {   ZTest Always Cull Off ZWrite Off   SetTexture [_MainTex] { combine texture }  } }}");

        // Requires Textures to hold at least one element before Awake runs.
        SetIndex(0);
    }

    /// <summary>
    /// There is no range check, so the index must be valid in Textures.
    /// </summary>
    public void SetIndex( int index )
    {
        _textureIndex = index;
        
        _loadingMaterial.mainTexture = Textures[_textureIndex];
    }

    public void Show()
    {
        _hidden = false;
    }

    public void Hide()
    {
        _hidden = true;
    }

    IEnumerator OnPostRender()
    {
        // The system cursor is visible only when the settings enable it and the cursor is not
        // hidden.
        Screen.showCursor = PRIREREN.SaveManager.Instance.HardwareCursor && !_hidden;

        // The drawn cursor is used whenever the hardware cursor is off.
        if (!_hidden && !PRIREREN.SaveManager.Instance.HardwareCursor)
        {
            Screen.showCursor = false;

            // Try to draw it after the GUI
            yield return new WaitForEndOfFrame();

            if (_loadingMaterial != null)
            {
                _loadingMaterial.SetPass(0);

                GL.PushMatrix();
                // Maps vertices to screen pixels with the origin at the bottom left, matching
                // Input.mousePosition.
                GL.LoadPixelMatrix();
                GL.Begin(GL.QUADS);

                // The offsets and size scale with screen height relative to 768. At height 768 the
                // hotspot shifts the quad 14 pixels left and 2.4 up, and a 64-pixel texture draws
                // 25.6 pixels wide.
                float x = Input.mousePosition.x - HotSpotX * Scale * Screen.height / 768f;
                float y = Input.mousePosition.y + HotSpotY * Scale * Screen.height / 768f;
                float width = Textures[_textureIndex].width * Scale * Screen.height / 768f;
                float height = Textures[_textureIndex].height * Scale * Screen.height / 768f;

                // y is the top edge and the quad extends down by height, with v=1 at the top so
                // the image stays upright.
                GL.TexCoord2(0, 0);
                GL.Vertex3(x, y - height, 0);
                GL.TexCoord2(0, 1);
                GL.Vertex3(x, y, 0);
                GL.TexCoord2(1, 1);
                GL.Vertex3(x + width, y, 0);
                GL.TexCoord2(1, 0);
                GL.Vertex3(x + width, y - height, 0);

                GL.End();
                GL.PopMatrix();
            }
        }
    }

    void OnApplicationQuit()
    {
    }
}
