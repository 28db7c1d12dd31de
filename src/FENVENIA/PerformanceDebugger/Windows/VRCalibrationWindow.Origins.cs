/*
 * Part of VRCalibrationWindow holding the original poses, one CalibrationOrigin per calibrated
 * piece. Each origin pairs a CalibrableObject with the position and rotation it had.
 */
using System.Collections.Generic;
using TellaDor.Services.VR;
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public partial class VRCalibrationWindow
    {
        /// <summary>
        /// The pose each calibrated piece had before its first calibration, to restore it.
        /// </summary>
        private List<CalibrationOrigin> originPositions;

        /// <summary>
        /// Fixed once built: all three fields are readonly and set only by the constructor.
        /// </summary>
        private class CalibrationOrigin
        {
            public readonly CalibrableObject calibrableObject;
            public readonly Vector3 originalPos;
            public readonly Quaternion originalRot;

            public CalibrationOrigin(CalibrableObject calibrableObject, Vector3 originalPos, Quaternion originalRot)
            {
                this.calibrableObject = calibrableObject;
                this.originalPos = originalPos;
                this.originalRot = originalRot;
            }
        }
    }
}
