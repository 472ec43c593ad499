// Stand-in for Unity's UnityEngine.Input and KeyCode (engine not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56,
        RightBracket = 93,
        C = 99, E = 101, I = 105, K = 107, L = 108,
        O = 111, P = 112, Q = 113, R = 114, T = 116, W = 119, Y = 121, Z = 122,
    }

    /// <summary>
    /// Keyboard only through EngineLoop.PressKey: the key is down (GetKeyDown) for exactly the next frame.
    /// </summary>
    public static class Input
    {
        private static readonly object s_Lock = new object();
        private static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        internal static void Press(KeyCode key)
        {
            lock (s_Lock) s_Pending.Add(key);
        }

        internal static void BeginFrame()
        {
            lock (s_Lock)
            {
                s_Down = new HashSet<KeyCode>(s_Pending);
                s_Pending.Clear();
            }
        }

        internal static void ResetState()
        {
            lock (s_Lock)
            {
                s_Pending.Clear();
                s_Down = new HashSet<KeyCode>();
            }
        }

        public static bool GetKeyDown(KeyCode key) { lock (s_Lock) return s_Down.Contains(key); }
    }
}
