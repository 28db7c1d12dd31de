namespace TellaDor.Services
{
    /// <summary>
    /// Shows and hides the screens drawn outside the GUI, such as the passenger camera view.
    /// </summary>
    public interface ISpecialScreenService : ISceneService
    {
        void ShowScreen(SpecialScreenID id, float xPos, float yPos, float width, float height, params object[] optionals);
        void HideScreen(SpecialScreenID id);
    }
}
