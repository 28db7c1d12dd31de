namespace TellaDor.HUD
{
    /// <summary>
    /// What a popup is opened with.
    /// </summary>
    public interface IPopupData
    {
    }
}
