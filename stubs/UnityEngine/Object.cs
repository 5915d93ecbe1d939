// Part of the plain stand-in for the Unity engine: the base object, attributes, Debug, Application.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal string _name = "";

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject._name : _name; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject._name = value; else _name = value; }
        }

        internal bool IsAlive { get { return !destroyed && (!(this is Component c) || !c.gameObject.destroyed); } }

        internal Object ShallowClone() { return (Object)MemberwiseClone(); }

        internal virtual void OnCloned() { }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || !a.IsAlive, bn = ReferenceEquals(b, null) || !b.IsAlive;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, null, default); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }

        public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }

        // The scripts pass themselves (a component): its whole root object is kept.
        public static void DontDestroyOnLoad(Object target) { ((Component)target).transform.root.gameObject.dontDestroy = true; }
    }

    public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header text is dropped here; Unity's HeaderAttribute keeps it in its header field.
    /// </summary>
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
    }

    /// <summary>
    /// isEditor can be set here, unlike Unity, where it is read-only and true only when running
    /// inside the editor.
    /// </summary>
    public static class Application
    {
        /// <summary>Settable by the host (default false).</summary>
        public static bool isEditor { get; set; }
    }
}
