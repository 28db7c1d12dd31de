/// <summary>
/// The dust effects of a mining machine: digging, throwing (unloading), pushing and moving.
/// </summary>
public enum TMiningParticleSystem
{
    DIGGER,
    THROWER,
    PUSHER,
    MOVEMENT
}
