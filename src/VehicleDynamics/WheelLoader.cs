/*
 * Wraps a wheel loader's boom and bucket so their inputs pass only while the engine works and the
 * matching enable flags are set, and exposes joint rotations and positions. The factory looks for
 * the control only on the vehicle base's own object and returns null if it is absent.
 */
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics
{
    public class WheelLoader : IWheelLoader
    {
        private WheelLoaderControl wheelLoaderControl;
        private IEngine engine;

        /// <summary>
        /// Both flags are checked only when an input is set; clearing one leaves the last input on
        /// the control until the next Set call.
        /// </summary>
        private bool armEnabled = true;
        private bool bucketEnabled = true;

        public static WheelLoader CreateIfWheelLoader(Vehicle vehicle)
        {
            WheelLoaderControl wheelLoaderControl = vehicle.VehicleBase.GetComponent<WheelLoaderControl>();
            if (wheelLoaderControl != null)
            {
                IEngine engine = vehicle.GetInteriorComponent<IEngine>();
                return new WheelLoader(wheelLoaderControl, engine);
            }
            return null;
        } 

        private WheelLoader(WheelLoaderControl wheelLoaderControl, IEngine engine)
        {
            this.engine = engine;
            this.wheelLoaderControl = wheelLoaderControl;
        }

        public Quaternion BoomLocalRotation => wheelLoaderControl.boomJoint.transform.localRotation;

        public Quaternion BucketLocalRotation => wheelLoaderControl.bucketJoint.transform.localRotation;

        public Quaternion SteeringLocalRotation => wheelLoaderControl.steeringJoint.transform.localRotation;

        public void SetBoomInput(float input)
        {
            wheelLoaderControl.boomInput = engine.IsWorking() && armEnabled ? input : 0f;
        }

        public void SetBucketInput(float input)
        {
            // The bucket also needs the arm enabled, so clearing ArmEnabled stops both the boom
            // and the bucket.
            wheelLoaderControl.bucketInput = engine.IsWorking() && armEnabled && bucketEnabled ? input : 0f;
        }

        public float BoomPosition => wheelLoaderControl.boomPosition;
        public float BucketPosition => wheelLoaderControl.bucketPosition;

        public bool ArmEnabled
        {
            get => armEnabled;
            set => armEnabled = value;
        }

        public bool BucketEnabled
        {
            get => bucketEnabled;
            set => bucketEnabled = value;
        }
    }
}
