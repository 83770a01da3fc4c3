// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform,
// MonoBehaviour and their lifecycle, as the client calls them. Written from the client's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;
        readonly int _id = ++_nextId;
        internal bool destroyed;
        public virtual string name { get; set; }

        public int GetInstanceID() => _id;
        public override int GetHashCode() => _id;
        public override bool Equals(object other) => other is Object o && ReferenceEquals(this, o);
        /// <summary>
        /// This stub returns only the name; Unity's Object.ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, (Transform)null);
        /// <summary>
        /// This stub ignores worldPositionStays: Clone always parents the copy with its local
        /// values kept, which matches Unity's default of false but not a call that passes true.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object
        {
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var copy = go.Clone(parent);
            copy.name = go.name + "(Clone)";
            copy.Activate(true);
            if (original is GameObject) return copy as T;
            return copy.GetComponent(original.GetType()) as T;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            // This stub never applies the rotation argument and sets only the position after
            // instantiating; Unity gives the copy both.
            var o = Instantiate(original, parent);
            (o as GameObject ?? (o as Component).gameObject).transform.position = position;
            return o;
        }

        /// <summary>
        /// This stub ignores the delay t and hands the object straight to EngineLoop.DestroyLater;
        /// Unity waits t seconds before destroying it.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => EngineLoop.DestroyLater(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => DestroyNow(obj);

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var root in GameObject.roots.ToArray())
            {
                if (!root.activeInHierarchy) continue;
                if (typeof(GameObject) == typeof(T)) { result.AddRange(root.Subtree().Where(g => g.activeInHierarchy).Cast<T>()); continue; }
                result.AddRange(root.GetComponentsInChildren<T>());
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool _activeSelf = true;
        public Transform transform { get; private set; }
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string; Unity throws when code assigns a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => !destroyed && !isPrefab && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, false, components) { }
        internal GameObject(string name, bool rect, params Type[] components)
        {
            this.name = name;
            transform = rect || components.Any(t => typeof(RectTransform).IsAssignableFrom(t)) ? new RectTransform() : new Transform();
            transform.Attach(this);
            this.components.Add(transform);
            roots.Add(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Activate(activeInHierarchy);
        }

        // Runs Awake/OnEnable (or OnDisable) on the subtree whose hierarchy activity changed.
        internal void Activate(bool on)
        {
            foreach (var g in Subtree().ToList())
            {
                if (on && !g.activeInHierarchy) continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (on) b.Wake(); else if (b.awoken && b.enabled) b.Call("OnDisable");
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Subtree()) yield return g;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineLoop.behaviours.Add(b);
                if (activeInHierarchy) b.Wake();
            }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && activeInHierarchy) b.Call("OnDisable");
                if (b.awoken) b.Call("OnDestroy");
                EngineLoop.behaviours.Remove(b);
            }
            c.destroyed = true;
            components.Remove(c);
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (var child in transform.children.ToList()) child.gameObject.DestroyTree();
            foreach (var c in components.ToList()) if (!(c is Transform)) RemoveComponent(c);
            transform.SetParent(null);
            roots.Remove(this);
            destroyed = transform.destroyed = true;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// This stub matches a plain name only; Unity's GameObject.Find also takes a path such as
        /// "Parent/Child", which finds nothing here unless an object's own name contains the slash.
        /// </summary>
        public static GameObject Find(string name) =>
            roots.Where(r => r.activeInHierarchy).SelectMany(r => r.Subtree()).FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        // A deep copy: the same nodes and components, with the values of their fields.
        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name, transform is RectTransform) { layer = layer, tag = tag, _activeSelf = _activeSelf };
            copy.transform.CopyFrom(transform);
            var map = new Dictionary<object, object> { [this] = copy, [transform] = copy.transform };
            CloneInto(copy, map);
            foreach (var pair in map.ToList()) if (pair.Value is Component c && !(c is Transform)) Component.CopyFields(pair.Key, c, map);
            copy._activeSelf = false;
            copy.transform.SetParent(parent, false);
            copy._activeSelf = _activeSelf;
            return copy;
        }

        void CloneInto(GameObject copy, Dictionary<object, object> map)
        {
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(copy);
                copy.components.Add(nc);
                if (nc is MonoBehaviour b) { b.enabled = ((MonoBehaviour)c).enabled; EngineLoop.behaviours.Add(b); }
                map[c] = nc;
            }
            foreach (var child in transform.children)
            {
                var g = child.gameObject;
                var cg = new GameObject(g.name, g.transform is RectTransform) { layer = g.layer, tag = g.tag, _activeSelf = g._activeSelf };
                cg.transform.CopyFrom(child);
                cg.transform.SetParent(copy.transform, false);
                map[g] = cg; map[child] = cg.transform;
                g.CloneInto(cg, map);
            }
        }
    }

    public class Component : Object
    {
        GameObject _go;
        public GameObject gameObject => _go;
        public Transform transform => _go?.transform;
        public override string name { get => _go?.name; set { if (_go != null) _go.name = value; } }
        public string tag { get => _go.tag; set => _go.tag = value; }
        internal void Attach(GameObject go) => _go = go;

        public T GetComponent<T>() => _go.GetComponent<T>();
        public Component GetComponent(Type type) => _go.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => _go.TryGetComponent(out component);
        public T[] GetComponents<T>() => _go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);

        // Copies serialised values (fields) from one component to its clone; references inside the
        // cloned tree point at the copies.
        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // This stub copies every instance field, private or public, whether or not Unity would
            // serialise it; Unity copies only serialised fields, and it does copy List<T> fields,
            // which this loop skips at the IList check.
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(from);
                    if (v is Delegate || f.FieldType.IsGenericType && typeof(IList).IsAssignableFrom(f.FieldType)) continue;
                    // The engine's own holders (events, click lists) stay the clone's fresh ones.
                    if (v != null && !(v is Object) && v.GetType().IsClass && v.GetType().Assembly == typeof(Component).Assembly) continue;
                    if (v != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    else if (v is ICloneable c && !(v is string)) v = c.Clone();
                    f.SetValue(to, v);
                }
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !destroyed) Call("OnEnable");
        }

        internal void Call(string method)
        {
            var key = (GetType(), method);
            if (!_methods.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                _methods[key] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }
}
