namespace TellaDor.Services
{
    /// <summary>
    /// Maps the ignition key's positions onto input actions.
    /// </summary>
    public class IgnitionKeyMapper : IMapper
    {
    }
}
