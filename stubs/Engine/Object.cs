// Stand-in for the engine's object model: Object (Unity's null rule, Instantiate, Destroy, Find),
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform. The life cycle
// itself (messages, frames) is run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private static long _nextId;

        internal readonly long _id = ++_nextId;
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // Unity's rule: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._destroyed;
            bool bNull = b is null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            // This stub uses the short type name, as in "Player (GameObject)". Unity prints the
            // namespace-qualified type, such as UnityEngine.GameObject, so log lines differ.
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        /// Destroys at the end of the frame.
        public static void Destroy(Object obj)
        {
            Host.DestroyLater(obj);
        }

        /// The first component of type T on an active scene object.
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in Host.FindAll<T>())
            {
                return found;
            }
            return null;
        }

        /// Every component of type T on active scene objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return new List<T>(Host.FindAll<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;

        /// <summary>
        /// This stub accepts any string as a tag. Unity reports an error when a tag is set that is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Host.Objects.Add(this);
            Attach((Component)Activator.CreateInstance(transformType, true));
        }

        public Transform transform
        {
            get { return (Transform)_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        /// Active itself and all its parents, in the scene (not an asset), not destroyed.
        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed)
                {
                    return false;
                }
                for (Transform t = transform; t is not null; t = t._parent)
                {
                    GameObject go = t._gameObject;
                    if (!go._activeSelf || go._asset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// The old Unity property: activeSelf / SetActive.
        public bool active
        {
            get { return _activeSelf; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            _activeSelf = value;
            Host.Refresh(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// Self first, then the children depth-first; active objects only unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (includeInactive || activeInHierarchy)
            {
                T found = GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            foreach (Transform child in transform._children)
            {
                T found = child._gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(type);
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb)
            {
                Host.Refresh(mb);
            }
            return c;
        }

        /// Only active scene objects; the name is a plain name, not a path.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal void Attach(Component c)
        {
            c._gameObject = this;
            _components.Add(c);
            Host.Components.Add(c);
        }

        // AddComponent<RectTransform>() swaps the Transform, keeping parent, children and position.
        private Transform ReplaceTransform(Type type)
        {
            Transform old = transform;
            if (old.GetType() == type)
            {
                return old;
            }
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t._gameObject = this;
            t._parent = old._parent;
            t._children = old._children;
            t._localPosition = old._localPosition;
            t._rotation = old._rotation;
            if (t._parent is not null)
            {
                t._parent._children[Host.IndexOf(t._parent._children, old)] = t;
            }
            foreach (Transform child in t._children)
            {
                child._parent = t;
            }
            _components[0] = t;
            Host.Components[Host.IndexOf(Host.Components, old)] = t;
            old._destroyed = true;
            return t;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Host.Refresh(mb);
                }
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        // Life cycle state, kept by Host.
        internal bool _awoken;
        internal bool _on;
        internal bool _started;

        /// Runs the routine to its first yield at once; the host resumes it in later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine._done = true;
        }

        /// Calls the method of this name (private too) after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time);
        }
    }

    /// World position = parent's position + localPosition (no rotation or scale inheritance).
    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();
        internal Vector3 _localPosition;
        internal Quaternion _rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return _parent is null ? _localPosition : _parent.position + _localPosition; }
            set { _localPosition = _parent is null ? value : value - _parent.position; }
        }

        public Quaternion rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void Translate(Vector3 translation)
        {
            // Here the vector is added to the world position unchanged. Unity's Translate(Vector3)
            // works in the object's own space by default, so Unity first turns the vector by the
            // object's rotation.
            position += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (_parent is not null)
            {
                _parent._children.RemoveAt(Host.IndexOf(_parent._children, this));
            }
            _parent = parent;
            if (parent is not null)
            {
                parent._children.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            Host.Refresh(_gameObject);
        }
    }

    /// Anchors and offsets are plain values; nothing is laid out.
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }

    /// Instantiate: clones a GameObject hierarchy. Every instance field of every component is copied:
    /// values and strings as they are, references to objects inside the hierarchy re-pointed to their
    /// clones (others, such as assets, kept), lists, arrays and other class instances copied by the
    /// same rule, delegates left null.
    internal sealed class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> _plainStructs = new Dictionary<Type, bool>();

        private readonly Dictionary<object, object> _map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);

        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Cloner cloner = new Cloner();
            if (!(original is GameObject) && !(original is Component))
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                cloner._map[original] = copy;
                cloner.CopyFields(original, copy);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject root = original as GameObject ?? ((Component)original)._gameObject;
            List<GameObject> originals = new List<GameObject>();
            Host.Collect(root, originals);
            foreach (GameObject go in originals)
            {
                GameObject clone = new GameObject(go.name, go.transform.GetType());
                clone.tag = go.tag;
                clone.layer = go.layer;
                clone._activeSelf = go._activeSelf;
                cloner._map[go] = clone;
                cloner._map[go.transform] = clone.transform;
                clone.transform._localPosition = go.transform._localPosition;
                clone.transform._rotation = go.transform._rotation;
                for (int i = 1; i < go._components.Count; i++)
                {
                    Component c = (Component)Activator.CreateInstance(go._components[i].GetType(), true);
                    clone.Attach(c);
                    cloner._map[go._components[i]] = c;
                }
            }
            foreach (GameObject go in originals)
            {
                GameObject clone = (GameObject)cloner._map[go];
                foreach (Transform child in go.transform._children)
                {
                    Transform childClone = (Transform)cloner._map[child];
                    childClone._parent = clone.transform;
                    clone.transform._children.Add(childClone);
                }
                for (int i = 0; i < go._components.Count; i++)
                {
                    cloner.CopyFields(go._components[i], clone._components[i]);
                }
            }

            GameObject rootClone = (GameObject)cloner._map[root];
            rootClone.name = root.name + "(Clone)";
            Transform t = rootClone.transform;
            if (parent is not null)
            {
                t._parent = parent;
                parent._children.Add(t);
            }
            if (parent is null || worldPositionStays)
            {
                t.position = root.transform.position;
            }
            Host.Refresh(rootClone);
            return (Object)cloner._map[original];
        }

        private void CopyFields(object from, object to)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
            {
                // Unity's Instantiate carries over only serialized fields, so the clone's other
                // fields do not get the original's values. This stub copies every field it finds,
                // including private fields that are not serialized.
                f.SetValue(to, Copy(f.GetValue(from)));
            }
        }

        private object Copy(object value)
        {
            if (value is null || value is string || value is Type || value is MemberInfo)
            {
                return value;
            }
            if (value is Object obj)
            {
                return _map.TryGetValue(obj, out object clone) ? clone : obj;
            }
            if (value is Delegate)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (IsPlainStruct(type))
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, boxed);
                return boxed;
            }
            if (_map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                _map[value] = copy;
                if (array.Rank == 1 && !IsPlainStruct(type.GetElementType()))
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        copy.SetValue(Copy(array.GetValue(i)), i);
                    }
                }
                return copy;
            }
            object instance;
            try
            {
                instance = RuntimeHelpers.GetUninitializedObject(type);
            }
            catch (Exception)
            {
                return value;
            }
            _map[value] = instance;
            CopyFields(value, instance);
            return instance;
        }

        // Primitives, enums and structs without reference fields are copied as they are.
        private static bool IsPlainStruct(Type type)
        {
            if (!type.IsValueType)
            {
                return false;
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                return true;
            }
            if (!_plainStructs.TryGetValue(type, out bool plain))
            {
                _plainStructs[type] = true;
                plain = Array.TrueForAll(FieldsOf(type), f => IsPlainStruct(f.FieldType));
                _plainStructs[type] = plain;
            }
            return plain;
        }

        // Every instance field, private ones of base classes included, except the engine's own
        // bookkeeping in Object, Component, MonoBehaviour and Transform (set by Clone); Behaviour's
        // enabled flag is copied, so a disabled script stays disabled in the clone.
        private static FieldInfo[] FieldsOf(Type type)
        {
            if (!_fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t is not null && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Transform); t = t.BaseType)
                {
                    if (t == typeof(MonoBehaviour))
                    {
                        continue;
                    }
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = list.ToArray();
                _fields[type] = fields;
            }
            return fields;
        }
    }
}
