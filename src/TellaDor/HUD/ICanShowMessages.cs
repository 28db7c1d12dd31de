namespace TellaDor.HUD
{
    /// <summary>
    /// A screen or component that shows and hides HUD messages.
    /// </summary>
    public interface ICanShowMessages
    {
        void ShowMessage();
        void ShowMessage(string message);
        void ShowMessage(IHUDMessage message);
        void HideMessage();
        void HideMessage(IHUDMessage message);
    }
}
