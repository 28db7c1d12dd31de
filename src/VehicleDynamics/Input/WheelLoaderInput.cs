/*
 * Wheel loader input module that feeds the boom and bucket axes into the IWheelLoader component
 * every frame, and disables the bucket while the blocking button is held.
 */
using UnityEngine;
using VehiclePhysics;
using System;

namespace VehicleDynamics.Input
{

    #region Machinery

    [Serializable]
    public class WheelLoaderInput : VehicleComponentInput<IWheelLoader>
    {
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int boomId = 252;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int bucketId = 253;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int brakeId = 0;
        [Rewired.ActionIdProperty(typeof(RewiredActions))]
        public int BlockingBucketId = 279;

        private VehicleBase vehicleBase;

        public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
        {
            // Taken before base.Init. The cast needs a Vehicle implementation of IVehicle and
            // throws InvalidCastException otherwise.
            vehicleBase = ((Vehicle)v).VehicleBase;
            base.Init(v, inputService);
        }

        protected override void SetValue(int idValue, int value)
        {
            // Writes the value into the Input channel of the VehicleBase data, keyed by idValue.
            vehicleBase.data.Set(Channel.Input, idValue, value);
        }

        public override void Update()
        {

            float boom = inputService.GetAxis(boomId);
            float bucket = inputService.GetAxis(bucketId);
            
            component.BucketEnabled = !inputService.GetButton(BlockingBucketId);
            
            component.SetBoomInput(boom);
            component.SetBucketInput(bucket);
            
        }
    }

    #endregion
}
