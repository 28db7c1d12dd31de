namespace TellaDor.HUD
{
    /// <summary>
    /// A component built for a descriptor on a screen.
    /// </summary>
    public interface IHComponent
    {
        void ShowComponent();
        void HideComponent();
    }
}
