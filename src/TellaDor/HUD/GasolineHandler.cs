/*
 * Drives the fuel and engine temperature needles of a gauge by running one coroutine per needle
 * that eases the pivot's z angle toward a target each frame. Each Set call stops that needle's
 * running routine before starting a new one, and the two stored enumerators are the handles used
 * to cancel them. NeedleHandler supplies the conversion from value to angle, the angle bounding,
 * the speed and the final rotation write. The user vehicle's HUD data decides, per needle, whether
 * angles are kept in bounds.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine;
using VehicleDatabase;

namespace TellaDor.HUD
{
    /*
     * Manages the needles in the vehicle's gauge and set's theirs position
     */
    public class GasolineHandler
    {
        private HDES_TP_Gasoline _descriptor;
        private ICoroutineService _coroutineService;
        private UserVehicleHelper _userVehicleHelper;
        private NeedleHandler _needleHandler;
        private IEnumerator<float> _engineTemperatureRoutine;
        private IEnumerator<float> _fuelRoutine;


        public GasolineHandler(HDES_TP_Gasoline descriptor, ICoroutineService coroutineService, UserVehicleHelper userVehicleHelper, NeedleHandler needleHandler)
        {
            _descriptor = descriptor;
            _coroutineService = coroutineService;

            _userVehicleHelper = userVehicleHelper;
            _needleHandler = needleHandler;
        }

        /// <summary>
        /// Needles without a pivot are skipped; the others are eased to the angle for a value of 0.
        /// </summary>
        internal void SetInitialValues()
        {
            if (ObjectUtil.IsNotNull(_descriptor.FuelNeedle.Pivot))
                SetFuelNeedle(0f);
           
            if (ObjectUtil.IsNotNull(_descriptor.EngineTemperatureNeedle.Pivot))
                SetEngineTemperatureNeedle(0f);
        }

        internal void SetEngineTemperatureNeedle(float value)
        {
            // The running routine of this needle is stopped so that only the latest value drives
            // it. The HUD data flag picks between bounded rotation and raw rotation for this needle.
            _coroutineService.StopCoroutine(this, _engineTemperatureRoutine);
            if(_userVehicleHelper.HudData.keepHeatAngleInBounds)
                _engineTemperatureRoutine = _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.EngineTemperatureNeedle, () => value));
            else
                _engineTemperatureRoutine = _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.EngineTemperatureNeedle, () => value));
        }

        /// <summary>
        /// Follows the same pattern as the temperature needle, but the choice is made by the
        /// gasoline flag instead of the heat flag.
        /// </summary>
        internal void SetFuelNeedle(float value)
        {
            _coroutineService.StopCoroutine(this, _fuelRoutine);
            if (_userVehicleHelper.HudData.keepGasolineAngleInBounds)
                _fuelRoutine = _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.FuelNeedle, () => value));
            else
                _fuelRoutine = _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.FuelNeedle,() => value));
        }

        /// <summary>
        /// Eases from the pivot's raw z angle without bounding it and recomputes the target every
        /// frame from the value delegate. It stops once the angle is within 0.1 degrees of the
        /// target. Each step moves NeedleVelocity times deltaTime of the remaining gap, so the
        /// needle slows as it nears the target.
        /// </summary>
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = needle.Pivot.localEulerAngles.z;
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
                // Because the wait comes before the Lerp, the first movement happens one frame
                // after the routine starts.
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }

        /// <summary>
        /// Uses the same easing as the reverse variant, but the start angle, each recomputed target
        /// and every step pass through KeepAngleInBounds. The first target is not bounded, and it
        /// decides only whether the loop is entered.
        /// </summary>
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue = _needleHandler.KeepAngleInBounds(needle.Pivot.localEulerAngles.z);
            float destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));
            
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.KeepAngleInBounds(_needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value)));
                yield return CoroutineUtils.WaitForTheNextFrame();
                currentValue = _needleHandler.KeepAngleInBounds(Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime));
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }
    }
}
