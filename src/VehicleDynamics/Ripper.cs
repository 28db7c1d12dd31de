/*
 * Exposes the wheel-loader mechanism mounted furthest back on a vehicle as a ripper, through the
 * shared lift and tilt wrapper. The static factory is the only way to build one and returns null
 * when the vehicle has no such mechanism.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics
{
    public class Ripper : WheelLoaderWrapperBase, IRipper
    {
        public bool InputsBlocked { get; set; }

        public static Ripper CreateIfRipper(Vehicle vehicle)
        {
            WheelLoaderControl wheelLoaderControl = GetBackWheelLoader(vehicle.VehicleBase);
            if (wheelLoaderControl != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new Ripper(wheelLoaderControl, engine);
            }

            return null;
        }
        /// <summary>
        /// Mirrors the front-blade search with the smallest local z; on a vehicle with a single
        /// wheel-loader control, both searches return that same control.
        /// </summary>
        private static WheelLoaderControl GetBackWheelLoader(VehicleBase vehicleBase)
        {
            WheelLoaderControl result = null;
            float minPositionZ = float.PositiveInfinity;

            foreach (WheelLoaderControl control in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true))
            {
                Transform boomTransform = control.boomJoint.transform;
                Vector3 localPosition = vehicleBase.transform.InverseTransformPoint(boomTransform.position);

                if (localPosition.z < minPositionZ)
                {
                    minPositionZ = localPosition.z;
                    result = control;
                }
            }

            return result;
        }
        private Ripper(WheelLoaderControl wheelLoaderControl, IEngine engine) : base(wheelLoaderControl, engine)
        {
        }
    }
}
