namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment service of the training manager, made from its own prefab.
    /// </summary>
    public class TMEnvironmentService : EnvironmentService
    {
    }
}
