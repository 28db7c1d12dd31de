/*
 * Declares the readings a sensor controller publishes. These cover elapsed time in several forms,
 * self-alignment torque, acceleration, speed and distance, engine rpm and the vibration of each
 * engine phase, and ground and ABS vibration. They also include rotation, slope, suspension
 * stability, temperatures, pressures and engine-state flags.
 */
using UnityEngine;

namespace VehicleDynamics.Sensor
{
    public interface ISensorController
    {
        bool IsReady { get; }
        float TimeInSeconds { get; }
        float TimeInMinutes { get; }
        string TimeInHhMm { get; }
        /// <summary>
        /// Many readings come as a raw and normalized pair; where a unit is stated, it is in the
        /// name (km/h, m/s, meters, kilometers).
        /// </summary>
        float SelfAligmentTorqueRaw { get; }
        float SelfAlignmentTorqueNormalized { get; }
        Vector3 LocalAcceleration { get; }
        Vector3 LocalAccelerationNormalized { get; }
        Vector3 LocalAccelerationForPlatform { get; }
        float SpeedInKmPerHour { get; }
        float SpeedNormalized { get; }
        float MeanSpeedInKmPerHour { get; }
        Vector3 LocalVelocityRawInMeterPerSeconds { get; }
        float DistanceRecorder { get; }
        float DistanceTraveledInMeters { get; }
        float DistanceTraveledInKilometers { get; }
        float RpmNormalized { get; }
        float EngineVibrationRaw { get; }
        float EngineVibrationNormalized { get; }
        float EngineStartingVibrationNormalized { get; }
        float EngineStallingVibrationNormalized { get; }
        float EngineStoppingVibrationNormalized { get; }
        float GroundVibrationNormalized { get; }
        float AbsVibrationNormalized { get; }
        Vector3 RotationRaw { get; }
        Vector3 RotationNormalized { get; }
        float SlopePercentage { get; }
        float SuspensionStability { get; }
        bool IsSuspensionStable { get; }
        float EngineTemperature { get; }
        float OilTemperature { get; }
        float OilPressure { get; }
        /// <summary>
        /// Same names as the BrakePressure and BrakeInMovement sensor classes.
        /// </summary>
        float BrakePressure { get; }
        bool EngineIdling { get; }
        bool EngineInertia { get; }
        bool BrakeInMovement { get; }
    }
}
