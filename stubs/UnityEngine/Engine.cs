// Part of the plain stand-in for the Unity engine: the frame loop, time, coroutines, Invoke, messages and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Every frame lasts FrameTime times timeScale, so deltaTime never follows real frame
        /// length as it does in Unity; inside the fixed-rate phase it is fixedDeltaTime, as in
        /// Unity.
        /// </summary>
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
        /// <summary>
        /// Read-only here, whereas Unity lets fixedDeltaTime be set; the 0.02 matches Unity's
        /// default.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)Engine.time; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> done;
        public bool isDone { get { return done(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;      // what the routine waits for (null: the next frame)
        internal double until;     // WaitForSeconds end (scaled time)
        internal int frame;        // frame of the last yield: it resumes in a later frame
        internal Coroutine() { }
    }

    /// <summary>The host's side of the engine: the frame loop, scenes, prefabs and build scopes (see ENGINE-API.md).</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        public static Action<string> SceneBuilder;

        internal static double time, fixedAcc;
        internal static int frame;
        internal static bool inFixed;
        internal static string pendingScene, sceneName = "";
        internal static int sceneLoads;
        static int building;
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Component> pendingBuild = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const double Eps = 1e-5;

        /// <summary>Every live GameObject (not destroyed, not a prefab asset), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return world.Where(g => !g.destroyed).ToList(); } }

        // Components of the live objects (the world holds no prefab assets; a destroyed component leaves its object's list).
        static List<T> Live<T>() { return Objects.SelectMany(g => g.components).OfType<T>().ToList(); }

        internal static void Register(GameObject go) { world.Add(go); }

        // ---- build scopes and the lifecycle ----

        public static void BeginBuild() { building++; }

        public static void EndBuild()
        {
            if (--building > 0) return;
            var list = pendingBuild.ToList();
            pendingBuild.Clear();
            foreach (var c in list) c.pending = false;
            foreach (var c in list) if (!c.awoken && c.IsAlive && c.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
            foreach (var c in list) if (c.IsAlive && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static bool Skip(Component c) { return c.pending || c.gameObject.isAsset || !c.IsAlive; }

        internal static void Added(Component c)
        {
            if (building > 0) { c.pending = true; pendingBuild.Add(c); }
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        // An object becomes active: Awake (once), then OnEnable if it is still active.
        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
            if (c.IsAlive && c.gameObject.activeInHierarchy) Enable(c);
        }

        static void Enable(Component c)
        {
            if (c.enableCalled || (c is Behaviour b && !b.enabled)) return;
            c.enableCalled = true;
            Call(c, "OnEnable");
        }

        static void Disable(Component c)
        {
            if (!c.enableCalled) return;
            c.enableCalled = false;
            Call(c, "OnDisable");
        }

        static List<Component> Tree(GameObject go, bool activeOnly)
        {
            var l = new List<Component>();
            void Walk(GameObject g)
            {
                if (activeOnly && !g._activeSelf) return;
                l.AddRange(g.components);
                foreach (var t in g._transform.children.ToArray()) Walk(t.gameObject);
            }
            Walk(go);
            return l;
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in Tree(go, nowActive))
            {
                if (Skip(c)) continue;
                if (nowActive) Wake(c);
                else
                {
                    Disable(c);
                    if (c is MonoBehaviour m) StopCoroutines(m);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Skip(b) || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        // ---- scenes, prefabs, reset ----

        public static void LoadFirstScene(string name)
        {
            pendingScene = name;
            LoadPending();
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var g in world.ToList())
                if (!g.destroyed && ReferenceEquals(g._transform._parent, null) && !g.dontDestroy) DestroyNow(g);
            sceneName = name;
            sceneLoads++;
            Console.WriteLine("scene: " + name);
            BeginBuild();
            try { SceneBuilder?.Invoke(name); }
            catch (Exception e) { Report(e); }
            finally { EndBuild(); }
        }

        /// <summary>Turns a hierarchy into a prefab asset: out of the live world, never updated or awoken.</summary>
        public static void MakePrefab(GameObject go)
        {
            foreach (var c in Tree(go, false)) { c.gameObject.isAsset = true; c.pending = false; }
            world.RemoveAll(g => g.isAsset);
            pendingBuild.RemoveAll(c => c.gameObject.isAsset);
        }

        /// <summary>Destroys every live object at once and clears time, input, invokes, coroutines and the scene.</summary>
        public static void Reset()
        {
            foreach (var g in world.ToList()) if (!g.destroyed && ReferenceEquals(g._transform._parent, null)) DestroyNow(g);
            world.Clear();
            pendingBuild.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            touching.Clear();
            building = 0;
            pendingScene = null;
            sceneName = "";
            time = fixedAcc = 0;
            frame = 0;
            Time.timeScale = 1f;
            Input.Clear();
        }

        // ---- the frame ----

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            frame++;
            time += FrameTime * Time.timeScale;
            if (pendingScene != null) LoadPending();

            foreach (var m in Live<MonoBehaviour>())
                if (!Skip(m) && m.awoken && !m.started && m.enabled && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }

            fixedAcc += FrameTime * Time.timeScale;
            while (fixedAcc >= Time.fixedDeltaTime - Eps)
            {
                fixedAcc -= Time.fixedDeltaTime;
                inFixed = true;
                foreach (var m in Live<MonoBehaviour>()) if (Running(m)) Call(m, "FixedUpdate");
                inFixed = false;
                StepInvokes();  // due invokes also run in the fixed-rate phase, before Update
            }

            foreach (var m in Live<MonoBehaviour>()) if (Running(m)) Call(m, "Update");
            StepCoroutines();
            StepInvokes();
            foreach (var a in Live<Animator>()) if (!Skip(a) && a.enabled && a.gameObject.activeInHierarchy) a.Advance(Time.deltaTime);
            // Trigger contacts are checked once per rendered frame, after Update and the
            // animators, whereas Unity sends OnTriggerEnter from its physics step alongside
            // FixedUpdate.
            StepTriggers();
            foreach (var m in Live<MonoBehaviour>()) if (Running(m)) Call(m, "LateUpdate");
            StepDestroy();
            world.RemoveAll(g => g.destroyed);
        }

        static bool Running(MonoBehaviour m) { return !Skip(m) && m.started && m.enabled && m.gameObject.activeInHierarchy; }

        // ---- reflection calls ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The instance method `name` with `args` parameters (-1: none or one, the fewest), private ones too,
        // from the most derived script class that declares it.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var mi)) return mi;
            for (var t = type; t != null && t.Assembly != typeof(Engine).Assembly && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = mi;
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Unity logs the whole stack trace; here only the exception's type, its message and
            // the first stack line are printed.
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace.Split('\n')[0].Trim());
        }

        internal static void Call(Component target, string name)
        {
            var mi = Method(target.GetType(), name, 0);
            if (mi != null) Invoke(target, mi, null);
        }

        internal static void Invoke(Component target, MethodInfo mi, object[] args)
        {
            try
            {
                var r = mi.Invoke(target, args);
                if (r is IEnumerator e) StartCoroutine((MonoBehaviour)target, e);
            }
            catch (Exception e) { Report(e); }
        }

        // SendMessage and animation events: calls `name` on every script of an active object; a one-parameter
        // method gets arg(its parameter type). False when no script has the method.
        internal static bool Send(GameObject go, string name, Func<Type, object> arg)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    var mi = Method(c.GetType(), name, -1);
                    if (mi == null) continue;
                    received = true;
                    var ps = mi.GetParameters();
                    Invoke(c, mi, ps.Length == 1 ? new[] { arg(ps[0].ParameterType) } : null);
                }
            return received;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour m, string name, float delay)
        {
            invokes.Add((m, name, time + delay));
        }

        static void StepInvokes()
        {
            invokes.RemoveAll(i => !i.owner.IsAlive);
            var due = invokes.Where(i => i.due <= time + Eps).OrderBy(i => i.due).ToList();
            invokes.RemoveAll(i => i.due <= time + Eps);
            foreach (var i in due)
                if (i.owner.IsAlive) Invoke(i.owner, Method(i.owner.GetType(), i.name, 0), null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!m.gameObject.activeInHierarchy)
            {
                Console.WriteLine("error: Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, routine = routine };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        // StartCoroutine by name: the iterator method with no parameter or with the one value.
        internal static Coroutine StartCoroutine(MonoBehaviour m, string name, object value)
        {
            var mi = Method(m.GetType(), name, -1);
            return StartCoroutine(m, (IEnumerator)mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { value } : null));
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, m)) { c.done = true; coroutines.Remove(c); }
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.until = time + w.seconds;
        }

        static void StepCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner.IsAlive || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (c.frame >= frame) continue;
                bool ready;
                switch (c.wait)
                {
                    case WaitForSeconds _: ready = time >= c.until - Eps; break;
                    case AsyncOperation op: ready = op.isDone; break;
                    // Any other yielded value, a nested Coroutine included, resumes on the next
                    // frame, unlike Unity, where yielding a Coroutine waits until it finishes.
                    default: ready = true; break;
                }
                if (ready) Resume(c);
            }
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            destroyQueue.Add((obj, time + t));
        }

        static void StepDestroy()
        {
            var due = destroyQueue.Where(d => d.due <= time + Eps).ToList();
            destroyQueue.RemoveAll(d => d.due <= time + Eps);
            foreach (var d in due) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || !obj.IsAlive) return;
            if (obj is GameObject go)
            {
                var all = Tree(go, false);
                foreach (var c in all) if (!c.destroyed && !c.pending) Disable(c);
                foreach (var c in all) if (!c.destroyed && c.awoken && !c.pending) Call(c, "OnDestroy");
                if (!ReferenceEquals(go._transform._parent, null)) go._transform._parent.children.Remove(go._transform);
                foreach (var c in all) { c.destroyed = true; c.gameObject.destroyed = true; }
            }
            else if (obj is Component c)
            {
                if (!c.pending) Disable(c);
                if (c.awoken && !c.pending) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- trigger overlaps ----

        static void StepTriggers()
        {
            var cols = Live<BoxCollider>().Where(c => c.gameObject.activeInHierarchy).ToList();
            var boxes = cols.Select(c => c.Box()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // A pair counts when either collider is a trigger, with no Rigidbody needed,
                    // unlike Unity, which needs one on either object; only OnTriggerEnter is ever
                    // sent, never OnTriggerStay or OnTriggerExit.
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    var a = boxes[i]; var b = boxes[j];
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add((cols[i], cols[j]));
                }
            foreach (var p in now)
                if (!touching.Contains(p))
                {
                    if (p.Item1.IsAlive) Send(p.Item1.gameObject, "OnTriggerEnter", t => p.Item2);
                    if (p.Item2.IsAlive) Send(p.Item2.gameObject, "OnTriggerEnter", t => p.Item1);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion rotation)
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                copy.OnCloned();
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            var go = CloneTree(srcGo, map, pairs);
            go.name = srcGo.name + "(Clone)";
            var t = go._transform;
            var st = srcGo._transform;
            if (!ReferenceEquals(parent, null)) t.SetParent(parent, false);
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation; }
            else if (ReferenceEquals(parent, null)) { t.localPosition = st.position; t.localRotation = st.rotation; }
            foreach (var (src, dst) in pairs) if (!(dst is Transform)) CopyFields(src, dst, map);
            foreach (var (src, dst) in pairs) if (!(dst is Transform)) dst.OnCloned();
            foreach (var (_, c) in pairs) if (!(c is Transform) && c.IsAlive && c.gameObject.activeInHierarchy) Wake(c);
            return original is GameObject ? go : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, _activeSelf = src._activeSelf };
            map[src] = go;
            if (src._transform is RectTransform) go._transform.ReplaceBy(new RectTransform());
            var t = go._transform;
            t.localPosition = src._transform.localPosition;
            t.localRotation = src._transform.localRotation;
            t.localScale = src._transform.localScale;
            map[src._transform] = t;
            pairs.Add((src._transform, t));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                // Every field is copied, private and non-serialized ones included, unlike Unity's
                // Instantiate, which carries over only serialized fields.
                var d = (Component)c.ShallowClone();
                d.awoken = d.started = d.enableCalled = d.pending = false;
                go.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src._transform.children)
            {
                var cg = CloneTree(ch.gameObject, map, pairs);
                cg._transform._parent = t;
                t.children.Add(cg._transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = l.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(dst.GetType()))
            {
                var v = f.GetValue(src);
                var r = Remap(v, map);
                if (!ReferenceEquals(v, r)) f.SetValue(dst, r);
            }
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Inner references point to the copy; arrays and the scripts' structs and [Serializable] classes are copied as Unity's serialiser does.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                if (!type.GetElementType().IsPrimitive)
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            // Lists, dictionaries and other classes of the base library fall through and keep the
            // original's reference, so the clone shares them, unlike Unity, which copies a
            // serialized List<T> and leaves a non-serialized field at its initial value.
            bool bcl = type.Assembly == typeof(object).Assembly;
            if (type.IsValueType ? !bcl && type.Assembly != typeof(Engine).Assembly : !bcl && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = memberwise.Invoke(v, null);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var fv = f.GetValue(copy);
                        var r = Remap(fv, map);
                        if (!ReferenceEquals(fv, r)) f.SetValue(copy, r);
                    }
                return copy;
            }
            return v;
        }
    }
}
