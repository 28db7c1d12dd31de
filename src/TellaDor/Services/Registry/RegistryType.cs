namespace TellaDor.Services.Registry
{
    /// <summary>
    /// What an object is registered for: Replay objects are recorded in a simulation run and
    /// spawned again, from their registered prefab, when the replay is played.
    /// </summary>
    public enum RegistryType
    {
        Replay
    }
}
