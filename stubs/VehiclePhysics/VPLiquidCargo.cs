// Stand-in for the vehicle physics package's VPLiquidCargo: a liquid cargo mass; keeps its local position.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPLiquidCargo : VehicleBehaviour
    {
        public Vector3 localPosition;
    }
}
