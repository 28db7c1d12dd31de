/*
 * Puts an ExcavatorLoaderControl's swing, boom, arm and bucket joints behind IExcavator.
 * SetVehicleInParent must run before any other member: it fetches the engine and control, hooks
 * every collision checker and caches each joint's base rates and gravity. A joint's live rate is
 * its base rate times its own speed modifier times overallSpeedRate, the product of the rate
 * modifiers registered by each caller. While parameter editing is on, these setters only store
 * modifiers and leave the control alone. A collision stores per-joint contact points and normals,
 * raises every input gravity to 100 and zeroes hydraulic compression. IsAffectedByCollision then
 * tests the stored contacts from the bucket inward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Vars = VehiclePhysics.VPDataIndex.Variable;

namespace VehicleDynamics {
    public partial class Excavator : IExcavator
    {
        /// <summary>
        /// Declared from base to tip; IsAffectedByCollision uses this order, so a joint reacts to
        /// contacts at itself and at every joint further toward the bucket.
        /// </summary>
        protected enum Joint { Swing, Boom, Arm, Bucket }

        public enum ShovelType { Backhoe, FaceShovel }

        protected ExcavatorLoaderControl excavatorControl;

        protected bool isBlocked;
        protected bool _enabled;
        /// <summary>
        /// Product of every value in rateModifiersDict, and 1 while none is registered.
        /// </summary>
        private float overallSpeedRate = 1f;

        /// <summary>
        /// False while parameter editing is enabled; then speed-rate and friction changes leave the
        /// control's rates and gravities alone.
        /// </summary>
        private bool enablePhysicsModify = true;

        private ExcavatorSettings settings;
        protected IEngine engine;
        private Vehicle vehicle;

        private CollisionChecker[] collisionCheckers;
        /// <summary>
        /// Each blocker appears once; InputsBlocked is true while any remain.
        /// </summary>
        private List<object> blockersList;
        /// <summary>
        /// One rate modifier per caller identity, so each caller can replace its own factor without
        /// touching the others.
        /// </summary>
        private Dictionary<object, float> rateModifiersDict;

        /// <summary>
        /// The control must be fetched before CacheJointsInfo reads its rates, and the lists must
        /// exist before any SetBlocked or SetOverallSpeedRate call. Inactive checkers are included
        /// and subscribed too.
        /// </summary>
        protected void SetVehicleInParent(Vehicle _vehicle) {
            engine = _vehicle.GetInteriorComponent<IEngine>();
            excavatorControl = _vehicle.VehicleBase.GetComponent<ExcavatorLoaderControl>();
            collisionCheckers = _vehicle.VehicleBase.GetComponentsInChildren<CollisionChecker>(true);
            foreach (CollisionChecker checker in collisionCheckers) checker.OnCollision += OnCollision;
            blockersList = new List<object>();
            rateModifiersDict = new Dictionary<object, float>();
            vehicle = _vehicle;
            CacheJointsInfo(vehicle);
        }

        /// <summary>
        /// IsAguilonModeResolve reads settings, so this must run before it.
        /// </summary>
        protected virtual void SetSettings(ExcavatorSettings _settings) {
            settings = _settings;
        }

        public virtual ShovelType ExcavatorType()
        {
            return ShovelType.Backhoe;
        }

        public virtual bool Enabled { 
            get => _enabled;
            set => _enabled = value;
        }

        /// <summary>
        /// Swing has one rate for both directions and uses baseExtendRate; e.g. base 30, modifier
        /// 0.5 and overall 0.8 give 12.
        /// </summary>
        public virtual void SetSwingSpeedRate(float value) {
            SwingValues.modifiedSpeedRate = value;
            if (enablePhysicsModify) excavatorControl.swingRate = SwingValues.baseExtendRate * SwingValues.modifiedSpeedRate * overallSpeedRate;
        }

        /// <summary>
        /// Both boom directions get the same modifier and overall factor.
        /// </summary>
        public virtual void SetBoomSpeedRate(float value) {
            BoomValues.modifiedSpeedRate = value;
            if (enablePhysicsModify) {
                excavatorControl.boomContractRate = BoomValues.baseContractRate * BoomValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.boomExtendRate = BoomValues.baseExtendRate * BoomValues.modifiedSpeedRate * overallSpeedRate;
            }
        }

        public virtual void SetArmSpeedRate(float value) {
            ArmValues.modifiedSpeedRate = value;
            if (enablePhysicsModify) {
                excavatorControl.armContractRate = ArmValues.baseContractRate * ArmValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.armExtendRate = ArmValues.baseExtendRate * ArmValues.modifiedSpeedRate * overallSpeedRate;
            }
        }

        public virtual bool AguilonMode { get; private set; }

        public virtual void SetAguilonMode(bool _enable) {
            AguilonMode = _enable;
        }

        /// <summary>
        /// While locked, SetBucketInput ignores new input and the control keeps the last value it
        /// had.
        /// </summary>
        public bool BucketLocked { get; set; }

        public bool SwingBlocked { get; set; }

        public bool InputsBlocked { 
            get => isBlocked; 
        }

        public bool IsoSaeMode { get; set; }

        /// <summary>
        /// Adding or removing a blocker twice changes nothing; the blocked state follows the count,
        /// so with blockers A and B, removing A keeps inputs blocked.
        /// </summary>
        public virtual void SetBlocked(object blocker, bool blocked) {
            if (blocked) {
                if (blockersList.Contains(blocker) == false)
                    blockersList.Add(blocker);
            } else {
                if (blockersList.Contains(blocker))
                    blockersList.Remove(blocker);
            }

            if (isBlocked == (blockersList.Count > 0)) {
                return;
            } else {
                isBlocked = blockersList.Count > 0;               
            }
        }

        /// <summary>
        /// Overall rate is rebuilt from all stored modifiers, e.g. {A: 0.5, B: 0.8} gives 0.4, and
        /// setting A to 1 then gives 0.8. Only swing, boom and arm rates are rewritten; bucket
        /// rates keep their values.
        /// </summary>
        public virtual void SetOverallSpeedRate(object identity, float rate) {
            if (!rateModifiersDict.ContainsKey(identity)) rateModifiersDict.Add(identity, rate);
            else rateModifiersDict[identity] = rate;
            overallSpeedRate = 1;
            foreach (float modifier in rateModifiersDict.Values) overallSpeedRate *= modifier;
            if (enablePhysicsModify) {
                excavatorControl.swingRate = SwingValues.baseExtendRate * SwingValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.boomContractRate = BoomValues.baseContractRate * BoomValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.boomExtendRate = BoomValues.baseExtendRate * BoomValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.armContractRate = ArmValues.baseContractRate * ArmValues.modifiedSpeedRate * overallSpeedRate;
                excavatorControl.armExtendRate = ArmValues.baseExtendRate * ArmValues.modifiedSpeedRate * overallSpeedRate;
            }
        }

        /// <summary>
        /// Turning editing on clears enablePhysicsModify first, so the reset writes base values
        /// while the Set*SpeedRate calls inside only reset modifiers. Turning it off re-reads the
        /// control, so edited values become the new base rates.
        /// </summary>
        public virtual void EnableParametersEditing(bool enable) {
            enablePhysicsModify = !enable;
            if (enable) ResetJointsValuesToBaseState(); else CacheJointsInfo(vehicle);
        }

        /// <summary>
        /// While SwingBlocked, the control keeps the last swing input it had.
        /// </summary>
        public virtual void SetSwingInput(float input) {
            if (!SwingBlocked) excavatorControl.swingInput = input;
        }

        public virtual void SetBoomInput(float input) {
            excavatorControl.boomInput = input;
        }

        public virtual void SetArmInput(float input) {
            excavatorControl.armInput = input;
        }

        public virtual void SetBucketInput(float input) {
            if (!BucketLocked) excavatorControl.frontBucketInput = input;
        }

        public virtual float GetSwingInput() {
            return excavatorControl.swingInput;
        }

        public virtual float GetBoomInput() {
            return excavatorControl.boomInput;
        }

        public virtual float GetArmInput() {
            return excavatorControl.armInput;
        }

        public virtual float GetBucketInput() {
            return excavatorControl.frontBucketInput;
        }

        public virtual float SwingPosition { 
            get => excavatorControl.swingPosition; 
        }

        public virtual float BoomPosition { 
            get => excavatorControl.boomPosition; 
        }

        public virtual float ArmPosition { 
            get => excavatorControl.armPosition; 
        }

        public virtual float BucketPosition { 
            get => excavatorControl.frontBucketPosition;
        }

        public virtual Quaternion SwingLocalRotation {
            get => excavatorControl.swingJoint.transform.localRotation;
        }

        public virtual Quaternion BoomLocalRotation {
            get => excavatorControl.boomJoint.transform.localRotation;
        }

        public virtual Quaternion ArmLocalRotation {
            get => excavatorControl.armJoint.transform.localRotation;
        }

        public virtual Quaternion BucketLocalRotation {
            get => excavatorControl.frontBucketJoint.transform.localRotation;
        }

        public virtual bool IsSwingWorking() {
            return SwingValues.isWorking;
        }

        public virtual bool IsBoomWorking() {
            return BoomValues.isWorking;
        }

        public virtual bool IsArmWorking() {
            return ArmValues.isWorking;
        }

        /// <summary>
        /// Reports the rear bucket's working flag.
        /// </summary>
        public virtual bool IsBucketWorking() {
            return RearBucketValues.isWorking;
        }

        protected bool IsOn() {
            return engine.IsWorking();
        }

        /// <summary>
        /// The settings flag forces the mode on regardless of SetAguilonMode.
        /// </summary>
        protected virtual bool IsAguilonModeResolve() {
            if (settings.isAguilonModeAlwaysActive) return true;
            else return AguilonMode;
        }

        /// <summary>
        /// Rounds each component separately, e.g. (0.05, -0.3, 0.1) becomes (0, -0.3, 0).
        /// </summary>
        protected Vector3 RoundToZero(Vector3 value) {
            return new Vector3(RoundToZero(value.x), RoundToZero(value.y), RoundToZero(value.z));
        }
        
        /// <summary>
        /// An input below 0.1 resets the joint's level to 0; otherwise the level rises by
        /// |input|·deltaTime, capped at 1, and its square is returned. At a constant input of 0.5
        /// the level reaches 0.5 after 1 s, giving 0.25, and reaches 1 after 2 s. The joint is
        /// passed by ref so the level persists in the caller's joint value between frames.
        /// </summary>
        protected float HydraulicCompresionFactor(float input, ref JointPhysicsValues joint) {
            input = Mathf.Abs(input);
            if (input < 0.1f) joint.hydraulicCompressionLevel = 0.0f;
            else joint.hydraulicCompressionLevel = Mathf.Clamp01(joint.hydraulicCompressionLevel + input * Time.deltaTime);
            return Mathf.Pow(joint.hydraulicCompressionLevel, 2.0f);
        }

        /// <summary>
        /// Takes the control's current rates and gravities as base values and reads direction
        /// transforms 0 to 3 from VPPIntegration, one each for swing, boom, arm and rear bucket, so
        /// at least four are needed. The front bucket gets no direction transform and no speed
        /// modifier. Each Set*SpeedRate(1) then writes base times overallSpeedRate back, if physics
        /// modify is on.
        /// </summary>
        protected virtual void CacheJointsInfo(Vehicle vehicle) {
            SwingValues.baseExtendRate = excavatorControl.swingRate;
            SwingValues.baseGravityFactor = excavatorControl.swingInputGravity;
            SwingValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[0];
            SetSwingSpeedRate(1f);
            BoomValues.baseExtendRate = excavatorControl.boomExtendRate;
            BoomValues.baseContractRate = excavatorControl.boomContractRate;
            BoomValues.baseGravityFactor = excavatorControl.boomInputGravity;
            BoomValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[1];
            SetBoomSpeedRate(1f);
            ArmValues.baseExtendRate = excavatorControl.armExtendRate;
            ArmValues.baseContractRate = excavatorControl.armContractRate;
            ArmValues.baseGravityFactor = excavatorControl.armInputGravity;
            ArmValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[2];
            SetArmSpeedRate(1f);
            RearBucketValues.baseExtendRate = excavatorControl.rearBucketExtendRate;
            RearBucketValues.baseContractRate = excavatorControl.rearBucketContractRate;
            RearBucketValues.baseGravityFactor = excavatorControl.rearBucketInputGravity;
            RearBucketValues.directionTransform = vehicle.VehicleBase.GetComponent<VPPIntegration>().miscellaneousTransforms[3];
            FrontBucketValues.baseExtendRate = excavatorControl.frontBucketExtendRate;
            FrontBucketValues.baseContractRate = excavatorControl.frontBucketContractRate;
            FrontBucketValues.baseGravityFactor = excavatorControl.frontBucketInputGravity;
        }

        /// <summary>
        /// Restores every cached base value on the control, then sets the swing, boom and arm
        /// modifiers back to 1.
        /// </summary>
        protected virtual void ResetJointsValuesToBaseState() {
            excavatorControl.swingRate = SwingValues.baseExtendRate;
            excavatorControl.swingInputGravity = SwingValues.baseGravityFactor;
            excavatorControl.boomExtendRate = BoomValues.baseExtendRate;
            excavatorControl.boomContractRate = BoomValues.baseContractRate;
            excavatorControl.boomInputGravity = BoomValues.baseGravityFactor;
            excavatorControl.armExtendRate = ArmValues.baseExtendRate;
            excavatorControl.armContractRate = ArmValues.baseContractRate;
            excavatorControl.armInputGravity = ArmValues.baseGravityFactor;
            excavatorControl.rearBucketExtendRate = RearBucketValues.baseExtendRate;
            excavatorControl.rearBucketContractRate = RearBucketValues.baseContractRate;
            excavatorControl.rearBucketInputGravity = RearBucketValues.baseGravityFactor;
            excavatorControl.frontBucketExtendRate = FrontBucketValues.baseExtendRate;
            excavatorControl.frontBucketContractRate = FrontBucketValues.baseContractRate;
            excavatorControl.frontBucketInputGravity = FrontBucketValues.baseGravityFactor;
            SetSwingSpeedRate(1f);
            SetBoomSpeedRate(1f);
            SetArmSpeedRate(1f);
        }

        /// <summary>
        /// Any checker firing refreshes all joints. Checkers 0 to 3 map to swing, boom, arm and
        /// rear bucket, and a zero point means no contact.
        /// </summary>
        protected virtual void OnCollision() {
            SwingValues.collisionPoint = collisionCheckers[0].CollisionPoint;
            SwingValues.collisionNormal = collisionCheckers[0].CollisionNormal;
            BoomValues.collisionPoint = collisionCheckers[1].CollisionPoint;
            BoomValues.collisionNormal = collisionCheckers[1].CollisionNormal;
            ArmValues.collisionPoint = collisionCheckers[2].CollisionPoint;
            ArmValues.collisionNormal = collisionCheckers[2].CollisionNormal;
            RearBucketValues.collisionPoint = collisionCheckers[3].CollisionPoint;
            RearBucketValues.collisionNormal = collisionCheckers[3].CollisionNormal;
            // A fifth checker shares the bucket: points are averaged through CalculateMidPoint and
            // the normals summed and normalized.
            if (collisionCheckers.Length == 5) {
                RearBucketValues.collisionPoint = CalculateMidPoint(collisionCheckers[3].CollisionPoint, collisionCheckers[4].CollisionPoint);
                RearBucketValues.collisionNormal += collisionCheckers[4].CollisionNormal;
                RearBucketValues.collisionNormal.Normalize();
            }
            // Friction turns on while the summed contact points are nonzero.
            CollisionFriction(SwingValues.collisionPoint + BoomValues.collisionPoint + ArmValues.collisionPoint + RearBucketValues.collisionPoint != Vector3.zero);
        }

        /// <summary>
        /// Tests the rear bucket's contact first and stops after the checked joint, so Bucket sees
        /// only the bucket contact while Swing sees all four.
        /// </summary>
        protected bool IsAffectedByCollision(Vector3 directionToCheck, Joint checkingJoint, Transform directionTransform) {
            if (JointAffectedByCollision(directionToCheck, RearBucketValues.collisionPoint, RearBucketValues.collisionNormal, directionTransform)) return true;
            else if (checkingJoint == Joint.Bucket) return false;
            else if (JointAffectedByCollision(directionToCheck, ArmValues.collisionPoint, ArmValues.collisionNormal, directionTransform)) return true;
            else if (checkingJoint == Joint.Arm) return false;
            else if (JointAffectedByCollision(directionToCheck, BoomValues.collisionPoint, BoomValues.collisionNormal, directionTransform)) return true;
            else if (checkingJoint == Joint.Boom) return false;
            else if (JointAffectedByCollision(directionToCheck, SwingValues.collisionPoint, SwingValues.collisionNormal, directionTransform)) return true;
            else return false;
        }

        /// <summary>
        /// A zero point counts as no contact. Otherwise the direction to the contact minus the
        /// normal gives the pushed direction, which is moved into the transform's local space. The
        /// joint counts as affected when any axis agrees in sign with the requested direction, with
        /// x tested as the product of x and z; e.g. a requested y of 1 and a local pushed y of 0.4
        /// give true. The debug rays only draw in the scene view.
        /// </summary>
        private bool JointAffectedByCollision(Vector3 _direction, Vector3 _collisionPoint, Vector3 _collisionNormal, Transform _transform) {
            if (_collisionPoint == Vector3.zero) { return false; } else {
                Vector3 toContact = Vector3.Normalize(_collisionPoint - _transform.position);
                Vector3 pushedDirection = Vector3.Normalize(toContact - _collisionNormal);
                Debug.DrawRay(_transform.position, pushedDirection, Color.blue);
                Debug.DrawRay(_transform.position, toContact, Color.red);
                Debug.DrawRay(_transform.position, -_collisionNormal, Color.yellow);
                Vector3 localPushedDirection = _transform.InverseTransformDirection(pushedDirection);
                if (localPushedDirection.x * localPushedDirection.z * _direction.x > 0.0f) return true;
                else if (localPushedDirection.y * _direction.y > 0.0f) return true;
                else if (localPushedDirection.z * _direction.z > 0.0f) return true;
                else return false;
            }
        }

        /// <summary>
        /// During contact every input gravity is 100; without contact each returns to its cached
        /// base. The gravity writes wait on enablePhysicsModify, but the compression reset below
        /// runs regardless. Swing's compression level is not reset.
        /// </summary>
        protected virtual void CollisionFriction(bool enable) {
            if (enablePhysicsModify) {
                excavatorControl.swingInputGravity = enable ? 100f : SwingValues.baseGravityFactor;
                excavatorControl.armInputGravity = enable ? 100f : ArmValues.baseGravityFactor;
                excavatorControl.boomInputGravity = enable ? 100f : BoomValues.baseGravityFactor;
                excavatorControl.rearBucketInputGravity = enable ? 100f : RearBucketValues.baseGravityFactor;
                excavatorControl.frontBucketInputGravity = enable ? 100f : FrontBucketValues.baseGravityFactor;
            }
            if (enable) {
                ArmValues.hydraulicCompressionLevel = 0.0f;
                BoomValues.hydraulicCompressionLevel = 0.0f;
                RearBucketValues.hydraulicCompressionLevel = 0.0f;
                FrontBucketValues.hydraulicCompressionLevel = 0.0f;
            }
        }

        /// <summary>
        /// Values within ±0.1, including exactly 0.1, become 0.
        /// </summary>
        private float RoundToZero(float value) {
            return (Mathf.Abs(value) > 0.1f) ? value : 0.0f;
        }

        /// <summary>
        /// Zero vectors count as absent: (2,0,0) and zero give (2,0,0), (2,0,0) and (0,4,0) give
        /// (1,2,0), and two zeros give zero.
        /// </summary>
        private Vector3 CalculateMidPoint(Vector3 vectorOne, Vector3 VectorTwo) {
            float count = 0;
            count += (vectorOne != Vector3.zero) ? 1 : 0;
            count += (VectorTwo != Vector3.zero) ? 1 : 0;
            return (count > 0) ? (vectorOne + VectorTwo) / count : Vector3.zero;
        }
    }
}
