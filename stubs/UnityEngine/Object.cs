// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour and MonoBehaviour, with the
// hierarchy, active state, tags, Instantiate, Destroy and the "== null" of a destroyed object as Unity
// documents them. The frames, life cycle and scenes behind them are run by UnityStandIn.Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        /// <summary>
        /// Unity throws MissingReferenceException when name or another engine-backed member is read
        /// on a destroyed object; this stub keeps returning the stored name.
        /// </summary>
        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }


        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object CloneShallow() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Engine.Instantiate(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Engine.Instantiate(original, null, false, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Engine.Instantiate(original, parent, false, (position, rotation));

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Engine.AllSceneObjects(false))
            {
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                {
                    if (c is T t && (!(c is Behaviour b) || b.enabled)) found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags { None = 0, DontSave = 52 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        /// <summary>A prefab or other asset: not in a scene, so nothing of it runs.</summary>
        internal bool isAsset;
        /// <summary>Part of a placeholder tree (a registry scene object or prefab): missing children are made on demand.</summary>
        internal bool placeholder;
        internal bool keepOnLoad;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Engine.BuildingAsset;
            placeholder = Engine.BuildingPlaceholder;
            var t = placeholder ? new RectTransform() : new Transform();
            t.Attach(this);
            this.components.Add(t);
            if (!isAsset) Engine.AddRoot(this);
            foreach (Type c in components) AddComponent(c);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unity accepts only tags defined in the project's tag manager and reports an error for
        /// any other tag when it is set or compared; this stub stores and compares any string.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        /// <summary>
        /// Unity reports an error for a layer outside 0 to 31; this stub stores any int.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => tagName == tag;

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return UseRectTransform();
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        /// <summary>As in Unity, a RectTransform takes the place of the plain Transform.</summary>
        internal RectTransform UseRectTransform()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.Attach(this);
            rt.parentT = old.parentT;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children)
            {
                child.parentT = rt;
                rt.children.Add(child);
            }
            components[0] = rt;
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            // As in Unity, an object holds one graphic at most.
            if (typeof(UnityEngine.UI.Graphic).IsAssignableFrom(type) && components.Exists(c => c is UnityEngine.UI.Graphic)) return null;
            // Unity's GetComponent never adds a component and gives null when none matches. On a
            // placeholder object this stub adds a missing concrete engine component and returns
            // it, though it never adds a second graphic.
            return placeholder && Engine.IsEngineType(type) && !type.IsAbstract && !destroyed ? AddComponent(type) : null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            // Unity's GetComponentInParent skips inactive objects unless asked to include them.
            // This loop searches the object and every parent whatever their active state.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component c in t.gameObject.components)
                {
                    if (c is T found) return found;
                }
            }
            return default(T);
        }

        /// <summary>A name with '/' is a path from a root; a plain name is looked for in every active object.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.AllSceneObjects(false))
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!name.StartsWith("/") || t.parent == null)) return go;
            }
            return null;
        }

    }

    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go) => owner = go;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string tag) => owner.CompareTag(tag);

        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Life-cycle state kept by the engine: Awake ran, OnEnable ran last (not OnDisable), Start ran.</summary>
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
