using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The replay played in the scene and the objects it spawned.
    /// </summary>
    public interface ISceneReplayService : ISceneService
    {
        List<GameObject> GraphicVehicles { get; }

        event ReplayProgress OnReplayProgress;
        bool IsPlaying { get; }
        float CurrentReplayTime { get; }
        float LastReplayTime { get; }
        float CurrentReplayNormalized { get; }
        void StartReplay(float normalizedTime);
        void PauseReplay();
        void StopReplay();
        void GoToIndex(float time);
        void RewindToIndex(float timeNormalized);
        float GetRealTimeCurrentPositionSlider(float timeNormalized);
        /// <summary>
        /// The replayed object that had this instance id when it was recorded.
        /// </summary>
        GameObject GetReplayObjectById(int id);
    }
}
