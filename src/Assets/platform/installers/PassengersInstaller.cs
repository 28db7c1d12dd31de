using TellaDor.Services;
using TellaDor.Services.Passengers;
using TellaDor.Services.Passengers.Managers;
using UnityEngine;
using VehicleDynamics;

namespace Assets.platform.installers
{
    /// <summary>
    /// Installer of a bus scene's passengers: the passenger factory from its prefab, the bus stops'
    /// manager run by the passengers service, and the passengers of the user's bus (the stops'
    /// passengers manager and those on board), which the bus carries.
    /// </summary>
    public class PassengersInstaller : JALTALORMonoInstaller
    {
        [SerializeField]
        private GameObject _passengerFactoryServicePrefab;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<PassengerFactoryService>().FromComponentInNewPrefab(_passengerFactoryServicePrefab).AsSingle();
            Container.Bind(typeof(IBusStopPassengersManager), typeof(IBusPassengers))
                .FromResolveGetter<IVehicleService>(vehicleService => vehicleService.MainVehicle.GetComponentInVehicle<BusPassengers>());
            Container.BindInterfacesTo<BusStopManager>().FromNewComponentOnNewGameObject().AsSingle();
            Container.BindInterfacesTo<PassengersService>().AsSingle();
        }
    }
}
