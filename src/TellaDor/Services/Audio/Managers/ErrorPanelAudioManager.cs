/*
 * Plays the dashboard error sound when the data bus reports an engine failure or no fuel.
 * InitManager registers OnVehicleReady to fetch the engine and subscribes OnVehicleBreakdown to
 * writes of the Breakdown key. FinalizeManager removes that subscription and stops the sound. Each
 * write resets both failure flags and the held sound id, so the flags describe only the latest
 * breakdown.
 */
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ErrorPanelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] protected IDataBusService databus;
        
        private IVehicle vehicle;
        private IEngine engine;

        /// <summary>
        /// This starts at -1 and is not written anywhere in this class, so only the engine-running
        /// part of the check below can pass.
        /// </summary>
        private int _keyState = -1;
        private bool _isMotorFailure = false;
        private bool _isFuelFailure = false;

        PlayingAudioId Failure = null;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(this.OnVehicleReady);
            if (ObjectUtil.IsNotNull(databus))
            {
                databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
                
            }
        }

        private void OnVehicleReady()
        {
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (ObjectUtil.IsNotNull(Failure))
                Failure = null;

            _isFuelFailure = _isMotorFailure = false;
            // Values that are not a Breakdown, including null, skip the rest. A breakdown with any
            // other Id leaves both flags false.
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown breakdown)
            {
                bool isBroken = breakdown.IsBrokenDown;
                if (breakdown.Id == Id.EngineFailure)
                {
                    _isMotorFailure = isBroken;
                }
                else if (breakdown.Id == Id.NoFuel)
                {
                    _isFuelFailure = isBroken;
                }

                // The sound plays while the engine runs, or while it is off if _keyState is 0. A
                // breakdown with IsBrokenDown false sets its flag to false and plays nothing.
                if (engine.IsWorking() || (_keyState == 0 && !engine.IsWorking()))
                {
                    if (_isMotorFailure || _isFuelFailure)
                    {
                        if (ObjectUtil.IsNull(Failure))
                            Failure = PlayEvent(AudioConstants.Event.Piloto_Error, vehicleService.MainVehicle.Model3D);
                    }
                }
            }
        }

        protected override void FinalizeManager()
        {
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
            StopEvent(ref Failure, true);
        }
    }
}
