/*
 * Drives a face shovel with two bucket motions: rearBucketInput tilts the bucket under the same
 * gated, per-direction collision test as the other joints, while frontBucketInput opens and closes
 * it with no collision test, allowed only when moving tracks don't forbid it. SetVehicle must run
 * first, as it caches the tracks and the bucket transform's starting rotation. With
 * usesLevelCylinder, the control auto-levels and the arm test also checks the bucket along its
 * forward axis, after flattening that bucket transform to yaw only; SetBucketInput later restores
 * the cached rotation.
 */
using UnityEngine;
using UnityEngine.Assertions;

namespace VehicleDynamics
{
    public class ExcavatorOpenableBucket : Excavator, IExcavatorOpenableBucket, IVehicleReliant
    {
        #region PROPERTIES
        ExcavatorLoaderSettings settings;
        float _sideshiftPosition;
        ITracks tracks;
        #endregion
        #region PUBLIC_METHODS
        public ExcavatorOpenableBucket (ExcavatorLoaderSettings _settings)
        {
            this._sideshiftPosition = 0.0f;
            this._sideshiftLocalRotation = Quaternion.identity;
            this.settings = _settings;
            SetSettings(_settings);
        }
        public void SetVehicle (Vehicle vehicle)
        {
            SetVehicleInParent(vehicle);
            // Copies the level-cylinder setting onto excavatorControl.autoLeveling once the parent
            // setup has run.
            excavatorControl.autoLeveling = settings.usesLevelCylinder;
            // Captured once; SetBucketInput puts this rotation back before each collision test,
            // undoing the flattening done in SetArmInput.
            initialBucketRotation = RearBucketValues.directionTransform.localRotation;
            tracks = vehicle.GetInteriorComponent<ITracks>();
            _enabled = true;
        }
        public override void SetSwingInput (float input)
        {
            // Swing also respects SwingBlocked, which the boom, arm and bucket setters do not
            // check.
            if (input != 0.0f && IsOn() && Enabled && !isBlocked && !this.SwingBlocked)
            {
                SwingValues.isWorking = true;
                SwingValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                // Positive input is dropped on a collision along +right, negative input on one
                // along -right.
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
                // On a blocked boom direction, IsAguilonModeResolve decides between a full stop
                // and scaling by HydraulicCompresionFactor.
                if( (input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Boom, BoomValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Boom, BoomValues.directionTransform)) || input == 0.0f)
                    excavatorControl.boomInput = input;
                else
                {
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
            // isWorking is set before the collision test, so it stays true even when a collision
            // zeroes the arm input.
            if (input != 0.0f && IsOn() && Enabled && !isBlocked)
            {
                ArmValues.isWorking = true;
                if (settings.usesLevelCylinder)
                {
                    ArmValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                    // Keeps only the world yaw so the forward test is level: euler angles (30, 90,
                    // 5) become (0, 90, 0).
                    RearBucketValues.directionTransform.eulerAngles = new Vector3(0.0f, RearBucketValues.directionTransform.eulerAngles.y, 0.0f);
                    // Positive input needs the arm clear along +up and the bucket clear along
                    // +forward; negative input needs -up and -forward clear. If either test
                    // reports a collision, the arm input is zeroed.
                    if ((input <= 0.0f || (!IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform) 
                        && !IsAffectedByCollision(Vector3.forward, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform))) &&
                        (input >= 0.0f || (!IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform)
                        && !IsAffectedByCollision(-Vector3.forward, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform))) || input == 0.0f)
                        excavatorControl.armInput = input;
                    else
                        excavatorControl.armInput = 0.0f;
                }
                else
                {
                    if( (input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform)) &&
                        (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Arm, ArmValues.directionTransform)) || input == 0.0f)
                        excavatorControl.armInput = input;
                    else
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
                RearBucketValues.isWorking = true;
                // Restores the rotation cached in SetVehicle, so the bucket's ±up test starts from
                // its base orientation whatever SetArmInput did to it.
                RearBucketValues.directionTransform.localRotation = initialBucketRotation;
                if( (input <= 0.0f || !IsAffectedByCollision(Vector3.up, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, VehicleDynamics.Excavator.Joint.Bucket, RearBucketValues.directionTransform)) || input == 0.0f)
                    excavatorControl.rearBucketInput = input;
                else
                    excavatorControl.rearBucketInput = 0.0f;
            }
            else
            {
                RearBucketValues.isWorking = false;
                excavatorControl.rearBucketInput = 0.0f;
            }
        }
        public void SetFrontBucketInput (float input)
        {
            // Opening has no collision test; CanBucketBeOpened stops it while the tracks move when
            // the setting asks for that.
            if (input != 0.0f && IsOn() && Enabled && CanBucketBeOpened() && !isBlocked)
            {
                // This flag is what IsBucketOpeningWorking reports.
                FrontBucketValues.isWorking = true;
                excavatorControl.frontBucketInput = input;
            }
            else
            {
                FrontBucketValues.isWorking = false;
                excavatorControl.frontBucketInput = 0.0f;
            }
        }
        /// <summary>
        /// Reports the rear (tilt) channel; GetFrontBucketInput gives the opening input.
        /// </summary>
        public override float GetBucketInput ()
        {
            return excavatorControl.rearBucketInput;
        }
        public float GetFrontBucketInput ()
        {
            return excavatorControl.frontBucketInput;
        }
        /// <summary>
        /// The pedal getters split the signed front input: -0.4 gives open 0 and close 0.4, and
        /// +0.4 gives the reverse.
        /// </summary>
        public float GetOpenBucketPedal ()
        {
            float percent = 0.0f;
            if (excavatorControl.frontBucketInput > 0.0f)
                percent = excavatorControl.frontBucketInput;
            return percent;
        }
        public float GetCloseBucketPedal ()
        {
            float percent = 0.0f;
            if (excavatorControl.frontBucketInput < 0.0f)
                percent = Mathf.Abs(excavatorControl.frontBucketInput);
            return percent;
        }
        public bool IsBucketOpeningWorking ()
        {
            return FrontBucketValues.isWorking;
        }
        public override VehicleDynamics.Excavator.ShovelType ExcavatorType ()
        {
            return VehicleDynamics.Excavator.ShovelType.FaceShovel;
        }
        private bool CanBucketBeOpened ()
        {
            // True whenever the setting is off; otherwise true only while the tracks report no
            // movement, which needs tracks from SetVehicle.
            return (!settings.areTracksBlockingBucketOpening || (!tracks.AreTracksMoving()));
        }
        #endregion
        #region PUBLIC_ACCESSORS
        /// <summary>
        /// The base BucketPosition and BucketLocalRotation report the rear channel; the front ones
        /// are exposed separately.
        /// </summary>
        public override float BucketPosition { get { return excavatorControl.rearBucketPosition; } }
        public float FrontBucketPosition { get { return excavatorControl.frontBucketPosition; } }
        public override Quaternion BucketLocalRotation { get { return excavatorControl.rearBucketJoint.transform.localRotation; } }
        public Quaternion FrontBucketLocalRotation { get { return excavatorControl.frontBucketJoint.transform.localRotation; } }
        #endregion
    }
}
