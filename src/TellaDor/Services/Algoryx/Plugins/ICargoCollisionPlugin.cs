namespace TellaDor.Services.Algoryx.Plugins
{
    /// <summary>
    /// The collisions service plugin that reports broken cargo.
    /// </summary>
    public interface ICargoCollisionPlugin : IAlgoryxCollisionPlugin
    {
    }
}
