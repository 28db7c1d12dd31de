/*
 * Registers a debug traffic setup with the container: a vehicle factory service and a
 * DebugTrafficService, each instantiated from a serialized prefab as a single instance, plus two
 * factories that only DebugTrafficService can receive. Each of the two service classes is also
 * bound to ISceneService, so scene-service consumers receive both.
 */
using Assets.platform.installers;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace Assets.platform.installers
{
public class DebugTrafficInstaller : JALTALORMonoInstaller
{
    public Settings settings;

    [SerializeField] private GameObject _trafficService;
    [SerializeField] private TrafficVehicleFactoryService _trafficVehiclesFactory;

    public override void InstallBindings()
    {
        
        Container.Bind<ITrafficVehicleFactoryService>()
            .To<TrafficVehicleFactoryService>()
            .FromComponentInNewPrefab(_trafficVehiclesFactory.gameObject)
            .AsSingle();
        
        Container.Bind<ISceneService>()
            .To<TrafficVehicleFactoryService>()
            .FromComponentInNewPrefab(_trafficVehiclesFactory.gameObject)
            .AsSingle();

        #region OLD_CODE_FOR_TRAFFIC
        Container.Bind<ITrafficService>().To<DebugTrafficService>().FromComponentInNewPrefab(_trafficService).AsSingle();
        
        Container.Bind<ISceneService>()
            .To<DebugTrafficService>()
            .FromComponentInNewPrefab(_trafficService).AsSingle();

        // Both factories instantiate components from prefabs held in settings, so settings and
        // both of its fields must be assigned in the inspector before installation, or the
        // .gameObject access fails here.
        Container
            .BindFactory<EncapsulateColliderUtility, DebugTrafficService.ColliderFactory>()
            .FromComponentInNewPrefab(settings.encapsulateColliderPrefab.gameObject)
            .WhenInjectedInto<DebugTrafficService>();
            
            
            
        Container
            .BindFactory<JALTALORTrafficPlayerFinder, DebugTrafficService.PlayerFinderFactory>()
            .FromComponentInNewPrefab(settings.PlayerFinder.gameObject)            
            .WhenInjectedInto<DebugTrafficService>();
        #endregion
    }
    
    

    /// <summary>
    /// Serializable so Unity shows and stores these prefab references in the inspector.
    /// </summary>
    [System.Serializable]
    public class Settings
    {
        public EncapsulateColliderUtility encapsulateColliderPrefab;
        public JALTALORTrafficPlayerFinder PlayerFinder;
    }
}
}
