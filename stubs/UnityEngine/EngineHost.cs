// Stand-in for the Unity engine: the host side (frame loop, lifecycle messages, coroutines, Instantiate/Destroy, scene loads, rays, input, the EventSystem's drags).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int s_Frame;
        internal static double s_Time;
        private static bool s_InFrame, s_EndPhase;
        private static GameObject s_MouseTarget, s_DragTarget;
        private static bool s_Dragging;
        private static Vector3 s_PressPointer, s_LastPointer;
        private static string s_DataPath;

        /// <summary>Exceptions thrown by messages and coroutines (logged and swallowed, as Unity does).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>The last URL given to Application.OpenURL, null if none.</summary>
        public static string LastOpenedUrl { get; internal set; }
        /// <summary>Whether Application.Quit was called.</summary>
        public static bool QuitCalled { get; internal set; }

        public static string DataPath
        {
            get => s_DataPath ?? (s_DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") is string p && p != ""
                ? p : Path.Combine(Path.GetTempPath(), "GameData"));
            set => s_DataPath = value;
        }

        /// <summary>Destroys every object without messages and clears input, time, loads and sceneLoaded.</summary>
        public static void Reset(string sceneName = "SceneMainScreen")
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            SceneManager.s_Pending.Clear();
            SceneManager.ClearHandlers();
            SceneManager.s_Active = sceneName;
            Input.Clear();
            s_Frame = 0;
            s_Time = 0;
            Time.s_Delta = 0;
            // Reset always sets the screen to 1920 by 1080, whereas in Unity Screen.width and
            // Screen.height report the real window size.
            Screen.width = 1920;
            Screen.height = 1080;
            s_MouseTarget = s_DragTarget = null;
            s_Dragging = false;
            Exceptions.Clear();
            LastOpenedUrl = null;
            QuitCalled = false;
            PlayerPrefs.s_LoadedFrom = null;
        }

        public static void SetPointer(Vector3 screenPosition, bool held)
        {
            Input.s_Pointer = screenPosition;
            Input.s_Held = held;
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.s_Keys.Add(key); else Input.s_Keys.Remove(key);
        }

        public static void Frames(int count, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < count; i++) Frame(deltaTime);
        }

        /// <summary>Pending loads, Start, FixedUpdate, mouse messages, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            s_Frame++;
            s_InFrame = true;
            s_EndPhase = false;
            Time.s_Delta = deltaTime;
            s_Time += deltaTime;
            Input.NextFrame();
            try
            {
                var loads = SceneManager.s_Pending.ToArray();
                SceneManager.s_Pending.Clear();
                foreach (var (name, op) in loads)
                {
                    SceneManager.LoadScene(name);
                    op.isDone = true;
                }
                for (int pass = 0; pass < 100; pass++)
                {
                    var toStart = AllComponents().Where(c => c is Behaviour && c.m_EnabledLive && !c.m_Started).ToList();
                    if (toStart.Count == 0) break;
                    foreach (Component c in toStart)
                    {
                        if (c.m_EnabledLive && !c.m_Started && !c.m_Destroyed) { c.m_Started = true; Send(c, "Start"); }
                    }
                }
                // FixedUpdate is sent exactly once per frame, whatever deltaTime is, while Unity
                // runs it on a fixed timestep, so it may run zero or several times in one frame.
                Broadcast("FixedUpdate");
                MouseMessages();
                DragMessages();
                Broadcast("Update");
                RunCoroutines(false);
                Broadcast("LateUpdate");
                s_EndPhase = true;
                RunCoroutines(true);
                while (s_PendingDestroy.Count > 0)
                {
                    var list = s_PendingDestroy.ToArray();
                    s_PendingDestroy.Clear();
                    foreach (Object o in list) DestroyNow(o);
                }
            }
            finally
            {
                s_InFrame = false;
                s_EndPhase = false;
            }
        }

        /// <summary>Sets a field by name, private or protected, searching base classes.</summary>
        public static void SetField(object target, string name, object value) => FindField(target.GetType(), name).SetValue(target, value);
        public static T GetField<T>(object target, string name) => (T)FindField(target.GetType(), name).GetValue(target);
        private static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return f;
            }
            throw new ArgumentException("No field '" + name + "' in " + type.FullName);
        }

        /// <summary>A new object kept out of the scene, like a prefab asset.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, true);

        // ---- lifecycle ----

        internal static bool InScene(GameObject go) => !go.transform.root.m_GameObject.m_Prefab;
        internal static bool IsLive(GameObject go) => !go.m_Destroyed && go.activeInHierarchy && InScene(go);

        private static IEnumerable<Component> AllComponents() => s_Objects.ToArray().SelectMany(g => g.m_Components.ToArray());

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(Component); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            return s_Messages[(type, name)] = m;
        }

        /// <summary>Calls a message method found by name (the most derived declaration); an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(Component c, string message)
        {
            MethodInfo m = FindMessage(c.GetType(), message);
            if (m == null) return;
            try
            {
                if (m.Invoke(c, null) is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception e) { Report(e); }
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in AllComponents())
            {
                if (c.m_EnabledLive && c.m_Started && !c.m_Destroyed) Send(c, message);
            }
        }

        /// <summary>Brings the object and its children in line with their state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject go)
        {
            if (go.m_Destroyed) return;
            bool live = IsLive(go);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                live = IsLive(go);
                if (live && !c.m_Awoken)
                {
                    c.m_Awoken = true;
                    Send(c, "Awake");
                    live = IsLive(go);
                }
                bool want = live && c is Behaviour b && b.m_Enabled && !c.m_Destroyed;
                if (want && !c.m_EnabledLive) { c.m_EnabledLive = true; Send(c, "OnEnable"); }
                else if (!want && c.m_EnabledLive) { c.m_EnabledLive = false; Send(c, "OnDisable"); }
            }
            if (!IsLive(go)) StopCoroutines(c => c.m_Owner.m_GameObject == go);
            foreach (Transform child in go.transform.m_Children.ToArray()) Sync(child.m_GameObject);
        }

        internal static void DestroyLater(Object obj)
        {
            if (!Object.IsNull(obj) && !s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        /// <summary>OnDisable and OnDestroy, children too; the object then equals null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // A Transform passed here is ignored without a message, whereas Unity refuses to
            // destroy a Transform component and logs an error telling the caller to destroy the
            // game object instead.
            if (obj is GameObject go)
            {
                Kill(go);
                go.transform.m_Parent?.m_Children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Kill(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else if (!(obj is Component)) obj.m_Destroyed = true;
        }

        private static void Kill(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) Kill(c);
            foreach (Transform child in go.transform.m_Children.ToArray()) Kill(child.m_GameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            if (s_MouseTarget == go) s_MouseTarget = null;
        }

        private static void Kill(Component c)
        {
            if (c.m_Destroyed) return;
            if (c.m_EnabledLive) { c.m_EnabledLive = false; Send(c, "OnDisable"); }
            if (c.m_Awoken) Send(c, "OnDestroy");
            c.m_Destroyed = true;
            StopCoroutines(co => co.m_Owner == c);
        }

        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Prefab && !go.m_Kept) DestroyNow(go);
            }
        }

        // ---- Instantiate ----

        /// <summary>Deep copy of the hierarchy; references inside it point at the copies.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? ((Component)original).m_GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            copy.m_Name = source.m_Name + "(Clone)";
            Transform t = copy.transform, s = source.transform;
            if (parent != null && !worldPositionStays)
            {
                t.m_LocalPosition = s.m_LocalPosition;
                t.m_LocalRotation = s.m_LocalRotation;
                t.m_LocalScale = s.m_LocalScale;
            }
            else
            {
                t.m_LocalPosition = s.position;
                t.m_LocalRotation = s.rotation;
                t.m_LocalScale = s.lossyScale;
            }
            if (parent != null) t.SetParent(parent, worldPositionStays);
            copy.m_Prefab = false;
            Sync(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.m_Name, true) { m_Tag = source.m_Tag, m_ActiveSelf = source.m_ActiveSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.m_LocalPosition = source.transform.m_LocalPosition;
            copy.transform.m_LocalRotation = source.transform.m_LocalRotation;
            copy.transform.m_LocalScale = source.transform.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                cc.m_GameObject = copy;
                copy.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject cd = CopyTree(child.m_GameObject, map);
                cd.m_Prefab = false;
                cd.transform.m_Parent = copy.transform;
                copy.transform.m_Children.Add(cd.transform);
            }
            return copy;
        }

        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Every instance field is copied, private and non-serialized ones included, while
                // Unity's Instantiate carries over only serialized fields and leaves the rest at
                // their defaults.
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            to.m_Name = from.m_Name;
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object m) ? m : o;
                case Array a:
                    var r = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                    {
                        for (int i = 0; i < r.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return r;
                case Events.UnityEventBase e: return e.CloneEvent();
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                foreach (object x in (IList)v) l.Add(CopyValue(x, map));
                return l;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var d = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry kv in (IDictionary)v) d[kv.Key] = kv.Value;
                return d;
            }
            // Any other reference value, such as a plain class instance, is shared between
            // original and copy, whereas Unity's Instantiate gives a serializable class field its
            // own copy.
            return v;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!IsLive(owner.m_GameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
                co.m_Wait = y;
                co.m_WaitFrame = s_Frame;
                if (y is WaitForSeconds w) co.m_ResumeAt = s_Time + w.m_Seconds;
                // Within a frame: the end of this frame; otherwise the end of the next one.
                if (y is WaitForEndOfFrame) co.m_EofFrame = s_InFrame && !s_EndPhase ? s_Frame : s_Frame + 1;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        private static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines.Where(which).ToList()) Finish(co);
        }

        private static bool Ready(Coroutine co, bool endPhase)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endPhase && s_Frame >= co.m_EofFrame;
            if (endPhase) return false;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (s_Frame <= co.m_WaitFrame) return false;
            return !(w is WaitForSeconds) || s_Time >= co.m_ResumeAt - 1e-5;
        }

        private static void RunCoroutines(bool endPhase)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (Object.IsNull(co.m_Owner) || !IsLive(co.m_Owner.m_GameObject)) { Finish(co); continue; }
                if (Ready(co, endPhase)) Step(co);
            }
        }

        // ---- rays and pointer ----

        /// <summary>Nearest enabled BoxCollider (and BoxCollider2D when asked) of active scene objects along the ray.</summary>
        internal static Component RayTest(Ray ray, float maxDistance, bool with2D, out float distance)
        {
            Component best = null;
            distance = float.PositiveInfinity;
            Vector3 o = ray.origin, d = ray.direction;
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!IsLive(go)) continue;
                Vector3 s = go.transform.lossyScale, p = go.transform.position;
                foreach (Component c in go.m_Components)
                {
                    float t;
                    if (c is BoxCollider bc && bc.enabled)
                    {
                        // The box is axis-aligned and centred on the transform position: the
                        // collider's center offset and the object's rotation are ignored, unlike
                        // Unity's BoxCollider, which honours both.
                        Vector3 center = p, half = Vector3.Scale(bc.size, s) * 0.5f;
                        float enter = 0, exit = float.PositiveInfinity;
                        if (!Slab(o.x, d.x, center.x, half.x, ref enter, ref exit) || !Slab(o.y, d.y, center.y, half.y, ref enter, ref exit)
                            || !Slab(o.z, d.z, center.z, half.z, ref enter, ref exit) || enter > exit) continue;
                        t = enter;
                    }
                    else if (with2D && c is BoxCollider2D b2 && b2.m_EnabledLive)
                    {
                        float enter = 0, exit = float.PositiveInfinity;
                        // The 2D box is sized by the object's scale alone, ignoring the collider's
                        // size and offset, which Unity's BoxCollider2D takes into account.
                        Vector3 center = p, half = s * 0.5f;
                        if (d.z != 0)
                        {
                            float tz = (p.z - o.z) / d.z;
                            if (tz < 0) continue;
                            enter = exit = tz;
                        }
                        if (!Slab(o.x, d.x, center.x, half.x, ref enter, ref exit) || !Slab(o.y, d.y, center.y, half.y, ref enter, ref exit) || enter > exit) continue;
                        t = enter;
                    }
                    else continue;
                    if (t <= maxDistance && t < distance) { distance = t; best = c; }
                }
            }
            return best;
        }

        private static bool Slab(float o, float d, float center, float half, ref float enter, ref float exit)
        {
            half = Math.Abs(half);
            if (Math.Abs(d) < 1e-9f) return o >= center - half && o <= center + half;
            float t1 = (center - half - o) / d, t2 = (center + half - o) / d;
            enter = Math.Max(enter, Math.Min(t1, t2));
            exit = Math.Min(exit, Math.Max(t1, t2));
            return true;
        }

        /// <summary>OnMouseDown to the collider under the pointer on a press; OnMouseUp to that same object on the release.</summary>
        private static void MouseMessages()
        {
            // Only OnMouseDown and OnMouseUp are sent, whereas Unity also sends OnMouseEnter,
            // OnMouseOver, OnMouseExit, OnMouseDrag and OnMouseUpAsButton.
            if (Input.s_Down)
            {
                Camera cam = Camera.main;
                Component hit = cam == null ? null : RayTest(cam.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, true, out _);
                s_MouseTarget = hit?.m_GameObject;
                if (s_MouseTarget != null) SendToObject(s_MouseTarget, "OnMouseDown");
            }
            if (Input.s_Up && s_MouseTarget != null)
            {
                GameObject target = s_MouseTarget;
                s_MouseTarget = null;
                if (!target.m_Destroyed) SendToObject(target, "OnMouseUp");
            }
        }

        /// <summary>
        /// The EventSystem's drags, when one is live: a press picks the last live object with an enabled Graphic and a
        /// drag handler (no rects here, so a Graphic covers the screen); 10 px from the press it gets OnBeginDrag, then
        /// OnDrag with each move's delta, and OnEndDrag on the release.
        /// </summary>
        private static void DragMessages()
        {
            Vector3 p = Input.mousePosition;
            if (Input.s_Down)
            {
                s_Dragging = false;
                s_PressPointer = p;
                s_DragTarget = Object.FindObjectOfType<EventSystems.EventSystem>() == null ? null : s_Objects.LastOrDefault(g => IsLive(g)
                    && g.m_Components.Any(c => c is UI.Graphic && c.m_EnabledLive) && g.m_Components.Any(c => c is EventSystems.IDragHandler));
            }
            else if (s_DragTarget != null && !s_DragTarget.m_Destroyed)
            {
                var data = new EventSystems.PointerEventData(null) { delta = p - s_LastPointer };
                if (Input.s_Held && !s_Dragging && Vector2.Distance(p, s_PressPointer) >= 10)
                {
                    s_Dragging = true;
                    SendToHandlers<EventSystems.IBeginDragHandler>(s_DragTarget, h => h.OnBeginDrag(data));
                }
                if (Input.s_Held && s_Dragging && data.delta.magnitude > 0) SendToHandlers<EventSystems.IDragHandler>(s_DragTarget, h => h.OnDrag(data));
                if (Input.s_Up)
                {
                    if (s_Dragging) SendToHandlers<EventSystems.IEndDragHandler>(s_DragTarget, h => h.OnEndDrag(data));
                    s_DragTarget = null;
                }
            }
            s_LastPointer = p;
        }

        private static void SendToHandlers<T>(GameObject go, Action<T> call)
        {
            // Handlers are looked for only on the target object itself, while Unity's EventSystem
            // walks up the parents to find the nearest object that handles the event.
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is T h && c.m_EnabledLive && !c.m_Destroyed)
                {
                    try { call(h); }
                    catch (Exception e) { Report(e); }
                }
            }
        }

        private static void SendToObject(GameObject go, string message)
        {
            foreach (Component c in go.m_Components.ToArray()) if (c.m_EnabledLive && !c.m_Destroyed) Send(c, message);
        }
    }
}
