using System;

namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The instructor station's telemetry across scenes: values by id while a scene's telemetry
    /// is received, with events when it starts and stops and when the graphs are played or
    /// paused.
    /// </summary>
    public interface IGlobalTelemetryService
    {
        event Action OnSceneTelemetryServiceReady;
        event Action OnSceneTelemetryServiceNoReady;
        event Action OnPlayGraph;
        event Action OnPauseGraph;
        bool TryGetValue(TelemetryId id, out float value);
        bool TelemetryPaused();
        bool AmSubscribedToService();
    }
}
