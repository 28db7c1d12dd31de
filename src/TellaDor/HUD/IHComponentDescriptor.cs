namespace TellaDor.HUD
{
    /// <summary>
    /// Marks the passive holder of a component's inspector references.
    /// </summary>
    public interface IHComponentDescriptor
    {
    }
}
