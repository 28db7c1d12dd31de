/*
 * Plays a one-shot Reverse_On when reverse is engaged with the engine running, and Reverse_Off
 * when reverse ends or the engine stops. _isReversing records the last announced state, so each
 * sound fires once per transition. The gearbox and engine are fetched in the vehicle-ready
 * callback, which must run before the first update.
 */
using UnityEngine;
using VehicleDynamics.Components;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ReverseGearAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        private VehicleDynamics.IGearbox _gearbox;
        private VehicleDynamics.IEngine _engine;
        private bool _isReversing;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            if (_engine.IsWorking())
            {
                if (IsReverseGearEngaged())
                {
                    if (!_isReversing)
                    {

                        PlayEvent(AudioConstants.Event.Reverse_On, _vehicleService.MainVehicle.Model3D.gameObject);
                        _isReversing = true;
                    }
                }
                else
                {
                    if (_isReversing) PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                    _isReversing = false;

                }
            }
            else
            {
                // The engine stopping while in reverse counts as leaving reverse and plays the off
                // sound.
                if (_isReversing) PlayEvent(AudioConstants.Event.Reverse_Off, _vehicleService.MainVehicle.Model3D);
                _isReversing = false;
            }

        }

        private void OnVehicleReady()
        {
            _gearbox = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IGearbox>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IEngine>();
        }

        /// <summary>
        /// Manual boxes count reverse as a negative gear number; automatic boxes report the
        /// selector mode R.
        /// </summary>
        private bool IsReverseGearEngaged()
        {
            if (_gearbox.IsManual())
            {

                return _gearbox.Gear() < 0;
            }
            else

                return _gearbox.GetAutomaticMode() == VehicleDynamics.GearboxAutomaticGear.R;

        }
    }
}
