// Part of the plain stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true, isAsset, dontDestroy;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            _name = name;
            isAsset = asset;
            _transform = new Transform();
            Attach(_transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && (ReferenceEquals(_transform.parent, null) || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform))
            {
                _transform.ReplaceBy(new RectTransform());
                return (T)(Component)_transform;
            }
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t);
            return l.ToArray();
        }

        // The active ones only.
        public T[] GetComponentsInChildren<T>()
        {
            var l = new List<T>();
            Collect(this, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> l)
        {
            if (!go.activeInHierarchy) return;
            l.AddRange(go.GetComponents<T>());
            foreach (var ch in go._transform.children) Collect(ch.gameObject, l);
        }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // A missing receiver is only written to the console as a line of text, where Unity
            // reports it through its own error log.
            if (!Engine.Send(this, methodName, t => value) && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("error: SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Compares the plain name only, so a slash path such as "Parent/Child", which Unity's
        /// GameObject.Find follows down the hierarchy, matches no object here; like Unity, inactive
        /// objects are skipped and null comes back when nothing matches.
        /// </summary>
        public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy); }
        /// <summary>
        /// For a tag that no active object carries, these give null and an empty array. Unity does
        /// the same for a defined tag but throws a UnityException when the tag is not defined in
        /// its tag manager, a check this stub lacks.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject _go;
        // engine state of a script: Awake done, Start done, OnEnable delivered, waiting for the end of a build
        internal bool awoken, started, enableCalled, pending;

        public GameObject gameObject { get { return _go; } internal set { _go = value; } }
        public Transform transform { get { return _go._transform; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }

        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _go.GetComponent(type); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return _go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; Engine.EnabledChanged(this); }
        }

        public bool isActiveAndEnabled { get { return _enabled && _go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value) { return Engine.StartCoroutine(this, methodName, value); }

        public static void print(object message) { Debug.Log(message); }
    }
}
