// Stand-in for the Unity engine's GUI styles, skins and fonts (GUIStyle, GUIStyleState, GUISkin, Font and
// the text enums): plain holders of their settings; text is measured plainly (half the font size, 8 px
// by default, per character and the font size, 16 px by default, per line).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TextAlignment { Left, Center, Right }

    public class Font : Object
    {
        private Material _material;

        public Material material
        {
            get { if (_material == null) _material = new Material(); return _material; }
        }
    }

    public class GUIStyleState
    {
        /// <summary>
        /// A new state here holds an empty texture as its background, where in Unity a new
        /// GUIStyleState has a null background.
        /// </summary>
        public Texture2D background = new Texture2D();
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public GUIStyleState normal = new GUIStyleState();
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public bool richText;
        public bool stretchHeight;

        public GUIStyle() { }

        internal GUIStyle(string name) { this.name = name; }

        private float CharWidth { get { return (fontSize > 0 ? fontSize : 16) / 2f; } }
        private float LineHeight { get { return fontSize > 0 ? fontSize : 16; } }

        private static string[] Lines(GUIContent content)
        {
            return (content == null || content.text == null ? string.Empty : content.text).Split('\n');
        }

        /// <summary>
        /// Unity measures the text with the font's glyphs, but here width is the longest line's
        /// character count and height is the line count: at font size 0, "abc\nde" is 3 × 8 by 2 ×
        /// 16, that is 24 by 32.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            if (content != null && string.IsNullOrEmpty(content.text) && content.image != null)
                return new Vector2(content.image.width, content.image.height);
            string[] lines = Lines(content);
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(longest * CharWidth, lines.Length * LineHeight);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            int count = 0;
            foreach (string l in Lines(content))
                count += wordWrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(l.Length * CharWidth / width)) : 1;
            return count * LineHeight;
        }

        /// <summary>
        /// Gives the content size back unchanged, whereas Unity adds the style's padding.
        /// </summary>
        public Vector2 CalcScreenSize(Vector2 contentSize) { return contentSize; }

        // A style given by name is the current skin's style of that name.
        public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
    }

    public class GUISkin : ScriptableObject
    {
        public GUIStyle box = new GUIStyle("box");
        public GUIStyle label = new GUIStyle("label");
        public GUIStyle button = new GUIStyle("button");
        public GUIStyle toggle = new GUIStyle("toggle");
        public GUIStyle textField = new GUIStyle("textfield");
        public GUIStyle window = new GUIStyle("window");
        public GUIStyle[] customStyles = new GUIStyle[0];

        private GUIStyle FindStyle(string styleName)
        {
            foreach (GUIStyle s in new GUIStyle[] { box, label, button, toggle, textField, window })
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            foreach (GUIStyle s in customStyles)
                if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
            return null;
        }

        // A style the skin does not have is added to its custom styles (a blank skin holds no art).
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s = FindStyle(styleName);
            if (s == null)
            {
                s = new GUIStyle(styleName);
                List<GUIStyle> all = new List<GUIStyle>(customStyles);
                all.Add(s);
                customStyles = all.ToArray();
            }
            return s;
        }
    }
}
