namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The latest telemetry of the student's vehicle, read by id; an id not received yet has no
    /// value.
    /// </summary>
    public interface ITelemetryService : IService
    {
        bool TryGetValue(TelemetryId id, out float value);
        float GetValue(TelemetryId id);
        bool ExistsTelemetryInfo();
    }
}
