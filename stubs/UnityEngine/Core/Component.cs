// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (script life cycle and coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        /// <summary>
        /// Read-only in this stub, unlike Unity, where Component.tag can also be set.
        /// </summary>
        public string tag => _gameObject.tag;

        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken, _onEnabled, _started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (value) Activate();
                else Deactivate();
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && _gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (_destroyed || !_gameObject.activeInHierarchy) return;
            if (!_awoken)
            {
                _awoken = true;
                Engine.Call(this, "Awake");
            }
            if (_enabled && !_onEnabled && _gameObject.activeInHierarchy)
            {
                _onEnabled = true;
                Engine.Call(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (!_onEnabled) return;
            _onEnabled = false;
            Engine.Call(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine._coroutines.Add(c);
            c.Resume();
            return c;
        }

        /// <summary>
        /// Only the Coroutine overload exists in this stub, unlike Unity, which also has
        /// StopCoroutine taking an IEnumerator or a method name and StartCoroutine taking a method
        /// name.
        /// </summary>
        public void StopCoroutine(Coroutine routine) => routine.Stop();

        public void StopAllCoroutines()
        {
            foreach (var c in Engine._coroutines.ToArray())
            {
                if (ReferenceEquals(c._owner, this)) c.Stop();
            }
        }
    }
}
