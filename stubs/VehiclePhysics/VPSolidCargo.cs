// Stand-in for the vehicle physics package's VPSolidCargo: a solid cargo mass; keeps its local position.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPSolidCargo : VehicleBehaviour
    {
        public Vector3 localPosition;
    }
}
