/*
 * Connects camera pivot-change notifications to this manager: InitManager subscribes
 * OnPivotChanged and FinalizeManager removes it.
 */
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    using AWSCamera;

    public class CameraAudioManager : BaseAudioManager
    {
        [Inject]
        private IAWSCameraService cameraService;

        protected override void InitManager()
        {
            cameraService.OnCameraPivotChanged += OnPivotChanged;
        }

        protected override void FinalizeManager()
        {
            cameraService.OnCameraPivotChanged -= OnPivotChanged;
        }

        /// <summary>
        /// Receives the camera, the pivot and the pivot type for each change. The body is empty, so
        /// a pivot change plays or changes no sound.
        /// </summary>
        private void OnPivotChanged(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
        }
    }
}
