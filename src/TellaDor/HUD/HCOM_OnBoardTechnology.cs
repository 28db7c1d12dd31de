/*
 * Shows the speed limiter and cruise control indicators on a panel, with the handler acting as the
 * adapter that passes the panel's inputs into one shared OnBoardTechnology renderer. It takes
 * data-bus changes for target speed and for the speeding flag, and it takes events from the
 * vehicle's speed control device once the vehicle is ready. Each handler first stores its value in
 * the renderer and then calls SetControlDevice to redraw. The stored values must be in place
 * before that call, because SetControlDevice only reads the renderer's state.
 */
using VehicleDynamics;


namespace TellaDor.HUD
{
    public class HCOM_OnBoardTechnology : GenericPanelHandler
    {
        private HDES_TP_OnboardTechnology _descriptor;
        private OnBoardTechnology _onBoardTechnology;
        private ISpeedControlDevice _speedControlDevice;

        /// <summary>
        /// Last target speed seen; it is the fallback default when the bus is read again on engine
        /// or ignition changes.
        /// </summary>
        private float _targetSpeedInKmH;

        /// <summary>
        /// Assigned only in OnVehicleReady; Close checks it as part of deciding whether the device
        /// events were hooked.
        /// </summary>
        private IVehicle _vehicleQuery = null;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_OnboardTechnology)descriptor;
            _onBoardTechnology = new OnBoardTechnology(_descriptor, coroutineService);
            _onBoardTechnology.SetScale(_descriptor.LimiterSpeed);

            iac.SubscribeVehicleReady(OnVehicleReady);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            // Uses the bus value, or 0 if none, then resets the device to Deactive/None so nothing
            // shows until real status arrives.
            OnTargetSpeedInKmH(new DataBusObject(DataBusKey.TargetSpeedInKmH, GetValue<float>(DataBusKey.TargetSpeedInKmH	, 0f)));
            _onBoardTechnology.SetSpeedControlDevice(SpeedControlDevice.Status.Deactive, SpeedControlDevice.Mode.None);
            SetActive(_descriptor.TempomatArtImage, false);
            base.SetInitialValues();
        }

        private void OnVehicleReady()
        {
            _vehicleQuery = iac.MainVehicle.Dynamics;
            _speedControlDevice = _vehicleQuery.GetInteriorComponent<ISpeedControlDevice>();
            // A vehicle without a speed control device leaves _speedControlDevice null and hooks
            // nothing, so Close skips the unsubscribe.
            if (ObjectUtil.IsNull(_speedControlDevice)) return;
            // Both events share one handler, which rereads status and mode together, so either
            // change redraws with both current.
            _speedControlDevice.OnModeChanged += OnSpeedControlDeviceChanged;
            _speedControlDevice.OnStatusChanged += OnSpeedControlDeviceChanged;
        }

        private void OnSpeedControlDeviceChanged()
        {
            // Passes false for the key flag, so device changes only show while the engine runs.
            _onBoardTechnology.SetSpeedControlDevice(_speedControlDevice.CurrentStatus, _speedControlDevice.CurrentMode);
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Same delegates as in UnsubscribeToBus, so the pair cancels out.
            databus.SubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, OnTargetSpeedInKmH);
            databus.SubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, OnTryingMoveFasterThanSpeedLimit);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.TargetSpeedInKmH, OnTargetSpeedInKmH);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, OnTryingMoveFasterThanSpeedLimit);
        }

        protected override void OnEngineRunning(DataBusObject data)
        {
            // Replaces the base handling: stores the flag and reapplies the target speed, which
            // redraws. For example, engine off gives SetControlDevice(false, false) and all
            // indicators go dark.
            IsEngineRunning = (bool)data.Value;
            OnTargetSpeedInKmH(new DataBusObject(DataBusKey.TargetSpeedInKmH, GetValue<float>(DataBusKey.TargetSpeedInKmH, _targetSpeedInKmH)));
        }

        protected override void OnIgnitionKey(DataBusObject data)
        {
            base.OnIgnitionKey(data);
            // With KeyState 0 and the engine off, the indicators are drawn anyway by passing true
            // as the key flag.
            if (KeyState == 0 && !IsEngineRunning)
            {
                // The generic argument is inferred as float from the _targetSpeedInKmH default,
                // which the casts below depend on.
                DataBusObject targetSpeed = new DataBusObject(DataBusKey.TargetSpeedInKmH, GetValue(DataBusKey.TargetSpeedInKmH, _targetSpeedInKmH));
                _onBoardTechnology.SetTargetSpeedInKmH((float)targetSpeed.Value);
                _targetSpeedInKmH = (float)targetSpeed.Value;
                _onBoardTechnology.SetControlDevice(IsEngineRunning, true);
            }
        }

        private void OnTargetSpeedInKmH(DataBusObject data)
        {
            _onBoardTechnology.SetTargetSpeedInKmH((float)data.Value);
            _targetSpeedInKmH = (float)data.Value;
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        private void OnTryingMoveFasterThanSpeedLimit(DataBusObject data)
        {
            _onBoardTechnology.IsExceedingSpeedLimit((bool)data.Value);
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        protected override void Close()
        {
            base.Close();
            // Unhooks only when OnVehicleReady found a device, mirroring its early return.
            if (_vehicleQuery != null && _speedControlDevice != null)
            {
                _speedControlDevice.OnModeChanged -= OnSpeedControlDeviceChanged;
                _speedControlDevice.OnStatusChanged -= OnSpeedControlDeviceChanged;
            }
        }
    }
}
