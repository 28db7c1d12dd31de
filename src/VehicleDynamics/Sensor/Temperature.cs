/*
 * Runs once per physics step: SetVehiclePhysics and SetDataBus must both come before Sample, which
 * reads the engine state through the vehicle and writes to the bus. SetTempValues sets both
 * temperatures to their cold values, starting a warm-up.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Engine and oil temperatures: they warm toward their working values while the engine runs
    /// and cool toward the ambient values when it is off; the engine temperature goes to the data
    /// bus.
    /// </summary>
    [Serializable]
    public class Temperature : ISensor, IVehiclePhysicsReliant
    {
        public float ambientTemperature = 15f;
        public float workingEngineTemperature = 90f;
        public float coldOilTemperature = 14f;
        public float workingOilTemperature = 20f;
        public float degreesPerSecond = 0.5f;
        [HideInInspector] public float engineTemperature;
        [HideInInspector] public float oilTemperature;
        VehicleBase vehicle;
        IDataBusService dataBus;

        public void SetDataBus(IDataBusService dataBus)
        {
            this.dataBus = dataBus;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
        }

        public void SetTempValues(IVehicleService vehicleService)
        {
            engineTemperature = ambientTemperature;
            oilTemperature = coldOilTemperature;
        }

        public void Sample()
        {
            bool working = Utils.IsEngineWorking(vehicle);
            // MoveTowards never overshoots, so each temperature settles exactly on its target; the
            // step assumes one Sample per fixed step.
            float step = degreesPerSecond * Time.fixedDeltaTime;
            engineTemperature = Mathf.MoveTowards(engineTemperature, working ? workingEngineTemperature : ambientTemperature, step);
            // Oil moves at the engine's step scaled by the ratio of their ranges, so both arrive
            // together: with the defaults, engine 15→90 at 0.5°/s takes 150 s, and oil 14→20 at
            // 0.04°/s also takes 150 s.
            oilTemperature = Mathf.MoveTowards(oilTemperature, working ? workingOilTemperature : coldOilTemperature, step * (workingOilTemperature - coldOilTemperature) / (workingEngineTemperature - ambientTemperature));
            dataBus.Write(DataBusKey.EngineTemperature, engineTemperature);
        }
    }
}
