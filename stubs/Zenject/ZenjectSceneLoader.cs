// Stand-in for Zenject's ZenjectSceneLoader: forwards to SceneManager, handing extra bindings to the next SceneContext (own code, not Zenject's).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public enum LoadSceneRelationship { None, Child, Sibling }

    public class ZenjectSceneLoader
    {
        private readonly DiContainer container;

        public ZenjectSceneLoader(DiContainer container)
        {
            this.container = container;
        }

        public void LoadScene(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null,
            LoadSceneRelationship containerMode = LoadSceneRelationship.None)
        {
            Prepare(extraBindings, containerMode);
            SceneManager.LoadScene(sceneName, loadMode);
        }

        public AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode loadMode = LoadSceneMode.Single, Action<DiContainer> extraBindings = null,
            LoadSceneRelationship containerMode = LoadSceneRelationship.None)
        {
            Prepare(extraBindings, containerMode);
            return SceneManager.LoadSceneAsync(sceneName, loadMode);
        }

        private void Prepare(Action<DiContainer> extraBindings, LoadSceneRelationship containerMode)
        {
            SceneContext.ExtraBindingsInstallMethod = extraBindings;
            // Sibling is treated like None in this stub and leaves no parent container, unlike
            // Zenject, where a sibling scene gets the current container's parents.
            SceneContext.NextParentContainer = containerMode == LoadSceneRelationship.Child ? container : null;
        }
    }
}
