// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUILayoutUtility, GUIUtility,
// GUIContent): draws nothing; texts, buttons and sliders go through GUIRecorder, groups keep their
// offsets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;

        public GUIContent() { text = string.Empty; }
        public GUIContent(string text) : this() { this.text = text; }
        public GUIContent(Texture image) : this() { this.image = image; }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        private static GUISkin _skin;
        private static GUISkin _defaultSkin;
        private static Stack<Vector2> _clips = new Stack<Vector2>();
        private static Vector2 _offset;

        public static bool enabled = true;
        public static Color color = Color.white;
        public static int depth;

        public static GUISkin skin
        {
            get
            {
                if (_skin != null) return _skin;
                if (_defaultSkin == null) _defaultSkin = new GUISkin();
                return _defaultSkin;
            }
            set { _skin = value; }
        }

        // Groups, areas, scroll views and windows move the origin of what is inside them, and the event's mouse position with it.
        internal static void PushClip(Rect r) { _clips.Push(_offset); _offset = new Vector2(_offset.x + r.x, _offset.y + r.y); Event.current.mousePosition -= new Vector2(r.x, r.y); }
        internal static void PopClip() { if (_clips.Count > 0) { Event.current.mousePosition += _offset - _clips.Peek(); _offset = _clips.Pop(); } }
        // Each frame's GUI starts from the default state.
        internal static void ResetState()
        {
            _clips.Clear();
            _offset = Vector2.zero;
            _skin = null;
            enabled = true;
            color = Color.white;
        }
        internal static Vector2 Offset { get { return _offset; } }

        internal static string TextOf(GUIContent content) { return content == null ? string.Empty : content.text; }

        public static void Label(Rect position, string text) { GUIRecorder.Label(text); }
        public static void Label(Rect position, Texture image) { }
        public static void Label(Rect position, string text, GUIStyle style) { GUIRecorder.Label(text); }
        public static void Label(Rect position, Texture image, GUIStyle style) { }

        public static void DrawTexture(Rect position, Texture image) { }

        // A button (GUI's or GUILayout's) is clicked only while the GUI is enabled; a toggle is a button that flips its value.
        internal static bool DoButton(string text) { return GUIRecorder.Button(text) && enabled; }
        internal static bool DoToggle(bool value, string text) { return DoButton(text) ? !value : value; }

        public static bool Button(Rect position, string text) { return DoButton(text); }
        public static bool Button(Rect position, Texture image) { return DoButton(string.Empty); }
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(text); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(string.Empty); }

        public static bool Toggle(Rect position, bool value, Texture image) { return DoToggle(value, string.Empty); }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return DoToggle(value, text); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return GUIRecorder.Slider(value, leftValue, rightValue); }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return GUIRecorder.Slider(value, leftValue, rightValue); }

        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return GUIRecorder.TextField(text, maxLength, true); }

        /// <summary>
        /// Ignored, so no control ever gets keyboard focus here. Unity names the next control and
        /// moves focus to the named one.
        /// </summary>
        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }

        public static void BeginGroup(Rect position) { PushClip(position); }
        public static void BeginGroup(Rect position, GUIStyle style) { PushClip(position); }
        public static void EndGroup() { PopClip(); }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            PushClip(new Rect(position.x - scrollPosition.x, position.y - scrollPosition.y, viewRect.width, viewRect.height));
            // Returned unchanged. Unity returns the position as moved by the user's dragging or
            // scrolling.
            return scrollPosition;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            GUIRecorder.Label(text);
            PushClip(clientRect);
            try { func(id); }
            finally { PopClip(); }
            return clientRect;
        }

        public static void BringWindowToFront(int windowID) { }
    }

    public sealed class GUILayoutOption
    {
        internal enum Kind { Width, Height, MinHeight }
        internal Kind kind;
        internal float value;
        internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
        public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(GUILayoutOption.Kind.MinHeight, minHeight); }

        // The layout places nothing: a control's rect is at the origin, sized by its options or its content.
        private static void Place(GUIContent content, GUIStyle style, GUILayoutOption[] options)
        {
            Vector2 size = (style ?? GUI.skin.label).CalcSize(content);
            if (options != null)
                foreach (GUILayoutOption o in options)
                {
                    if (o == null) continue;
                    if (o.kind == GUILayoutOption.Kind.Width) size.x = o.value;
                    else if (o.kind == GUILayoutOption.Kind.Height) size.y = o.value;
                    else if (size.y < o.value) size.y = o.value;
                }
            // Every control's rect starts at the origin. Unity's GetLastRect gives the position
            // the control was laid out at.
            GUILayoutUtility.lastRect = new Rect(0, 0, size.x, size.y);
        }

        public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), null, options); }
        public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), null, options); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
        public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
        public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(content, style, options);
            GUIRecorder.Label(GUI.TextOf(content));
        }

        public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), null, options); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
        public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image), style, options); }
        public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(content, style, options);
            return GUI.DoButton(GUI.TextOf(content));
        }

        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return Toggle(value, new GUIContent(text), style, options); }
        public static bool Toggle(bool value, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(content, style, options);
            return GUI.DoToggle(value, GUI.TextOf(content));
        }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            Place(new GUIContent(), null, options);
            return GUIRecorder.Slider(value, leftValue, rightValue);
        }

        public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options)
        {
            Place(new GUIContent(text), style, options);
            return GUIRecorder.TextField(text, maxLength, false);
        }

        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
        public static void EndVertical() { }

        public static void BeginArea(Rect screenRect) { GUI.PushClip(screenRect); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { GUI.PushClip(screenRect); }
        public static void EndArea() { GUI.PopClip(); }
    }

    public class GUILayoutUtility
    {
        internal static Rect lastRect;

        public static Rect GetLastRect() { return lastRect; }

        public static Rect GetRect(float width, float height)
        {
            lastRect = new Rect(0, 0, width, height);
            return lastRect;
        }
    }

    public class GUIUtility
    {
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return guiPoint + GUI.Offset; }
    }
}
