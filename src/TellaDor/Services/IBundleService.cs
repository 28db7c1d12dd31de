/*
 * Contract for loading from bundles. Loads complete through callbacks: assets arrive as Unity
 * objects, and scenes report a status with the scene name. OnLoadingBundle and
 * OnBundleVersionResult pass strings to listeners.
 */
using System;

namespace TellaDor.Services
{
    /// <summary>
    /// Loads assets and scenes from the content bundles.
    /// </summary>
    public interface IBundleService : IGlobalService
    {
        event Action<string> OnLoadingBundle;
        event Action<string> OnBundleVersionResult;
        void LoadAsset(string assetName, Action<UnityEngine.Object> onLoad);
        void LoadAllAssetsFromBundle(string bundleName, Action<UnityEngine.Object[]> onLoad);
        void LoadScene(string sceneName, Action<string, BundleLoadStatus> onStatus);
        void LoadSceneAdditive(string sceneName, Action<string, BundleLoadStatus> onStatus);
        string ReadLatestVersion();
    }
}
