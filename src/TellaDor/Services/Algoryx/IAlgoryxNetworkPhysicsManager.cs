namespace TellaDor.Services.Algoryx
{
    /// <summary>
    /// Whether this station simulates the AGX physics or follows it.
    /// </summary>
    public interface IAlgoryxNetworkPhysicsManager
    {
        bool SimulatesPhysics { get; }
    }
}
