/*
 * Shows the same limiter and cruise control indicators as the bus-driven handler, but here the
 * input comes from a telemetry service that is polled every frame. CheckValues compares each
 * telemetry reading with a cached field. It calls the matching handler only when a value has
 * changed. Speed control status and mode are cached in this class, because there are no device
 * events to read them from. Every handler stores its value in the shared OnBoardTechnology and
 * then asks it to redraw.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class HCOM_PI_OnBoardTechnology : GenericPanelHandlerPI
    {
        private HDES_TP_OnboardTechnology _descriptor;
        private OnBoardTechnology _onBoardTechnology;

        private float _targetSpeedInKmH;
        private bool _isTryingMoveFasterThanSpeedLimit;
        /// <summary>
        /// Both start at the enum defaults until telemetry reports a different value.
        /// </summary>
        private SpeedControlDevice.Status _currentStatus;
        private SpeedControlDevice.Mode _currentMode;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_OnboardTechnology)descriptor;
            _onBoardTechnology = new OnBoardTechnology(_descriptor, coroutineService);
            _onBoardTechnology.SetScale(_descriptor.LimiterSpeed);
     
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            // Starts from the telemetry value, or 0 if it is absent.
            OnTargetSpeedInKmH(GetValue<float>(TelemetryId.TargetSpeedInKmH, 0));
            _onBoardTechnology.SetSpeedControlDevice(SpeedControlDevice.Status.Deactive, SpeedControlDevice.Mode.None);
            SetActive(_descriptor.TempomatArtImage, false);
            base.SetInitialValues();
        }

        /// <summary>
        /// Pushes the cached pair, which CheckValues updates before calling here.
        /// </summary>
        private void OnSpeedControlDeviceChanged()
        {
            _onBoardTechnology.SetSpeedControlDevice(_currentStatus, _currentMode);
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // Falls back to the last known target speed if telemetry has no value.
            OnTargetSpeedInKmH(GetValue(TelemetryId.TargetSpeedInKmH, _targetSpeedInKmH));
        }

        protected override void OnIgnitionKey(int keyState)
        {
            base.OnIgnitionKey(keyState);
            // KeyState 0 with the engine off still draws the indicators by passing true as the key
            // flag.
            if (KeyState == 0 && !IsEngineRunning)
            {
                float targetSpeed = GetValue<float>(TelemetryId.TargetSpeedInKmH, _targetSpeedInKmH);
                _onBoardTechnology.SetTargetSpeedInKmH(targetSpeed);
                _targetSpeedInKmH = targetSpeed;
                _onBoardTechnology.SetControlDevice(IsEngineRunning, true);
            }
        }

        private void OnTargetSpeedInKmH(float data)
        {
            _onBoardTechnology.SetTargetSpeedInKmH(data);
            _targetSpeedInKmH = data;
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        private void OnTryingMoveFasterThanSpeedLimit(bool data)
        {
            _onBoardTechnology.IsExceedingSpeedLimit(data);
            _onBoardTechnology.SetControlDevice(IsEngineRunning, false);
        }

        private void CheckValues()
        {
            float data;
            // Telemetry delivers floats; the enum is compared as int against the float. For
            // example, a reading of 2.0 against a cached mode of 1 differs, so the mode becomes
            // (Mode)2.
            if (_telemetryService.TryGetValue(TelemetryId.SpeedControlDeviceMode, out data))
            {
                if ((int)_currentMode != data)
                {
                    _currentMode = (SpeedControlDevice.Mode)(int)data;
                    OnSpeedControlDeviceChanged();
                }
            }

            // Checked separately from mode, so a frame where both change redraws twice.
            if (_telemetryService.TryGetValue(TelemetryId.SpeedControlDeviceStatus, out data))
            {
                if ((int)_currentStatus != data)
                {
                    _currentStatus = (SpeedControlDevice.Status)(int)data;
                    OnSpeedControlDeviceChanged();
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.TargetSpeedInKmH, out data))
            {
                // Exact float comparison: any change at all, however small, triggers a redraw.
                if (_targetSpeedInKmH != data) OnTargetSpeedInKmH(data);
            }

            if (_telemetryService.TryGetValue(TelemetryId.IsTriyingMoveFasterThanSpeedLimit, out data))
            {
                // Any nonzero reading counts as true.
                bool isTryingMove = data != 0 ? true : false;
                if (_isTryingMoveFasterThanSpeedLimit != isTryingMove)
                {
                    _isTryingMoveFasterThanSpeedLimit = isTryingMove;
                    OnTryingMoveFasterThanSpeedLimit(isTryingMove);
                }
            }
        }

        protected override void Update()
        {
            // Skips polling until InitializeComponent has finished.
            if (!Initialized) return;
            base.Update();
            CheckValues();
        }
    }
}
