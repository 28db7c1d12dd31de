using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Conversions between the vehicle's float values and the data bus's scaled integers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The value scaled into a bus integer: 0.5 at scale 10000 is 5000.
        /// </summary>
        public static int Float2ODBII(this float value, float scale = 10000f)
        {
            return (int)(value * scale);
        }

        /// <summary>
        /// A bus integer back to its float: 5000 at scale 10000 is 0.5.
        /// </summary>
        public static float ODBII2Float(this int value, float scale)
        {
            return value / scale;
        }

        /// <summary>
        /// The engine's fuel rate from the vehicle data, in grams per second.
        /// </summary>
        public static float GetEngineFuelRate(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineFuelRate) / 1000f;
        }

        /// <summary>
        /// The engine's fuel rate over the distance run, per 100 km (0 when stopped).
        /// </summary>
        public static float GetEngineFuelRateL100km(VehicleBase vehicle)
        {
            float speed = SpeedInMeterPerSecond(vehicle);
            return Mathf.Approximately(speed, 0f) ? 0f : GetEngineFuelRate(vehicle) * 100f / speed;
        }

        public static float SpeedInMeterPerSecond(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.Speed) / 1000f;
        }

        public static bool IsEngineWorking(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineWorking) != 0;
        }

        public static bool IsOff(VehicleBase vehicle)
        {
            return !IsEngineWorking(vehicle);
        }
    
        public static float GetRpm(VehicleBase vehicle)
        {
            return vehicle.data.Get(Channel.Vehicle, VehicleData.EngineRpm) / 1000f;
        }

        /// <summary>
        /// The controller's idle rpm, or the default when it does not give one.
        /// </summary>
        public static float GetIdleRpm(VehicleBase vehicle, float defaultIdleRpm)
        {
            return vehicle is VPVehicleController controller ? controller.idleRpm : defaultIdleRpm;
        }

        public static float GetMinRpm(VehicleBase vehicle, float defaultMinRpm)
        {
            return defaultMinRpm;
        }

        public static float GetMaxRpm(VehicleBase vehicle, float defaultMaxRpm)
        {
            return vehicle is VPVehicleController controller ? controller.maxRpm : defaultMaxRpm;
        }

        public static float MaxSpeedInKmPerHour(VehicleBase vehicle, float defaultMaxSpeedKmH)
        {
            return vehicle is VPVehicleController controller ? controller.maxSpeed * 3.6f : defaultMaxSpeedKmH;
        }
    }
}
