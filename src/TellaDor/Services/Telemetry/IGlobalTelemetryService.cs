using System;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The instructor station's telemetry across scenes: values by id while a scene's telemetry
    /// is received, with events when it starts and stops and when the graphs are played or
    /// paused. VehicleInfo is the HUD data of the student's vehicle (its gear multiplier and
    /// steering wheel turn), null until known.
    /// </summary>
    public interface IGlobalTelemetryService
    {
        event Action OnSceneTelemetryServiceReady;
        event Action OnSceneTelemetryServiceNoReady;
        event Action OnPlayGraph;
        event Action OnPauseGraph;
        HUDVehicleData VehicleInfo { get; }
        bool TryGetValue(TelemetryId id, out float value);
        float GetValue(TelemetryId id);
        bool TelemetryPaused();
        bool AmSubscribedToService();
    }
}
