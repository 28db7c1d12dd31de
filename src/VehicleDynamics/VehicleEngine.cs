using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's engine as the physics controller reports it on the vehicle data (rpm, load
    /// and fuel rate ×1000, working flag); fuel blocking and the fuel ratio go to its engine
    /// block.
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
        }

        public float Rpm() => Get(VehicleData.EngineRpm) / 1000f;

        public float Torque() => 0f;

        public float Power() => 0f;

        public bool IsStalled() => false;

        public bool IsWorking() => Get(VehicleData.EngineWorking) != 0;

        public float EngineLoad() => Get(VehicleData.EngineLoad) / 1000f;

        public float GetEngineFuelRate() => Get(VehicleData.EngineFuelRate) / 1000f;

        public void BlockFuelFlow(bool isBlocked) => engine.fuelFlowBlocked = isBlocked;

        public void SetFuelRatio(float ratio) => engine.fuelRatio = ratio;

        private int Get(int id) => vehicleBase.data.Get(Channel.Vehicle, id);
    }
}
