// Stand-in for Zenject's installers: Installer, MonoInstaller and ScriptableObjectInstaller (own code, not Zenject's).
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public interface IInstaller
    {
        void InstallBindings();
    }

    /// <summary>A plain-class installer; the container it installs into is injected.</summary>
    public abstract class InstallerBase : IInstaller
    {
        [Inject] private DiContainer container = null;
        protected DiContainer Container => container;
        public abstract void InstallBindings();
    }

    public abstract class Installer : InstallerBase { }

    public class MonoInstaller : MonoBehaviour, IInstaller
    {
        [Inject] private DiContainer container = null;
        protected DiContainer Container => container;
        public virtual void InstallBindings() { }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
        /// <summary>
        /// Copies the prefab registered under the resource path (kept inactive), injects the TDerived installer(s) on it and
        /// runs their InstallBindings. A missing prefab or installer throws ZenjectException.
        /// </summary>
        public static TDerived InstallFromResource(string resourcePath, DiContainer container)
        {
            var prefab = Resources.Load<GameObject>(resourcePath);
            if (prefab == null) throw new ZenjectException($"Could not find an installer prefab at resource location '{resourcePath}'.");
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject copy;
            try { copy = container.DefaultParent != null ? Object.Instantiate(prefab, container.DefaultParent) : Object.Instantiate(prefab); }
            finally { prefab.SetActive(wasActive); }
            var installers = copy.GetComponents<TDerived>();
            if (installers.Length == 0) throw new ZenjectException($"The prefab at '{resourcePath}' has no {typeof(TDerived).Name}.");
            foreach (var installer in installers)
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            return installers[0];
        }
    }

    public class ScriptableObjectInstaller : ScriptableObject, IInstaller
    {
        [Inject] private DiContainer container = null;
        protected DiContainer Container => container;
        public virtual void InstallBindings() { }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived> { }
}
