/*
 * Stands in for the VR service when VR is not used: it always reports ready, answers that there is
 * no VR or Leap Motion, ignores calibration and debug calls, and returns zero vectors for
 * calibrated values.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.VR
{
    public class DummyGlobalVRService : IGlobalVRService
    {
        #region IGlobalService
        public string ServiceName { get { return "DummyGlobalVRService"; } }
        public bool IsServiceReady { get { return true; } }

        public event ServiceReady OnServiceReady;
        /// <summary>
        /// Never raised.
        /// </summary>
        public event ServiceInitializationFailed OnServiceFailed;
        #endregion
        #region IGlobalVRService
        // Global Service
        public void GlobalInitialization()
        {
            // OnServiceReady is raised only when GlobalInitialization is called, even though
            // IsServiceReady is always true.
            if (OnServiceReady != null)
                OnServiceReady(this);
        }

        public bool IsVR()
        {
            return false;
        }

        public bool UsesLeapMotion()
        {
            return false;
        }

        public void LoadCalibration()
        {
        }

        public void LoadCalibration(string vehicle)
        {
        }

        public Vector3 GetCalibratedPosition(CalibrableObject.CalibrablePiece piece)
        {
            return Vector3.zero;
        }

        public Vector3 GetCalibratedRotation(CalibrableObject.CalibrablePiece piece)
        {
            return Vector3.zero;
        }

        public void DebugBaseStations(bool debug)
        {
        }

        public void SetDebugCenter(Transform parent)
        {
        }
        #endregion
    }
}
