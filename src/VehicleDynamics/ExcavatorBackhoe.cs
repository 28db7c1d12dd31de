/*
 * Turns lever values for a backhoe's swing, boom, arm and bucket into inputs on the shared
 * excavatorControl, after gating them on machine state and on a per-direction collision test. Each
 * setter keeps the joint's isWorking flag in step with whether a nonzero input was accepted.
 * Before testing, the swing, boom and arm setters aim their direction transform at the bucket's
 * transform, so each joint's test is taken relative to where the bucket currently is. The single
 * bucket is driven and read through the control's front-bucket channel, while its collision test
 * uses RearBucketValues.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class ExcavatorBackhoe : Excavator, IVehicleReliant
    {
        #region PROPERTIES
        ExcavatorBackhoeSettings settings;
        #endregion
        #region PUBLIC_METHODS
        public ExcavatorBackhoe (ExcavatorBackhoeSettings _settings)
        {
            this.settings = _settings;
            SetSettings(_settings);
        }
        /// <summary>
        /// Call once the vehicle exists; _enabled is raised only after SetVehicleInParent has run
        /// with it.
        /// </summary>
        public void SetVehicle (Vehicle vehicle)
        {
            SetVehicleInParent(vehicle);
            _enabled = true;
        }
        public override void SetSwingInput (float input)
        {
            // Input passes only when nonzero, the machine is on, enabled, not blocked and swing is
            // not separately blocked; anything else zeroes swingInput and clears isWorking.
            if (input != 0.0f && IsOn() && Enabled && !isBlocked && !this.SwingBlocked)
            {
                SwingValues.isWorking = true;
                SwingValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                // Each sign is tested only in its own direction: positive input is dropped if a
                // collision is reported along +right, negative input along -right. Example: input
                // -0.7 with a hit on the -right side gives swingInput 0, while +0.7 still passes.
                if ( (input <= 0.0f || !IsAffectedByCollision(Vector3.right, VehicleDynamics.Excavator.Joint.Swing, SwingValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.right, VehicleDynamics.Excavator.Joint.Swing, SwingValues.directionTransform)) || input == 0.0f )
                    excavatorControl.swingInput = input;
                else
                    excavatorControl.swingInput = 0.0f;
            }
            else
            {
                SwingValues.isWorking = false;
                excavatorControl.swingInput = 0.0f;
            }
        }
        public override void SetBoomInput (float input)
        {
            if (input != 0.0f && IsOn() && Enabled && !isBlocked)
            {
                BoomValues.isWorking = true;
                BoomValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                // The same sign-by-direction test, along ±up for the boom.
                if( (input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Boom, BoomValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Boom, BoomValues.directionTransform)) || input == 0.0f)
                    excavatorControl.boomInput = input;
                else
                {
                    // When the boom direction is blocked, it stops outright if
                    // IsAguilonModeResolve returns true; otherwise the input is scaled by
                    // HydraulicCompresionFactor, which also receives BoomValues by reference.
                    if (IsAguilonModeResolve())
                        excavatorControl.boomInput = 0.0f;
                    else
                        excavatorControl.boomInput = input * HydraulicCompresionFactor(input, ref BoomValues);
                }
            }
            else
            {
                BoomValues.isWorking = false;
                excavatorControl.boomInput = 0.0f;
            }
        }
        public override void SetArmInput (float input)
        {
            if (input != 0.0f && IsOn() && Enabled && !isBlocked)
            {
                ArmValues.isWorking = true;
                ArmValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                // A blocked arm direction is simply zeroed, with no compression scaling as the
                // boom has.
                if ((input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform)) || input == 0.0f)
                    excavatorControl.armInput = input;
                else
                {
                    excavatorControl.armInput = 0.0f;
                }
            }
            else
            {
                ArmValues.isWorking = false;
                excavatorControl.armInput = 0.0f;
            }
        }
        public override void SetBucketInput (float input)
        {
            if (input != 0.0f && IsOn() && Enabled && !isBlocked)
            {
                // There is no LookAt here, so the bucket's direction transform is used as it
                // stands.
                RearBucketValues.isWorking = true;
                if ((input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform)) || input == 0.0f)
                    excavatorControl.frontBucketInput = input;
                else
                    excavatorControl.frontBucketInput = 0.0f;
            }
            else
            {
                RearBucketValues.isWorking = false;
                excavatorControl.frontBucketInput = 0.0f;
            }
        }
        public override float GetBucketInput ()
        {
            return excavatorControl.frontBucketInput;
        }
        public override VehicleDynamics.Excavator.ShovelType ExcavatorType ()
        {
            return VehicleDynamics.Excavator.ShovelType.Backhoe;
        }
        #endregion
        #region PUBLIC_ACCESSORS
        public override float BucketPosition { get { return excavatorControl.frontBucketPosition; } }
        public override Quaternion BucketLocalRotation { get { return excavatorControl.frontBucketJoint.transform.localRotation; } }
        #endregion
    }

    public class ExcavatorBackhoeSettings: ExcavatorSettings
    {
        public ExcavatorBackhoeSettings ()
        {
        }
    }
}
