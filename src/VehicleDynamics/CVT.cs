/*
 * Emulates a continuously variable transmission on top of a one-gear gearbox. During setup it
 * replaces the gearbox's forward ratios with a single-element array and selects manual gear 1. It
 * also caches the wheel radius, the engine's max-power speed in rad/s and the combined primary and
 * final drive ratio. Each Update call then recomputes the ratio that would hold the engine at its
 * max-power speed for the current road speed, and writes it into that one slot. SetVehiclePhysics
 * must run before Update. The remaining gearbox interface members report a fixed manual one-gear
 * box and do nothing on shift requests.
 */
namespace VehicleDynamics
{
    using System;
    using UnityEngine;
    using VehiclePhysics;

    [Serializable]
    public class CVT : IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        [SerializeField] private float maxRatio;
        [SerializeField] private float minRatio;
        /// <summary>
        /// Below this speed the ratio is pinned at maxRatio, which also keeps GetRatio from
        /// dividing by a zero or tiny speed.
        /// </summary>
        [SerializeField] private float minSpeed = 5f;

        #region private vars
        private VehicleBase vehicle;
        private Gearbox gearbox;
        private float wheelRadius;
        private float maxPowerEngineSpeed;
        private float differential;
        #endregion

        #region interface methods

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetGearboxAndConfigure();
            GetWheelRadius();
            GetMaxPowerEngineSpeed();
            GetDifferential();
        }

        public void GetInternalObject()
        {
            GetGearboxAndConfigure();
        }

        private void GetGearboxAndConfigure()
        {
            // The new one-element array discards any configured forward ratios, and Update later
            // writes only to index 0. A second call through GetInternalObject resets that ratio to
            // maxRatio.
            gearbox = (Gearbox)vehicle.GetInternalObject(typeof(Gearbox));
            gearbox.settings.forwardGearRatios = new float[] {maxRatio};
            vehicle.data.Set(Channel.Input, InputData.ManualGear, 1);
        }

        private void GetDifferential()
        {
            // The cast throws if the vehicle is not a VPTwoWheelController, so this class only
            // works with that controller type.
            VPTwoWheelController twoWheeler = (VPTwoWheelController)vehicle;
            differential = twoWheeler.primaryTransmissionRatio*twoWheeler.finalTransmissionRatio;
        }

        private void GetMaxPowerEngineSpeed()
        {
            Engine.EngineSpecs engineSpecs = new Engine.EngineSpecs();
            Engine engine = vehicle.GetInternalObject(typeof(Engine)) as Engine;
            engine.GetEngineSpecifications(ref engineSpecs, -1f);
            // 0.10471976 is 2π/60 and converts rpm to rad/s. For example, 6000 rpm becomes about
            // 628.3 rad/s.
            maxPowerEngineSpeed = engineSpecs.maxPowerRpm * 0.10471976f;
        }

        private void GetWheelRadius()
        {
            int wheelIndex = vehicle.GetWheelIndex(1, VehicleBase.WheelPos.Default);
            wheelRadius = vehicle.GetWheelRadius(wheelIndex);
        }

        public void Update()
        {
            float ratio = GetRatio();
            gearbox.settings.forwardGearRatios[0] = ratio;
        }

        private float GetRatio()
        {
            float speed = vehicle.speed;
            // A negative speed also takes this branch and returns maxRatio.
            if (speed < minSpeed) return maxRatio;

            // The ratio at which the wheel speed matches the engine's max-power speed. Example:
            // radius 0.3, engine 628.3, speed 20, differential 4 gives 0.3*628.3/80 ≈ 2.36, which
            // is then clamped into [minRatio, maxRatio].
            float ratio = wheelRadius * maxPowerEngineSpeed / (speed * differential);
            ratio = Mathf.Clamp(ratio, minRatio, maxRatio);

            return ratio;
        }
        #endregion

        #region unused interface methods
        public bool IsManual()
        {
            return true;
        }

        public bool IsAutomatic()
        {
            return false;
        }

        public int Gear()
        {
            return 1;
        }

        public bool IsShifting()
        {
            return true;
        }

        public GearboxType Type()
        {
            return GearboxType.Manual;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return GearboxAutomaticGear.M;
        }

        public bool IsBlocked => false;
        public int ForwardGearCount => 1;

        public int ReverseGearCount => 0;

        public bool IsTemporalMode => false;

        public bool AutomaticGearUpRequiresThrottle { get; set; }

        public bool SetManualGear(int gear)
        {
            return false;
        }

        public void ShiftManualGear(int shift)
        {
        }

        public void SetAutomaticMode(int mode)
        {
        }

        public void ShiftAutomaticMode(int shift)
        {
        }

        public void ShiftSecuencialGear(int shift)
        {
        }

        public void SetHandBrakeParking(int mode)
        {
        }

        public void SetBlocked(bool isBlocked)
        {
        }

        public void SetAutoManualButton()
        {
        }
        #endregion
    }
}
