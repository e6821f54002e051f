// Stand-in for the engine (UnityEngine): Input — mouse (button 0), one touch and keys, all set by the host
// (HostMouse/HostTouch/HostClearTouch/HostKeyDown); edges are computed at the next EngineLoop.Step and last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public struct Touch
    {
        /// <summary>
        /// Never set, so it always reads 0, whereas Unity gives each finger its own id.
        /// </summary>
        public int fingerId { get; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static Vector3 s_mouse, s_hostMouse;
        static bool s_hostHeld, s_held, s_down, s_up;
        static bool s_hostTouchSet, s_hasTouch;
        static Vector2 s_hostTouchPos;
        static TouchPhase s_hostPhase;
        static Touch s_touch;
        static readonly HashSet<KeyCode> s_hostKeys = new HashSet<KeyCode>(), s_keys = new HashSet<KeyCode>();

        // ---- host ----
        public static void HostMouse(Vector3 screenPos, bool held) { s_hostMouse = screenPos; s_hostHeld = held; }
        public static void HostTouch(Vector2 pos, TouchPhase phase) { s_hostTouchPos = pos; s_hostPhase = phase; s_hostTouchSet = true; }
        public static void HostClearTouch() { s_hostTouchSet = false; s_hasTouch = false; }
        public static void HostKeyDown(KeyCode key) { s_hostKeys.Add(key); }

        internal static void HostNextFrame()
        {
            s_mouse = s_hostMouse;
            s_down = s_hostHeld && !s_held; s_up = !s_hostHeld && s_held; s_held = s_hostHeld;
            s_keys.Clear(); s_keys.UnionWith(s_hostKeys); s_hostKeys.Clear();
            if (s_hostTouchSet)
            {
                s_touch = new Touch { position = s_hostTouchPos, phase = s_hostPhase };
                s_hasTouch = true; s_hostTouchSet = false;
            }
            else if (s_hasTouch)
            {
                // A finger the host did not move this frame stays down (Stationary); an ended touch goes away.
                if (s_touch.phase == TouchPhase.Ended) s_hasTouch = false;
                else s_touch.phase = TouchPhase.Stationary;
            }
        }

        internal static void HostReset()
        {
            s_mouse = s_hostMouse = Vector3.zero;
            s_hostHeld = s_held = s_down = s_up = s_hostTouchSet = s_hasTouch = false;
            s_hostKeys.Clear(); s_keys.Clear();
        }

        // ---- game side ----
        public static Vector3 mousePosition { get { return s_mouse; } }
        /// <summary>
        /// Only button 0 is tracked, and any other button always reads false here, while Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
        public static int touchCount { get { return s_hasTouch ? 1 : 0; } }
        public static Touch[] touches { get { return s_hasTouch ? new[] { s_touch } : new Touch[0]; } }
        public static Touch GetTouch(int index)
        {
            if (!s_hasTouch || index != 0) throw new ArgumentException("Index out of bounds.");
            return s_touch;
        }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }
    }
}
