namespace TellaDor.Services
{
    /// <summary>
    /// Kinds of roadside explosion event.
    /// </summary>
    public enum TArmyExplosionEvents
    {
        suspiciousVehicle
    }
}
