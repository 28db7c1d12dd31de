namespace TellaDor.Services
{
    /// <summary>
    /// The simulator's screen layout: one display or several, and how many logic screens.
    /// </summary>
    public interface IGlobalCameraService : IGlobalService
    {
        bool IsMultiDisplay { get; }
        int NumLogicScreens();
    }
}
