/*
 * Shared base for wheel-loader-style attachments that maps lift onto the boom and tilt onto the
 * bucket of one control, zeroing inputs while the engine is off. Derived classes choose which
 * control to wrap and pass it in with the engine.
 */
using VehiclePhysics.Specialized;
using UnityEngine;

namespace VehicleDynamics
{
    public abstract class WheelLoaderWrapperBase : IWheelLoaderWrapperBase
    {
        private WheelLoaderControl wheelLoaderControl;
        private IEngine engine;

        public float LiftInput { get; private set; }
        public float TiltInput { get; private set; }

        protected WheelLoaderWrapperBase(WheelLoaderControl wheelLoaderControl, IEngine engine)
        {
            this.engine = engine;
            this.wheelLoaderControl = wheelLoaderControl;
        }

        public Quaternion LiftLocalRotation => wheelLoaderControl.boomJoint.transform.localRotation;

        public Quaternion TiltLocalRotation => wheelLoaderControl.bucketJoint.transform.localRotation;

        /// <summary>
        /// LiftInput records the value after engine gating, so it matches what the boom actually
        /// receives.
        /// </summary>
        public void SetLiftInput(float input)
        {
            LiftInput = engine.IsWorking() ? input : 0f;
            wheelLoaderControl.boomInput = LiftInput;
        }

        public void SetTiltInput(float input)
        {
            TiltInput = engine.IsWorking() ? input : 0f;
            wheelLoaderControl.bucketInput = TiltInput;
        }

        public float LiftPosition => wheelLoaderControl.boomPosition;
        public float TiltPosition => wheelLoaderControl.bucketPosition;
    }
}
