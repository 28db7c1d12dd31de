/*
 * Registers the environment subsystem with Zenject. InstallService first decides between the full
 * and the debug environment service, and the exercise's SCENARIO parameter can override the
 * inspector choice. It then binds that service with its components. The full path also binds the
 * sky, post-processing and shadow bridge managers and the weather and surface modifier managers,
 * each visible only to the environment service. InstallPhysicEnvironment then binds the physical
 * environment service and a factory for ground material managers, whichever environment type was
 * chosen.
 */
using System;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using TellaDor.Services;
using TellaDor.Services.VR;
using VehicleDynamics;
using Zenject;
using TellaDor.Services.EnvironmentService.Shadow;
using TellaDor.Services.EnvironmentService.PostProcessing;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentInstaller : JALTALORMonoInstaller
    {
        #region service injection

        /// <summary>
        /// Consulted only to choose between the desktop sky prefab and the VR sky prefab.
        /// </summary>
        [Inject]
        IGlobalVRService _globalVrService;

        /// <summary>
        /// Supplies the SCENARIO parameter list whose entries carry the DebugEnvironment override.
        /// </summary>
        [Inject]
        private Configuration.IConfiguration _configuration;

        /// <summary>
        /// Its OriginalExerciseParameteres hold the scenario name that selects the override.
        /// </summary>
        [Inject]
        private IContextService _contextService;

        #endregion service injection

        #region variables

        /// <summary>
        /// Inspector-editable prefabs and flags. On the full environment path this same instance is
        /// also bound into the container.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public GameObject _enviroSky;
            public GameObject _enviroSkyVR;
            public GameObject _envEvents;
            public GameObject _deformableSurface;


            /// <summary>
            /// Replaced at install time by whatever Configuration.TryGetValue writes for
            /// "Product_Has_DeformableSurface", on the full environment path only.
            /// </summary>
            public bool hasDeformableSurface;
            /// <summary>
            /// Inspector default. InstallService may replace it from the scenario's
            /// DebugEnvironment before the switch reads it.
            /// </summary>
            public EnvironmentType environmentType;
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject environmentService;
            [Tooltip("This prefab will be instantiated only if Prefab Environment is selected")]
            public GameObject debugEnvironmentService;
            /// <summary>
            /// Used instead of environmentService when SimMode reports training manager mode.
            /// </summary>
            public GameObject tmEnvironmentService;

            /// <summary>
            /// Instantiated once as the single PhysicEnvironmentService, on both environment paths.
            /// </summary>
            public PhysicEnvironmentService physicEnvironmentServicePrefab;
            /// <summary>
            /// Its GameObject is the prefab that GroundFactory instantiates for each new
            /// ExtendedGroundMaterialManager.
            /// </summary>
            public ExtendedGroundMaterialManager extendedGroundManagerPrefab;

            /// <summary>
            /// Unity selects the full service with all its managers; DebugUnity selects a service
            /// with only its components bound.
            /// </summary>
            public enum EnvironmentType
            {
                Unity,
                DebugUnity
            }
        }

        public Settings environmentSettings = new Settings();

        private GameObject ManagerPrefab
        {
            get { return environmentSettings.environmentService; }
        }
        private GameObject DebugManagerPrefab
        {
            get { return environmentSettings.debugEnvironmentService; }
        }

        private GameObject tmManagerPrefab
        {
            get { return environmentSettings.tmEnvironmentService; }
        }


        #endregion variables

        #region install
        /// <summary>
        /// Zenject entry point. The environment service is bound first and the physic environment
        /// second, and both run on every install.
        /// </summary>
        public override void InstallBindings()
        {
            InstallService();

            //Instala el Phisic evironment 
            InstallPhysicEnvironment();
        }

        private void InstallService()
        {
            //obtenemos el valor del debug environment si se ha sobreescrito según el escenario
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out string scene))
            {
                // A scene name from the exercise parameters that no SCENARIO value in the
                // configuration matches keeps the inspector setting.
                var scenario = _configuration.OriginalSimParametersDB.GetParamByID("SCENARIO").Values.FirstOrDefault(x => x.Value.Equals(scene));
                // For example, a DebugEnvironment of "0" gives Unity, while "1" or any other
                // non-"0" string gives DebugUnity.
                if (ObjectUtil.IsNotNull(scenario?.DebugEnvironment))
                    environmentSettings.environmentType = scenario.DebugEnvironment.Equals("0") ? Settings.EnvironmentType.Unity : Settings.EnvironmentType.DebugUnity;
            }

            // There is no default case, so a type outside the two listed values binds no
            // environment service at all.
            switch (environmentSettings.environmentType)
            {
                case Settings.EnvironmentType.Unity:
                    InstallEnvironmentService();
                    break;
                case Settings.EnvironmentType.DebugUnity:
                    InstallDebugEnvironmentService();
                    break;
            }
        }
        /// <summary>
        /// Full path. Binds exactly one service implementation, chosen by training manager mode and
        /// created as a single instance from its prefab, then the parts it consumes.
        /// </summary>
        private void InstallEnvironmentService()
        {
            //Instalamos la clase que maneja el servicio
            if (SimMode.IsTrainingManagerMode())
                Container.BindInterfacesTo<TMEnvironmentService>().FromComponentInNewPrefab(tmManagerPrefab).AsSingle();
            else
                Container.BindInterfacesTo<EnvironmentService>().FromComponentInNewPrefab(ManagerPrefab).AsSingle();

            //Instalamos la clase que maneja todos los componenetes necesarios para el servicio
            Container.Bind<IEnvironmentComponents>().To<EnvironmentComponents>().AsSingle();

            //Instalamos las clases que manejaran el cielo y en cuan se quiere aplicar
            Container.Bind<IEnvironmentBridgeManager>().To<EnvironmentManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            // Several bindings share the IEnvironmentBridgeManager contract, so the environment
            // service must take them as a collection. WhenInjectedInto limits them to types
            // implementing IEnvironmentService.
            Container.Bind<IEnvironmentBridgeManager>().To<EnviroSkyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();

            // Both sky bindings use the prefab chosen here, so the desktop and VR variants differ
            // only in that prefab.
            if (!_globalVrService.IsVR())
            {
                Container.Bind<EnviroSkyMgr>().FromComponentInNewPrefab(environmentSettings._enviroSky).AsSingle().WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromComponentInNewPrefab(environmentSettings._enviroSky).AsSingle().WhenInjectedInto<EnviroSkyManager>();
            }
            else
            {
                Container.Bind<EnviroSkyMgr>().FromComponentInNewPrefab(environmentSettings._enviroSkyVR).AsSingle().WhenInjectedInto<EnviroSkyManager>();
                Container.Bind<EnviroSky>().FromComponentInNewPrefab(environmentSettings._enviroSkyVR).AsSingle().WhenInjectedInto<EnviroSkyManager>();
            }

            //Instalamos la clase que manejara el apagado y encendido del postprocesado segun el modo de vista de la cámara
            Container.Bind<IEnvironmentBridgeManager>().To<PostProcessingManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();

            //Instalamos la clase que manejara el shadowsetting pro camara
            Container.Bind<IShadowManager>().To<ShadowManager>().AsCached();
            // ShadowManager is also bound as IShadowManager, which exposes its tunnel distance
            // controls to other consumers.
            Container.Bind<IEnvironmentBridgeManager>().To<ShadowManager>().AsCached().WhenInjectedInto<IEnvironmentService>();

            // Adds the thirteen weather and surface modifier managers after the bridge managers.
            BindManagers();

            Configuration.TryGetValue("Product_Has_DeformableSurface", out environmentSettings.hasDeformableSurface);
            // Makes this Settings object injectable. The debug path does not bind it.
            Container.BindInstance(environmentSettings);
        }

        /// <summary>
        /// Each IModifiersManager binding is a single instance visible only to IEnvironmentService
        /// implementations, so no other class can receive these managers from here.
        /// </summary>
        private void BindManagers()
        {
            Container.Bind<IModifiersManager>().To<SunnyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<CloudyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<AquaplaningManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DegradedAsphaltManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<FogManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<HailManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<OilManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<RainyManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<SnowManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<WindManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<DaytimeManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
            Container.Bind<IModifiersManager>().To<IcyAdherenceManager>().AsSingle().WhenInjectedInto<IEnvironmentService>();
        }


        /// <summary>
        /// Debug path: binds only the service and its components. No bridge managers, modifier
        /// managers or Settings instance are bound here.
        /// </summary>
        private void InstallDebugEnvironmentService()
        {
            //Instalamos la clase que maneja el servicio
            Container.BindInterfacesTo<DebugEnvironmentService>().FromComponentInNewPrefab(DebugManagerPrefab).AsSingle();

            //Instalamos la clase que maneja todos los componenetes necesarios para el servicio
            Container.Bind<IEnvironmentComponents>().To<DebugEnvironmentComponents>().AsSingle();
        }

        /// <summary>
        /// Runs after the environment service, on either path.
        /// </summary>
        private void InstallPhysicEnvironment()
        {
            //Instalamos la clase que maneja el servicio del entorno físico
            Debug.Log("Installing PhysicEnvironmentService");
            // A single instance created from its prefab and bound to all of its interfaces.
            Container.BindInterfacesTo<PhysicEnvironmentService>().FromComponentInNewPrefab(environmentSettings.physicEnvironmentServicePrefab).AsSingle();
            // Each Create call on GroundFactory instantiates the ground manager prefab anew. The
            // factory can be injected only into PhysicEnvironmentService.
            Container.BindFactory<ExtendedGroundMaterialManager, PhysicEnvironmentService.GroundFactory>()
                .FromComponentInNewPrefab(environmentSettings.extendedGroundManagerPrefab.gameObject)
                .WhenInjectedInto<PhysicEnvironmentService>();
        }

        #endregion install



    }
}
