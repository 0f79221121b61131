// Stand-in for the game engine: the host's part. The members marked "stand-in only" do not exist in the engine;
// a host program (the Player example) or a test uses them to run frames, set input, register assets and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // ---- stand-in only ----
        public static float FrameTime = 0.02f;
        public static string[] Scenes = new string[0];
        public static string StreamingAssetsPath = "StreamingAssets";
        public static string PersistentDataPath = "PersistentData";
        public static event Action Frame;
        public static event Action<string> SceneLoaded;

        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) { Step(); if (quitRequested) return; } }
        public static void SetKey(KeyCode key, bool held) { SetHeld(key, held); }
        public static void SetButton(string name, bool held) { SetHeld(name, held); }
        public static void SetMouseButton(int button, bool held) { SetHeld(KeyCode.Mouse0 + button, held); }
        public static void SetAxis(string name, float value) { Input.axes[name] = value; }
        static void SetHeld(object input, bool held) { if (held) Input.held.Add(input); else Input.held.Remove(input); }
        public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
        public static GameObject NewPrefab(string path)
        {
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
            assets[path] = go;
            return go;
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); invokes.Clear(); coroutines.Clear(); destroyQueue.Clear(); assets.Clear();
            pending = null; pendingOp = null; quitRequested = false; SceneLoaded = null;
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = Time.unscaledTime = Time.realtimeSinceStartup = levelLoadTime = fixedAccumulator = 0f;
            Time.frameCount = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Input.held.Clear(); Input.last.Clear(); Input.down.Clear(); Input.up.Clear(); Input.axes.Clear(); Input.mousePosition = Vector3.zero;
            Application.loadedLevel = 0; Application.loadedLevelName = Scenes.Length > 0 ? Scenes[0] : "";
            PlayerPrefs.Forget();
            Physics.Reset();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.Latch();
            foreach (var mb in Behaviours().Where(b => !b.started)) { mb.started = true; Message(mb, "Start", null); }
            float frameDelta = Time.deltaTime;
            fixedAccumulator += frameDelta;
            while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in Behaviours().Where(b => b.started)) Message(mb, "FixedUpdate", null);
                Physics.Step();
            }
            Time.deltaTime = frameDelta;
            foreach (var mb in Behaviours().Where(b => b.started)) Message(mb, "Update", null);
            foreach (var inv in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.repeat >= 0f) inv.due += Math.Max(inv.repeat, FrameTime); else invokes.Remove(inv);
                if (inv.target == null) { invokes.Remove(inv); continue; }
                Call(inv.target, inv.method, null, true);
            }
            RunCoroutines(false);
            if (Frame != null) Frame();
            foreach (var go in SceneObjects().Where(g => g.activeInHierarchy))
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && (!(c is Behaviour) || ((Behaviour)c).enabled)) c.OnEngineFrame();
            foreach (var mb in Behaviours().Where(b => b.started)) Message(mb, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            // Application.Quit ends the frame loop by destroying every object, those kept across loads too.
            if (quitRequested) foreach (var go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
            if (pending != null && pendingOp.allowSceneActivation) LoadNow();
        }

        // ---- engine internals ----
        internal class Invocation { public MonoBehaviour target; public string method; public float due, repeat; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
        internal static float levelLoadTime;
        internal static bool quitRequested;
        static float fixedAccumulator;
        static string pending;
        static int pendingIndex;
        static AsyncOperation pendingOp;

        internal static List<GameObject> SceneObjects() { return objects.Where(g => g.inScene).ToList(); }
        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => b.awoken && b.enabled).ToList();
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            MethodInfo[] found;
            var key = type.FullName + ":" + name;
            if (methodCache.TryGetValue(key, out found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methodCache[key] = list.ToArray();
        }

        // Calls a script method by name; a method that returns IEnumerator is started as a coroutine when startCoroutine is set.
        internal static object Call(MonoBehaviour mb, string name, object value, bool startCoroutine = false)
        {
            var methods = Methods(mb.GetType(), name);
            var m = methods.FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1) &&
                (value == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(value))) ?? methods.FirstOrDefault();
            if (m == null) return null;
            var ps = m.GetParameters();
            object result = null;
            try
            {
                result = m.Invoke(mb, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            if (startCoroutine && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, name);
            return result;
        }
        internal static void Call(MonoBehaviour mb, string name) { Message(mb, name, null); }
        static void Message(MonoBehaviour mb, string name, object value)
        {
            if (!mb.destroyed && Methods(mb.GetType(), name).Length > 0) Call(mb, name, value, true);
        }
        internal static bool Send(GameObject go, string name, object value)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
                if (!mb.destroyed && Methods(mb.GetType(), name).Length > 0) { any = true; Call(mb, name, value, true); }
            return any;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }
        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(e); moved = false; c.stack.Clear(); }
                if (!moved)
                {
                    if (c.stack.Count > 0) c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); }
                    continue;
                }
                var y = top.Current;
                c.endOfFrame = y is WaitForEndOfFrame;
                c.ready = null;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                // Yielded values other than IEnumerator, WaitForSeconds, Coroutine and
                // AsyncOperation leave ready null, so the routine resumes after the next Update
                // pass. A WaitForFixedUpdate therefore resumes there too, unlike the engine, which
                // resumes it after the next FixedUpdate.
                if (y is WaitForSeconds) { float until = Time.time + ((WaitForSeconds)y).seconds; c.ready = () => Time.time >= until; }
                else if (y is Coroutine) { var other = (Coroutine)y; c.ready = () => other.done; }
                else if (y is AsyncOperation) { var op = (AsyncOperation)y; c.ready = () => op.isDone; }
                return;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame || (!endOfFrame && c.lastFrame >= Time.frameCount)) continue;
                if (c.owner == null) { coroutines.Remove(c); continue; }
                if (c.ready == null || c.ready()) Advance(c);
            }
        }

        // The objects of go's subtree that are active in the scene, to compare before and after a change.
        internal static HashSet<GameObject> ActiveSet(GameObject go)
        {
            var set = new HashSet<GameObject>();
            if (go.inScene) Collect(go, set);
            return set;
        }
        static void Collect(GameObject go, HashSet<GameObject> set)
        {
            if (!go.activeInHierarchy) return;
            set.Add(go);
            foreach (var t in go.transform.children) Collect(t.gameObject, set);
        }
        internal static void ActivationChanged(HashSet<GameObject> before, GameObject go)
        {
            var after = ActiveSet(go);
            foreach (var g in before.Where(g => !after.Contains(g)))
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    StopCoroutines(c => c.owner == mb);
                    if (mb.awoken && mb.enabled) Message(mb, "OnDisable", null);
                }
            foreach (var g in Hierarchy(go).Where(g => after.Contains(g) && !before.Contains(g))) Activate(g);
        }
        internal static void Entered(GameObject go) { ActivationChanged(new HashSet<GameObject>(), go); }
        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var t in go.transform.Children()) foreach (var g in Hierarchy(t.gameObject)) yield return g;
        }
        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList()) Added(c);
        }
        internal static void Added(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            var mb = c as MonoBehaviour;
            if (mb == null) { c.OnEngineAwake(); return; }
            if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake", null); }
            if (mb.enabled && !mb.destroyed) Message(mb, "OnEnable", null);
        }

        internal static void QueueDestroy(Object obj, float due) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, due)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                bool active = go.activeInHierarchy && go.inScene;
                foreach (var g in Hierarchy(go).Reverse().ToList())
                {
                    foreach (var c in g.components.ToList()) DestroyComponent(c, active);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            if (comp == null) { obj.destroyed = true; return; }
            // Destroying a Transform is ignored here without any message; the engine logs an error
            // and also keeps the component.
            if (comp is Transform) return;
            DestroyComponent(comp, comp.gameObject.activeInHierarchy && comp.gameObject.inScene);
            comp.gameObject.components.Remove(comp);
        }
        static void DestroyComponent(Component c, bool active)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(x => x.owner == mb);
                invokes.RemoveAll(i => i.target == mb);
                if (mb.awoken && mb.enabled && active) Message(mb, "OnDisable", null);
                if (mb.awoken) Message(mb, "OnDestroy", null);
            }
            c.destroyed = true;
        }

        internal static AsyncOperation RequestLoad(int index, string name = null)
        {
            var op = new AsyncOperation();
            if (index < 0 || index >= Scenes.Length)
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            pending = Scenes[index]; pendingIndex = index; pendingOp = op;
            return op;
        }
        static void LoadNow()
        {
            var op = pendingOp;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad)) DestroyNow(go);
            Application.loadedLevel = pendingIndex;
            Application.loadedLevelName = pending;
            levelLoadTime = Time.time;
            pending = null; pendingOp = null;
            op.isDone = true;
            Debug.Log("[Host] loaded scene " + Application.loadedLevelName);
            // Only the SceneLoaded event is raised here and scripts get no OnLevelWasLoaded
            // message, while the engine sends that message to scripts after a load.
            if (SceneLoaded != null) SceneLoaded(Application.loadedLevelName);
        }

        // Instantiate: copies the hierarchy and the components' fields; references into the copied hierarchy point at the copies.
        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var go = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (go == null) return original.ShallowCopy();
            var map = new Dictionary<object, object>();
            var copy = CloneTree(go, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            var t = copy.transform;
            // The position and rotation are set as local values even when a parent is given. The
            // engine takes them as world space, so under a moved or rotated parent the clone lands
            // in a different place than it would in the engine.
            t.localPosition = position ?? go.transform.localPosition;
            t.localRotation = rotation ?? go.transform.localRotation;
            copy.isAsset = false;
            copy.name += "(Clone)";
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            if (copy.inScene) Entered(copy);
            return (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = go;
            if (src.transform.GetType() != typeof(Transform)) go.AddComponent(src.transform.GetType());
            CopyFields(src.transform, go.transform, map);
            map[src.transform] = go.transform;
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = go;
                go.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children)
            {
                var cg = CloneTree(child.gameObject, map);
                cg.isAsset = false;
                cg.transform.parentTransform = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly || f.DeclaringType.Assembly.GetName().Name == "Plugins";
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map, engine));
                }
        }
        // The engine's serializer never leaves a script's serialized array, list, string or [Serializable] class field null,
        // inside nested [Serializable] classes too.
        internal static void FillSerialized(object c, int depth = 0)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly || depth > 7) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(object) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    var v = f.GetValue(c);
                    if (v == null)
                    {
                        if (ft.IsArray && Serializable(ft)) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft == typeof(string)) f.SetValue(c, "");
                        else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && Serializable(ft) && ft.GetConstructor(Type.EmptyTypes) != null && !ft.IsAbstract)
                            f.SetValue(c, v = Activator.CreateInstance(ft));
                    }
                    if (v != null && ft.IsClass && !ft.IsArray && !ft.IsGenericType && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && Serializable(ft))
                        FillSerialized(v, depth + 1);
                }
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            else if (t.IsGenericType) return false; // the engine serializes no generic type but List<T> (no Dictionary)
            // Any struct counts as serializable here. The engine serializes a user struct only
            // when it has the [Serializable] attribute, so a plain struct field is copied by
            // Instantiate here but left at its default in the engine.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType || t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t);
        }
        static object Remap(object value, Dictionary<object, object> map, bool engine)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            var type = value.GetType();
            if (value is Array)
            {
                var a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, engine), i);
                return a;
            }
            if (value is IList && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Remap(item, map, engine));
                return list;
            }
            if (type.IsValueType || value is Delegate) return value;
            if (value is IDictionary || type.IsGenericType && type.Namespace == "System.Collections.Generic")
                return engine ? Activator.CreateInstance(type, value) : value;
            // An object met twice is copied only once, so two fields that share one [Serializable]
            // instance still share a single copy. The engine serializes such classes inline, so
            // after Instantiate each field holds its own copy.
            if (!type.IsSerializable || map.ContainsKey(value)) return map.ContainsKey(value) ? map[value] : value;
            var copy = Activator.CreateInstance(type, true);
            map[value] = copy;
            CopyFields(value, copy, map);
            return copy;
        }
    }
}
