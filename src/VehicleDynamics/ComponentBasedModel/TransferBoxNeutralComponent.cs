/*
 * Behaves like the base transfer box, but at initialization it also writes 1 to vehicle input
 * channel 4, the same value the base class writes when NEUTRAL engages.
 */
using UnityEngine;
using VehicleDynamics.Input;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class TransferBoxNeutralComponent : TransferBoxComponent
    {
        public override void InitWithDependencies()
        {
            base.InitWithDependencies();
            var ecuvalue = Utils.Float2ODBII(1, 10000);
            _vehicleBase.data.Set(Channel.Input, 4, ecuvalue);
        }
    }
}
