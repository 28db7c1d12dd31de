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

        private class CalibrationOrigin
        {
            public readonly CalibrableObject go;
            public readonly Vector3 originalPos;
            public readonly Quaternion originalRot;

            public CalibrationOrigin(CalibrableObject go, Vector3 originalPos, Quaternion originalRot)
            {
                this.go = go;
                this.originalPos = originalPos;
                this.originalRot = originalRot;
            }
        }
    }
}
