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
        public static float deltaTime { get { return Engine.inFixed ? fixedDeltaTime : Engine.FrameTime * timeScale; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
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
        internal string methodName;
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
        public static bool Verbose = true;

        internal static double time, unscaledTime, fixedAcc;
        internal static int frame;
        internal static bool inFixed;
        internal static string pendingScene, sceneName = "";
        internal static int sceneLoads;
        static int building;
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly List<Component> pendingBuild = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, double due, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        const double Eps = 1e-5;

        /// <summary>Every live GameObject (not destroyed, not a prefab asset), in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return world.Where(g => !g.destroyed && !g.isAsset).ToList(); } }

        static List<T> Live<T>() where T : Component
        {
            var l = new List<T>();
            foreach (var g in world) if (!g.destroyed && !g.isAsset) foreach (var c in g.components) if (c is T t && !c.destroyed) l.Add(t);
            return l;
        }

        internal static void Register(GameObject go) { world.Add(go); }

        // ---- build scopes and the lifecycle ----

        public static void BeginBuild() { building++; }

        public static void EndBuild()
        {
            if (building == 0 || --building > 0) return;
            var list = pendingBuild.ToList();
            pendingBuild.Clear();
            foreach (var c in list) c.pending = false;
            list = list.Where(c => c.IsAlive && !c.gameObject.isAsset && c.gameObject.activeInHierarchy).ToList();
            foreach (var c in list) if (!c.awoken && c.IsAlive && c.gameObject.activeInHierarchy) { c.awoken = true; Call(c, "Awake"); }
            foreach (var c in list) if (c.IsAlive && c.gameObject.activeInHierarchy) Enable(c);
        }

        internal static bool Skip(Component c) { return c.pending || c.gameObject.isAsset || !c.IsAlive; }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) { c.pending = true; pendingBuild.Add(c); return; }
            if (!c.gameObject.activeInHierarchy) return;
            c.awoken = true;
            Call(c, "Awake");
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
            if (go.isAsset || !go.IsAlive) return;
            foreach (var c in Tree(go, nowActive))
            {
                if (Skip(c)) continue;
                if (nowActive)
                {
                    if (!c.gameObject.activeInHierarchy) continue;
                    if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
                    if (c.IsAlive && c.gameObject.activeInHierarchy) Enable(c);
                }
                else
                {
                    Disable(c);
                    if (c is MonoBehaviour m) StopCoroutines(m, x => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (ReferenceEquals(b.gameObject, null) || Skip(b) || !b.awoken || !b.gameObject.activeInHierarchy) return;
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
                if (!g.destroyed && !g.isAsset && ReferenceEquals(g._transform._parent, null) && !g.dontDestroy) DestroyNow(g);
            sceneName = name;
            sceneLoads++;
            if (Verbose) Console.WriteLine("scene: " + name);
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
            time = unscaledTime = fixedAcc = 0;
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
            unscaledTime += FrameTime;
            time += FrameTime * Time.timeScale;
            if (pendingScene != null) LoadPending();

            var scripts = Live<MonoBehaviour>();
            foreach (var m in scripts)
                if (!Skip(m) && m.awoken && !m.started && m.enabled && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }

            fixedAcc += FrameTime * Time.timeScale;
            while (fixedAcc >= Time.fixedDeltaTime - Eps && Time.fixedDeltaTime > 0)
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
            StepTriggers();
            foreach (var m in Live<MonoBehaviour>()) if (Running(m)) Call(m, "LateUpdate");
            StepDestroy();
            world.RemoveAll(g => g.destroyed);
        }

        static bool Running(MonoBehaviour m) { return !Skip(m) && m.started && m.enabled && m.gameObject.activeInHierarchy; }

        // ---- reflection calls ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // The instance method `name` with `args` parameters (-1: the one-parameter one if any, else none),
        // declared on the runtime type or a script base class, private ones too.
        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var mi)) return mi;
            // args < 0: the most derived declaration, with no parameter or one.
            for (var t = type; t != null && t.Assembly != typeof(Engine).Assembly && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (args < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == args))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[(type, name, args)] = mi;
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            var at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (string.IsNullOrEmpty(at) ? "" : " " + at));
        }

        internal static bool Call(Component target, string name)
        {
            var mi = Method(target.GetType(), name, 0);
            if (mi == null) return false;
            Invoke(target, mi, null);
            return true;
        }

        internal static void Invoke(Component target, MethodInfo mi, object[] args)
        {
            try
            {
                var r = mi.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour m) StartCoroutine(m, e, mi.Name);
            }
            catch (Exception e) { Report(e); }
        }

        internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed) continue;
                    var mi = Method(c.GetType(), name, -1);
                    if (mi == null) continue;
                    received = true;
                    object[] args = null;
                    if (mi.GetParameters().Length == 1)
                    {
                        var p = mi.GetParameters()[0].ParameterType;
                        object v = value;
                        if (v != null && !p.IsInstanceOfType(v)) v = Convert.ChangeType(v, p);
                        if (v == null && p.IsValueType) v = Activator.CreateInstance(p);
                        args = new[] { v };
                    }
                    Invoke(c, mi, args);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.WriteLine("error: SendMessage " + name + " has no receiver!");
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour m, string name, float delay, float rate)
        {
            invokes.Add((m, name, time + delay, rate));
        }

        internal static void CancelInvoke(MonoBehaviour m, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, m) && (name == null || i.name == name));
        }

        internal static bool IsInvoking(MonoBehaviour m, string name)
        {
            return invokes.Any(i => ReferenceEquals(i.owner, m) && (name == null || i.name == name));
        }

        static void StepInvokes()
        {
            invokes.RemoveAll(i => !i.owner.IsAlive);
            var due = invokes.Where(i => i.due <= time + Eps).OrderBy(i => i.due).ToList();
            foreach (var i in due)
            {
                int k = invokes.IndexOf(i);
                if (k < 0) continue; // cancelled meanwhile
                if (i.rate >= 0) invokes[k] = (i.owner, i.name, i.due + Math.Max(i.rate, FrameTime), i.rate);
                else invokes.RemoveAt(k);
                if (!i.owner.IsAlive) continue;
                var mi = Method(i.owner.GetType(), i.name, 0);
                if (mi == null) Console.WriteLine("error: Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                else Invoke(i.owner, mi, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!m.gameObject.activeInHierarchy)
            {
                Console.WriteLine("error: Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, routine = routine, methodName = name };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour m, string name, object value, bool hasValue)
        {
            var mi = Method(m.GetType(), name, hasValue ? 1 : 0) ?? Method(m.GetType(), name, -1);
            if (mi == null) { Console.WriteLine("error: Coroutine '" + name + "' couldn't be started!"); return null; }
            object[] args = mi.GetParameters().Length == 1 ? new[] { value } : null;
            IEnumerator e;
            try { e = (IEnumerator)mi.Invoke(m, args); }
            catch (Exception ex) { Report(ex); return null; }
            return StartCoroutine(m, e, name);
        }

        internal static void StopCoroutines(MonoBehaviour m, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.ToArray())
                if (ReferenceEquals(c.owner, m) && which(c)) { c.done = true; coroutines.Remove(c); }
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
            else if (c.wait is IEnumerator inner) c.wait = StartCoroutine(c.owner, inner, null);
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
                    case Coroutine inner: ready = inner.done; break;
                    case AsyncOperation op: ready = op.isDone; break;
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
            if ((obj as GameObject ?? (obj as Component)?.gameObject)?.isAsset == true)
            {
                Console.WriteLine("error: Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (obj is GameObject go)
            {
                var all = Tree(go, false);
                foreach (var c in all) if (!c.destroyed && !c.pending) Disable(c);
                foreach (var c in all) if (!c.destroyed && c.awoken && !c.pending && !c.gameObject.isAsset) Call(c, "OnDestroy");
                if (!ReferenceEquals(go._transform._parent, null)) go._transform._parent.children.Remove(go._transform);
                foreach (var c in all) { c.destroyed = true; c.gameObject.destroyed = true; }
            }
            else if (obj is Transform) Console.WriteLine("error: Destroying the transform component is not permitted.");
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
            var cols = Live<Collider>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            var boxes = cols.Select(c => c.Box()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    if (!cols[i].isTrigger && !cols[j].isTrigger) continue;
                    var a = boxes[i]; var b = boxes[j];
                    if (a.min.x > b.max.x || b.min.x > a.max.x || a.min.y > b.max.y || b.min.y > a.max.y || a.min.z > b.max.z || b.min.z > a.max.z) continue;
                    now.Add((cols[i], cols[j]));
                }
            foreach (var p in now)
                if (!touching.Contains(p))
                {
                    if (p.Item1.IsAlive) Send(p.Item1.gameObject, "OnTriggerEnter", p.Item2, true, SendMessageOptions.DontRequireReceiver);
                    if (p.Item2.IsAlive) Send(p.Item2.gameObject, "OnTriggerEnter", p.Item1, true, SendMessageOptions.DontRequireReceiver);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool placed, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.ShallowClone();
                copy.destroyed = false;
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
            if (placed) { t.position = position.Value; t.rotation = rotation.Value; }
            else if (ReferenceEquals(parent, null)) { t.localPosition = st.position; t.localRotation = st.rotation; }
            foreach (var (src, dst) in pairs) if (!(dst is Transform)) CopyFields(src, dst, map);
            foreach (var (src, dst) in pairs) if (!(dst is Transform)) dst.OnCloned();
            var all = pairs.Select(p => p.dst).ToList();
            if (building > 0) foreach (var c in all) { c.pending = true; pendingBuild.Add(c); }
            else
                foreach (var c in all)
                    if (!(c is Transform) && c.IsAlive && c.gameObject.activeInHierarchy)
                    {
                        if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
                        if (c.IsAlive && c.gameObject.activeInHierarchy) Enable(c);
                    }
            return original is GameObject ? go : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, _activeSelf = src._activeSelf };
            map[src] = go;
            if (src._transform is RectTransform srt)
            {
                var rt = new RectTransform { sizeDelta = srt.sizeDelta };
                go._transform.ReplaceBy(rt);
            }
            var t = go._transform;
            t.localPosition = src._transform.localPosition;
            t.localRotation = src._transform.localRotation;
            t.localScale = src._transform.localScale;
            map[src._transform] = t;
            pairs.Add((src._transform, t));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)c.ShallowClone();
                d.destroyed = false; d.awoken = d.started = d.enableCalled = d.pending = false;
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

        // Inner references point to the copy; arrays, lists and [Serializable] data are copied as Unity's serialiser does.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate) return v;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                if (!type.GetElementType().IsPrimitive)
                    for (int i = 0; i < na.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(Remap(e, map));
                return nl;
            }
            bool bcl = type.Assembly == typeof(object).Assembly;
            if (type.IsValueType ? !bcl && type.Assembly != typeof(Engine).Assembly : !bcl && type.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = memberwise.Invoke(v, null);
                if (!type.IsValueType) map[v] = copy;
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
