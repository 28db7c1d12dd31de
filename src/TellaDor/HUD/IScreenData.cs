namespace TellaDor.HUD
{
    /// <summary>
    /// Marks the data objects handed to a screen when it is shown.
    /// </summary>
    public interface IScreenData
    {
    }
}
