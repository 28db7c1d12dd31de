namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// The scenery the exercise runs in, ready once the scene is initialized.
    /// </summary>
    public interface ISceneryService : ISceneService
    {
    }
}
