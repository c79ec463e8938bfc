// Stand-in for the Unity player loop. Engine is the stand-in's own static class: the host and the
// tests use it to register scenes and resources, run frames and feed input. Time, SceneManager,
// AsyncOperation, Resources and PlayerPrefs are the engine's own APIs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Rigidbody> bodies = new List<Rigidbody>();
        internal static List<NavMeshAgent> agents = new List<NavMeshAgent>();
        internal static List<Animator> animators = new List<Animator>();
        internal static List<Coroutine> running = new List<Coroutine>();
        internal static List<Object> pendingDestroy = new List<Object>();
        static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        internal static AsyncOperation pendingLoad;
        internal static bool building;
        internal static float realTime;
        public static int frame { get; private set; }
        public static bool quitRequested;
        public static int errors;
        public static string sceneName { get; private set; }

        // Host and test calls.
        public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
        public static void RegisterResource(string name, Object asset) => resources[name] = asset;
        internal static Object LoadResource(string name) => resources.TryGetValue(name, out var o) ? o : null;
        public static IEnumerable<GameObject> SceneObjects => objects.Where(o => o.activeInHierarchy);
        public static IEnumerable<GameObject> AllObjects => objects.ToArray();

        // Keeps a built object out of the scene: never found, never updated, only copied.
        public static T MakePrefab<T>(T go) where T : GameObject
        {
            foreach (var t in go.transform.Hierarchy()) { t.gameObject.inScene = false; t.gameObject.isPrefab = true; objects.Remove(t.gameObject); }
            return go;
        }

        public static void SetLayerNames(string[] names) { LayerMask.names = new string[32]; names.CopyTo(LayerMask.names, 0); }
        public static void SetWalkableArea(Vector3 min, Vector3 max) => NavMesh.SetArea(min, max);
        public static void SetPointer(Vector2 screen, bool down) => Input.SetPointer(screen, down);
        public static void PressKey(string key) => Input.PressKey(key);
        public static void PressButton(string name) => Input.PressButton(name);
        public static void Scroll(float amount) => Input.Scroll(amount);
        public static void ClickGui(string label) => GUILayout.Click(label);

        // Runs an action after some real (unscaled) seconds.
        public static void After(float seconds, Action action) => timers.Add(new KeyValuePair<float, Action>(realTime + seconds, action));

        public static void Reset(string prefsPath)
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); agents.Clear(); animators.Clear();
            running.Clear(); pendingDestroy.Clear(); timers.Clear(); scenes.Clear(); resources.Clear();
            pendingLoad = null; quitRequested = false; frame = 0; realTime = 0; errors = 0;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = FrameTime;
            Input.Reset(); NavMesh.Clear(); NavMesh.obstacles.Clear(); Physics.Reset();
            PlayerPrefs.Open(prefsPath);
            Advertisements.Advertisement.SetTestResult(Advertisements.ShowResult.Failed);
        }

        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            NavMesh.Clear();
            sceneName = name;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var m in behaviours.ToArray())
                if (!m.awoken && !m.destroyed && m.gameObject.inScene && m.gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            realTime += FrameTime;
            Input.BeginFrame();
            RunStarts();
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Input.SendMouseEvents();
            Each("Update");
            foreach (var c in running.ToArray())
                if (c.done || (!(c.wait is WaitForEndOfFrame) && Due(c))) Resume(c);
            foreach (var m in behaviours.ToArray())
                foreach (var inv in m.invokes.ToArray())
                    if (inv.Value <= Time.time && !m.destroyed && m.invokes.Remove(inv) && !Call(m, inv.Key))
                        Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + inv.Key + " couldn't be called.");
            foreach (var a in animators.ToArray()) a.Advance();
            foreach (var a in agents.ToArray()) a.Move();
            Each("LateUpdate");
            Each("OnGUI");
            GUILayout.EndFrame();
            foreach (var c in running.ToArray())
                if (c.wait is WaitForEndOfFrame && c.frame <= frame) Resume(c);
            foreach (var o in pendingDestroy.ToArray())
                if (o.destroyAt <= Time.time) { pendingDestroy.Remove(o); DestroyNow(o); }
            foreach (var t in timers.ToArray())
                if (t.Key <= realTime) { timers.Remove(t); t.Value(); }
            if (pendingLoad != null) pendingLoad.Tick();
            PlayerPrefs.Flush();
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0 && !quitRequested; n--) Step();
        }

        static bool Due(Coroutine c)
        {
            if (c.wait is Coroutine inner) return inner.done;
            return c.frame < frame && (!(c.wait is WaitForSeconds) || c.resumeAt <= Time.time);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (var m in behaviours.ToArray())
                    if (!m.started && m.awoken && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
                    {
                        m.started = any = true;
                        Call(m, "Start");
                    }
                if (!any) return;
            }
        }

        static void Each(string method)
        {
            foreach (var m in behaviours.ToArray())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, method);
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m) behaviours.Add(m);
            if (c is Collider col) colliders.Add(col);
            if (c is Rigidbody rb) bodies.Add(rb);
            if (c is NavMeshAgent ag) agents.Add(ag);
            if (c is Animator an) animators.Add(an);
            if (c is NavMeshObstacle ob) NavMesh.obstacles.Add(ob);
            if (c is MonoBehaviour mb && !building && c.gameObject.inScene && c.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var t in go.transform.Hierarchy())
                foreach (var m in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!nowActive) m.StopAllCoroutines();
                    else if (!m.awoken && !building && t.gameObject.inScene && t.gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.transform.parent = null;
                foreach (var t in go.transform.Hierarchy().ToArray())
                {
                    foreach (var c in t.gameObject.components.ToArray()) Remove(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Remove(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m) { m.StopAllCoroutines(); m.invokes.Clear(); behaviours.Remove(m); }
            if (c is Collider col) colliders.Remove(col);
            if (c is Rigidbody rb) bodies.Remove(rb);
            if (c is NavMeshAgent ag) agents.Remove(ag);
            if (c is Animator an) animators.Remove(an);
            if (c is NavMeshObstacle ob) NavMesh.obstacles.Remove(ob);
        }

        internal static void Resume(Coroutine c)
        {
            if (c.done) { running.Remove(c); return; }
            if (!running.Contains(c)) running.Add(c);
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done)
            {
                c.done = true;
                running.Remove(c);
                c.owner.coroutines.Remove(c);
                return;
            }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        // Finds the methods of that name, most derived class first, private ones included.
        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue(type, out var byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (!byName.TryGetValue(name, out var found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1).ToArray();
                byName[name] = found;
            }
            return found;
        }

        internal static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            var ms = Methods(m.GetType(), name);
            if (ms.Length == 0) return false;
            var mi = ms.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms[0];
            var ps = mi.GetParameters();
            try
            {
                object r = mi.Invoke(m, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                if (r is IEnumerator routine && m.gameObject.activeInHierarchy) m.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var m in go.components.OfType<MonoBehaviour>().ToArray())
                if (!m.destroyed) any |= Call(m, name, value);
            return any;
        }

        // Instantiate: a deep copy whose references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            foreach (var t in src.transform.Hierarchy())
            {
                var g = t.gameObject;
                var copy = new GameObject(g.name, t is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
                { tag = g.tag, layer = g.layer, activeSelfValue = g.activeSelfValue };
                map[g] = copy;
                map[t] = copy.transform;
                pairs.Add(new KeyValuePair<Component, Component>(t, copy.transform));
                foreach (var c in g.components.Where(c => !(c is Transform)))
                {
                    var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                    pairs.Add(new KeyValuePair<Component, Component>(c, cc));
                }
            }
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            foreach (var t in src.transform.Hierarchy().Skip(1))
            {
                var ct = (Transform)map[t];
                var cp = (Transform)map[t.parent];
                typeof(Transform).GetField("_parent", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ct, cp);
                cp.children.Add(ct);
            }
            var root = (GameObject)map[src];
            root.name = src.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var p in pairs) if (!(p.Value is Transform)) Added(p.Value);
            return map[original];
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    bool engineOwn = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    if (!f.IsPublic && !engineOwn && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Serializable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsInterface;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            return v;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.FrameTime;
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float timeScale = 1;
    }

    public class AsyncOperation
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public float progress { get; private set; }

        // Loading takes a few frames, then waits at 0.9 until activation is allowed.
        internal void Tick()
        {
            progress = Math.Min(0.9f, progress + 0.3f);
            if (progress >= 0.9f && allowSceneActivation)
            {
                Engine.pendingLoad = null;
                progress = 1;
                Engine.LoadScene(scene);
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;
        static bool dirty;

        internal static void Open(string file)
        {
            path = file;
            values.Clear();
            dirty = false;
            if (file == null || !File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                values[p[1]] = p[0] == "i" ? int.Parse(p[2]) : (object)p[2];
            }
        }

        internal static void Flush() { if (dirty) Save(); }

        public static void Save()
        {
            dirty = false;
            if (path == null) return;
            File.WriteAllLines(path, values.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + kv.Key + "\t" + kv.Value.ToString().Replace('\t', ' ').Replace('\n', ' ')));
        }

        static void Set(string key, object v) { values[key] = v; dirty = true; }
        public static void SetInt(string key, int v) => Set(key, v);
        public static void SetString(string key, string v) => Set(key, v ?? "");
        public static int GetInt(string key, int def = 0) => values.TryGetValue(key, out var v) && v is int i ? i : def;
        public static string GetString(string key, string def = "") => values.TryGetValue(key, out var v) && v is string s ? s : def;
        public static bool HasKey(string key) => values.ContainsKey(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => LoadSceneAsync(name);

        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            Engine.pendingLoad = op;
            return op;
        }
    }
}
