// Stand-in for the Unity engine's player loop (host API, not in the engine's API): the registry of live
// objects, the messages sent by reflection (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable,
// OnDestroy, the mouse messages, SendMessage), coroutines, destruction (after the updates and at the end of the
// frame) and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Builds the root objects of the named scene (set by the host).</summary>
        public static Action<string> SceneBuilder;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested;

        /// <summary>Frames run so far.</summary>
        public static int FrameCount { get; private set; }

        private static List<GameObject> s_Objects = new List<GameObject>();
        private static List<Object> s_ToDestroy = new List<Object>();
        private static HashSet<Object> s_Dying = new HashSet<Object>();
        private static List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static bool s_InEndOfFrame;
        private static GameObject s_MouseTarget;
        private static Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        /// <summary>Runs one frame: pending Start, mouse messages, Update, coroutines, LateUpdate, destruction,
        /// OnGUI (recorded), end-of-frame coroutines, destruction, then a requested level load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!Runs(mb) || mb.m_Started) continue;
                mb.m_Started = true;
                IEnumerator routine = CallMessage(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, null);
            }
            DispatchMouse();
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            DestroyPending();

            Vector2 guiMouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
            // OnGUI gets Repaint and key events only. Unity also sends a Layout event before each
            // of them, so code that checks for EventType.Layout never runs here.
            Event.current = new Event { type = EventType.Repaint, mousePosition = guiMouse };
            GUIRecorder.BeginFrame();
            CallAll("OnGUI");
            GUIRecorder.EndFrame();
            foreach (Event e in Input.KeyEvents())
            {
                e.mousePosition = guiMouse;
                Event.current = e;
                CallAll("OnGUI");
            }
            Event.current = new Event { mousePosition = guiMouse };

            RunCoroutines(true);
            DestroyPending();
            if (LoadPendingLevel()) DestroyPending();
            Input.EndFrame();
        }

        private static void DestroyPending()
        {
            while (s_ToDestroy.Count > 0)
            {
                Object[] list = s_ToDestroy.ToArray();
                s_ToDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        /// <summary>Destroys every live object and clears all state (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_ToDestroy.Clear();
            s_Dying.Clear();
            s_Coroutines.Clear();
            s_MouseTarget = null;
            FrameCount = 0;
            QuitRequested = false;
            Application.s_Levels.Clear();
            Application.s_LoadedLevelName = null;
            Application.s_PendingLevel = null;
            Application.s_PendingAsync.Clear();
            Resources.s_Loaded.Clear();
            Random.s_Random = new System.Random(0);
            Input.Reset();
            Event.current = new Event();
            GUIRecorder.BeginFrame();
            GUIRecorder.EndFrame();
        }

        // ---- registry ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects() { return s_Objects; }

        /// <summary>The components of the active objects, in the order of creation (the registry must not
        /// change while they are gone through).</summary>
        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (GameObject go in s_Objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (!c.m_Destroyed) yield return c;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in ActiveComponents())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) list.Add(mb);
            }
            return list;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && mb.m_GameObject.activeInHierarchy;
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (Runs(mb) && mb.m_Started) CallMessage(mb, message);
        }

        // ---- life ----

        /// <summary>Awake, then OnEnable, for a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (c.m_Awoken) return;
            c.m_Awoken = true;
            CallMessage(c, "Awake");
            Behaviour b = c as Behaviour;
            if (b != null && b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) CallMessage(b, "OnEnable");
        }

        /// <summary>The object has become active: its components (and its active children's) wake or are enabled.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                if (!c.m_Awoken) Wake(c);
                else if (c is Behaviour && ((Behaviour)c).m_Enabled) CallMessage(c, "OnEnable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Activate(child.m_GameObject);
        }

        /// <summary>The object is about to become inactive: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !c.m_Awoken) continue;
                if (c is Behaviour && ((Behaviour)c).m_Enabled) CallMessage(c, "OnDisable");
                StopCoroutines(c, null);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Deactivate(child.m_GameObject);
        }

        internal static void DestroyLater(Object o)
        {
            if (!s_ToDestroy.Contains(o)) s_ToDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed || !s_Dying.Add(o)) return;
            GameObject go = o as GameObject;
            Component c = o as Component;
            if (go != null)
            {
                Transform t = go.transform;
                if (go.activeInHierarchy)
                    foreach (Component part in go.m_Components.ToArray())
                        if (part.m_Awoken && part is Behaviour && ((Behaviour)part).m_Enabled) CallMessage(part, "OnDisable");
                foreach (Transform child in t.m_Children.ToArray()) DestroyNow(child.m_GameObject);
                foreach (Component part in go.m_Components.ToArray())
                {
                    if (part.m_Awoken) CallMessage(part, "OnDestroy");
                    part.m_Destroyed = true;
                    StopCoroutines(part, null);
                }
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                s_Objects.Remove(go);
            }
            else if (c != null)
            {
                // A Transform is silently left in place. Unity logs an error when asked to destroy
                // one.
                if (c is Transform) { s_Dying.Remove(o); return; }
                if (c.m_Awoken && c.m_GameObject.activeInHierarchy && c is Behaviour && ((Behaviour)c).m_Enabled) CallMessage(c, "OnDisable");
                if (c.m_Awoken) CallMessage(c, "OnDestroy");
                c.m_GameObject.m_Components.Remove(c);
                StopCoroutines(c, null);
            }
            o.m_Destroyed = true;
            s_Dying.Remove(o);
        }

        private static bool LoadPendingLevel()
        {
            string level = Application.s_PendingLevel;
            AsyncOperation op = null;
            if (level == null)
            {
                op = Application.s_PendingAsync.Find(a => a.allowSceneActivation);
                if (op == null) return false;
                level = op.m_Level;
                Application.s_PendingAsync.Remove(op);
                op.m_IsDone = true;
            }
            Application.s_PendingLevel = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            if (!Application.s_Levels.Contains(level)) Application.s_Levels.Add(level);
            Application.s_LoadedLevelName = level;
            if (SceneBuilder != null) SceneBuilder(level);
            return true;
        }

        // ---- messages ----

        /// <summary>The method of this name (private ones and base classes' too) callable with argCount (0 or 1)
        /// arguments; with one, a method without parameters when none takes it. Looked up once per type and name.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
                byName[name] = found = new MethodInfo[] { Callable(list, 0), Callable(list, 1) ?? Callable(list, 0) };
            }
            return found[argCount];
        }

        private static MethodInfo Callable(List<MethodInfo> methods, int argCount)
        {
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                int required = 0;
                foreach (ParameterInfo p in ps) if (!p.IsOptional) required++;
                if (argCount >= required && argCount <= ps.Length) return m;
            }
            return null;
        }

        /// <summary>The value as first argument (when given), default values for the rest.</summary>
        internal static object[] Arguments(MethodInfo m, bool hasValue, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                if (i == 0 && hasValue) args[i] = value;
                else if (ps[i].IsOptional) args[i] = ps[i].DefaultValue;
                else args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            }
            return args;
        }

        /// <summary>Calls a script's message; a thrown exception is printed, as the engine's console does.</summary>
        internal static object CallMessage(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return null;
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            return m == null ? null : Invoke(m, c, Arguments(m, false, null));
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                LogException(e);
            }
            return null;
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine("[log] exception: " + e);
        }

        /// <summary>Calls the method on every script of the object.</summary>
        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = FindMethod(c.GetType(), name, hasValue ? 1 : 0);
                if (m == null) continue;
                received = true;
                Invoke(m, c, Arguments(m, hasValue, value));
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // The host's click goes to the nearest collider under the mouse: OnMouseDown when pressed,
        // OnMouseDrag while held, OnMouseUp when released (and OnMouseUpAsButton when still over it).
        private static void DispatchMouse()
        {
            // Only press, drag and release messages are sent. Unity also sends OnMouseEnter,
            // OnMouseOver and OnMouseExit as the pointer moves over colliders.
            bool down = Input.GetMouseButtonDown(0), held = Input.GetMouseButton(0), up = Input.GetMouseButtonUp(0);
            if (!down && !held && !up) return;
            Collider under = ColliderUnderMouse();
            if (down)
            {
                s_MouseTarget = under != null ? under.m_GameObject : null;
                if (s_MouseTarget != null) SendMessage(s_MouseTarget, "OnMouseDown", null, false, false);
            }
            else if (held && s_MouseTarget != null)
                SendMessage(s_MouseTarget, "OnMouseDrag", null, false, false);
            if (up && s_MouseTarget != null)
            {
                GameObject target = s_MouseTarget;
                s_MouseTarget = null;
                SendMessage(target, "OnMouseUp", null, false, false);
                if (under != null && under.m_GameObject == target) SendMessage(target, "OnMouseUpAsButton", null, false, false);
            }
        }

        private static Collider ColliderUnderMouse()
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            Collider best = null;
            float bestDistance = 0, bestArea = 0;
            foreach (Component c in ActiveComponents())
            {
                Collider col = c as Collider;
                RaycastHit hit;
                if (col == null || !col.enabled || !col.Raycast(ray, out hit, Mathf.Infinity)) continue;
                float area = col.bounds.size.x * col.bounds.size.z;
                if (best == null || hit.distance < bestDistance || (hit.distance == bestDistance && area < bestArea))
                {
                    best = col;
                    bestDistance = hit.distance;
                    bestArea = area;
                }
            }
            return best;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            if (routine == null) { co.m_Done = true; return co; }
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Stops the owner's coroutines started by this method name (all of them when null).</summary>
        internal static void StopCoroutines(Component owner, string methodName)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, owner) && (methodName == null || co.m_MethodName == methodName)) co.m_Done = true;
        }

        // Runs the coroutine up to its next yield and notes what it waits for.
        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more || co.m_Done) { co.m_Done = true; return; }

            object y = co.m_Routine.Current;
            co.m_ReadyFrame = FrameCount + 1;
            co.m_ReadyTime = 0;
            co.m_AtEndOfFrame = false;
            co.m_WaitCoroutine = null;
            co.m_WaitOperation = null;
            if (y is WaitForSeconds)
                co.m_ReadyTime = Time.Now + ((WaitForSeconds)y).m_Seconds - 1e-4;
            else if (y is WaitForEndOfFrame)
            {
                co.m_AtEndOfFrame = true;
                co.m_ReadyFrame = s_InEndOfFrame ? FrameCount + 1 : FrameCount;
            }
            else if (y is Coroutine)
                co.m_WaitCoroutine = (Coroutine)y;
            else if (y is IEnumerator)
                co.m_WaitCoroutine = StartCoroutine(co.m_Owner, (IEnumerator)y, null);
            else if (y is AsyncOperation)
                co.m_WaitOperation = (AsyncOperation)y;
        }

        // After Update: the coroutines waiting for a frame, a time, another coroutine or a level load;
        // at the end of the frame: those waiting for it.
        private static void RunCoroutines(bool endOfFrame)
        {
            s_InEndOfFrame = endOfFrame;
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                if (co.m_AtEndOfFrame != endOfFrame || co.m_ReadyFrame > FrameCount) continue;
                if (!endOfFrame && (Time.Now < co.m_ReadyTime
                    || (co.m_WaitCoroutine != null && !co.m_WaitCoroutine.m_Done)
                    || (co.m_WaitOperation != null && !co.m_WaitOperation.m_IsDone))) continue;
                Step(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
            s_InEndOfFrame = false;
        }
    }
}
