// Engine stand-in: UnityEngine.Input and KeyCode (values set by the host through Engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        PageUp = 280, PageDown = 281, F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290,
        F10 = 291, F11 = 292, F12 = 293, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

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

        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { float v = GetAxis(axisName); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
        public static bool GetButton(string buttonName) { return s_ButtonsNow.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsNow.Contains(buttonName) && !s_ButtonsPrev.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return !s_ButtonsNow.Contains(buttonName) && s_ButtonsPrev.Contains(buttonName); }
        public static bool GetKey(KeyCode key) { return s_KeysNow.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysNow.Contains(key) && !s_KeysPrev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_KeysNow.Contains(key) && s_KeysPrev.Contains(key); }
        public static int touchCount { get { return s_TouchCount; } }
    }
}
