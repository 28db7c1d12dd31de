/*
 * Runs a backhoe with a sideshift joint through a VehiclePhysics ExcavatorControl fetched from the
 * vehicle base, instead of the base excavatorControl. The swing, arm, bucket and sideshift setters
 * check only the engine, Enabled and the blocks, with no collision test, and write straight to the
 * control; only the boom keeps the collision test and compression scaling. Working state is read
 * back from nonzero inputs, and the position and rotation accessors read the control's joints
 * directly. The speed-rate setters and EnableParametersEditing are empty overrides here.
 */
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class ExcavatorSideshiftBackhoe: Excavator, IExcavatorSideshiftBackhoe, IVehicleReliant
    {
        #region PROPERTIES
        private bool _aguilonMode;
        private float _swingPosition;
        private float _boomPosition;
        private float _armPosition;
        private float _bucketPosition;
        private float _sideshiftPosition;
        private ExcavatorBackhoeSettings _settings;
        /// <summary>
        /// The control that all joint inputs, positions and rates in this class go through; it is
        /// null until SetVehicle.
        /// </summary>
        private VehiclePhysics.Specialized.ExcavatorControl _excavatorControl;
        #endregion

        #region PUBLIC_METHODS
        /// <summary>
        /// Only stores the settings; SetSettings is not called, unlike in the other variants.
        /// </summary>
        public ExcavatorSideshiftBackhoe(ExcavatorBackhoeSettings settings)
        {
            this._settings = settings;
        }

        public override ShovelType ExcavatorType()
        {
            return ShovelType.Backhoe;
        }

        public override void SetSwingSpeedRate(float value)
        {
        }

        public override void SetBoomSpeedRate(float value)
        {
        }

        public override void SetArmSpeedRate(float value)
        {
        }

        public override void SetOverallSpeedRate(object identity, float rate)
        {
        }

        public override void EnableParametersEditing(bool enable)
        {
        }

        public override void SetSwingInput(float input)
        {
            // Unlike the boom, swing tests engine.IsWorking() rather than IsOn() and sets no
            // isWorking flag; IsSwingWorking reads swingInput instead.
            if (input != 0 && engine.IsWorking() && Enabled && !isBlocked && !SwingBlocked)
            {
                _excavatorControl.swingInput = input;
            }
            else
            {
                _excavatorControl.swingInput = 0.0f;
            }
        }

        public override void SetBoomInput(float input)
        {
            if (input != 0.0f && IsOn() && Enabled && !isBlocked)
            {
                BoomValues.isWorking = true;
                BoomValues.directionTransform.LookAt(RearBucketValues.directionTransform);
                // Positive input is dropped on a collision along +up, negative input along -up; a
                // blocked direction either stops, when IsAguilonModeResolve returns true, or is
                // scaled by HydraulicCompresionFactor.
                if ((input <= 0.0f || !IsAffectedByCollision(Vector3.up, Joint.Boom, BoomValues.directionTransform)) &&
                    (input >= 0.0f || !IsAffectedByCollision(-Vector3.up, Joint.Boom, BoomValues.directionTransform)) || input == 0.0f)
                    _excavatorControl.boomInput = input;
                else
                {
                    if (IsAguilonModeResolve())
                        _excavatorControl.boomInput = 0.0f;
                    else
                        _excavatorControl.boomInput = input * HydraulicCompresionFactor(input, ref BoomValues);
                }
            }
            else
            {
                BoomValues.isWorking = false;
                _excavatorControl.boomInput = 0.0f;
            }
        }

        public override void SetArmInput(float input)
        {
            if (input != 0.0f && engine.IsWorking() && Enabled && !isBlocked)
            {
                // The arm is the control's stick channel, used through stickInput, stickPosition,
                // stickJoint and stickRate.
                _excavatorControl.stickInput = input;
            }
            else
            {
                _excavatorControl.stickInput = 0.0f;
            }
        }

        public override void SetBucketInput(float input)
        {
            if (input != 0.0f && engine.IsWorking() && Enabled && !isBlocked)
            {
                _excavatorControl.bucketInput = input;
            }
            else
            {

                _excavatorControl.bucketInput = 0.0f;
            }
        }

        /// <summary>
        /// Sideshift has no counterpart in the base joints; its input, position, transform and
        /// working state come only from the control.
        /// </summary>
        public void SetSideshiftInput(float input)
        {
            if(input != 0.0f && engine.IsWorking() && Enabled && !isBlocked)
            {
                _excavatorControl.sideshiftInput = input;
            }
            else
            {
                _excavatorControl.sideshiftInput = 0.0f;
            }
        }

        public override float GetSwingInput()
        {
            return _excavatorControl.swingInput;
        }

        public override float GetBoomInput()
        {
            return _excavatorControl.boomInput;
        }

        public override float GetArmInput()
        {
            return _excavatorControl.stickInput;
        }

        public override float GetBucketInput()
        {
            return _excavatorControl.bucketInput;
        }
        #endregion

        #region PUBLIC_ACCESORS
        public override float SwingPosition { get => _excavatorControl.swingPosition; }
        public override float BoomPosition { get => _excavatorControl.boomPosition; }
        public override float ArmPosition { get => _excavatorControl.stickPosition; }
        public override float BucketPosition { get => _excavatorControl.bucketPosition; }
        public float SideshiftPosition { get => _excavatorControl.sideshiftPosition; }

        public Vector3 SideshiftLocalPosition { get => _excavatorControl.sideshiftJoint.transform.localPosition; }
        public Vector3 SideshiftWorldPosition { get => _excavatorControl.sideshiftJoint.transform.position; }

        public override Quaternion SwingLocalRotation { get => _excavatorControl.swingJoint.transform.localRotation; }
        public override Quaternion BoomLocalRotation { get => _excavatorControl.boomJoint.transform.localRotation; }
        public override Quaternion ArmLocalRotation { get => _excavatorControl.stickJoint.transform.localRotation; }
        public override Quaternion BucketLocalRotation { get => _excavatorControl.bucketJoint.transform.localRotation; }
        public Quaternion SideshiftLocalRotation { get => _excavatorControl.sideshiftJoint.transform.localRotation; }

        /// <summary>
        /// These read working state from a nonzero input, so a boom input scaled down by
        /// compression still counts as working.
        /// </summary>
        public override bool IsSwingWorking() => _excavatorControl.swingInput != 0.0f;

        public override bool IsBoomWorking() => _excavatorControl.boomInput != 0.0f;

        public override bool IsArmWorking() => _excavatorControl.stickInput != 0.0f;

        public override bool IsBucketWorking() => _excavatorControl.bucketInput != 0.0f;

        public bool IsSideshiftWorking() => _excavatorControl.sideshiftInput != 0.0f;
        #endregion

        /// <summary>
        /// The control is fetched and asserted before SetVehicleInParent, so any override below
        /// that reads _excavatorControl finds it set; _enabled is raised last.
        /// </summary>
        public void SetVehicle(Vehicle vehicle)
        {           
            _excavatorControl = vehicle.VehicleBase.GetComponent<ExcavatorControl>();
            Assert.IsNotNull(_excavatorControl);

            SetVehicleInParent(vehicle);
            _enabled = true;
        }

        /// <summary>
        /// Records each control rate as the joint's base rate and takes the direction transforms
        /// from VPPIntegration.miscellaneousTransforms. Its first four entries must be swing, boom,
        /// stick and bucket, in that order, and a shorter collection fails at the index.
        /// </summary>
        protected override void CacheJointsInfo(Vehicle vehicle)
        {
            SwingValues.baseExtendRate = _excavatorControl.swingRate;
            SwingValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[0];
            SetSwingSpeedRate(1f);

            BoomValues.baseExtendRate = _excavatorControl.boomRate;
            BoomValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[1];
            SetBoomSpeedRate(1f);

            ArmValues.baseExtendRate = _excavatorControl.stickRate;
            ArmValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[2];
            SetArmSpeedRate(1f);

            // The bucket gets no speed-rate call, unlike the other three joints.
            RearBucketValues.baseExtendRate = _excavatorControl.bucketRate;
            RearBucketValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[3];
        }

        /// <summary>
        /// Writes the cached base rates back onto the control, so any rate changed on it returns to
        /// what CacheJointsInfo read.
        /// </summary>
        protected override void ResetJointsValuesToBaseState()
        {
            _excavatorControl.swingRate = SwingValues.baseExtendRate;
            _excavatorControl.boomRate = BoomValues.baseExtendRate;
            _excavatorControl.stickRate = ArmValues.baseExtendRate;
            _excavatorControl.bucketRate = RearBucketValues.baseExtendRate;

            SetSwingSpeedRate(1.0f);
            SetBoomSpeedRate(1.0f);
            SetArmSpeedRate(1.0f);
        }

        /// <summary>
        /// Enabling zeroes the hydraulic compression level of all four joint value sets; disabling
        /// leaves them as they are.
        /// </summary>
        protected override void CollisionFriction(bool enable)
        {
            if (enable)
            {
                ArmValues.hydraulicCompressionLevel = 0.0f;
                BoomValues.hydraulicCompressionLevel = 0.0f;
                RearBucketValues.hydraulicCompressionLevel = 0.0f;
                FrontBucketValues.hydraulicCompressionLevel = 0.0f;
            }
        }

        /// <summary>
        /// The always-active setting overrides the AguilonMode flag; with no settings, or with the
        /// setting off, AguilonMode decides.
        /// </summary>
        protected override bool IsAguilonModeResolve()
        {
            if (this._settings != null && this._settings.isAguilonModeAlwaysActive)
                return true;
            return AguilonMode;
        }
    }
}
