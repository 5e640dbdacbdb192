// Stand-in for the Unity engine's player loop: the frame step, object registry and life-cycle calls the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double _time, _unscaledTime;
        internal static float _deltaTime, _unscaledDeltaTime, _timeScale = 1f;
        internal static int _frameCount;
        internal static bool _inEndOfFrame, _loadPending;
        internal static KeyCode[] _keysDown = new KeyCode[0];
        internal static bool _mouseDown, _mouse;
        internal static Vector3 _mousePosition;
        internal static int _sceneIndex;
        static string _prefsPath;

        internal static event Action Resetting;

        internal static event Action<float> Ticking;

        public static Action SceneBuilder { get; set; }

        public static string PrefsPath
        {
            get => _prefsPath;
            set
            {
                _prefsPath = value;
                PlayerPrefs.Load(value);
            }
        }

        public static IEnumerable<GameObject> Roots =>
            _objects.Where(g => g.transform._parent is null && !ReferenceEquals(g, Resources._root)).ToArray();

        public static void Reset()
        {
            foreach (var g in _objects)
            {
                g._destroyed = true;
                foreach (var c in g._components) c._destroyed = true;
            }
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _time = _unscaledTime = 0;
            _deltaTime = _unscaledDeltaTime = 0f;
            _timeScale = 1f;
            _frameCount = 0;
            _inEndOfFrame = _loadPending = false;
            SetInput(new KeyCode[0], false, false, Vector3.zero);
            _sceneIndex = 0;
            PrefsPath = null;
            Resources._cache.Clear();
            Resources._root = null;
            SceneBuilder = null;
            Random.InitState(0);
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.runInBackground = false;
            Resetting?.Invoke();
        }

        public static void SetInput(KeyCode[] keysDown, bool mouseButtonDown, bool mouseButton, Vector3 mousePosition)
        {
            _keysDown = keysDown ?? new KeyCode[0];
            _mouseDown = mouseButtonDown;
            _mouse = mouseButton;
            _mousePosition = mousePosition;
        }

        /// <summary>
        /// One frame of this stub calls only Start and Update and runs coroutines and Ticking
        /// handlers, unlike Unity's player loop, which also calls FixedUpdate and LateUpdate and
        /// renders.
        /// </summary>
        public static void Step(float seconds)
        {
            _unscaledDeltaTime = seconds;
            _deltaTime = seconds * _timeScale;
            _frameCount++;
            _time += _deltaTime;
            _unscaledTime += seconds;
            for (var i = 0; i < _behaviours.Count; i++)
            {
                var b = _behaviours[i];
                if (!b._started && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Call(b, "Start");
                }
            }
            foreach (var b in _behaviours.ToArray())
            {
                if (b._started && b.isActiveAndEnabled) Call(b, "Update");
            }
            RunCoroutines(false);
            try
            {
                Ticking?.Invoke(_deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            _inEndOfFrame = true;
            RunCoroutines(true);
            _inEndOfFrame = false;
            _coroutines.RemoveAll(c => c._done);
            DestroyPending();
            if (_loadPending)
            {
                _loadPending = false;
                foreach (var g in Roots)
                {
                    if (!g._dontDestroy) Object.Destroy(g);
                }
                DestroyPending();
                SceneBuilder?.Invoke();
            }
            _keysDown = new KeyCode[0];
            _mouseDown = _mouse = false;
        }

        public static void SendApplicationPause(bool paused) => Send("OnApplicationPause", paused);

        public static void SendApplicationFocus(bool focused) => Send("OnApplicationFocus", focused);

        public static void SendApplicationQuit()
        {
            Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Send(string method, params object[] args)
        {
            foreach (var b in _behaviours.ToArray())
            {
                if (!b._destroyed && b.gameObject.activeInHierarchy) Call(b, method, args);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in _coroutines.ToArray())
            {
                bool ready;
                try
                {
                    ready = !c._done && c.Ready(endOfFrame);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    continue;
                }
                if (ready) c.Resume();
            }
        }

        // Calls a script's message method (any visibility, inherited too) and logs what it throws.
        internal static void Call(Component target, string method, params object[] args)
        {
            var type = target.GetType();
            if (!_methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                _methods[(type, method)] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static void DestroyPending()
        {
            while (_pendingDestroy.Count > 0)
            {
                var list = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            _behaviours.RemoveAll(b => b._destroyed);
        }

        static void DestroyNow(Object o)
        {
            // Destroying a Transform is ignored without a message in this stub, unlike Unity,
            // which logs an error and leaves the Transform in place.
            if (o._destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) g.Propagate(false);
                DestroyTree(g);
                g.transform._parent?._children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
            }
            else
            {
                o._destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                b.Deactivate();
                (b as MonoBehaviour)?.StopAllCoroutines();
                if (b._awoken) Call(b, "OnDestroy");
            }
            c._destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var c in g._components.ToArray()) DestroyComponent(c);
            foreach (var child in g.transform._children.ToArray()) DestroyTree(child.gameObject);
            g._destroyed = true;
            _objects.Remove(g);
        }
    }
}
