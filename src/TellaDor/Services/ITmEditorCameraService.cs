using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The training manager editor's camera: its mode, the camera itself, the layers and vegetation
    /// it shows, and where it stands.
    /// </summary>
    public interface ITmEditorCameraService
    {
        TmCameraModes CameraMode { get; }
        Camera GetCamera();
        void ChangeCameraMode(TmCameraModes cameraMode);
        void ToggleCameraLayer(string layer);
        void ToggleVegetation();
        void UpdateCameraPosition(Vector3 position);
    }
}
