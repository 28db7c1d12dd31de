/*
 * Moves the battery needle through the coroutine service, with this handler as owner of its
 * routines. SetBatteryNeedle stops the running routines and starts one new routine, bounded or raw
 * depending on HudData.keepElectricBatteryAngleInBounds. There is no dead band, so every value
 * animates. Both routines end once the needle is within 0.1° of the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services;
using VehicleDatabase;

namespace TellaDor.HUD
{
    /// <summary>
    /// EH5000/EC5000(Pseudo-anal贸gico)/EH5000 - GENESIS - Needles Handler
    /// </summary>
    public class ElectricBatteryHandler
    {
        
        private HDES_ElectricBattery _descriptor;
        
        private ICoroutineService _coroutineService;
        private UserVehicleHelper _userVehicleHelper;
        private NeedleHandler _needleHandler;
       
        public ElectricBatteryHandler (HDES_ElectricBattery descriptor, ICoroutineService coroutineService, UserVehicleHelper userVehicleHelper, NeedleHandler needleHandler)
        {
            _descriptor = descriptor;
            
            _coroutineService = coroutineService;
            _userVehicleHelper = userVehicleHelper;
            _needleHandler = needleHandler;
        }

        internal void SetInitialValues()
        {
            // Without a pivot the reset is skipped. Otherwise the needle animates to the reading
            // for 0 rather than being set directly.
            if(ObjectUtil.IsNotNull(_descriptor.batteryNeedle.Pivot))
                SetBatteryNeedle(0);
        }
        
        internal void SetBatteryNeedle(float value)
        {
            // Like the econometer, the running routines are stopped before a new one starts, so
            // only the latest value drives the needle.
            _coroutineService.StopAllCoroutines(this);
            if(_userVehicleHelper.HudData.keepElectricBatteryAngleInBounds)
                _coroutineService.StartCoroutine(this, SimulatedRotation(_descriptor.batteryNeedle, () => value));
            else
                _coroutineService.StartCoroutine(this, SimulatedReverseRotation(_descriptor.batteryNeedle, () => value));
        }
        
        private IEnumerator<float> SimulatedReverseRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            float currentValue   =  needle.Pivot.localEulerAngles.z;
            // Raw angles are used here. The loop runs only while the gap exceeds 0.1°, and that is
            // checked before the first frame wait.
            float destinationValue =    _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));;
            
            while (Math.Abs(destinationValue - currentValue) > 0.1f)
            {
                destinationValue = _needleHandler.CalculateRotation(needle, _needleHandler.CalculateNeedleValue(needle, value));

                yield return CoroutineUtils.WaitForTheNextFrame();

                // The lerp factor is NeedleVelocity × deltaTime with no per-needle multiplier, so
                // each frame closes the same fraction of the remaining gap.
                currentValue = Mathf.Lerp(currentValue, destinationValue, _needleHandler.NeedleVelocity * Time.deltaTime);
                _needleHandler.SetRotation(needle.Pivot, currentValue);
            }
        }
        
        private IEnumerator<float> SimulatedRotation(AbstractHComponentDescriptor.Needle needle, Func<float> value)
        {
            // Every angle written to the pivot passes through KeepAngleInBounds. The delegate
            // returns the captured value, so the target changes only through a new
            // SetBatteryNeedle call.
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
