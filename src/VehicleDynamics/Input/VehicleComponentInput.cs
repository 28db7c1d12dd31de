/*
 * Generic base for modules that act on one interior component of type T. The component is looked
 * up in Init before the subclass subscribes to input events, and Dispose unsubscribes.
 */
using TellaDor.Services;
using System;
using UnityEngine;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class VehicleComponentInput<T> : BaseInputModule where T : class
    {
        protected T component;

        public override void Init(IVehicle v, IInputService inputService)
        {
            base.Init(v, inputService);
            component = v.GetInteriorComponent<T>();
            SubscribeToInputEvents();
            // Ready only when there is an input service and the module was enabled at init;
            // IsReady also rechecks enabled on each call.
            isReady = inputService != null && enabled;
        }

        public override void Dispose()
        {
            UnsubscribeToInputEvents();
        }

        protected virtual void SubscribeToInputEvents()
        {
        }

        protected virtual void UnsubscribeToInputEvents()
        {
        }

        public override bool IsReady()
        {
            return base.IsReady() && enabled;
        }
    }
}
