/*
 * Drives the lights panel from polled telemetry instead of bus events. Update reads each
 * configured light every frame, treats exactly 1 as on, and redraws a sprite only when its cached
 * on/off flag changes. The single Indicators reading is decoded into left and right blinker flags,
 * which go with the warning flag to a LightsHandler; the overridden setters also pass engine, key
 * and initial-animation state to it. InitializeComponent must run first, since Update, the setters
 * and OnDestroy use _descriptor or _lightsHandler.
 */
using UnityEngine;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_LightsHandler : GenericPanelHandlerPI
    {
        private HDES_TP_Lights _descriptor;
        private LightsHandler _lightsHandler;
        private bool _isLightsFailure;

        /// <summary>
        /// Last seen on/off state for each light, starting false, so a first reading of 0 causes no
        /// redraw while a first reading of 1 does.
        /// </summary>
        private bool _positionLightsValue;
        private bool _dipLightsValue;
        private bool _highBeamLightsValue;
        private bool _frontFogLightsValue;
        private bool _rearFogLightsValue;
        private bool _warningLightsValue;
        /// <summary>
        /// Last Indicators value as a truncated int, starting at 0, so a reading of 1.0 followed by
        /// 1.4 counts as no change.
        /// </summary>
        private int _indicatorsLightsValue;
        private bool _leftBlinkerValue;
        private bool _rightBlinkerValue;
        private bool _lightsFailureValue;

        protected override bool IsEngineRunning
        {
            set
            {
                base.IsEngineRunning = value;
                _lightsHandler.IsEngineRunning = value;
            }
        }

        protected override int KeyState
        {
            set
            {
                base.KeyState = value;
                _lightsHandler.KeyState = value;
            }
        }

        protected override bool IsInitialAnimation
        {
            set
            {
                base.IsInitialAnimation = value;
                _lightsHandler.IsInitialAnimation = value;
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Lights) descriptor;
            _lightsHandler = new LightsHandler(_descriptor, coroutineService);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.PositionLights != null)
                AddSprite(TelemetryId.PositionLights, _descriptor.PositionLights);
            if (_descriptor.BeamLights != null)
                AddSprite(TelemetryId.DipLights, _descriptor.BeamLights);
            if (_descriptor.FullBeamLights != null)
                AddSprite(TelemetryId.HighBeam, _descriptor.FullBeamLights);
            // Both blinker sprites go under the one Indicators id, matching the single reading
            // that Update decodes into left and right.
            if (_descriptor.LeftBlinker != null)
                AddSprite(TelemetryId.Indicators, _descriptor.LeftBlinker);
            if (_descriptor.RightBlinker != null)
                AddSprite(TelemetryId.Indicators, _descriptor.RightBlinker);
            if (_descriptor.FrontFogLights != null)
                AddSprite(TelemetryId.FrontFogLights, _descriptor.FrontFogLights);
            if (_descriptor.RearFogLights != null)
                AddSprite(TelemetryId.RearFogLights, _descriptor.RearFogLights);
            if (_descriptor.Warning != null)
                AddSprite(TelemetryId.WarningLights, _descriptor.Warning);
        }

        protected override void Update()
        {
            base.Update();

            // Each block needs its sprite to exist and the telemetry to supply a value; if
            // TryGetValue fails, the cached flag and the panel keep their previous state. Any
            // value other than exactly 1f, such as 0.5, counts as off.
            if (_descriptor.PositionLights != null &&
                _telemetryService.TryGetValue(TelemetryId.PositionLights, out var positionLights))
            {
                var isOn = positionLights == 1f;

                if (_positionLightsValue != isOn)
                {
                    _positionLightsValue = isOn;
                    ApplyOnPanel(TelemetryId.PositionLights);
                }
            }

            if (_descriptor.BeamLights != null &&
                _telemetryService.TryGetValue(TelemetryId.DipLights, out var dipLights))
            {
                var isOn = dipLights == 1f;

                if (_dipLightsValue != isOn)
                {
                    _dipLightsValue = isOn;
                    ApplyOnPanel(TelemetryId.DipLights);
                }
            }

            if (_descriptor.FullBeamLights != null &&
                _telemetryService.TryGetValue(TelemetryId.HighBeam, out var highBeamLights))
            {
                var isOn = highBeamLights == 1f;

                if (_highBeamLightsValue != isOn)
                {
                    _highBeamLightsValue = isOn;
                    ApplyOnPanel(TelemetryId.HighBeam);
                }
            }

            // Runs only when both blinker sprites exist. Change detection uses the truncated int,
            // but the raw float is passed on, so OnBlinkerLights decodes the exact value.
            if (_descriptor.LeftBlinker != null && _descriptor.RightBlinker != null &&
                _telemetryService.TryGetValue(TelemetryId.Indicators, out var indicators))
            {
                var value = (int) indicators;

                if (_indicatorsLightsValue != value)
                {
                    _indicatorsLightsValue = value;
                    OnBlinkerLights(TelemetryId.Indicators, indicators);
                }
            }

            if (_descriptor.FrontFogLights != null &&
                _telemetryService.TryGetValue(TelemetryId.FrontFogLights, out var frontFogLights))
            {
                var isOn = frontFogLights == 1f;

                if (_frontFogLightsValue != isOn)
                {
                    _frontFogLightsValue = isOn;
                    ApplyOnPanel(TelemetryId.FrontFogLights);
                }
            }

            if (_descriptor.RearFogLights != null &&
                _telemetryService.TryGetValue(TelemetryId.RearFogLights, out var rearFogLights))
            {
                var isOn = rearFogLights == 1f;

                if (_rearFogLightsValue != isOn)
                {
                    _rearFogLightsValue = isOn;
                    ApplyOnPanel(TelemetryId.RearFogLights);
                }
            }

            if (_descriptor.Warning != null &&
                _telemetryService.TryGetValue(TelemetryId.WarningLights, out var warningLights))
            {
                var isOn = warningLights == 1f;

                if (_warningLightsValue != isOn)
                {
                    // The cache is updated before the call because OnWarningLights reads
                    // _warningLightsValue, not its value argument.
                    _warningLightsValue = isOn;
                    OnWarningLights(TelemetryId.WarningLights, warningLights);
                }
            }
        }

        protected override void DisplayIndicators(bool state)
        {
            base.DisplayIndicators(state);
            // Turning indicators off first shuts the blinkers down; in both cases the cached left,
            // right and warning flags are then passed to the lights handler again.
            if (!state)
                _lightsHandler.ShutoffBlinkers();

            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
        }

        private void OnBlinkerLights(TelemetryId telemetryId, float value)
        {
            // Decodes the Indicators reading: 1 sets left only, 2 sets right only, and any other
            // value, such as 0, 3 or 1.5, clears both. The warning flag comes from the cache, and
            // the telemetry id is not read.
            switch (value)
            {
                case 1f:
                    _leftBlinkerValue = true;
                    _rightBlinkerValue = false;
                    break;
                case 2f:
                    _leftBlinkerValue = false;
                    _rightBlinkerValue = true;
                    break;
                default:
                    _leftBlinkerValue = false;
                    _rightBlinkerValue = false;
                    break;
            }

            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
        }

        private void OnWarningLights(TelemetryId telemetryId, float value)
        {
            _lightsHandler.CheckBlinkers(_leftBlinkerValue, _rightBlinkerValue, _warningLightsValue);
            // After the handler is updated, the warning sprite is also redrawn through
            // ApplyOnPanel; blinker changes make no such call.
            ApplyOnPanel(telemetryId);
        }

        private void OnDestroy()
        {
            _lightsHandler.OnDestroy();
        }
    }
}
