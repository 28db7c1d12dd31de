using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    /// <summary>
    /// The scene's camera: the driving view, the other pivots, and the camera prefab configurator.
    /// </summary>
    public interface IAWSCameraService : IService
    {
        ILogicCamera MainLogicCamera { get; }
        void SetDrivingCamera();
        void SetCamera(PIVOT_TYPE pivotType);
        void SetCamera(PIVOT_TYPE pivotType, int position);
        void RequestConfiguration();
    }
}
