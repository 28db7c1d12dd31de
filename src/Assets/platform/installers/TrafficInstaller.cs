/*
 * Chooses and binds the traffic service implementation, then the traffic vehicle factory and two
 * helper factories. In training-manager mode a FakeTrafficService is bound with no prefab.
 * Otherwise the ITrafficService component on the serialized prefab decides the bound type, unless
 * a custom services definition supplies its own traffic prefab or vehicle factory prefab.
 */
using Assets.platform.installers;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace Assets.platform.installers
{
public class TrafficInstaller : JALTALORMonoInstaller
{
    public Settings settings;

    [SerializeField] private GameObject _trafficService;
    [SerializeField] private GameObject _trainingManagerTrafficService;
    [SerializeField] private GameObject _trafficVehiclesFactory;

    public override void InstallBindings()
    {

        // Read before the mode check, so the factory bindings at the end still target the
        // serialized prefab's service type in training-manager mode, where that type itself is not
        // bound.
        var trafficService = _trafficService.GetComponent<ITrafficService>();
        var prefabToInstantiate = _trafficService;
        if (SimMode.IsTrainingManagerMode())
        {
            Container.BindInterfacesTo<FakeTrafficService>().AsSingle();

        }
        else
        {
            var customServicesDefinition = CustomServicesDefinition(Container);
            if (customServicesDefinition!=null)
            {
                if (customServicesDefinition.TrafficServiceImpl!=null)
                {
                    trafficService = customServicesDefinition.TrafficServiceImpl.GetComponent<ITrafficService>();
                    prefabToInstantiate = customServicesDefinition.TrafficServiceImpl;
                }
                // Overwrites the serialized field, so the vehicle factory binding below
                // instantiates the custom prefab instead.
                if (customServicesDefinition.TrafficVehicleFactoryImpl!=null)
                    _trafficVehiclesFactory = customServicesDefinition.TrafficVehicleFactoryImpl;
            }

            // Uses the runtime type of the found component, so a custom prefab carrying a
            // different ITrafficService class is bound under all of that class's interfaces and
            // built from that prefab.
            Container.BindInterfacesTo(trafficService.GetType())
                .FromComponentInNewPrefab(prefabToInstantiate)
                .AsSingle();
        }
        
        Container.BindInterfacesTo<TrafficVehicleFactoryService>().FromComponentInNewPrefab(_trafficVehiclesFactory.gameObject).AsSingle();

        #region OLD_CODE_FOR_TRAFFIC
        


        // Restricting injection to the concrete service type keeps these factories available only
        // to the chosen traffic service.
        Container
            .BindFactory<EncapsulateColliderUtility, TrafficService.ColliderFactory>()
            .FromComponentInNewPrefab(settings.encapsulateColliderPrefab.gameObject)
            .WhenInjectedInto(trafficService.GetType());

        Container
            .BindFactory<JALTALORTrafficPlayerFinder, TrafficService.PlayerFinderFactory>()
            .FromComponentInNewPrefab(settings.PlayerFinder.gameObject)
            .WhenInjectedInto(trafficService.GetType());
        #endregion
    }
    
    [System.Serializable]
    public class Settings
    {
        public EncapsulateColliderUtility encapsulateColliderPrefab;
        public JALTALORTrafficPlayerFinder PlayerFinder;
    }
}
}
