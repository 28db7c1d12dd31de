using System;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The station's telemetry across scenes: it follows the telemetry service of the scene
    /// that subscribes it (with the HUD data of the vehicle it reports on) until that scene
    /// unsubscribes, and tells its listeners when the scene's telemetry comes and goes. Without
    /// a scene's telemetry no id has a value. Nothing pauses the graphs.
    /// </summary>
    public class GlobalTelemetryService : IGlobalTelemetryService
    {
        private ITelemetryService sceneTelemetry;

        public event Action OnSceneTelemetryServiceReady;
        public event Action OnSceneTelemetryServiceNoReady;
#pragma warning disable 67
        public event Action OnPlayGraph;
        public event Action OnPauseGraph;
#pragma warning restore 67

        public HUDVehicleData VehicleInfo { get; private set; }

        public void Subscribe(ITelemetryService telemetry, HUDVehicleData vehicleInfo)
        {
            sceneTelemetry = telemetry;
            VehicleInfo = vehicleInfo;
            OnSceneTelemetryServiceReady?.Invoke();
        }

        public void Unsubscribe(ITelemetryService telemetry)
        {
            if (sceneTelemetry != telemetry) return;
            sceneTelemetry = null;
            OnSceneTelemetryServiceNoReady?.Invoke();
        }

        public bool TryGetValue(TelemetryId id, out float value)
        {
            value = 0f;
            return sceneTelemetry != null && sceneTelemetry.TryGetValue(id, out value);
        }

        public float GetValue(TelemetryId id)
        {
            TryGetValue(id, out float value);
            return value;
        }

        public bool TelemetryPaused()
        {
            return false;
        }

        public bool AmSubscribedToService()
        {
            return sceneTelemetry != null;
        }
    }
}
