/*
 * Input base for vehicles backed by a VehiclePhysics VehicleBase. Binding a vehicle disables every
 * VPStandardInput under it, inactive ones included.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.Assertions;

using VehiclePhysics;

namespace VehicleDynamics.Input
{
    public class VehicleDynamicsProBasicInput : BaseInput
    {
        VehicleBase vehicleController;

        protected override void InternalInit(IVehicle vehicle)
        {
            vehicleController = ((Vehicle)vehicle).VehicleBase;
            Assert.IsNotNull(vehicleController);
            vehicleController.GetComponentsInChildren<VPStandardInput>(true).ToList().ForEach(input => input.enabled = false);
        }

        protected override void DetermineEnabled()
        {
            // Before SetUserVehicle the controller is null, so the component starts disabled and
            // Unity skips its Update and FixedUpdate until a vehicle is bound.
            enabled = ObjectUtil.IsNotNull(vehicleController);
        }
    }
}
