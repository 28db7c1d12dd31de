/*
 * Sends speed and RPM parameters to the global audio service each frame. It also loops the reverse
 * sound while the gearbox is in the gear held by ReverseGear. Speed and RPM are scaled against the
 * vehicle's own maxima, which are read once the vehicle is ready.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MotorAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        /// <summary>
        /// This is public so it can be set per vehicle, and it is compared with Gear() each frame.
        /// </summary>
        public int ReverseGear;

        private IVehicle _vehicle;
        private IGearbox _gearboxController;
        private IEngine _engine;

        private PlayingAudioId _backwards;
        
        private GameObject _model3D;
        private IStaticInfo _staticInfo;

        protected override void InitManager()
        {
            base.InitManager();
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _vehicle = _vehicleService.MainVehicle.Dynamics;
            _model3D = _vehicleService.MainVehicle.Model3D;
            _engine = _vehicle.GetInteriorComponent<IEngine>();
            _staticInfo = _vehicle.GetInteriorComponent<IStaticInfo>();
            _gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {
            // For example, with MaxSpeed 40, 20 km/h sends 0.5, and with MaxRpm 3000, 1500 rpm
            // sends 0.5. These values go through globalAudioService rather than this manager's
            // SetValue.
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity, MathUtils.Scale(Mathf.Abs(_vehicle.VehicleRigidbody.SpeedInKilometersPerHour()), 0, _staticInfo.MaxSpeed, 0, 1f));
            globalAudioService.SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(_engine.Rpm(), 0, _engine.MaxRpm, 0, 1f));

            if (_gearboxController.Gear() == ReverseGear)
            {
                // The reverse event is posted only while the handle is null, so it starts once per
                // reverse engagement.
                if (ObjectUtil.IsNull(_backwards))
                    _backwards = PlayEvent(AudioConstants.Event.Reverse_On, _model3D);
            }
            else
            {
                StopEvent(ref _backwards);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _backwards);
            base.FinalizeManager();
        }
    }
}
