using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Renders the subscribed cameras at intervals chosen from the measured frame rate.
    /// </summary>
    public interface IFrameRateService : ISceneService
    {
        int CurrentFps { get; }
        float WaitingTimeToRefresh { get; set; }
        FrameRateService.FrameRateSetting RateSetting { get; }
        void SubscribeCamera(Camera camera, FrameRateService.Priority renderPriority, Renderer rearviewRenderer = null);
        void EnableCameras(bool enable);
    }
}
