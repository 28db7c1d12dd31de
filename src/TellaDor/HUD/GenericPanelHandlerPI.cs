using System;
using TellaDor.Services.Telemetry;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the instructor's mirror of the instrument panels: the lamps, the ignition key and
    /// the engine state of InstrumentPanelHandler read off the student's telemetry, which an
    /// initialised panel polls each frame, reacting to changes as the live panels do to the data
    /// bus; a lamp is on when its telemetry reads exactly 1.
    /// </summary>
    public abstract class GenericPanelHandlerPI : InstrumentPanelHandler<TelemetryId>
    {
        [Inject]
        protected ITelemetryService _telemetryService;

        private float? lastKey, lastMotorStatus;

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);
            if (panelInitialized) SetInitialValues();
        }

        protected override void Update()
        {
            if (!Initialized) return;
            if (_telemetryService.TryGetValue(TelemetryId.IgnitionKey, out float key) && key != lastKey)
            {
                lastKey = key;
                OnIgnitionKey((int)key);
            }
            if (_telemetryService.TryGetValue(TelemetryId.MotorStatus, out float motorStatus) && motorStatus != lastMotorStatus)
            {
                lastMotorStatus = motorStatus;
                OnEngineRunning(motorStatus == (float)TelemetryEntry.EMotorStatus.MotorStarted);
            }
        }

        /// <summary>
        /// With the key off every lamp is dark, otherwise each shows its telemetry.
        /// </summary>
        protected virtual void SetInitialValues()
        {
            KeyState = GetValue<int>(TelemetryId.IgnitionKey, -1);
            if (KeyState < 0) ForceDisplayIndicators(false);
            else DisplayIndicators(false);
        }

        protected override bool TryReadLamp(TelemetryId id, out bool on)
        {
            bool received = _telemetryService.TryGetValue(id, out float value);
            on = value == 1f;
            return received;
        }

        protected void ApplyOnPanel(TelemetryId id)
        {
            if (_telemetryService.TryGetValue(id, out float value)) ApplyOnPanel(id, value);
        }

        /// <summary>
        /// The lamps of the id follow it.
        /// </summary>
        protected virtual void ApplyOnPanel(TelemetryId id, float value)
        {
            ApplyLamps(id, value == 1f);
        }

        protected T GetValue<T>(TelemetryId id)
        {
            return GetValue(id, default(T));
        }

        protected T GetValue<T>(TelemetryId id, T defaultValue)
        {
            return _telemetryService.TryGetValue(id, out float value) ? (T)ParseDataToT(value, typeof(T)) : defaultValue;
        }

        /// <summary>
        /// Whether the id reads exactly 1.
        /// </summary>
        protected bool TryRead(TelemetryId id)
        {
            return _telemetryService.TryGetValue(id, out float value) && value == 1f;
        }

        protected float NeedleValueFor(TelemetryId id)
        {
            return GetValue<float>(id, 0f);
        }

        /// <summary>
        /// A telemetry number as the type asked for: bool is a value of exactly 1.
        /// </summary>
        protected object ParseDataToT(float value, Type type)
        {
            if (type == typeof(bool)) return value == 1f;
            return Convert.ChangeType(value, type);
        }
    }
}
