namespace TellaDor.Vehicles
{
    /// <summary>
    /// The root piece of a user vehicle driven by AGX physics (LogSim): its dynamics are a
    /// configurable vehicle whose body is an AGX rigid body.
    /// </summary>
    public class AlgoryxUserVehicle : BaseUserVehicle
    {
    }
}
