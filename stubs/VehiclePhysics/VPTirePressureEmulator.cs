// Stand-in for the vehicle physics package's tyre pressure emulator: keeps the pressure ratio set on it.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPTirePressureEmulator : MonoBehaviour
    {
        public float pressureRatio = 1f;
    }
}
