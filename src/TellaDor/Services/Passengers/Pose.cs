namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// How a passenger takes a place of the bus.
    /// </summary>
    public enum Pose
    {
        Seated,
        Standing,
        Wheelchair
    }
}
