using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    /// <summary>
    /// The names of the asset bundles loaded now, with a button that unloads them all.
    /// </summary>
    public class LoadedBundleWindow : BaseWindow
    {
        private Vector2 scroll = Vector2.zero;
        private Vector2 size = new Vector2(250, 200);

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);
            foreach (var bundle in AssetBundle.GetAllLoadedAssetBundles())
                GUILayout.Label("-> " + bundle.name);
            GUILayout.EndScrollView();

            // Objects already loaded from the bundles stay.
            if (GUILayout.Button("Unload All"))
                AssetBundle.UnloadAllAssetBundles(false);
        }
    }
}
