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

        public CalibrablePiece piece;
    }
}
