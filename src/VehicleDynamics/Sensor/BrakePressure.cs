/*
 * Converts the brake pedal value read from the data bus into a pressure on each Sample, so
 * SetDataBus must be called first.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// The brake circuit pressure in bar, following the brake pedal on the data bus.
    /// </summary>
    [Serializable]
    public class BrakePressure : ISensor, IVehiclePhysicsReliant
    {
        public float maxPressure = 10f;
        [HideInInspector] public float brakePressure;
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

        public void Sample()
        {
            // A pedal value missing from the bus reads as 0, so the pressure drops to 0 rather
            // than keeping its last value.
            float pedal = dataBus.TryRead(DataBusKey.BrakePedal, out float value) ? value : 0f;
            // The pedal is clamped to 0..1 and then scaled: 0.4 with maxPressure 10 gives 4, and
            // 1.5 gives 10.
            brakePressure = Mathf.Clamp01(pedal) * maxPressure;
        }
    }
}
