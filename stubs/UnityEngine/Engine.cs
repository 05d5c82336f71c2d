// The engine stand-in's core (design.md): it runs frames at a fixed Time.deltaTime, calls the life-cycle
// methods by name as Unity does, runs coroutines and Invoke, destroys at the end of the frame, loads
// scenes from the start's registry and makes blank placeholders for missing scenes, prefabs and art.
// It draws nothing, plays no sound and simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static partial class Engine
    {
        /// <summary>The registry: scene name to the action that builds its roots (with Build).</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>The registry: Resources path of a prefab to the action that fills its placeholder root.</summary>
        public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>();
        /// <summary>The registry: "Type.field" of an array or list to the names of its placeholder elements.</summary>
        public static readonly Dictionary<string, string[]> Names = new Dictionary<string, string[]>();
        /// <summary>
        /// The registry: "Type.field" to the path (from a root) of the object the field refers to, where that is
        /// not a child named after the field; null leaves the field null, as a prefab's reference to a scene object is.
        /// </summary>
        public static readonly Dictionary<string, string> Links = new Dictionary<string, string>();
        /// <summary>The registry: names of objects the game itself attaches under others at run time, which Find then leaves missing.</summary>
        public static readonly HashSet<string> Attached = new HashSet<string>();
        /// <summary>Every exception thrown by the game's code inside a frame, as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        const int DefaultArrayLength = 3;
        internal static bool BuildingAsset, BuildingPlaceholder;
        static int suspended;
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes =
            new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static AsyncOperation pendingScene;
        static int pendingFrame;

        /// <summary>Called once a frame, after LateUpdate: the tweens and other stand-ins that move by frames.</summary>
        internal static event Action Frame;

        public static string ActiveScene { get; private set; } = "";

        /// <summary>Destroys every object and forgets all state, for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            doomed.Clear();
            assets.Clear();
            Errors.Clear();
            Input.down.Clear();
            pendingScene = null;
            ActiveScene = "";
            Time.time = Time.unscaledTime = 0f;
            Time.frameCount = 0;
        }

        /// <summary>Runs the game's [RuntimeInitializeOnLoadMethod]s around loading the first scene.</summary>
        public static void Start(string firstScene, Assembly game)
        {
            RunInitializers(game, RuntimeInitializeLoadType.BeforeSceneLoad);
            LoadSceneNow(firstScene);
            RunInitializers(game, RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void RunInitializers(Assembly game, RuntimeInitializeLoadType when)
        {
            foreach (Type t in game.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var a = m.GetCustomAttributesData().FirstOrDefault(d => d.AttributeType == typeof(RuntimeInitializeOnLoadMethodAttribute));
                    if (a == null) continue;
                    var type = a.ConstructorArguments.Count > 0 ? (RuntimeInitializeLoadType)a.ConstructorArguments[0].Value : RuntimeInitializeLoadType.AfterSceneLoad;
                    if (type == when) Guard(() => m.Invoke(null, null));
                }
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Step();
        }

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Time.FrameSeconds - 1e-4));

        /// <summary>The key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.down.Add(key);

        static void Step()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.unscaledTime += Time.unscaledDeltaTime;
            // A queued scene loads at the start of the first frame after the one that queued it.
            // With allowSceneActivation false, it waits at progress 0.9, as Unity's does. Unity's
            // own load can take any number of frames.
            if (pendingScene != null && pendingFrame < Time.frameCount)
            {
                AsyncOperation op = pendingScene;
                if (op.allowSceneActivation)
                {
                    pendingScene = null;
                    LoadSceneNow(op.sceneName);
                    op.isDone = true;
                    op.progress = 1f;
                }
                else
                {
                    op.progress = 0.9f;
                }
            }

            StartPending();
            // Every live behaviour gets exactly one FixedUpdate per frame, just before Update.
            // Unity runs FixedUpdate on its own fixed timestep instead, so there it may run zero
            // or several times in one frame.
            ForEachLive("FixedUpdate");
            ForEachLive("Update");
            RunInvokes();
            ResumeCoroutines(false);
            ForEachLive("LateUpdate");
            Guard(() => Frame?.Invoke());
            ResumeCoroutines(true);
            Input.down.Clear();
            foreach (var d in doomed.ToArray())
            {
                if (d.at <= Time.time)
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }
            }
        }

        static void StartPending()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.live && !mb.started && !mb.destroyed)
                    {
                        mb.started = again = true;
                        if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                    }
                }
            }
        }

        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && mb.started && !mb.destroyed) Call(mb, message);
            }
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        /// <summary>Calls a method by name as Unity sends a message, private ones included; a throw is logged.</summary>
        public static object Call(Component target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null) return null;
            object result = null;
            Guard(() => result = m.Invoke(target, args));
            return result;
        }

        /// <summary>Runs an action of the game's; a throw is logged and kept in Errors, as Unity does.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
                Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + at);
            }
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && suspended == 0 && c.gameObject.activeInHierarchy && !c.gameObject.isAsset) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (suspended > 0 || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                if (c is MonoBehaviour owner) StopCoroutines(owner, null);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active) Deactivate(child.gameObject);
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (!wasActive && now) Activate(go);
            else if (wasActive && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !mb.live)
            {
                mb.live = true;
                Call(mb, "OnEnable");
            }
            else if (!b.enabled && mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            // A Transform falls through every branch below, so destroying one does nothing and
            // logs nothing. Unity refuses to destroy a Transform and logs an error.
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live)
                    {
                        mb.live = false;
                        Call(mb, "OnDisable");
                    }
                    Forget(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (!(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Forget(mb);
            }
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            if (mb.awoken) Call(mb, "OnDestroy");
            behaviours.Remove(mb);
            StopCoroutines(mb, null);
            CancelInvoke(mb, null);
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            co.resumeAt = Time.frameCount;
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    break;
                }
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = y;
                co.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : Time.frameCount;
                return;
            }
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                object y = co.waitingOn;
                bool ready;
                if (endOfFrame) ready = y is WaitForEndOfFrame;
                else if (y is WaitForEndOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = Time.time >= co.resumeAt - 1e-5f;
                else if (y is Coroutine other) ready = other.done;
                else if (y is AsyncOperation op) ready = op.isDone;
                else if (y is CustomYieldInstruction custom) ready = !custom.keepWaiting;
                else ready = co.resumeAt < Time.frameCount;
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, object which)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner == owner && (which == null || which == co || which == co.routine))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            invokes.Add((owner, method, Time.time + time, repeat));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.repeat >= 0f) invokes.Add((i.owner, i.method, i.at + Math.Max(i.repeat, Time.deltaTime), i.repeat));
                Call(i.owner, i.method);
            }
        }

        // ---- scenes and hierarchy ----

        internal static void AddRoot(GameObject go)
        {
            if (!go.isAsset && !roots.Contains(go)) roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go) => roots.Remove(go);
        internal static int RootIndex(GameObject go) => roots.IndexOf(go);

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null && go.transform.parent == null) go.keepOnLoad = true;
        }

        internal static AsyncOperation QueueScene(string name)
        {
            pendingScene = new AsyncOperation { sceneName = name };
            pendingFrame = Time.frameCount;
            return pendingScene;
        }

        /// <summary>Unloads the old scene's roots (not the DontDestroyOnLoad ones) and builds the new one's.</summary>
        static void LoadSceneNow(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keepOnLoad) DestroyNow(go);
            }
            ActiveScene = name;
            // By this point the old scene's roots are already destroyed and the name is already
            // the ActiveScene, so an unregistered name leaves an empty scene. Unity instead logs
            // an error for a scene it cannot load and keeps the current one.
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogWarning("scene " + name + " has no registry entry: it loads empty");
                return;
            }
            var before = new HashSet<GameObject>(roots);
            suspended++;
            BuildingPlaceholder = true;
            try
            {
                Guard(build);
            }
            finally
            {
                BuildingPlaceholder = false;
                suspended--;
            }
            foreach (GameObject go in roots.ToArray())
            {
                if (!before.Contains(go)) Activate(go);
            }
        }

        /// <summary>
        /// For the registry: finds or makes the placeholder at path (from a scene root, or below under),
        /// adds the components and gives each of their null serialized fields a placeholder.
        /// </summary>
        public static GameObject Build(string path, params Type[] components) => Build(null, path, components);

        public static GameObject Build(GameObject under, string path, params Type[] components)
        {
            bool wasPlaceholder = BuildingPlaceholder;
            BuildingPlaceholder = true;
            suspended++;
            GameObject go = under;
            try
            {
                foreach (string part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
                {
                    if (go == null)
                    {
                        go = roots.FirstOrDefault(r => r.name == part && !r.destroyed) ?? new GameObject(part);
                        go.placeholder = true;
                    }
                    else
                    {
                        go = go.transform.Find(part).gameObject;
                    }
                }
                foreach (Type type in components) Fill(go.AddComponent(type), 0);
            }
            finally
            {
                suspended--;
                BuildingPlaceholder = wasPlaceholder;
            }
            if (suspended == 0) Activate(go.transform.root.gameObject);
            return go;
        }

        internal static GameObject MakeChild(Transform parent, string name)
        {
            bool asset = BuildingAsset, placeholder = BuildingPlaceholder;
            BuildingAsset = parent.gameObject.isAsset;
            BuildingPlaceholder = true;
            var go = new GameObject(name);
            BuildingAsset = asset;
            BuildingPlaceholder = placeholder;
            go.transform.SetParent(parent, false);
            return go;
        }

        internal static bool IsEngineType(Type type) => type.Assembly == typeof(Object).Assembly;

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        /// <summary>Gives each null serialized field of a game component a blank placeholder, as a scene would hold.</summary>
        static void Fill(Component c, int depth)
        {
            // A real scene leaves an unassigned reference null, but here each null serialized
            // reference of a game component gets a placeholder. Carried fills each added component
            // one level deeper, and filling stops past depth 2. So components at depths 0, 1 and 2
            // are filled, and one added at depth 3 keeps its null fields.
            if (IsEngineType(c.GetType()) || depth > 2) return;
            for (Type t = c.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A hidden field is never set in a scene, so it keeps its null.
                    if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
                    object value = f.GetValue(c);
                    Type ft = f.FieldType;
                    string key = t.Name + "." + f.Name;
                    if (Links.TryGetValue(key, out string link) && link == null) continue;
                    if (ft.IsArray && Placeable(ft.GetElementType()) && (value == null || ((Array)value).Length == 0))
                    {
                        string[] names = ElementNames(key, f.Name);
                        Array array = Array.CreateInstance(ft.GetElementType(), names.Length);
                        for (int i = 0; i < names.Length; i++) array.SetValue(Placeholder(c, ft.GetElementType(), names[i], depth), i);
                        f.SetValue(c, array);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Placeable(ft.GetGenericArguments()[0])
                             && (value == null || ((IList)value).Count == 0))
                    {
                        var list = (IList)(value ?? Activator.CreateInstance(ft));
                        foreach (string n in ElementNames(key, f.Name)) list.Add(Placeholder(c, ft.GetGenericArguments()[0], n, depth));
                        f.SetValue(c, list);
                    }
                    else if (Placeable(ft) && (value == null || (value is Object o && o == null)))
                    {
                        f.SetValue(c, link != null ? Linked(c, ft, link, depth) : Placeholder(c, ft, f.Name, depth));
                    }
                }
            }
        }

        static string[] ElementNames(string key, string field) =>
            Names.TryGetValue(key, out string[] names) ? names : Enumerable.Range(0, DefaultArrayLength).Select(i => field + "_" + i).ToArray();

        static bool Placeable(Type t) => typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object);

        /// <summary>A path starting with "~/" is below the owner's root (a prefab's own tree); others start at a scene root.</summary>
        static Object Linked(Component owner, Type type, string path, int depth) =>
            Carried(path.StartsWith("~/") ? owner.transform.root.Find(path.Substring(2)).gameObject : FindPath(path) ?? Build(path), type, depth);

        static Object Placeholder(Component owner, Type type, string name, int depth)
        {
            if (!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            return Carried(owner.transform.Find(name).gameObject, type, depth);
        }

        /// <summary>The object itself, or its component of the type, added (and filled) when missing.</summary>
        static Object Carried(GameObject go, Type type, int depth)
        {
            if (type == typeof(GameObject)) return go;
            Component existing = go.components.FirstOrDefault(type.IsInstanceOfType);
            if (existing != null) return existing;
            Component added = go.AddComponent(type);
            Fill(added, depth + 1);
            return added;
        }

        /// <summary>Resources.Load: a blank asset named after the path's last part; a prefab carries the registry's components.</summary>
        internal static Object LoadAsset(string path, Type type)
        {
            // Never gives null: an unknown path still yields a blank asset, or an empty GameObject
            // when no Prefabs entry matches. Unity's Resources.Load returns null for a path with
            // no resource.
            if (assets.TryGetValue((path, type), out Object found) && found != null) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object asset;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                bool wasAsset = BuildingAsset, wasPlaceholder = BuildingPlaceholder;
                BuildingAsset = BuildingPlaceholder = true;
                try
                {
                    var go = new GameObject(name);
                    if (Prefabs.TryGetValue(path, out Action<GameObject> fill)) Guard(() => fill(go));
                    asset = go;
                }
                finally
                {
                    BuildingAsset = wasAsset;
                    BuildingPlaceholder = wasPlaceholder;
                }
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            return assets[(path, type)] = asset;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? at)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            suspended++;
            GameObject root;
            try
            {
                root = CopyTree(source, map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
                if (at.HasValue)
                {
                    root.transform.position = at.Value.Item1;
                    root.transform.rotation = at.Value.Item2;
                }
            }
            finally
            {
                suspended--;
            }
            if (suspended == 0) Activate(root);
            return original is Component ? map[original] : root;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { placeholder = source.placeholder, active = source.active, tag = source.tag, layer = source.layer };
            // Only the size and anchors are carried over; the pivot is not copied, unlike Unity's
            // Instantiate, which copies the whole RectTransform.
            if (source.transform is RectTransform from)
            {
                RectTransform to = go.UseRectTransform();
                to.sizeDelta = from.sizeDelta;
                to.anchorMin = from.anchorMin;
                to.anchorMax = from.anchorMax;
            }
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only these kinds of field are copied: Objects (remapped into the clone),
                    // arrays of value types, Objects or strings, Lists, value types and strings.
                    // Any other reference field, such as a serializable class, keeps what the
                    // clone's constructor gave it. A List's non-Object elements are shared with
                    // the original. Unity instead gives the clone its own deep copies of
                    // serializable classes.
                    if (f.IsInitOnly || (!engine && !Serialized(f))) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, map.TryGetValue(o, out Object m) ? m : o);
                    else if (v is Array a && (a.GetType().GetElementType().IsValueType || typeof(Object).IsAssignableFrom(a.GetType().GetElementType()) || a is string[]))
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        }
                        f.SetValue(to, copy);
                    }
                    else if (v is IList list && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(ft);
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                        f.SetValue(to, copy);
                    }
                    else if (ft.IsValueType || ft == typeof(string))
                    {
                        f.SetValue(to, v);
                    }
                }
            }
        }

        /// <summary>Every object in the loaded scenes, depth first from the roots; with includeInactive false, the active ones.</summary>
        public static IEnumerable<GameObject> AllSceneObjects(bool includeInactive)
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Walk(root, includeInactive)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
        {
            if (go.destroyed || (!includeInactive && !go.active)) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Walk(child.gameObject, includeInactive)) yield return g;
            }
        }

        /// <summary>For the start: the object at a path from a root, active or not (no placeholder is made).</summary>
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Trim('/').Split('/');
            Transform t = roots.FirstOrDefault(r => r.name == parts[0] && !r.destroyed)?.transform;
            for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(c => c.name == parts[i]);
            return t?.gameObject;
        }

        public static IReadOnlyList<GameObject> Roots => roots;
    }
}
