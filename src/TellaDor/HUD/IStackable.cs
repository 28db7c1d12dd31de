namespace TellaDor.HUD
{
    /// <summary>
    /// A screen that can go behind another one and come back to the front.
    /// </summary>
    public interface IStackable
    {
        void GoBack();
        void GoFront();
    }
}
