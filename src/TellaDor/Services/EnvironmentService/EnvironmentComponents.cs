/*
 * Creates the environment event objects and, when configured, a deformable surface, both from
 * prefabs named in the installer settings. Creation goes through the Zenject container, which also
 * injects the new objects. Initialize parents the events object under the given transform and the
 * surface under the events object. It caches the dust cloud and surface components, then sets
 * IsReady and raises OnReady. SetGraphicVehicle must be called before Initialize if the surface is
 * to receive the replay vehicle. Dispose destroys the instantiated objects.
 */
using System;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentComponents : IEnvironmentComponents, IDisposable
    {
        /// <summary>
        /// Both fields are filled by Zenject injection and must be set before Initialize runs.
        /// </summary>
        [Inject] private DiContainer _container;

        [Inject] private EnvironmentInstaller.Settings settings;
        
        private GameObject _envEventsInstance;
        private GameObject _deformableSurfaceEnvironmentInstance;
        private IDeformableSurfaceEnvironment _deformableSurfaceEnvironment;
        private DustCloudEnvironment _dustCloudEnvironment;
        
        /// <summary>
        /// This is read only inside Initialize, so setting it afterwards has no effect on an
        /// existing surface.
        /// </summary>
        private GameObject _replayVehicle;

        public event Action OnReady;
        public bool IsReady { get; private set; }

        public void SetGraphicVehicle(GameObject vehicle)
        {
            _replayVehicle = vehicle;
        }

        public void Initialize(Transform transform)
        {
            // InstantiatePrefab through the container lets Zenject inject into components on the
            // new object.
            EnvEvents = _container.InstantiatePrefab(settings._envEvents);
            // If instantiation gave nothing, the dust cloud stays null and nothing is parented.
            if(ObjectUtil.IsNotNull(EnvEvents))
            {
                _dustCloudEnvironment = EnvEvents.GetComponentInChildren<DustCloudEnvironment>();
                EnvEvents.transform.SetParent(transform);
            }

            if (settings.hasDeformableSurface)
            {
                _deformableSurfaceEnvironmentInstance = _container.InstantiatePrefab(settings._deformableSurface);
                // The surface is parented under EnvEvents, so this branch relies on EnvEvents
                // having been created.
                _deformableSurfaceEnvironmentInstance.transform.SetParent(EnvEvents.transform);

                // This is null if the prefab root lacks a DeformableSurfaceEnvironment component.
                _deformableSurfaceEnvironment = _deformableSurfaceEnvironmentInstance.GetComponent<DeformableSurfaceEnvironment>();

                // Unity's object-to-bool conversion is false for both null and destroyed objects.
                if (_replayVehicle)
                    _deformableSurfaceEnvironment.SetReplayVehicle(_replayVehicle);
            }

            // Readiness is reported even when some prefab produced no object.
            IsReady = true;
            if(ObjectUtil.IsNotNull(OnReady)) OnReady();
        }

        public GameObject EnvEvents
        {
            get { return _envEventsInstance;}
            private set{ _envEventsInstance = value; }
        }

        public DustCloudEnvironment DustCloudEnvironment
        {
            get{ return _dustCloudEnvironment;}
        }

        public IDeformableSurfaceEnvironment DeformableSurfaceEnvironment
        {
            get { return _deformableSurfaceEnvironment; }
        }

        /// <summary>
        /// Destroying the events object also destroys its children in Unity. That includes the
        /// surface parented under it.
        /// </summary>
        public void Dispose()
        {
            UnityEngine.Object.Destroy(_envEventsInstance);
            if (_deformableSurfaceEnvironmentInstance) UnityEngine.Object.Destroy(_deformableSurfaceEnvironmentInstance);
        }
    }
}
