/*
 * Asset holding a fuel's density, air-fuel ratio and CO2 factor, read by fuel tanks in their
 * conversions.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class Fuel : ScriptableObject
    {
        [SerializeField] private float density;
        [SerializeField] private float airFuelRatio;
        [SerializeField] private float co2;
        public float Density { get { return density; } }
        public float AirFuelRatio { get { return airFuelRatio; } }
        public float Co2 { get { return co2; } }
    }
}
