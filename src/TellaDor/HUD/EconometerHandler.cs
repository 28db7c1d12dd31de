/*
 * Moves an econometer needle through a coroutine service, starting each routine with this handler
 * as owner so StopAllCoroutines(this) cancels them all. SetEconometerNeedle snaps the needle to
 * rotation 0 for values from -1 to 1; otherwise it starts one routine, chosen by
 * HudData.keepEconometerAngleInBounds. SimulatedRotation bounds every angle and uses separate
 * rotation helpers for negative and positive values. SimulatedReverseRotation works on raw angles
 * with the plain rotation helper. Both routines end once the needle is within 0.1° of its target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;
using VehicleDatabase;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// EH5000/EC5000(Pseudo-anal贸gico)/EH5000 - GENESIS - Econometer Handler
    /// </summary>
    public class EconometerHandler
    {
        private HDES_ElectricEconometer _descriptor;

        private ICoroutineService _coroutineService;
        private UserVehicleHelper _userVehicleHelper;
        private NeedleHandler _needleHandler;
       
        public EconometerHandler (HDES_ElectricEconometer descriptor, ICoroutineService coroutineService, UserVehicleHelper userVehicleHelper, NeedleHandler needleHandler)
        {
            _descriptor = descriptor;
            
            _coroutineService = coroutineService;
            _userVehicleHelper = userVehicleHelper;
            _needleHandler = needleHandler;
        }

        internal void SetInitialValues()
        {
            if (ObjectUtil.IsNotNull(_descriptor.econometerNeedle.Pivot))
            {
                _coroutineService.StopAllCoroutines(this);
                // 0 falls in SetEconometerNeedle's dead band, so the needle is set straight to
                // rotation 0 without a routine.
                SetEconometerNeedle(0);
            }
        }
        
        internal void SetEconometerNeedle(float value)
        {
            // Running needle routines owned by this handler are stopped so that only the latest
            // value drives the pivot.
            _coroutineService.StopAllCoroutines(this);
            // The dead band includes both ends: inputs such as 0.8 or -1 put the needle at
            // rotation 0 at once, while 1.2 starts an animated routine.
            if (value <= 1 && value >= -1)
            {
                _needleHandler.SetRotation(_descriptor.econometerNeedle.Pivot, 0);
                return;
            }

            // Each call starts a new routine after the running ones were stopped above, so only
            // one routine drives the pivot.
            if (_userVehicleHelper.HudData.keepEconometerAngleInBounds)
                _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.econometerNeedle, () => value));
            else
                _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.econometerNeedle, () => value));
        }

        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Reads the raw euler angle, unlike SimulatedRotation, so current and destination are
            // compared without KeepAngleInBounds.
            float currentValue   =  needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateElectricNeedleValue(needle, value));
            
            // The gap is checked before the first frame wait, so a needle already within 0.1° of
            // its target ends the routine without moving.
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                // The lambda returns the value captured in SetEconometerNeedle, so only a new call
                // to that method changes the input.
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateElectricNeedleValue(needle, value));

                yield return CoroutineUtils.WaitForTheNextFrame();

                // Each frame closes a fraction of the gap. If NeedleVelocity × deltaTime is 0.05,
                // a 40° gap shrinks by 2° to 38°.
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }
        
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // The sign of the value picks the rotation helper. A value of 0 matches neither branch
            // and the routine ends at once, but the dead band in SetEconometerNeedle keeps 0 from
            // reaching here.
            if (value.Invoke() < 0)
            {
                float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
                float destinationValue = _needleHandler.CalculateRotationElectricNegativeValues(needle, _needleHandler.CalculateElectricNeedleValue(needle, value));

                while (Math.Abs(destinationValue - currentValue) > 0.1f)
                {
                    destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotationElectricNegativeValues(needle, _needleHandler.CalculateElectricNeedleValue(needle, value)));

                    yield return CoroutineUtils.WaitForTheNextFrame();

                    currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));
                    _needleHandler.SetRotation(needle.Pivot, currentValue);
                }
            }
            else if (value.Invoke() > 0)
            {
                // Mirrors the negative branch with the positive-value rotation helper, passing
                // each angle through KeepAngleInBounds.
                float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
                float destinationValue = _needleHandler.CalculateRotationElectricPositiveValues(needle, _needleHandler.CalculateElectricNeedleValue(needle, value));

                while (Math.Abs(destinationValue - currentValue) > 0.1f)
                {
                    destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotationElectricPositiveValues(needle, _needleHandler.CalculateElectricNeedleValue(needle, value)));

                    yield return CoroutineUtils.WaitForTheNextFrame();

                    currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));
                    _needleHandler.SetRotation(needle.Pivot, currentValue);
                }
            }           
        }
    }
}
