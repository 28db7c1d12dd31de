/*
 * Exposes the wheel-loader mechanism mounted furthest forward on a vehicle as a blade, with boom
 * and bucket positions taken from the inherited lift and tilt positions. The static factory
 * returns null when the vehicle has no such mechanism, so callers must check the result.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics
{
    public class MachineryBlade : WheelLoaderWrapperBase, IMachineryBlade
    {
        public static MachineryBlade CreateIfMachineryBlade(Vehicle vehicle)
        {
            WheelLoaderControl wheelLoaderControl = GetFrontWheelLoader(vehicle.VehicleBase);
            if (wheelLoaderControl != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new MachineryBlade(wheelLoaderControl, engine);
            }

            return null;
        }

        /// <summary>
        /// Compares each boom joint's position in the vehicle's local space, so "front" means the
        /// largest local z whatever the vehicle's world orientation; inactive children are
        /// included, and on equal z the first one found wins.
        /// </summary>
        private static WheelLoaderControl GetFrontWheelLoader(VehicleBase vehicleBase)
        {
            WheelLoaderControl result = null;
            float maxPositionZ = float.NegativeInfinity;

            foreach (WheelLoaderControl control in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true))
            {
                Transform boomTransform = control.boomJoint.transform;
                Vector3 localPosition = vehicleBase.transform.InverseTransformPoint(boomTransform.position);

                if (localPosition.z > maxPositionZ)
                {
                    maxPositionZ = localPosition.z;
                    result = control;
                }
            }

            return result;
        }

        public MachineryBlade(WheelLoaderControl backLoaderControl, IEngine engine) : base(backLoaderControl, engine)
        {
        }

        public float BoomPosition => LiftPosition;
        public float BucketPosition => TiltPosition;
    }
}
