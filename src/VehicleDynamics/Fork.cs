/*
 * Moves the physics fork each physics step. It scales the stored inputs by speed and time, drops
 * the steps that would cross a limit, and adds the rest to the accumulated translation and tilt.
 * It then positions the rigidbody relative to the lift model and smooths the public Lift,
 * SideShift, ForwardShift and Tilt readouts toward the new state. Nothing happens until
 * SetModelTransform sets _readyToUpdate after spawn completion. Forward shift stays disabled in
 * this class.
 */
using UnityEngine;
using Zenject;

namespace VehicleDynamics
{
    public class Fork : ForkBase
    {
        /// <summary>
        /// Tines lights start on, but the Light components only pick up the flag when spawn
        /// completes.
        /// </summary>
        [Inject]
        private void ResolveInject(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
            _vehicleService.OnCompletedSpawn += HandleOnCompletedSpawn;
            TinesLights = true;
        }

        /// <summary>
        /// Applies the fork input every FixedUpdate.
        /// </summary>
        private void FixedUpdate()
        {
            if (!_readyToUpdate)
                return;

            float factorY; //<! 1 means 100% Up, -1 Down.
            float factorX; //<! 1 means 100% Right, -1 Left.
            float factorZ; //<! 1 means 100% Forward, -1 Backward.
            float factorTilt; //<! 1 means 100% Down, -1 Up.

            // Gathering comes first and CheckLimits may zero factors or apply tilt, so the motion
            // flags below show only the movement that was allowed.
            GatherInput(out factorY, out factorX, out factorZ, out factorTilt);
            CheckLimits(ref factorY, ref factorX, ref factorZ, ref factorTilt);

            Vector3 addTranslation = new Vector3(factorX, factorY, factorZ);

            // Tilt is applied inside CheckLimits, and factorTilt is not zeroed when a step is
            // refused, so IsTitling follows the input.
            IsLifting = factorY != 0;
            IsTitling = factorTilt != 0;
            IsSideShifting = factorX != 0;
            IsForwardShifting = factorZ != 0;

            _acumTranslation += addTranslation;
            MovePhysicFork();

            // Lift, SideShift and ForwardShift are fractions of their maximum limit; Tilt stays in
            // degrees. With lerpFactor 10 and a 0.02 s step, each readout closes 20% of the gap
            // per step.
            Lift = Mathf.Lerp(Lift, _acumTranslation.y / maxLiftLimit, lerpFactor * Time.deltaTime);
            SideShift = Mathf.Lerp(SideShift, _acumTranslation.x / maxSlideShiftLimit, lerpFactor * Time.deltaTime);
            ForwardShift = Mathf.Lerp(ForwardShift, _acumTranslation.z / maxForwardShiftLimit, lerpFactor * Time.deltaTime);
            Tilt = Mathf.Lerp(Tilt, _acumTilt, lerpFactor * Time.deltaTime);
        }

        protected virtual void MovePhysicFork()
        {
            float tiltRad = _acumTilt * Mathf.Deg2Rad;
            // Dividing by cos(tilt) lengthens the lift along the tilted mast; for example, y = 1
            // at 10° gives incY ≈ 1.015 and a z shift of about 0.176.
            float incY = _acumTranslation.y / Mathf.Cos(tiltRad);

            deltaYZ = new Vector3(
                _acumTranslation.x,
                incY,
                Mathf.Sin(tiltRad) * incY + _acumTranslation.z
            );

            // The offset is taken in lift-model space, so the fork follows the vehicle as it
            // moves.
            _forkRigidbody.MovePosition(_forkLiftModelTransform.TransformPoint(deltaYZ + _forkOffset));
            Quaternion oldRotation = _forkRigidbody.rotation;

            // With a factor of 1000 × deltaTime, Slerp's clamp to 1 makes the rotation effectively
            // snap to the target.
            _forkRigidbody.MoveRotation(Quaternion.Slerp(
                                            oldRotation,
                                            _forkLiftModelTransform.rotation * Quaternion.Euler(_acumTilt, 0, 0),
                                            1000.0f * Time.deltaTime
                                        )
            );
        }

        protected override void CheckLimits(ref float factorY, ref float factorX, ref float factorZ, ref float factorTilt)
        {
            // The lower bound uses <=, so a step landing exactly on minLiftLimit is refused. A
            // step past maxLiftLimit is dropped whole, so the fork can stop short of the limit.
            if (_acumTranslation.y + factorY > maxLiftLimit || _acumTranslation.y + factorY <= minLiftLimit)
                factorY = 0;
            if (_acumTranslation.x + factorX > maxSlideShiftLimit || _acumTranslation.x + factorX <= minSlideShiftLimit)
                factorX = 0;

            // Forward shift is always zeroed here, so _acumTranslation.z never changes.
            factorZ = 0;

            // The upper tilt bound is exclusive and the lower bound inclusive. The tilt also
            // rotates this transform locally.
            if (_acumTilt + factorTilt < maxTiltLimit && _acumTilt + factorTilt >= minTiltLimit && factorTilt != 0)
            {
                _acumTilt += factorTilt;
                transform.localRotation = Quaternion.Euler(_acumTilt, 0, 0);
            }
        }
    }
}
