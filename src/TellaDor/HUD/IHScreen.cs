namespace TellaDor.HUD
{
    /// <summary>
    /// A HUD screen as the GUI service drives it: initialised once, then shown with its data and
    /// hidden.
    /// </summary>
    public interface IHScreen
    {
        void InitializeScreen();
        void ShowScreen(object screenData);
        void HideScreen();
        UnityEngine.GameObject firstSelectableObject { get; set; }
    }
}
