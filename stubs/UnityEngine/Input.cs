// Stand-in for the Unity engine's input (Input, KeyCode, Touch, TouchPhase, Event, EventType): keys,
// typed text and the mouse as the host sets them for one frame (host API below); while the mouse is held,
// one touch at the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Backspace, Return, Escape, KeypadEnter, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; }
        public TouchPhase phase { get; }
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }

        internal Touch(TouchPhase phase, Vector2 position, Vector2 deltaPosition) : this()
        {
            this.phase = phase;
            this.position = position;
            this.deltaPosition = deltaPosition;
        }
    }

    public enum EventType { MouseDown, MouseUp, MouseDrag, KeyDown, KeyUp, Repaint, Layout, keyDown = KeyDown }

    /// <summary>The GUI event being handled by OnGUI.</summary>
    public class Event
    {
        public static Event current = new Event();

        public EventType type { get; set; }
        public EventType rawType { get { return type; } }
        public char character { get; set; }
        /// <summary>In GUI coordinates (y down).</summary>
        public Vector2 mousePosition { get; set; }

        public Event() { type = EventType.Layout; }
    }

    public static class Input
    {
        // Set by the host for the next frame.
        private static HashSet<KeyCode> s_SetKeys = new HashSet<KeyCode>();
        private static string s_SetText = string.Empty;
        private static bool s_SetMouseDown;

        // The state of the current frame.
        private static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static string s_InputString = string.Empty;
        private static bool s_MouseHeld, s_MouseDown, s_MouseUp;
        private static Vector3 s_MousePosition;
        private static Touch[] s_Touches = new Touch[0];
        private static Vector3 s_TouchPosition;

        // ---- host API (not in the engine's API) ----

        /// <summary>Host API: the key goes down in the next frame (and comes up in the one after).</summary>
        public static void SetKeyDown(KeyCode key) { s_SetKeys.Add(key); }

        /// <summary>Host API: text typed in the next frame (inputString, and a KeyDown GUI event with each character and a KeyUp without it).</summary>
        public static void TypeText(string text) { s_SetText += text; }

        /// <summary>Host API: the mouse (screen point, y up) for the next frame; down = left button held.
        /// A press set for one frame is released in the frame after it: a click.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            s_SetMouseDown = down;
        }

        // ---- frame ----

        internal static void BeginFrame()
        {
            HashSet<KeyCode> before = new HashSet<KeyCode>(s_Held);
            s_Held = new HashSet<KeyCode>(s_SetKeys);
            if (s_SetMouseDown) s_Held.Add(KeyCode.Mouse0);
            s_Down = new HashSet<KeyCode>(s_Held);
            s_Down.ExceptWith(before);
            s_Up = before;
            s_Up.ExceptWith(s_Held);
            // As in the engine, a backspace gone down is '\b' in inputString, a return or enter '\n'.
            s_InputString = (s_Down.Contains(KeyCode.Backspace) ? "\b" : "") + (s_Down.Contains(KeyCode.Return) || s_Down.Contains(KeyCode.KeypadEnter) ? "\n" : "") + s_SetText;
            bool wasHeld = s_MouseHeld;
            s_MouseHeld = s_SetMouseDown;
            s_MouseDown = s_MouseHeld && !wasHeld;
            s_MouseUp = !s_MouseHeld && wasHeld;
            // The held mouse is a finger on the screen: it begins where it is pressed, then moves or stays.
            Vector3 moved = s_MousePosition - s_TouchPosition;
            s_Touches = !s_MouseHeld ? new Touch[0] : new[] { new Touch(s_MouseDown ? TouchPhase.Began
                : moved == Vector3.zero ? TouchPhase.Stationary : TouchPhase.Moved, s_MousePosition, s_MouseDown ? Vector3.zero : moved) };
            s_TouchPosition = s_MousePosition;
        }

        internal static void EndFrame()
        {
            s_SetKeys.Clear();
            s_SetText = string.Empty;
            s_SetMouseDown = false;
        }

        internal static void Reset()
        {
            EndFrame();
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear();
            s_InputString = string.Empty;
            s_MouseHeld = s_MouseDown = s_MouseUp = false;
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
        }

        /// <summary>The GUI events of this frame: KeyDown for keys gone down, KeyDown with the character then a KeyUp without it for each typed character, as the engine gives them, KeyUp for keys released.</summary>
        internal static List<Event> KeyEvents()
        {
            List<Event> events = new List<Event>();
            foreach (KeyCode k in s_Down)
                if (k != KeyCode.Mouse0) events.Add(new Event { type = EventType.KeyDown });
            foreach (char c in s_InputString)
            {
                events.Add(new Event { type = EventType.KeyDown, character = c });
                events.Add(new Event { type = EventType.KeyUp });
            }
            foreach (KeyCode k in s_Up)
                if (k != KeyCode.Mouse0) events.Add(new Event { type = EventType.KeyUp });
            return events;
        }

        // ---- engine API ----

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool anyKey { get { return s_Held.Count > 0 || s_InputString.Length > 0; } }

        public static string inputString { get { return s_InputString; } }

        public static float GetAxis(string axisName) { return 0f; }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

        public static bool multiTouchEnabled { get; set; }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return s_Touches; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }
}
