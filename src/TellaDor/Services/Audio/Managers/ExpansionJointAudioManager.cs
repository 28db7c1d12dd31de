/*
 * Plays a one-shot sound on the vehicle model each time the main vehicle's perception controller
 * reports an expansion joint sensor change: Joint_In when it activates, Joint_Out when it
 * deactivates. The handler is attached once the vehicle is ready and detached in FinalizeManager.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExpansionJointAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated += OnExpansionJointSensorActivated;
        }

        public void OnExpansionJointSensorActivated(bool activate)
        {
            PlayEvent(activate ? AudioConstants.Event.Joint_In : AudioConstants.Event.Joint_Out, vehicleService.MainVehicle.Model3D);
        }

        protected override void FinalizeManager()
        {
            vehicleService.MainVehicle.PerceptionController.OnExpansionJointSensorActivated -= OnExpansionJointSensorActivated;
        }
    }
}
