namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the HUD components that show or edit the exercise's parameters.
    /// </summary>
    public abstract class AbstractParametersHComponent : AbstractHComponent
    {
    }
}
