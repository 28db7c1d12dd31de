/*
 * Posts the ambient sound on the vehicle model once the main vehicle is ready, and posts Amb_Off
 * when finalized. No handle is kept, so the two events are paired only by their order.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MinelandEnvironmentAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            PlayEvent(AudioConstants.Event.Amb_Off, _vehicleService.MainVehicle.Model3D);
        }

        private void OnVehicleReady()
        {
            PlayEvent(AudioConstants.Event.Amb_On, _vehicleService.MainVehicle.Model3D);
        }
    }
}
