// Stand-in for UnityEngine.Resources: assets registered under a path; a missing one gives null (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Stand-in only: makes an asset loadable under a path, as a file in a Resources folder would be. A GameObject becomes a prefab asset and leaves the scene.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject go) EngineHost.MakeAsset(go);
            assets[path] = asset;
        }

        internal static void Clear() => assets.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null || !assets.TryGetValue(path, out var asset) || !asset) return null;
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }

        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        public static Object[] LoadAll(string path, Type type)
        {
            var prefix = path.TrimEnd('/');
            return assets.Where(a => (prefix.Length == 0 || a.Key == prefix || a.Key.StartsWith(prefix + "/")) && a.Value && type.IsInstanceOfType(a.Value))
                .Select(a => a.Value).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
