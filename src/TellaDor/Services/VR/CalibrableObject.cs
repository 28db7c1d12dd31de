using UnityEngine;

namespace TellaDor.Services.VR
{
    /// <summary>
    /// A cockpit piece whose pose is calibrated for VR.
    /// </summary>
    public class CalibrableObject : MonoBehaviour
    {
        public enum CalibrablePiece
        {
            Wheel,
            Handlers,
            LeftThrone,
            RightThrone,
            Seat,
            PedalLevers,
            ParkingBrake,
            VehicleDashboard,
        }

        /// <summary>
        /// What the calibration gives for a piece it does not hold.
        /// </summary>
        public static readonly Vector3 INVALID_POSITION = new Vector3(float.MinValue, float.MinValue, float.MinValue);

        public CalibrablePiece piece;
        public bool LockTranslateX;
        public bool LockTranslateY;
        public bool LockTranslateZ;
        public bool LockRotateX;
        public bool LockRotateY;
        public bool LockRotateZ;
    }
}
