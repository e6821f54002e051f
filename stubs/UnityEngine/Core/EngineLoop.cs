// Stand-in for the engine (UnityEngine): the player loop the host drives (EngineLoop), Time, the script lifecycle
// (Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnGUI/OnDisable/OnDestroy called by reflection, private methods
// included), coroutines and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_time, s_unscaled, s_fixedTime;
        internal static float s_dt, s_scale = 1f;
        internal static bool s_inFixed;

        public static float time { get { return (float)(s_inFixed ? s_fixedTime : s_time); } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_dt; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get { return s_scale; } set { s_scale = Math.Max(0f, value); } }
        /// <summary>
        /// Unity's realtimeSinceStartup follows the wall clock; here it is the sum of the unscaled
        /// dt given to EngineLoop.Step, so it does not move between steps.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_unscaled; } }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody> s_bodies = new List<Rigidbody>();
        internal static readonly List<Collider> s_colliders = new List<Collider>();
        internal static readonly List<Camera> s_cameras = new List<Camera>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int s_suspend;
        internal static bool s_inStep;
        static int s_frame;

        public static float FrameTime { get; } = 1f / 30f;
        public static int FrameCount { get { return s_frame; } }

        public static void Step() { Step(FrameTime); }

        public static void Step(float dt)
        {
            bool outer = !s_inStep;
            s_inStep = true;
            try
            {
                s_frame++;
                Time.s_dt = dt * Time.s_scale;
                Time.s_unscaled += dt; Time.s_time += Time.s_dt;
                Input.HostNextFrame();
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                    if (mb.m_live && !mb.m_started && !mb.m_destroyed) { mb.m_started = true; Call(mb, "Start"); }
                float fdt = Time.fixedDeltaTime;
                // Unity caps each frame's catch-up with Time.maximumDeltaTime, a third of a second
                // by default; this loop has no cap, so Step(1f) with the 0.02 s fixed step runs 50
                // FixedUpdate passes.
                while (Time.s_fixedTime + fdt <= Time.s_time + 1e-6)
                {
                    Time.s_fixedTime += fdt;
                    Time.s_inFixed = true;
                    try { Pass("FixedUpdate"); Physics.Simulate(fdt); }
                    finally { Time.s_inFixed = false; }
                }
                Pass("Update");
                foreach (Coroutine c in s_coroutines.ToArray())
                    if (!c.m_done && c.m_child == null && !c.m_eof && c.m_frame < s_frame && Time.s_time + 1e-5 >= c.m_until) Advance(c);
                DG.Tweening.DOTween.HostUpdate(Time.s_dt, dt);
                Pass("LateUpdate");
                // Unity calls OnGUI several times per frame, once per GUI event such as Layout and
                // Repaint; this pass calls it once.
                Pass("OnGUI");
                foreach (Coroutine c in s_coroutines.ToArray())
                    if (!c.m_done && c.m_eof) { c.m_eof = false; Advance(c); }
                s_coroutines.RemoveAll(c => c.m_done);
                foreach (var kv in s_pendingDestroy.ToArray())
                    if (kv.Value <= Time.s_time + 1e-6) { s_pendingDestroy.Remove(kv); DestroyNow(kv.Key); }
            }
            finally { if (outer) s_inStep = false; }
            if (outer) SceneManager.FlushPending();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            for (double t = 0; ; t += FrameTime)
            {
                if (cond()) return true;
                if (t >= maxSeconds - 1e-6) return false;
                Step();
            }
        }

        /// <summary>Host: sends OnApplicationPause(paused) to every active script.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_awoken && !mb.m_destroyed && mb.m_go.activeInHierarchy) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Tests: destroys every object and clears scenes, time, input, tweens and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
            s_objects.Clear(); s_behaviours.Clear(); s_bodies.Clear(); s_colliders.Clear(); s_cameras.Clear();
            s_coroutines.Clear(); s_pendingDestroy.Clear(); s_suspend = 0; s_frame = 0;
            Time.s_time = Time.s_unscaled = Time.s_fixedTime = 0; Time.s_dt = 0; Time.s_scale = 1f; Time.fixedDeltaTime = 0.02f;
            Input.HostReset();
            Physics.HostReset();
            SceneManager.HostReset();
            DG.Tweening.DOTween.KillAll();
            PlayerPrefs.HostReset();
            EventSystems.EventSystem.HostPointerOverUI = false;
        }

        // ---- registry and lifecycle ----
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) s_behaviours.Add(mb);
            else if (c is Rigidbody rb) s_bodies.Add(rb);
            else if (c is Collider col) s_colliders.Add(col);
            else if (c is Camera cam) s_cameras.Add(cam);
        }

        internal static void Refresh(Component c)
        {
            if (s_suspend > 0 || c.m_destroyed || !(c is MonoBehaviour mb)) return;
            bool act = mb.m_go.activeInHierarchy;
            if (act && !mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); act = mb.m_go.activeInHierarchy; }
            bool live = act && mb.m_enabled && !mb.m_destroyed;
            if (live != mb.m_live) { mb.m_live = live; Call(mb, live ? "OnEnable" : "OnDisable"); }
            if (!act) StopAll(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            if (s_suspend > 0 || go.m_destroyed) return;
            foreach (Component c in go.m_comps.ToArray()) Refresh(c);
            foreach (Transform ch in go.transform.m_children.ToArray()) RefreshTree(ch.m_go);
        }

        static void Pass(string method)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
                if (mb.m_live && mb.m_started && !mb.m_destroyed) Call(mb, method);
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            lock (s_methods)
            {
                if (s_methods.TryGetValue(key, out var m)) return m;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == argc) { m = mi; break; }
                return s_methods[key] = m;
            }
        }

        /// <summary>Calls a message method if the script has one; exceptions are logged and the loop goes on, as in the engine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(mb, args.Length == 0 ? null : args);
                // Unity runs only some messages, such as Start and collision messages, as
                // coroutines when they return IEnumerator; here any called message that returns
                // one is started as a coroutine while its object is active.
                if (r is IEnumerator e && mb.m_go.activeInHierarchy) StartCo(mb, e, null);
            }
            catch (TargetInvocationException ex) { Console.Error.WriteLine(mb.GetType().Name + "." + name + ": " + ex.InnerException); }
            return true;
        }

        /// <summary>SendMessage (and physics messages): every script on an active object with that method (1 or 0
        /// parameters), enabled or not.</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;
            foreach (Component c in go.m_comps.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_destroyed) continue;
                any |= Call(mb, name, value) || Call(mb, name);
            }
            return any;
        }

        // ---- coroutines ----
        internal static Coroutine StartCo(MonoBehaviour owner, IEnumerator routine, Coroutine waiter)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine, m_waiter = waiter };
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            if (c.m_done) return;
            object cur;
            try
            {
                if (!c.m_routine.MoveNext()) { Finish(c); return; }
                cur = c.m_routine.Current;
            }
            catch (Exception ex) { Console.Error.WriteLine("Coroutine of " + c.m_owner.GetType().Name + ": " + ex); Finish(c); return; }
            c.m_frame = s_frame; c.m_until = 0; c.m_eof = false; c.m_child = null;
            if (cur is WaitForSeconds w) c.m_until = Time.s_time + w.m_Seconds;
            else if (cur is WaitForEndOfFrame) c.m_eof = true;
            else if (cur is Coroutine sub) { if (!sub.m_done) { c.m_child = sub; sub.m_waiter = c; } }
            else if (cur is IEnumerator e) { c.m_child = new Coroutine(); Coroutine n = StartCo(c.m_owner, e, c); if (n.m_done) c.m_child = null; else c.m_child = n; }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            Coroutine w = c.m_waiter;
            if (w != null && !w.m_done && w.m_child == c) { w.m_child = null; Advance(w); }
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in s_coroutines) if (c.m_owner == (object)mb) c.m_done = true;
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            s_pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Gather(go.transform, all);
                foreach (GameObject g in all)
                    foreach (Component c in g.m_comps.ToArray())
                        if (c is MonoBehaviour mb && mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_comps.ToArray())
                        if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) { StopAll(mb); Call(mb, "OnDestroy"); }
                Transform t = go.transform;
                if (t.m_parent != null) { t.m_parent.m_children.Remove(t); t.m_parent = null; }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_comps) Unregister(c);
                    g.m_destroyed = true;
                    s_objects.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) { Console.Error.WriteLine("Can't destroy Transform component of '" + comp.m_go.m_name + "'."); return; }
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_live) { mb.m_live = false; Call(mb, "OnDisable"); }
                    StopAll(mb);
                    if (mb.m_awoken) Call(mb, "OnDestroy");
                }
                comp.m_go.m_comps.Remove(comp);
                Unregister(comp);
            }
            else obj.m_destroyed = true;
        }

        static void Gather(Transform t, List<GameObject> all)
        {
            all.Add(t.m_go);
            foreach (Transform c in t.m_children) Gather(c, all);
        }

        static void Unregister(Component c)
        {
            c.m_destroyed = true;
            if (c is MonoBehaviour mb) { s_behaviours.Remove(mb); StopAll(mb); }
            else if (c is Rigidbody rb) s_bodies.Remove(rb);
            else if (c is Collider col) s_colliders.Remove(col);
            else if (c is Camera cam) s_cameras.Remove(cam);
        }
    }
}
