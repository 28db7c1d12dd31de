using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// Whether the station runs in VR, and the calibration of the cockpit pieces.
    /// </summary>
    public interface IGlobalVRService : IGlobalService
    {
        bool IsVR();
        bool UsesLeapMotion();
        void LoadCalibration();
        void LoadCalibration(string vehicle);
        Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece);
        Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece);
        void DebugBaseStations(bool debug);
        void SetDebugCenter(Transform parent);
    }
}
