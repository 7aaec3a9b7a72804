// Stand-in for Unity's UnityEngine.Object, GameObject and Component: objects, components, search,
// Instantiate and Destroy, with the rules of Unity's that the games rely on. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity's null rule holds here: an object that is destroyed, or a component whose GameObject
    /// is destroyed, equals null and tests false. Instantiate clones a whole hierarchy and points
    /// references inside it at the copies.
    /// </summary>
    public class Object
    {
        private string _name;
        public virtual string name { get => _name; set => _name = value; }
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.Alive;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = original is GameObject go ? go.transform : ((Component)(Object)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && from is not Transform)
                    CopyFields(from, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            EngineHost.WakeUp(copy);
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = copy;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.Attach(parent);
            foreach (Component c in source.components)
            {
                if (c is Transform) { map[c] = copy.transform; continue; }
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        // Unity copies a component's serialized fields; references into the copied hierarchy point at the copies.
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                // Unity copies only serialized fields, which are public or marked SerializeField.
                // Here every instance field is copied, private ones included.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        /// <summary>
        /// Unity destroys at the end of the frame and sends OnDestroy, but here the object goes at
        /// once and gets no message.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.Attach(null);
                EngineHost.objects.Remove(go);
            }
            obj.destroyed = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.objects.Where(go => go.Running)
                .SelectMany(go => go.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            EngineHost.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // in the scene (not a prefab kept as an asset) and not destroyed
        internal bool InPlay => Alive && (transform.parent == null ? !isAsset : transform.parent.gameObject.InPlay);

        // in play and active: what gets messages and is found
        internal bool Running => InPlay && activeInHierarchy;

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>
        /// Unity also sends OnEnable and OnDisable when this changes, but here the only message is
        /// Awake, which WakeUp gives when the object is activated.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) EngineHost.WakeUp(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            EngineHost.WakeUp(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children)
            {
                if (includeInactive || child.gameObject.activeInHierarchy) Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;

        /// <summary>Whether the object's path is, or ends with, the given one.</summary>
        public bool IsAt(string path) => Path == path || Path.EndsWith("/" + path);

        public static GameObject Find(string path)
        {
            return EngineHost.objects.FirstOrDefault(go => go.Running && go.IsAt(path));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        internal override bool Alive => !destroyed && gameObject.Alive;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent => _parent;
        public int childCount => children.Count;

        public Vector3 position
        {
            // World position here is just the sum of local positions, whereas Unity's also applies
            // the parents' rotation and scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // keeps the world position, as Unity's SetParent does by default
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Attach(newParent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Unity gives a root object its index among the scene's roots, but here a root always
        /// reports 0.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(index, this);
        }
    }

    public class Behaviour : Component { }
}
