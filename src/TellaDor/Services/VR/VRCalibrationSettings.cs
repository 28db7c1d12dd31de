using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// The cockpit pieces a vehicle calibrates, and the suffix of its calibration file.
    /// </summary>
    public class VRCalibrationSettings : MonoBehaviour
    {
        public CalibrableObject[] calibrableObjects;
        public string nameAdditionToFile;
    }
}
