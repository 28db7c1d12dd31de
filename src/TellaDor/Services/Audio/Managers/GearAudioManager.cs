/*
 * Posts the Marcha_In one-shot whenever the gearbox reports a gear different from the last one
 * recorded, but only while the engine is working. The last gear starts at 0, and shifts made with
 * the engine off are not recorded, so they play on the first frame the engine runs again.
 */
using UnityEngine;
using VehicleDynamics;
using TellaDor.Configuration;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class GearAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IConfiguration config;

        private IVehicle vehicle;
        private IEngine engine;
        private IGearbox gearbox;
        private int gear;
        
        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            initialized = true;
            base.InitManager();
        }

        private void OnVehicleReady()
        {
             vehicle = vehicleService.MainVehicle.Dynamics;
             engine = vehicle.GetInteriorComponent<IEngine>();
             gearbox = vehicle.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {
            if (engine.IsWorking())
            {
                // Example: with the engine running, going from gear 2 to 3 plays once and stores
                // 3; staying in 3 plays nothing on later frames.
                if (gearbox.Gear() != gear)
                {
                    gear = gearbox.Gear();
                    PlayEvent(AudioConstants.Event.Marcha_In, vehicleService.MainVehicle.Model3D);
                }
            }
        }
    }
}
