// Engine stand-in: UnityEngine.Input and KeyCode (values set by the host through Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape = 27, Space = 32, E = 101, Q = 113, UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        internal static Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Dictionary<string, bool> s_ButtonsHeld = new Dictionary<string, bool>();
        static HashSet<string> s_ButtonsNow = new HashSet<string>(), s_ButtonsPrev = new HashSet<string>();
        internal static HashSet<KeyCode> s_KeysPending = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysNow = new HashSet<KeyCode>(), s_KeysPrev = new HashSet<KeyCode>();
        internal static int s_TouchCount;

        internal static void NewFrame()
        {
            s_ButtonsPrev = s_ButtonsNow;
            s_ButtonsNow = new HashSet<string>();
            foreach (var b in s_ButtonsHeld) if (b.Value) s_ButtonsNow.Add(b.Key);
            s_KeysPrev = s_KeysNow;
            s_KeysNow = s_KeysPending;
            s_KeysPending = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_Axes.Clear();
            s_ButtonsHeld.Clear();
            s_ButtonsNow.Clear();
            s_ButtonsPrev.Clear();
            s_KeysPending.Clear();
            s_KeysNow.Clear();
            s_KeysPrev.Clear();
            s_TouchCount = 0;
        }

        /// <summary>
        /// An axis name that was never set gives 0 in this stub, while Unity throws an
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsNow.Contains(buttonName) && !s_ButtonsPrev.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return s_KeysNow.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysNow.Contains(key) && !s_KeysPrev.Contains(key); }
        public static int touchCount { get { return s_TouchCount; } }
    }
}
