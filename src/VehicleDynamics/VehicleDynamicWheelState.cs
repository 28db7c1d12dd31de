using VehiclePhysics;
using VehicleDynamics.Components;

namespace VehicleDynamics
{
    /// <summary>
    /// One wheel of the physics controller: the package's wheel state, seen also through
    /// IWheelState.
    /// </summary>
    public class VehicleDynamicWheelState : VehicleBase.WheelState, IWheelState
    {
        private readonly int index;

        /// <summary>
        /// Takes the place of the package's state of the wheel at that index, with its collider.
        /// </summary>
        public VehicleDynamicWheelState(VehicleBase.WheelState state, int index)
        {
            this.index = index;
            wheelCol = state.wheelCol;
            steerable = state.steerable;
        }

        public string wheelColName => "wheel_" + index / 2 + (index % 2 == 0 ? "_L" : "_R");
        float IWheelState.angularVelocity => angularVelocity;
        GroundMaterial IWheelState.groundMaterial => groundMaterial;
        bool IWheelState.grounded => grounded;
        GroundMaterialHit IWheelState.lastGroundHit => lastGroundHit;
        float IWheelState.combinedTireSlip => combinedTireSlip;
        public float normalizedload => normalizedLoad;
    }
}
