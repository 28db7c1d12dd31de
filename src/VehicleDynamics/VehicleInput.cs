using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The driver's pedals, handbrake, retarder and key as the vehicle data holds them (axes
    /// ×10000): the brake is read on the channel the vehicle's brakes use (the haul truck's
    /// service brake has its own), a brake that the vehicle applies by itself (hidden) is not the
    /// driver's, and the key is the ignition's as the data bus gives it (-1 off, 0 on, 1 start),
    /// or the physics key input on a vehicle without an ignition.
    /// </summary>
    public class VehicleInput : MonoBehaviour, IVehicleInput, IVehicleReliant
    {
        private Vehicle vehicle;
        private int brakeBusChannel = InputData.Brake;
        private float hiddenBrake;

        public bool IsTrailerBrake => false;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle;
        }

        public void SetClutchPedal(float value) => Set(InputData.Clutch, Utils.Float2ODBII(Mathf.Clamp01(value), 10000f));

        public void SetHiddenBrake(float value) => hiddenBrake = value;

        public void SetBrakeBusChannel(int channel) => brakeBusChannel = channel;

        public float Throttle() => Get(InputData.Throttle) / 10000f;

        public float ClutchPedal() => Get(InputData.Clutch) / 10000f;

        public float Brake() => hiddenBrake > 0f ? 0f : Get(brakeBusChannel) / 10000f;

        public bool IsBraking() => Brake() > 0f;

        public bool IsHandbrake() => Get(InputData.Handbrake) > 0;

        public int RetarderPosition() => Get(InputData.FastRetarder);

        public int KeyState()
        {
            var ignition = vehicle.GetInteriorComponent<IIgnitionController>();
            if (ignition == null) return System.Math.Sign(Get(InputData.Key));
            return ignition.KeyStatus == IgnitionState.Off ? -1 : ignition.KeyStatus == IgnitionState.Ignite ? 1 : 0;
        }

        private int Get(int slot) => vehicle.VehicleBase.data.Get(Channel.Input, slot);

        private void Set(int slot, int value) => vehicle.VehicleBase.data.Set(Channel.Input, slot, value);
    }
}
