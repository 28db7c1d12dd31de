namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The passengers on the bus.
    /// </summary>
    public interface IBusPassengers
    {
        bool AnyStopRequest();
    }
}
