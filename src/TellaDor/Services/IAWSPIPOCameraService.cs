/*
 * Extends the camera service with the instructor's PI and PO cameras. The methods choose, per
 * APPLY_ON_CAMERA target, between local and remote external views, the driving view and a free
 * camera, and copy the PO view onto PI. CloneView is a settable flag, and OnCloneViewChanged
 * reports its changes.
 */
using TellaDor.Services.AWSCamera;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's two cameras: PI on the instructor monitor and PO on the trainee's view.
    /// </summary>
    public interface IAWSPIPOCameraService : IAWSCameraService
    {
        Transform PICamera { get; }
        ILogicCamera PILogicCamera { get; }
        Transform POCamera { get; }
        ILogicCamera POLogicCamera { get; }
        bool CloneView { get; set; }
        event CloneViewChanged OnCloneViewChanged;

        void NextLocalExternalCamera(APPLY_ON_CAMERA applyOnCamera);
        void NextRemoteExternalCamera(APPLY_ON_CAMERA applyOnCamera);
        void ChangeRemoteExternalPOToPI();
        void ChangeLocalExternalPOToPI();
        void ChangeToRemoteDrivingCamera(APPLY_ON_CAMERA applyOnCamera);
        void ChangeToLocalDrivingCamera(APPLY_ON_CAMERA applyOnCamera);
        void ActivateFreeCamera(APPLY_ON_CAMERA applyOnCamera, GameObject target);
        bool IsCurrentPIPivotInLocal();
        bool IsCurrentPIPivotInRemote();
        void ChangePOViewToPI();
        void UpdateCameras(CAMERA_TYPES optionSelected, APPLY_ON_CAMERA applyOnCamera, bool showStudentCamera);
    }
}
