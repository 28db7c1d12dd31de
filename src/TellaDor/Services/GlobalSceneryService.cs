/*
 * Loads sceneries either from asset bundles or directly by scene name. Both paths end in Zenject's
 * scene loader, and OnSceneryLoaded is raised once the async operation is done. With bundle
 * loading, the bundle service reports progress to LoadBundleStatusCallBack, which ignores every
 * status except FINISHED and then starts the same coroutine used for direct loading. The
 * isAdditive field carries the requested mode from the public call to that callback, so
 * overlapping single and additive loads share one flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.SceneryService;
using TellaDor.Exceptions;
using TellaDor.Configuration;
using UnityEngine.SceneManagement;
using Zenject;

namespace TellaDor.Services
{
    public class GlobalSceneryService : MonoBehaviour, IGlobalSceneryService
    {

        [Inject] private IBundleService _bundleService;
        [Inject] private DiContainer _container;
        [Inject] private ZenjectSceneLoader _zenjectSceneLoader;

        /// <summary>
        /// Public field, so it can be set in the Unity inspector; Bundle is the default source.
        /// </summary>
        public LoadFromSource loadSceneFrom = LoadFromSource.Bundle;
        private ISceneryService _sceneryService;
        private bool isAdditive = false;
        public LoadFromSource LoadSceneFrom { get { return loadSceneFrom; } }

        public event SceneryLoaded OnSceneryLoaded;

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private const string LOG_TAG = "Scenery Service";

        public void GlobalInitialization()
        {
        }

        #region IService implementation

        public string ServiceName { get { return GetType().ToString(); } }

        public bool IsServiceReady { get; private set; }

        #endregion

        public void LoadScene(string sceneName)
        {
            isAdditive = false;

            if (loadSceneFrom == LoadFromSource.Bundle)
            {
                _bundleService.LoadScene(sceneName, LoadBundleStatusCallBack);
            }
            else
            {
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Single));
			}
        }

        public void LoadSceneAdditive(string sceneName)
        {
            // An empty name is treated as finished: the error is logged and OnSceneryLoaded still
            // fires, so waiting listeners are not left hanging.
            if (String.IsNullOrEmpty(sceneName))
            {
                Debug.LogError(LOG_TAG + " Scene name is empty or null loading scene additive");
                FireOnSceneryLoaded();
                return;
            }

            isAdditive = true;


            if (loadSceneFrom == LoadFromSource.Bundle)
                _bundleService.LoadSceneAdditive(sceneName, LoadBundleStatusCallBack);
            else
            {
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Additive));
            }
        }

        private void LoadBundleStatusCallBack(string sceneName, BundleLoadStatus status)
        {
            // Intermediate statuses are ignored; a load that never reaches FINISHED never raises
            // OnSceneryLoaded.
            if (status != BundleLoadStatus.FINISHED)
                return;

            if( isAdditive)
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Additive));
            else
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Single));
        }

        private void LoadCallback(Scene scn)
        {
            if (scn.isLoaded)
                FireOnSceneryLoaded();
        }

        private System.Collections.IEnumerator LoadSceneCoroutine(string sceneName, LoadSceneMode loadSceneMode)
        {
            var ao = _zenjectSceneLoader.LoadSceneAsync(sceneName, loadSceneMode, null, LoadSceneRelationship.Sibling);

            // Polls the operation at the end of each frame and fires the event only after isDone
            // turns true.
            while (!ao.isDone)
            {
                yield return new WaitForEndOfFrame();
            }

            FireOnSceneryLoaded();
        }

        private void FireOnSceneryLoaded()
        {
            // Listeners always receive the fixed string "last" rather than the loaded scene's
            // name.
            OnSceneryLoaded?.Invoke("last");
        }

    }
}
