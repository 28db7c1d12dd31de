using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's engine as the physics controller reports it on the vehicle data (rpm, load
    /// and fuel rate ×1000, working and stalled flags), its torque and power from its engine
    /// block's torque curve; fuel blocking and the fuel ratio go to that block.
    /// </summary>
    public class VehicleEngine : MonoBehaviour, IEngine, IVehiclePhysicsReliant
    {
        public float idleRpm = 800f;
        public float minRpm = 600f;
        public float maxRpm = 6000f;
        public bool canStall;

        private VehicleBase vehicleBase;
        private Engine engine;

        public float IdleRpm => idleRpm;
        public float MinRpm => minRpm;
        public float MaxRpm => maxRpm;
        public bool CanStall => canStall;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
            engine = (Engine)vehiclebase.GetInternalObject(typeof(Engine));
            // The physics' engine stalls below the lowest rpm that this one runs at, if it can stall.
            if (engine != null) (engine.settings.canStall, engine.settings.stallRpm) = (canStall, minRpm);
        }

        public float Rpm() => Get(VehicleData.EngineRpm) / 1000f;

        /// <summary>
        /// The engine block's torque (N·m) at the reported rpm and load.
        /// </summary>
        public float Torque() => engine.CalculateTorque(Rpm(), EngineLoad());

        /// <summary>
        /// The power (kW) of that torque at that rpm.
        /// </summary>
        public float Power() => Torque() * Rpm() * Mathf.PI / 30f / 1000f;

        public bool IsStalled() => Get(VehicleData.EngineStalled) != 0;

        public bool IsWorking() => Get(VehicleData.EngineWorking) != 0;

        public float EngineLoad() => Get(VehicleData.EngineLoad) / 1000f;

        public float GetEngineFuelRate() => Get(VehicleData.EngineFuelRate) / 1000f;

        public void BlockFuelFlow(bool isBlocked) => engine.fuelFlowBlocked = isBlocked;

        public void SetFuelRatio(float ratio) => engine.fuelRatio = ratio;

        private int Get(int id) => vehicleBase.data.Get(Channel.Vehicle, id);
    }
}
