/*
 * Provides the same sensor-reading interface from vehicle component interfaces (engine, static
 * info, rigidbody, inclinometer, accelerometer) resolved from the container. InjectDependencies
 * resolves all five and sets the ready flag. After that, FixedUpdate integrates distance, copies
 * attitude and acceleration with platform normalization, and, while the engine works, accumulates
 * mean speed and working time. Some properties compute on read from the interfaces, others return
 * what FixedUpdate last stored, and the rest return constants.
 */
using TellaDor.Services;
using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics.Sensor
{
    public partial class SensorControllerComponent : BaseVehicleComponent, ISensorController
    {  
        private IEngineExtended _engine;
        private IStaticInfo _staticInfo;
        private IVehicleRigidbody _vehicle;
        private IInclinometer _inclinometer;
        private IAccelerometer _accelerometer;

        /// <summary>
        /// Accumulated each physics step from the rounded km/h speed.
        /// </summary>
        float metersTraveled;
        float averageSpeedKmh;
        /// <summary>
        /// Fed only while the engine works, so stopped periods do not pull the average toward zero.
        /// </summary>
        TinyMean meanSpeedKmh;
        float timeEngineWorkingSecs ;
        float timeEngineWorkingMins;
        TimeSpan timeSpan;
        string timeHhMm;
        float engineTemp;
        float oilTemp;

        public SensorControllerComponent()
        {
            metersTraveled = 0.0f;
            averageSpeedKmh = 0.0f;
            meanSpeedKmh = new TinyMean( );
            timeEngineWorkingSecs = 0.0f;
            timeEngineWorkingMins = 0.0f;
            timeHhMm = "";
            engineTemp = 0.0f;
            oilTemp = 0.0f;
            attitude = new Vector3(0.0f, 0.0f, 0.0f);
            attitudeNorm = new Vector3(0.0f, 0.0f, 0.0f);
            accelerations = new Vector3(0.0f, 0.0f, 0.0f);
            accelerationsG = new Vector3(0.0f, 0.0f, 0.0f);
            accelsNorm = new Vector3(0.0f, 0.0f, 0.0f);

            // These set the symmetric input ranges ±15 for attitude and ±9.8 for acceleration,
            // which are mapped onto -1..1.
            pitchMax = 15.0f;
            accelMax = 9.8f;
        }
        [Inject] private IDataBusService databus;

        public override void InjectDependencies(IContainer container)
        {
            _engine = container.GetVehicleComponent<IEngineExtended>();
            _staticInfo = container.GetVehicleComponent<IStaticInfo>();
            _vehicle = container.GetVehicleComponent<IVehicleRigidbody>();
            _inclinometer = container.GetVehicleComponent<IInclinometer>();
            _accelerometer = container.GetVehicleComponent<IAccelerometer>();
            // FixedUpdate dereferences these interfaces and starts running only once this flag is
            // set.
            _isReady = true;
        }

        bool _isReady;
        public bool IsReady
        {
            get
            {
                return _isReady;
            }
        }

        void Update()
        {
            if (!IsReady) return;
        }

        private void FixedUpdate()
        {
            if (!IsReady) return;

            // MOTION VISUAL SENSOR
            //m/s = | km * 1000   | / s
            //         | 3600       |

            metersTraveled += SpeedInKmPerHour * 1000.0f / 3600.0f * Time.deltaTime;

            // Roll goes to z and pitch to x, the layout RotationRaw and RotationNormalized expose.
            attitude.z =  _inclinometer.Rolling;
            attitude.x =  _inclinometer.Pitching;

            // Example: pitch 7.5 with pitchMax 15 maps to 0.5; pitch 30 clamps to 15 and maps to
            // 1.
            attitudeNorm.x = NormalizeForPlatform(attitude.x, -pitchMax ,pitchMax, -1.0f, 1.0f);
            attitudeNorm.z = NormalizeForPlatform(attitude.z, -pitchMax ,pitchMax, -1.0f, 1.0f);

            accelerations = _accelerometer.Acceleration;
            // Divided by standard gravity, so 9.807 m/s² reads as 1.
            accelerationsG = _accelerometer.Acceleration / 9.807f;


            // Only x is negated before mapping, so its sign is flipped relative to y and z; e.g. x
            // = 4.9 with accelMax 9.8 gives -0.5.
            accelsNorm.x = NormalizeForPlatform(-accelerations.x, -accelMax, accelMax, -1.0f, 1.0f);
            accelsNorm.y = NormalizeForPlatform( accelerations.y, -accelMax, accelMax, -1.0f, 1.0f);
            accelsNorm.z = NormalizeForPlatform( accelerations.z, -accelMax, accelMax, -1.0f, 1.0f);


            // ENGINE RATE DEPENDING SENSOR 
            if ( _engine.IsWorking() )
            {
                meanSpeedKmh.Add( SpeedInKmPerHour );
                averageSpeedKmh = meanSpeedKmh.Mean;

                // Inside FixedUpdate, Time.deltaTime is the fixed physics step, so this counts
                // simulated time.
                timeEngineWorkingSecs   += Time.deltaTime;
                timeEngineWorkingMins   = timeEngineWorkingSecs / 60.0f;

                timeSpan = System.TimeSpan.FromSeconds(  timeEngineWorkingSecs );
                // Shows hours and minutes only, and TimeSpan.Hours wraps at 24, so 25 hours reads
                // 01:00.
                timeHhMm = string.Format("{0:D2}:{1:D2}", timeSpan.Hours, timeSpan.Minutes);
            }

            engineTemp = _engine.engineTemperature;
            // The oil reading comes from the engine's refrigerant temperature, and OilPressure is
            // derived from it.
            oilTemp    = _engine.refrigerantTemperature;
        }

        public float TimeInSeconds
        {
            get
            {
                return timeEngineWorkingSecs;
            }
        }

        public float TimeInMinutes
        {
            get
            {
                return timeEngineWorkingMins;
            }
        }

        public string TimeInHhMm
        {
            get
            {
                return timeHhMm;
            }
        }

        public float SelfAligmentTorqueRaw
        {
            get
            {
                return 0.0f;
            }
        }

        public float SelfAlignmentTorqueNormalized
        {
            get
            {
                // Not measured: normalized speed is scaled by a static factor, so half of max
                // speed with factor 0.8 gives 0.4.
                return SpeedNormalized * _staticInfo.SelfAlignmentTorqueFactor;
            }
        }

        public Vector3 LocalAcceleration
        {
            get
            {
                return accelerations;
            }
        }

        public Vector3 LocalAccelerationNormalized
        {
            get
            {
                // Acceleration in g as computed in FixedUpdate, not clamped to a range.
                return accelerationsG;
            }
        }

        public Vector3 LocalAccelerationForPlatform
        {
            get
            {
                // The -1..1 platform acceleration is scaled by a per-vehicle static factor on each
                // read.
                return accelsNorm * _staticInfo.AccelerationMSFactor;
            }
        }

        public float SpeedInKmPerHour
        {
            get
            {
                // Rounded to two decimals; the distance, mean speed and normalized speed all use
                // this rounded value.
                return (float)Math.Round( _vehicle.SpeedInKilometersPerHour(), 2 );
            }
        }

        public float SpeedNormalized
        {
            get
            {
                // Unclamped ratio: 60 over a max of 120 gives 0.5, and exceeding max speed gives
                // more than 1.
                return SpeedInKmPerHour / _staticInfo.MaxSpeed;
            }
        }

        public float MeanSpeedInKmPerHour
        {
            get
            {
                return averageSpeedKmh;
            }
        }

        public Vector3 LocalVelocityRawInMeterPerSeconds
        {
            get
            {
                return  new Vector3(0.0f, 0.0f, 0.0f);
            }
        }

        public float DistanceRecorder
        {
            get
            {
                return 0.0f;
            }
        }

        public float DistanceTraveledInMeters
        {
            get
            {
                return metersTraveled;
            }
        }

        public float DistanceTraveledInKilometers
        {
            get
            {
                return metersTraveled/1000.0f;
            }
        }

        public float RpmNormalized
        {
            get
            {
                // Read live from the engine on each access, e.g. 3000 over 6000 gives 0.5.
                return _engine.Rpm() / _engine.MaxRpm;
            }
        }

        public float EngineVibrationRaw
        {
            get
            {
                return 0.0f;
            }
        }

        public float EngineVibrationNormalized
        {
            get
            {
                return _engine.NormalizedEngineVibration;
            }
        }

        public float EngineStartingVibrationNormalized
        {
            get
            {
                return 0.0f;
            }
        }

        public float EngineStallingVibrationNormalized
        {
            get
            {
                return 0.0f;
            }
        }

        public float EngineStoppingVibrationNormalized
        {
            get
            {
                return 0.0f;
            }
        }

        public float GroundVibrationNormalized
        {
            get
            {
                return 0.0f;
            }
        }

        public float AbsVibrationNormalized
        {
            get
            {
                return 0.0f;
            }
        }

        public Vector3 RotationRaw
        {
            get
            {
                return attitude;
            }
        }

        public Vector3 RotationNormalized
        {
            get
            {
                return attitudeNorm;
            }
        }

        public float SlopePercentage
        {
            get
            {
                return 0.0f;
            }
        }

        public float SuspensionStability
        {
            get
            {
                return 0.0f;
            }
        }

        public bool IsSuspensionStable
        {
            get
            {
                return true;
            }
        }

        public float EngineTemperature
        {
            get
            {
                return engineTemp;
            }
        }

        public float OilTemperature
        {
            get
            {
                return oilTemp;
            }
        }

        public float OilPressure
        {
            get
            {
                // Same formula as the per-sensor controller: a temperature clamped to 14–20 gives
                // a value from 5 to about 7.14.
                return 1f / Mathf.Clamp(oilTemp, 14f, 20f) * 100f;
            }
        }

        public float BrakePressure
        {
            get
            {
                return 0.0f;
            }
        }

        public bool EngineIdling
        {
            get
            {
                return false;
            }
        }

        public bool EngineInertia
        {
            get
            {
                return false;
            }
        }

        public bool BrakeInMovement
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Clamps into the input range, then maps linearly onto the output range. Example: -15..15
        /// onto -1..1 has scale 2/30, so 0 gives 0 and 15 gives 1. Equal input bounds would divide
        /// by zero.
        /// </summary>
        private float NormalizeForPlatform(float _in, float _inMin, float _inMax, float _outMin, float _outMax)
        {
            float clamped;
            float scale;

            clamped = Mathf.Clamp(_in, _inMin, _inMax);
            scale = (_outMax - _outMin) / (_inMax - _inMin);

            return scale * (clamped - _inMin) + _outMin;
        }

        /// <summary>
        /// Read on every FixedUpdate, so changing them at runtime changes the next mapping.
        /// </summary>
        public float pitchMax;
        public float accelMax;
    }
}
