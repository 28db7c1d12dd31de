/*
 * Load lifecycle delegates and the orchestrator contract. The orchestrator reports loading through
 * start, progress, completion and failure events, and a failure carries group and error codes with
 * a reason. It calls back scene objects that subscribed for scene initialization, end of exercise
 * and scene finalization.
 */
using System;

namespace TellaDor.Services
{
    public delegate void LoadStart();
    public delegate void LoadProgress(string info, float percentage);
    public delegate void LoadComplete();
    public delegate void LoadFailed(int groupCode, int errorCode, string reason);

    /// <summary>
    /// Brings a scene's plugins up and down, and calls back the scene objects that subscribed.
    /// </summary>
    public interface IOrchestrator
    {
        event Action<IOrchestrator> Ready;
        event LoadStart OnLoadStart;
        event LoadProgress OnLoadProgress;
        event LoadComplete OnLoadComplete;
        event LoadFailed OnLoadFailed;
        bool OrchestratorReady { get; }
        void Init();
        void InvokeEndExercise();
        void InvokeFinalizeInScene(Action onFinalized);
        void InvokeReboot();
        void SubscribeInitializeInScene(IInitializeInScene initializeInScene);
        void SubscribeFinalizeInExercise(IFinalizeInExercise finalizeInExercise);
        void SubscribeFinalizeInScene(IFinalizeInScene finalizeInScene);
    }
}
