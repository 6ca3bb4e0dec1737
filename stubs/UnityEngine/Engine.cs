// Stand-in for the Unity engine's player loop (not Unity's code): scenes that the host registers as
// builders, the life cycle messages, frames, coroutines, invokes, destroys and instantiation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        // Every error that a script raised in a message, in a coroutine or through Debug.LogError.
        public static readonly List<string> Errors = new List<string>();
        public static string SceneName { get; private set; } = "";
        static long frame;
        public static bool QuitRequested { get; internal set; }
        internal static double time, realTime;
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static bool building, focusSent;

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        // Clears the world, the clock and the input, as a fresh start of the game.
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
            coroutines.Clear(); invokes.Clear(); destroys.Clear(); pendingKeys.Clear(); keysUp.Clear(); Errors.Clear();
            Physics2D.Clear(); Camera.Clear(); GUI.labels.Clear();
            pendingScene = null; focusSent = false; QuitRequested = false; SceneName = "";
            time = realTime = 0; frame = 0; Time.timeScale = 1f; AudioListener.pause = false;
            // The random seed is fixed at 1 on every reset, so runs repeat exactly, unlike Unity,
            // where the seed differs from one start to the next.
            Random.InitState(1);
        }

        internal static void Register(GameObject go) { Objects.Add(go); }

        // Keeps a built object and its children out of the scene as a prefab.
        public static T MakePrefab<T>(T root) where T : Object
        {
            GameObject go = root as GameObject ?? (root as Component).gameObject;
            foreach (GameObject o in Hierarchy(go)) { o.prefab = true; Objects.Remove(o); }
            return root;
        }

        public static void PressKey(KeyCode key) { pendingKeys.Add(key); }

        // Builds the scene registered under this name at once, then wakes its objects.
        public static bool LoadScene(string name)
        {
            // Destroys the old objects and builds and wakes the new scene before returning,
            // whereas Unity's SceneManager.LoadScene finishes only in the next frame. RequestScene
            // gives the deferred kind, loaded at the end of Step.
            if (!Registered(name)) return false;
            foreach (GameObject go in Objects.ToArray()) if (!go.transform.root.gameObject.kept) DestroyNow(go);
            Physics2D.Clear(); Camera.Clear();
            SceneName = name;
            building = true;
            try { scenes[name](); } finally { building = false; }
            foreach (GameObject go in Objects.ToArray()) Wake(go);
            return true;
        }

        internal static void RequestScene(string name)
        {
            if (Registered(name)) pendingScene = name;
        }

        static bool Registered(string name)
        {
            if (scenes.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene is registered under that name");
            return false;
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>
        /// Every frame lasts exactly 0.02 seconds and runs FixedUpdate at most once, unlike Unity,
        /// where frame length varies and FixedUpdate can run zero or several times in one frame.
        /// </summary>
        public static void Step()
        {
            frame++;
            // Keys given through PressKey appear in keysUp for the next frame only; there is no
            // held state as with real input devices.
            keysUp.Clear(); keysUp.UnionWith(pendingKeys); pendingKeys.Clear();
            realTime += FrameTime;
            time += FrameTime * Time.timeScale;
            foreach (MonoBehaviour mb in Behaviours(false))
                if (!mb.started) { mb.started = true; Send(mb, "Start"); }
            if (!focusSent)
            {
                focusSent = true;
                // Focus is sent as true once, on the first frame, to the behaviours alive then.
                // Unlike Unity, focus is never sent as false, since focus cannot change here.
                foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnApplicationFocus", true);
            }
            if (Time.timeScale > 0f)
            {
                foreach (MonoBehaviour mb in Behaviours()) Send(mb, "FixedUpdate");
                Physics2D.Step();
            }
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, "Update");
            RunCoroutines();
            foreach (Animator a in Live<Animator>()) a.Step(Time.deltaTime);
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, "LateUpdate");
            GUI.labels.Clear();
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnGUI");
            Camera.UpdateVisibility();
            foreach (var d in destroys.ToArray())
                if (d.at <= time + 1e-6) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // Enabled components of active objects that are not about to be destroyed, in creation order.
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (GameObject go in Objects.ToArray())
            {
                if (go.destroyed || go.pendingDestroy || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is T t && (!(c is Behaviour b) || b.isEnabled)) list.Add(t);
            }
            return list;
        }

        // Behaviours due a message now: started ones, or for the Start pass, those not yet started.
        static IEnumerable<MonoBehaviour> Behaviours(bool started = true)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.awoken && (mb.started || !started) && !mb.destroyed && mb.isEnabled && mb.go.activeInHierarchy && !mb.go.pendingDestroy)
                    yield return mb;
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == args) { found = m; break; }
            return methods[key] = found;
        }

        // Calls a message by name, private ones included; an exception is printed and play goes on.
        internal static bool Send(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null) return false;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, mb.GetType().Name + "." + name); }
            return true;
        }

        internal static bool SendToObject(GameObject go, string name, params object[] args)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) received |= Send(mb, name, args);
            return received;
        }

        static void Report(Exception e, string where)
        {
            Debug.LogError(e.GetType().Name + " in " + where + ": " + e.Message);
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Console.WriteLine("error: " + message);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject o in Hierarchy(child.gameObject)) yield return o;
        }

        // Awake, then OnEnable, for each component of each active object not yet woken.
        static void Wake(GameObject root)
        {
            foreach (GameObject go in new List<GameObject>(Hierarchy(root))) WakeObject(go);
        }

        static void WakeObject(GameObject go)
        {
            if (go.destroyed || go.prefab || !go.activeInHierarchy || go.awoken) return;
            go.awoken = true;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.isEnabled && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static T AddComponent<T>(GameObject go, T c) where T : Component
        {
            go.Attach(c);
            // Outside a scene build, Awake and OnEnable run inside AddComponent, as in Unity.
            // During a build they wait until the builder finishes, so fields set just after
            // AddComponent are already in place.
            if (c is MonoBehaviour mb && !building && go.activeInHierarchy && !go.prefab) { go.awoken = true; Awake(mb); }
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value) return;
            var wasActive = new List<GameObject>();
            foreach (GameObject o in Hierarchy(go)) if (o.activeInHierarchy) wasActive.Add(o);
            go.active = value;
            if (building || go.prefab) return;
            if (value)
            {
                foreach (GameObject o in Hierarchy(go))
                    if (o.activeInHierarchy && !wasActive.Contains(o)) { if (o.awoken) Enable(o, true); else WakeObject(o); }
            }
            else foreach (GameObject o in wasActive) Enable(o, false);
        }

        static void Enable(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.awoken) continue;
                if (!on) StopCoroutines(mb);
                if (mb.isEnabled) Send(mb, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building || mb.go == null || mb.go.prefab || !mb.go.activeInHierarchy) return;
            if (!mb.awoken) { Awake(mb); return; }
            Send(mb, mb.isEnabled ? "OnEnable" : "OnDisable");
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string name, bool withArg, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name, withArg ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started: " + mb.GetType().Name + " has no such coroutine taking "
                    + (withArg ? "one argument" : "no argument"));
                return null;
            }
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + name + "' couldn't be started because " + mb.name + " is inactive");
                return null;
            }
            var c = new Coroutine { owner = mb, name = name };
            try { c.routine = (IEnumerator)m.Invoke(mb, withArg ? new[] { arg } : new object[0]); }
            catch (Exception e) { Report(e.InnerException ?? e, mb.GetType().Name + "." + name); return null; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e, c.owner.GetType().Name + "." + c.name); more = false; }
            if (!more) { c.done = true; return; }
            c.readyFrame = frame + 1;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        internal static void StopCoroutine(MonoBehaviour mb, string name)
        {
            foreach (Coroutine c in coroutines) if (c.owner == mb && c.name == name) c.done = true;
        }

        internal static void Invoke(MonoBehaviour mb, string name, float delay) { invokes.Add((mb, name, time + delay)); }

        static void RunCoroutines()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.at > time + 1e-6) continue;
                invokes.Remove(inv);
                if (!Send(inv.owner, inv.name)) Debug.LogError("Trying to Invoke method " + inv.name + " that doesn't exist");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
                if (frame >= c.readyFrame && time + 1e-6 >= c.resumeAt) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            if (delay <= 0f && obj is GameObject go) go.pendingDestroy = true;
            destroys.Add((obj, time + delay));
        }

        /// <summary>
        /// Sends OnDisable but never OnDestroy, unlike Unity, which calls OnDestroy on each
        /// destroyed script whose object had been active.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is MonoBehaviour mb && mb.awoken && mb.isEnabled && comp.go.activeInHierarchy) Send(mb, "OnDisable");
                comp.go.components.Remove(comp);
                Kill(comp);
                return;
            }
            GameObject root = obj as GameObject ?? ((Component)obj).gameObject;
            var all = new List<GameObject>(Hierarchy(root));
            foreach (GameObject go in all)
                if (go.activeInHierarchy && !go.prefab)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && mb.isEnabled) Send(mb, "OnDisable");
            root.transform.SetParent(null);
            foreach (GameObject go in all)
            {
                go.destroyed = true;
                foreach (Component c in go.components) Kill(c);
                Objects.Remove(go);
            }
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            StopCoroutines(c);
        }

        static void StopCoroutines(Component owner)
        {
            foreach (Coroutine r in coroutines) if (r.owner == owner) r.done = true;
        }

        // A live copy of the original's hierarchy: public and [SerializeField] fields of the scripts
        // and the state of the engine's components are copied, references into the hierarchy point
        // at the copies.
        internal static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (!building) Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            go.transform.SetParent(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in src.transform) CopyObjects(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool engineType = src.GetType().Assembly == typeof(Engine).Assembly;
            if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engineType || Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                case IDictionary dict:
                    var newDict = (IDictionary)Activator.CreateInstance(value.GetType());
                    foreach (DictionaryEntry e in dict) newDict[e.Key] = e.Value;
                    return newDict;
            }
            Type t = value.GetType();
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (Serialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
