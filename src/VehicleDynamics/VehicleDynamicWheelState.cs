using VehiclePhysics;
using VehicleDynamics.Components;

namespace VehicleDynamics
{
    /// <summary>
    /// One wheel of the physics controller seen through IWheelState.
    /// </summary>
    public class VehicleDynamicWheelState : IWheelState
    {
        private readonly VehicleBase vehicleBase;
        private readonly int index;

        public VehicleDynamicWheelState(VehicleBase vehicleBase, int index)
        {
            this.vehicleBase = vehicleBase;
            this.index = index;
        }

        public string wheelColName => "wheel_" + index / 2 + (index % 2 == 0 ? "_L" : "_R");
        public float angularVelocity => vehicleBase.wheelState[index].angularVelocity;
        public GroundMaterial groundMaterial => vehicleBase.wheelState[index].groundMaterial;
        public bool grounded => vehicleBase.wheelState[index].grounded;
        public GroundMaterialHit lastGroundHit => vehicleBase.wheelState[index].lastGroundHit;
        public float combinedTireSlip => vehicleBase.wheelState[index].combinedTireSlip;
        public float normalizedload => vehicleBase.wheelState[index].normalizedLoad;
    }
}
