// Stand-in for UnityEngine.SceneManagement: scene names, root objects, loading by name and the scene events (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.Where(g => g).ToArray();
        public override bool Equals(object obj) => obj is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    internal class SceneData
    {
        public string name;
        public int buildIndex;
        public bool loaded = true;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static SceneData active;
        private static readonly SceneData dontDestroy = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1 };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        public static int sceneCount => scenes.Count;

        internal static void Reset(string startScene)
        {
            scenes.Clear();
            dontDestroy.roots.Clear();
            active = new SceneData { name = startScene, buildIndex = 0 };
            scenes.Add(active);
        }

        private static SceneData Active => active ?? (active = NewScene("Main"));

        private static SceneData NewScene(string name)
        {
            var s = new SceneData { name = name, buildIndex = scenes.Count };
            scenes.Add(s);
            return s;
        }

        internal static void AddRoot(GameObject go)
        {
            var s = Active;
            if (!s.roots.Contains(go)) s.roots.Add(go);
            go.sceneValue = new Scene { data = s };
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.sceneValue.data?.roots.Remove(go);
        }

        internal static void MoveToDontDestroy(GameObject go)
        {
            RemoveRoot(go);
            dontDestroy.roots.Add(go);
            go.sceneValue = new Scene { data = dontDestroy };
        }

        internal static IEnumerable<GameObject> AllRoots() =>
            scenes.Where(s => s.loaded).SelectMany(s => s.roots).Concat(dontDestroy.roots).Where(g => g).ToArray();

        public static Scene GetActiveScene() => new Scene { data = Active };
        public static Scene GetSceneAt(int index) => new Scene { data = scenes[index] };
        public static Scene GetSceneByName(string name) => new Scene { data = scenes.FirstOrDefault(s => s.name == name) };
        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded) return false;
            var previous = active;
            active = scene.data;
            activeSceneChanged?.Invoke(new Scene { data = previous }, scene);
            return true;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // There is no root check here; Unity requires go to be a root object and throws
            // otherwise.
            RemoveRoot(go);
            scene.data.roots.Add(go);
            go.sceneValue = scene;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        /// <summary>
        /// Loads at once and only makes a new, empty scene under that name; Unity finishes a
        /// LoadScene in the next frame, loads the scene's content and fails for a name not in the
        /// build.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in scenes.ToArray()) Unload(s);
            }
            var scene = NewScene(sceneName);
            if (mode == LoadSceneMode.Single) SetActiveScene(new Scene { data = scene });
            sceneLoaded?.Invoke(new Scene { data = scene }, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.NextFrame(() => { LoadScene(sceneName, mode); op.Complete(); });
            return op;
        }

        private static void Unload(SceneData s)
        {
            foreach (var root in s.roots.ToArray()) if (root) root.DestroyNow();
            s.loaded = false;
            scenes.Remove(s);
            if (active == s) active = null;
            sceneUnloaded?.Invoke(new Scene { data = s });
        }
    }
}
