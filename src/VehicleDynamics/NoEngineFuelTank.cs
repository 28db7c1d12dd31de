/*
 * Fuel tank that sets its rate by ignition and engine state instead of by engine load, then adds
 * noise. The engine gets the fill rate itself as its fuel ratio, so flow shrinks as the tank
 * drains. The tank is on whenever the ignition is not Off, and its minimum speed is 0.5.
 * SetVehicle must run first to supply the controllers.
 */
using ComplexNoise;
using UnityEngine;
using UnityEngine.Serialization;

namespace VehicleDynamics
{
    public class NoEngineFuelTank : BaseFuelTank, IVehicleReliant
    {
        private IIgnitionController ignitionController;
        private IEngine engine;
        private VehiclePhysics.VehicleBase vehicle;

        [SerializeField] private float offFuelRate;
        [SerializeField, FormerlySerializedAs("driveFuelRate")] private float accesoryFuelRate;
        [SerializeField, FormerlySerializedAs("igniteFuelRate")] private float workingFuelRate;

        [SerializeField] Perlin noiseGenerator;

        protected override float GetMinSpeed()
        {
            return 0.5f;
        }

        protected override void Init()
        {
        }

        protected override float GetFuelRateFromVehicle()
        {
            float fuelRate = 0;
            // A running engine takes precedence. Accessory and Ignite share one rate, and
            // offFuelRate applies to any other state.
            if (engine.IsWorking())
            {
                fuelRate = workingFuelRate;
            }
            else if (ignitionController.Status == IgnitionState.Accessory || ignitionController.Status == IgnitionState.Ignite)
            {
                fuelRate = accesoryFuelRate;
            }
            else
            {
                fuelRate = offFuelRate;
            }

            fuelRate = AddNoise(fuelRate);
            return fuelRate;
        }

        private float AddNoise(float fuelRate)
        {
            // Amplitude is 10% of the rate and the offset is value minus half the amplitude; for
            // example, rate 2 and value 0.15 give 2 + 0.05 = 2.05.
            noiseGenerator.amplitude = fuelRate * 0.1f;
            noiseGenerator.Update(Time.time);
            var noiseAmount = noiseGenerator.value - 0.5f * noiseGenerator.amplitude;
            fuelRate += noiseAmount;
            return fuelRate;
        }

        protected override void SetFuelFlowToVehicle()
        {
            // The engine receives a fractional ratio, so a zero ratio occurs only when the tank is
            // empty.
            engine.SetFuelRatio(FillRate);
        }

        protected override float GetFuelRateFromVehicleL100km()
        {
            return Utils.GetEngineFuelRateL100km(vehicle);
        }

        protected override float GetVehicleSpeed()
        {
            return Utils.SpeedInMeterPerSecond(vehicle);
        }

        protected override float GetVehicleSpeedInKmPerHour()
        {
            return Utils.SpeedInMeterPerSecond(vehicle) * 3.6f;
        }

        protected override bool IsVehicleOn()
        {
            return ignitionController.Status != IgnitionState.Off;
        }

        public void SetVehicle(Vehicle v)
        {
            vehicle = v.VehicleBase;
            ignitionController = v.GetInteriorComponent<IIgnitionController>();
            engine = v.GetInteriorComponent<IEngine>();
        }
    }
}
