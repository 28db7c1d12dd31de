namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// How hard a hit must be to count: Hard hits come through the vehicle's collisions, Soft ones
    /// through its raw contacts.
    /// </summary>
    public enum CollisionIntensity
    {
        Hard,
        Soft
    }
}
