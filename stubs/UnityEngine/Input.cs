// Part of the plain stand-in for the Unity engine: touch and key input, fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>Host extra: the touches seen from now on, until changed.</summary>
        public static void SetTouches(params Touch[] touches) { current = (Touch[])touches.Clone(); }

        /// <summary>Host extra: holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

        internal static void Clear() { current = new Touch[0]; keys.Clear(); }
    }
}
