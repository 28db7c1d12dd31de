// Stand-in for UnityEngine.AssetBundle: no bundle file can be opened in the stand-in, so loading gives null as for an unreadable file (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        private AssetBundle() { }

        public static AssetBundle LoadFromFile(string path)
        {
            Debug.LogError("Unable to open archive file: " + path);
            return null;
        }

        public Object LoadAsset(string name) => null;
        public void Unload(bool unloadAllLoadedObjects) => DestroyNow();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
        public static System.Collections.Generic.IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => new AssetBundle[0];
    }
}
