// Stand-in for the Unity engine (UnityEngine core): plain objects, real life cycle; see README.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _dontDestroyOnLoad;
        [NonSerialized] private string _tag = "Untagged";
        [NonSerialized] private int _layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (register)
            {
                Engine.Register(this);
            }
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return !_destroyed;
            }
        }

        public string tag
        {
            get => _tag;
            // Any string is stored as the tag in this stub, unlike Unity, which throws when the
            // tag is not defined in the Tag Manager.
            set => _tag = value ?? "Untagged";
        }

        public int layer
        {
            get => _layer;
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                _layer = value;
            }
        }

        public bool CompareTag(string tag) => _tag == tag;

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            Engine.ChangeHierarchy(this, () => _activeSelf = value);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.Objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                var path = name.TrimStart('/');
                var match = name.IndexOf('/') < 0
                    ? go.name == name
                    : Engine.PathOf(go) == path || !name.StartsWith("/") && Engine.PathOf(go).EndsWith("/" + path);
                if (match)
                {
                    return go;
                }
            }
            return null;
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() => ComponentSearch.Collect<T>(this, false, false, true).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => ComponentSearch.First<T>(this, true, false, includeInactive);

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => ComponentSearch.Collect<T>(this, true, false, includeInactive).ToArray();

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => ComponentSearch.First<T>(this, false, true, includeInactive);

        #endregion
    }
}
