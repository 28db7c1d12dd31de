using Zenject;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// Holds the sceneries' data (the VR or the desktop set, chosen by its installer) for the
    /// scene's exercise.
    /// </summary>
    public class SceneryService : ISceneryService
    {
        [Inject] private ScenesDataSetting _scenesData = null;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public event ServiceReady OnServiceReady;
#pragma warning disable 67
        public event ServiceInitializationFailed OnServiceFailed;
#pragma warning restore 67

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
        }
    }
}
