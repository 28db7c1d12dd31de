namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A scene component that raises environment events.
    /// </summary>
    public interface IEnvironmentEvent
    {
        event EnvironmentEventDelegate OnEnvEvent;
    }
}
