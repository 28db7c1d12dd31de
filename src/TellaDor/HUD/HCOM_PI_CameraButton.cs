using System;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// A camera button of the instructor's camera panel: a click reports its selectable so the
    /// panel can keep the PI, PO and clone choices in step, then switches the camera that the
    /// panel's descriptor names it for: the next student (trainee-side) or instructor external
    /// camera, the free or the driving camera, on PI (and PO while clone is on) or on PO; the
    /// clone button copies the PI view onto PO.
    /// </summary>
    public class HCOM_PI_CameraButton : MonoBehaviour, IPointerClickHandler
    {
        public event Action<Selectable> OnClickPISelectable;

        [Inject] private IAWSPIPOCameraService cameraService;

        public void OnPointerClick(PointerEventData eventData)
        {
            var clicked = GetComponent<Selectable>();
            OnClickPISelectable?.Invoke(clicked);

            var panel = GetComponentInParent<HDES_PI_GeneralCamera>();
            var clone = panel.CloneCameraSelectable.GetComponent<Toggle>().isOn;
            cameraService.CloneView = clone;
            if (clicked == panel.CloneCameraSelectable)
            {
                if (clone) cameraService.ChangePOViewToPI();
                return;
            }
            var camera = clicked == panel.FreeCameraPISelectable || clicked == panel.FreeCameraPOSelectable ? CAMERA_TYPES.FREE_CAMERA
                : clicked == panel.DrivingCameraPISelectable || clicked == panel.DrivingCameraPOSelectable ? CAMERA_TYPES.DRIVING_CAMERA
                : CAMERA_TYPES.EXTERNAL_CAMERA;
            var isPOSelectable = clicked == panel.NextStudentCameraPOSelectable || clicked == panel.NextInstructorCameraPOSelectable
                || clicked == panel.FreeCameraPOSelectable || clicked == panel.DrivingCameraPOSelectable;
            var student = clicked == panel.NextStudentCameraPISelectable || clicked == panel.NextStudentCameraPOSelectable;
            cameraService.UpdateCameras(camera, isPOSelectable ? APPLY_ON_CAMERA.PO_CAMERA : clone ? APPLY_ON_CAMERA.BOTH : APPLY_ON_CAMERA.PI_CAMERA, student);
        }
    }
}
