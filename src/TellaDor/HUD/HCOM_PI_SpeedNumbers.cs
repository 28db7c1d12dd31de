/*
 * Shows the vehicle speed as rounded whole-number text while the motor status is MotorStarted, and
 * blank text otherwise. Initialization waits for the telemetry service to be ready, subscribing to
 * OnServiceReady and removing that handler on its first call. It then destroys the game object if
 * no telemetry info exists. Update polls telemetry every frame once _initialized is set.
 */
using Sirenix.OdinInspector;
using TellaDor.Services.Telemetry;
using TMPro;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class HCOM_PI_SpeedNumbers : AbstractHComponent
    {
        [Inject] private ITelemetryService _telemetryService = null;

        private HDES_GP_SpeedNumbers speedNumbersDescr;

        private bool _initialized = false;
        private bool _enabled;

        private bool _isShutoff = false;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            speedNumbersDescr = descriptor as HDES_GP_SpeedNumbers;

            if (_telemetryService.IsServiceReady) CheckTelemetry();
            else _telemetryService.OnServiceReady += OnServiceReady;
        }

        private void OnServiceReady(TellaDor.Services.IService service)
        {
            _telemetryService.OnServiceReady -= OnServiceReady;
            CheckTelemetry();
        }

        private void CheckTelemetry()
        {
            //Deactivate when there is no telemetry info
            if (!_telemetryService.ExistsTelemetryInfo())
            {
                _enabled = false;
                Destroy(gameObject);
            }
            _initialized = true;
        }

        public override void ShowComponent(object screenData)
        {
        }

        private void Update()
        {
            if(_initialized)
                SetTelemetry();
        }

        private void SetTelemetry()
        {
            if (_telemetryService.GetValue(TelemetryId.MotorStatus) == (float)TelemetryEntry.EMotorStatus.MotorStarted)
            {
                // Mathf.RoundToInt turns a speed of 87.6 into the text "88".
                speedNumbersDescr.speedNumbers.text = Mathf.RoundToInt(_telemetryService.GetValue(TelemetryId.Velocity)).ToString();
                _isShutoff = false;
            }
            else
            {
                // _isShutoff makes the label clear once per stop instead of every frame, and it
                // resets when the motor starts again.
                if (!_isShutoff)
                {
                    speedNumbersDescr.speedNumbers.text = string.Empty;
                    _isShutoff = true;
                }
            }
        }
    }
}
