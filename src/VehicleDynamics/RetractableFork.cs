/*
 * Fork variant that stops moving its physics body while a vehicle is spawning. It uses an inverted
 * tilt sign for the physics body and sets the rotation directly instead of slerping. Side shift is
 * mirrored, and forward shift is enabled within its limits.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class RetractableFork : Fork
    {
        /// <summary>
        /// True from OnStartSpawn until OnCompletedSpawn. Meanwhile, Fork's update keeps
        /// accumulating, and SetModelTransform zeroes the total on completion.
        /// </summary>
        private bool _spawning;

        [Inject]
        private void ResolveInject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;

            _vehicleService.OnStartSpawn += HandleOnStartSpawn;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
        }

        private void HandleOnStartSpawn()
        {
            _spawning = true;
        }

        protected override void HandleOnCompletedSpawn()
        {
            base.HandleOnCompletedSpawn();

            _spawning = false;
        }

        protected override void MovePhysicFork()
        {
            if (_spawning)
                return;

            // The physics pose uses the negated tilt, while CheckLimits rotates this transform by
            // the positive tilt.
            float tiltRad = -_acumTilt * Mathf.Deg2Rad;
            float incY = _acumTranslation.y / Mathf.Cos(tiltRad);

            deltaYZ = new Vector3(
                _acumTranslation.x,
                incY,
                Mathf.Sin(tiltRad) * incY + _acumTranslation.z
            );
            
            _forkRigidbody.MovePosition(_forkLiftModelTransform.TransformPoint(deltaYZ + _forkOffset));

            // Assigned directly, without the base class's Slerp.
            _forkRigidbody.MoveRotation(_forkLiftModelTransform.rotation * Quaternion.Euler(-_acumTilt, 0, 0));
        }

        protected override void GatherInput(out float factorY, out float factorX, out float factorZ, out float factorTilt)
        {
            factorY = liftSpeed * _forkLiftInput * Time.deltaTime;
            factorX = slideShiftSpeed * _forkSlideShiftInput * Time.deltaTime;
            factorZ = forwardShiftSpeed * _forkForwardShiftInput * Time.deltaTime;
            factorTilt = tiltSpeed * _forkTiltInput * Time.deltaTime;
        }

        protected override void CheckLimits(ref float factorY, ref float factorX, ref float factorZ, ref float factorTilt)
        {
            // Mirrors the side shift before the limit check, so a positive input decreases
            // _acumTranslation.x.
            factorX = -factorX;

            if (_acumTranslation.y + factorY > maxLiftLimit || _acumTranslation.y + factorY <= minLiftLimit)
                factorY = 0;
            if (_acumTranslation.x + factorX > maxSlideShiftLimit || _acumTranslation.x + factorX <= minSlideShiftLimit)
                factorX = 0;
            // Forward shift is allowed here, using the same exclusive-max, inclusive-min-refusal
            // rule as lift.
            if (_acumTranslation.z + factorZ > maxForwardShiftLimit || _acumTranslation.z + factorZ <= minForwardShiftLimit)
                factorZ = 0;

            if (_acumTilt + factorTilt < maxTiltLimit && _acumTilt + factorTilt >= minTiltLimit && factorTilt != 0)
            {
                _acumTilt += factorTilt;
                transform.localRotation = Quaternion.Euler(_acumTilt, 0, 0);
            }
        }
    }
}
