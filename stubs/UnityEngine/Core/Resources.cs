// Stand-in for the Unity engine's Resources (blank placeholder templates, the art is missing) and SceneManager.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Load builds blank templates, cached per path, under an inactive root.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> _cache = new Dictionary<string, GameObject>();
        internal static GameObject _root;

        public static Object Load(string path)
        {
            if (_cache.TryGetValue(path, out var g)) return g;
            if (_root is null)
            {
                _root = new GameObject("Resources") { _dontDestroy = true };
                _root.SetActive(false);
            }
            // Any path gives a blank object with a MeshRenderer here, while Unity returns null
            // when nothing is found.
            g = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            g.transform.SetParent(_root.transform, false);
            g.AddComponent<MeshRenderer>();
            return _cache[path] = g;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine._sceneIndex };

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine._sceneIndex = sceneBuildIndex;
            Engine._loadPending = true;
        }
    }
}
