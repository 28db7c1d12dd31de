/*
 * Measures how steeply the vehicle sits along its length and reports roll and pitch from its
 * transform. Injection waits for the vehicle to be ready and then hooks the spawn start and
 * completion events, so measurement pauses while the vehicle respawns. InjectDependencies picks a
 * front wheel and a rear wheel. Each fixed step projects their ground contact points onto the
 * vehicle's side plane and turns the line between them into a slope angle and a percentage grade.
 * Rolling and Pitching are read-only getters that also update the running maxima each time they
 * are read.
 */
using System;
using EdyCommonTools;
using VehicleDynamics.Components;
using VehiclePhysics;
using Zenject;
using UnityEngine;
using UnityEngine.Assertions;

namespace VehicleDynamics.ComponentBasedModel
{
    public class InclinometerComponent : BaseVehicleComponent, IInclinometer
    {
        #region Fields
        private IVehicleService _vehicleService;
        private bool _initialized;
        private VehiclePhysics.VehicleBase _vehicleBase;
        private int _wheelIndexFront;
        private int _wheelIndexRear;
        /// <summary>
        /// True from spawn start until spawn completion; while it is set, OnFixedUpdate reports
        /// zero slope and zero grade.
        /// </summary>
        private bool _isRespawnVehicle;
        #endregion

        #region Properties
        public float Slope { get; private set; }
        public float Grade { get; private set; }
        public float MaxRolling { get; private set; }
        /// <summary>
        /// These hold the largest absolute roll and pitch seen so far, in degrees and capped at
        /// 180. They change only when Rolling or Pitching is read, and nothing here resets them.
        /// </summary>
        public float MaxPitching { get; private set; }

        public bool IsInclinometerEnabled { get; private set; }
        #endregion

        #region Service Lifecycle
        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            // The spawn events are hooked only once the vehicle is ready, so a spawn that happens
            // before then does not set _isRespawnVehicle.
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _vehicleService.OnStartSpawn += OnStartSpawn;
            _vehicleService.OnCompletedSpawn += OnCompletedSpawn;
        }

        private void OnStartSpawn()
        {
            _isRespawnVehicle = true;
        }

        private void OnCompletedSpawn()
        {
            _isRespawnVehicle = false;
        }
        #endregion

        #region Component Lifecycle
        public override void InjectDependencies(IContainer container)
        {
            // The front wheel comes from axle 0 and the rear wheel from the last axle, so on a
            // single-axle vehicle both indices point at the same wheel.
            _vehicleBase = container.GetVehicleComponent<Vehicle>().VehicleBase;
            _wheelIndexFront = GetWheelIndex(0);
            _wheelIndexRear = GetWheelIndex(_vehicleBase.GetAxleCount() - 1);
            _initialized = true;
        }

        public void ApplyParsedSettings(bool parsedSettingsInclinometer)
        {
            IsInclinometerEnabled = parsedSettingsInclinometer;
        }

        /// <summary>
        /// Tries the default wheel position on the axle first and falls back to the right position
        /// if that slot has no wheel state. Returns -1 when the axle has no default index or the
        /// right slot is empty too.
        /// </summary>
        private int GetWheelIndex(int axle)
        {
            int wheelIndex = _vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Default);
            if (wheelIndex < 0)
                return -1;
            if (_vehicleBase.wheelState[wheelIndex] != null)
                return wheelIndex;
            wheelIndex = _vehicleBase.GetWheelIndex(axle, VehicleBase.WheelPos.Right);
            return _vehicleBase.wheelState[wheelIndex] != null ? wheelIndex : -1;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Calculate slope, gradient, rolling and pitchin values
        /// </summary>
        public override void OnFixedUpdate()
        {
            // Measures only after InjectDependencies has run, when wheel states exist and no
            // respawn is in progress; in every other case both outputs drop to zero.
            if (_initialized && _vehicleBase.wheelState != null && _vehicleBase.wheelState.Length != 0 &&
                _isRespawnVehicle == false)
            {
                Vector3 projectedFront;
                // The plane passes through the vehicle centre with the vehicle's right vector as
                // its normal. Projecting onto it removes any sideways offset between the two
                // wheels, leaving only the longitudinal and vertical difference.
                projectedFront = MathUtility.ClosestPointOnPlane(_vehicleBase.cachedTransform.position,
                    _vehicleBase.cachedTransform.right, _vehicleBase.wheelState[_wheelIndexFront].hit.point);
                Vector3 projectedRear;
                projectedRear = MathUtility.ClosestPointOnPlane(_vehicleBase.cachedTransform.position,
                    _vehicleBase.cachedTransform.right,
                    _vehicleBase.wheelState[_wheelIndexRear].hit.point);

                // Converts the angle from vertical into an angle from horizontal. With the front
                // contact 1 m higher than the rear over 4 m, Angle is about 76 degrees and Slope
                // about 14 degrees; a lower front gives a negative slope.
                Slope = 90f - Vector3.Angle(projectedFront - projectedRear, Vector3.up);
                // Grade is the tangent of the slope as a percentage, clamped to ±60. The 14 degree
                // example gives 25, while any slope steeper than about 31 degrees reads as 60.
                Grade = Mathf.Clamp(Mathf.Tan(Slope * Mathf.Deg2Rad) * 100f, -60f, 60f);
            }
            else
            {
                Slope = 0f;
                Grade = 0f;
            }
        }

        public float Rolling
        {
            get
            {
                float angleRolling;
                angleRolling = transform.rotation.eulerAngles.z;

                // Euler angles arrive in the range 0 to 360, so values above 180 are folded to
                // negative ones; 350 becomes -10.
                if (angleRolling > 180) 
                {
                    angleRolling -= 360;
                }

                float angleRollingAbs = angleRolling;

                if (angleRollingAbs < 0)
                    angleRollingAbs *= -1;

                if (angleRollingAbs > MaxRolling)
                    MaxRolling = angleRollingAbs;

                if (MaxRolling > 180)
                    MaxRolling = 180;

                // The sign is flipped on return, so a z euler angle of 350 is reported as +10
                // while MaxRolling records 10.
                return -1 * angleRolling;
            }
        }

        public float Pitching
        {
            get
            {
                float anglePitching;
                anglePitching = transform.rotation.eulerAngles.x;

                if (anglePitching > 180) 
                {
                    anglePitching -= 360;
                }

                float anglePitchingAbs = anglePitching;
                
                if (anglePitchingAbs < 0)
                    anglePitchingAbs *= -1;

                if (anglePitchingAbs > MaxPitching)
                    MaxPitching = anglePitchingAbs;

                if (MaxPitching > 180)
                    MaxPitching = 180;

                // Uses the same folding and sign flip as Rolling, applied to the x euler angle,
                // and feeds MaxPitching.
                return -1 * anglePitching;
            }
        }
        #endregion

    }
}
