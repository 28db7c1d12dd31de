namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the HUD components that show or edit the exercise's parameters.
    /// </summary>
    public abstract class AbstractParametersHComponent : AbstractHComponent
    {
        /// <summary>
        /// Keeps the values chosen on the component before the exercise is accepted.
        /// </summary>
        public virtual void SaveParameters()
        {
        }
    }
}
