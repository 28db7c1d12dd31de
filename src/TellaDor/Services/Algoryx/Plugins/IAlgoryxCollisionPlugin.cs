namespace TellaDor.Services.Algoryx.Plugins
{
    /// <summary>
    /// A plugin of the collisions service, found by the type it yields.
    /// </summary>
    public interface IAlgoryxCollisionPlugin
    {
        T GetPlugin<T>() where T : class;
    }
}
