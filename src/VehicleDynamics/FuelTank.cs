/*
 * Fuel tank whose readings come from a physics vehicle through the Utils helpers. It reads the
 * fuel rate and L/100km from the engine, speed in m/s, and power state from the vehicle. Fuel flow
 * to the engine is all or nothing. SetVehicle must run before the tank updates, because every hook
 * uses the vehicle and engine it stores.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class FuelTank : BaseFuelTank, IVehicleReliant
    {
        private VehiclePhysics.VehicleBase vehicle;
        private IEngine engine;

        protected override void Init()
        {
            
        }

        protected override float GetMinSpeed()
        {
            return 3;
        }

        protected override float GetFuelRateFromVehicle()
        {
            return Utils.GetEngineFuelRate(vehicle);
        }

        protected override float GetFuelRateFromVehicleL100km()
        {
            return Utils.GetEngineFuelRateL100km(vehicle);
        }

        protected override void SetFuelFlowToVehicle()
        {
            // Empty means ratio 0, and anything else means full flow; for example, a fill rate of
            // 0.05 still sends 1.
            var fuelRatio = Mathf.Approximately(FillRate, 0) ? 0 : 1.0f;
            engine.SetFuelRatio(fuelRatio);
        }

        protected override float GetVehicleSpeed()
        {
            return Utils.SpeedInMeterPerSecond(vehicle);
        }

        protected override float GetVehicleSpeedInKmPerHour()
        {
            // 1 m/s equals 3.6 km/h, so 20 m/s gives 72 km/h.
            return Utils.SpeedInMeterPerSecond(vehicle) * 3.6f;
        }

        protected override bool IsVehicleOn()
        {
            return !Utils.IsOff(vehicle);
        }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            engine = v.GetInteriorComponent<IEngine>();
        }
    }
}
