namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The coded values some telemetry ids carry.
    /// </summary>
    public class TelemetryEntry
    {
        public enum EMotorStatus
        {
            MotorStopped = 0,
            MotorStarted = 1
        }
    }
}
