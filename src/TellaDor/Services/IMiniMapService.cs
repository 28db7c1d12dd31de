namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's minimap, shown and hidden from the camera panel.
    /// </summary>
    public interface IMiniMapService : ISceneService
    {
        void EnableMiniMap(bool enabled);
    }
}
