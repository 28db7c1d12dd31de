/*
 * Sets a diesel-electric dumper's forward and reverse speed limits each Update, based on the
 * speed-control flag and on whether the dumper is in floating dump. Forward limits are 5 or 10
 * km/h depending on speed control; reverse uses the value found on the vehicle when
 * SetVehiclePhysics ran, which must happen before the first Update.
 */
using VehiclePhysics.Specialized;
using VehiclePhysics;
using UnityEngine;

namespace VehicleDynamics
{
    public class SafetySpeedLimiter : ISafetySpeedLimiter, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Captured once from the vehicle, so later external changes to its reverse limit are lost
        /// on the next floating-dump Update.
        /// </summary>
        private float reverseSpeed;
        private float maxSpeedWhenSpeedControlEnabled = 5f;
        private float maxSpeedWhenSpeedControlDisabled = 10f;

        private bool isSpeedControlEnabled;
        private VPDieselElectricController VPvehicle;

        private IDumper dumper;

        public SafetySpeedLimiter(IDumper _dumper)
        {
            dumper = _dumper;
        }

        public void Update()
        {
            // The forward limit value is written every call, even when floating dump turns forward
            // limiting off below.
            if (isSpeedControlEnabled)
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            else
                VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlDisabled;

            if (!dumper.FloatingDump)
            {
                VPvehicle.forwardSpeedLimit = true;
                VPvehicle.reverseSpeedLimitKph = 0;
            }
            else
            {
                VPvehicle.forwardSpeedLimit = false;
                VPvehicle.reverseSpeedLimitKph = reverseSpeed;
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = (VPDieselElectricController)vehiclebase;
            VPvehicle.forwardSpeedLimitKph = maxSpeedWhenSpeedControlEnabled;
            reverseSpeed = VPvehicle.reverseSpeedLimitKph;
        }

        public float GetSpeedLimitWhenSpeedControlEnabled => maxSpeedWhenSpeedControlEnabled;
        public float GetSpeedLimitWhenSpeedControlDisabled => maxSpeedWhenSpeedControlDisabled;

        public bool IsSpeedControlEnabled
        {
            get => isSpeedControlEnabled;
            set => isSpeedControlEnabled = value;
        }
    }
    }
