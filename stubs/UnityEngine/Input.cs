// Part of the plain stand-in for the Unity engine: touch input fed by the host, and keys (a phone has none).
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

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

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        // The host plays a phone: it has no keyboard, so no key is ever held.
        public static bool GetKey(KeyCode key) { return false; }

        /// <summary>Host extra: the touches seen from now on, until changed.</summary>
        public static void SetTouches(params Touch[] touches) { current = (Touch[])touches.Clone(); }

        internal static void Clear() { current = new Touch[0]; }
    }
}
