// Stand-in for the Unity engine's screen-space GUI elements and 3D text (GUIElement, GUIText, GUITexture,
// TextMesh): components that keep what is set on them and draw nothing.
namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
    }

    public class GUIText : GUIElement
    {
        private Material _material;

        public string text;
        public Font font;
        public int fontSize;
        public TextAnchor anchor;
        public TextAlignment alignment;
        public Vector2 pixelOffset;

        public Material material
        {
            get { if (_material == null) _material = new Material(); return _material; }
        }
    }

    public class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }

    public class TextMesh : Component
    {
        public string text;
    }
}
