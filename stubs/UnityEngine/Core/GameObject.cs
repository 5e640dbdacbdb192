// Stand-in for the Unity engine's GameObject (headless, no rendering).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _dontDestroy;

        /// <summary>
        /// Only the name constructor exists in this stub, unlike Unity, which also has a
        /// parameterless constructor and one that takes a list of component types.
        /// </summary>
        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            Engine._objects.Add(this);
            Attach(transformType);
        }

        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject gameObject => this;

        public Transform transform => (Transform)_components[0];

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                var p = transform._parent;
                return _activeSelf && !_destroyed && (p is null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            var was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Runs the activation (Awake/OnEnable) or deactivation (OnDisable, coroutines stop) of this
        // subtree, parents before children.
        internal void Propagate(bool active)
        {
            foreach (var c in _components.ToArray())
            {
                if (!(c is Behaviour b)) continue;
                if (active)
                {
                    b.Activate();
                }
                else
                {
                    b.Deactivate();
                    (b as MonoBehaviour)?.StopAllCoroutines();
                }
            }
            foreach (var child in transform._children.ToArray())
            {
                if (child.gameObject._activeSelf) child.gameObject.Propagate(active);
            }
        }

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour m) Engine._behaviours.Add(m);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in r._types)
                {
                    if (t != null && GetComponent(t) is null) AddComponent(t);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(transform)) ReplaceTransform(type);
                return transform;
            }
            var c = Attach(type);
            (c as Behaviour)?.Activate();
            return c;
        }

        void ReplaceTransform(Type type)
        {
            var old = transform;
            var n = (Transform)Activator.CreateInstance(type, true);
            n._gameObject = this;
            n.CopyLocal(old);
            n._parent = old._parent;
            n._children = old._children;
            foreach (var child in n._children) child._parent = n;
            if (!(n._parent is null)) n._parent._children[n._parent._children.IndexOf(old)] = n;
            _components[0] = n;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in _components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (var child in transform._children) child.gameObject.Collect(list, includeInactive);
        }
    }
}
