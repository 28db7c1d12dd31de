/*
 * Serves asset and scene loads from the engine's Resources and SceneManager behind the bundle
 * service interface. GlobalInitialization must run first: it keeps the object alive across scene
 * loads, marks the service ready, and reports the version and then readiness. Every load raises
 * OnLoadingBundle before any work starts. Asset callbacks arrive one frame later through a
 * coroutine, while scene callbacks report FINISHED at once.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TellaDor.Services
{
    /// <summary>
    /// The content bundles. Outside the engine the bundled assets are the ones registered with
    /// Resources under their bundle name (e.g. "Cone.prefab"); each load completes on the next
    /// frame, as a bundle load does.
    /// </summary>
    public class BundleService : MonoBehaviour, IBundleService
    {
        public string ServiceName => "Bundle Service";
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        public event Action<string> OnLoadingBundle;
        public event Action<string> OnBundleVersionResult;

        public void GlobalInitialization()
        {
            DontDestroyOnLoad(gameObject);
            IsServiceReady = true;
            // The version result fires before OnServiceReady, so a ready listener already has the
            // version.
            OnBundleVersionResult?.Invoke(ReadLatestVersion());
            OnServiceReady?.Invoke(this);
        }

        public string ReadLatestVersion()
        {
            return Application.version;
        }

        public void LoadAsset(string assetName, Action<UnityEngine.Object> onLoad)
        {
            OnLoadingBundle?.Invoke(assetName);
            // The callback runs on the next frame. Resources.Load gives null for a name with no
            // registered asset, and the callback receives that null.
            StartCoroutine(NextFrame(() => onLoad(Resources.Load(assetName))));
        }

        public void LoadAllAssetsFromBundle(string bundleName, Action<UnityEngine.Object[]> onLoad)
        {
            OnLoadingBundle?.Invoke(bundleName);
            StartCoroutine(NextFrame(() => onLoad(Resources.LoadAll(bundleName))));
        }

        public void LoadScene(string sceneName, Action<string, BundleLoadStatus> onStatus)
        {
            OnLoadingBundle?.Invoke(sceneName);
            SceneManager.LoadScene(sceneName);
            // FINISHED is reported in the same frame as the request, but Unity completes a
            // non-async LoadScene on the following frame.
            onStatus(sceneName, BundleLoadStatus.FINISHED);
        }

        public void LoadSceneAdditive(string sceneName, Action<string, BundleLoadStatus> onStatus)
        {
            OnLoadingBundle?.Invoke(sceneName);
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
            onStatus(sceneName, BundleLoadStatus.FINISHED);
        }

        private static IEnumerator NextFrame(Action action)
        {
            yield return null;
            action();
        }
    }
}
