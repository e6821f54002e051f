// Stand-in for the engine (UnityEngine.SceneManagement): scenes are builders the host registers (RegisterScene);
// LoadScene runs the builder (objects it creates belong to that scene), Single mode first destroys the loaded scenes'
// objects except DontDestroyOnLoad ones; sceneLoaded is raised after. A load asked for by a script during a frame
// happens when that frame ends; one asked for while a builder runs (a scene's Awake), at the end of the next frame,
// after the new scene's Starts, as the engine defers it.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_handle;
        internal Scene(int handle) { m_handle = handle; }
        public string name { get { return SceneManager.NameOf(m_handle); } }
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();
        internal static readonly List<int> s_loaded = new List<int>();
        static readonly Stack<int> s_building = new Stack<int>();
        // (scene, mode, first frame whose end may load it)
        static readonly List<(string name, LoadSceneMode mode, int frame)> s_pending = new List<(string, LoadSceneMode, int)>();
        static int s_active, s_next = 1;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: the builder that creates a scene's objects.</summary>
        public static void RegisterScene(string name, Action builder) { s_builders[name] = builder; }

        public static Scene GetActiveScene() { EnsureDefault(); return new Scene(s_active); }
        public static bool SetActiveScene(Scene scene) { if (!s_loaded.Contains(scene.m_handle)) return false; s_active = scene.m_handle; return true; }
        public static Scene GetSceneByName(string name)
        {
            foreach (int h in s_loaded) if (s_names[h] == name) return new Scene(h);
            return new Scene(0);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!s_builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered by the host.");
            // asked for by a scene being built (its Awake): loaded at the end of the next frame, after that scene's Starts
            if (EngineLoop.s_inStep || s_building.Count > 0) { s_pending.Add((sceneName, mode, EngineLoop.FrameCount + (s_building.Count > 0 ? 1 : 0))); return; }
            Load(sceneName, mode);
            FlushPending();
        }

        static void Load(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in EngineLoop.s_objects.ToArray())
                    if (go.transform.m_parent == null && go.m_scene != DontDestroyHandle && !go.m_destroyed) EngineLoop.DestroyNow(go);
                s_loaded.Clear();
            }
            int h = s_next++;
            s_names[h] = sceneName;
            s_loaded.Add(h);
            if (mode == LoadSceneMode.Single || s_active == 0) s_active = h;
            s_building.Push(h);
            try { s_builders[sceneName](); }
            finally { s_building.Pop(); }
            sceneLoaded?.Invoke(new Scene(h), mode);
        }

        internal static void FlushPending()
        {
            while (s_pending.Count > 0 && !EngineLoop.s_inStep && s_building.Count == 0 && s_pending[0].frame <= EngineLoop.FrameCount)
            {
                var p = s_pending[0];
                s_pending.RemoveAt(0);
                Load(p.name, p.mode);
            }
        }

        // Scene a new object belongs to: the one being built, else the active scene.
        internal static int CreationHandle { get { if (s_building.Count > 0) return s_building.Peek(); EnsureDefault(); return s_active; } }
        static void EnsureDefault()
        {
            if (s_active != 0) return;
            s_active = s_next++;
            s_names[s_active] = "";
            s_loaded.Add(s_active);
        }
        internal static string NameOf(int h) { return h == DontDestroyHandle ? "DontDestroyOnLoad" : s_names.TryGetValue(h, out var n) ? n : null; }

        internal static void HostReset()
        {
            s_loaded.Clear(); s_names.Clear(); s_building.Clear(); s_pending.Clear();
            s_active = 0; sceneLoaded = null;
        }
    }
}
