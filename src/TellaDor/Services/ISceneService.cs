namespace TellaDor.Services
{
    /// <summary>
    /// A service that is initialized with each scene's exercise and finalized with the scene.
    /// </summary>
    public interface ISceneService : IService
    {
        void InitializeInScene(IExerciseConfiguration exerciseConfiguration);
        void OnExerciseEndInScene();
        void FinalizeInScene();
    }
}
