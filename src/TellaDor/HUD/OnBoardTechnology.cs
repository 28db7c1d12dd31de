/*
 * Holds speed control state and renders the limiter and cruise control images and their speed
 * texts. Callers set status, mode, target speed and the speeding flag through setters that only
 * store values. Nothing is drawn until SetControlDevice runs. A Preselected status makes the image
 * for the current mode blink through a coroutine. An Active status shows it steadily together with
 * the target speed, and any other status clears both. Visibility is set by alpha alone.
 */
using System;
using System.Collections.Generic;
using VehicleDynamics;
using Zenject;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class OnBoardTechnology
    {
        private HDES_TP_OnboardTechnology _descriptor;
        protected ICoroutineService _coroutineService;

        /// <summary>
        /// Em width parsed once from the LimiterSpeed text by SetScale; every later SetKilometer
        /// writes it back, so SetScale must run first.
        /// </summary>
        private string _emScale;

        private SpeedControlDevice.Mode _currentMode;
        private SpeedControlDevice.Status _currentStatus;

        /// <summary>
        /// Seconds per blink step: the image toggles every 0.3 s, so one full on/off cycle takes
        /// 0.6 s.
        /// </summary>
        private const float BLINK_RATE = 0.3f;

        /// <summary>
        /// True while the matching blink coroutine loops; it stops a second coroutine from
        /// starting, and clearing it ends the loop.
        /// </summary>
        private bool _isPreselectedSpeedLimiter = false;
        private bool _isPreselectedCruiseControl = false;
        private bool _isExceedSpeedLimit = false;

        private float _targetSpeedInKmH;
       
        /// <summary>
        /// Kept so Stop methods can halt the running blink coroutine.
        /// </summary>
        private IEnumerator<float> limiterCoroutine;
        private IEnumerator<float> cruiseControlCoroutine;

        public OnBoardTechnology(HDES_TP_OnboardTechnology descriptor, ICoroutineService coroutineService)
        {
            _descriptor = descriptor;
            _coroutineService = coroutineService;
        }

        public void SetScale(AbstractHComponentDescriptor.UnitsDisplay unitsDisplay)
        {
            _emScale = SetEmScale(unitsDisplay);
        }

        public void SetSpeedControlDevice(SpeedControlDevice.Status currentStatus, SpeedControlDevice.Mode currentMode)
        {
            _currentStatus = currentStatus;
            _currentMode = currentMode;
        }

        public void IsExceedingSpeedLimit(bool value)
        {
            _isExceedSpeedLimit = value;
        }

        public void SetTargetSpeedInKmH(float value)
        {
            _targetSpeedInKmH = value;
        }

        /// <summary>
        /// Draws only when the engine runs or the key flag is true; otherwise both devices are
        /// cleared. Preselected zeroes both speeds, and since 0 hides the texts, blinking then
        /// starts.
        /// </summary>
        public void SetControlDevice(bool isEngineRunning, bool StartPositionKey)
        {
            if (isEngineRunning || StartPositionKey)
            {
                if (_currentStatus == SpeedControlDevice.Status.Preselected)
                {
                    SetKilometer(_descriptor.LimiterSpeed, 0);
                    SetKilometer(_descriptor.CruiseControlSpeed, 0);
                    OnSpeedControlDevicePreselected();
                }
                else
                {
                    // Clears both devices first, so after switching from limiter to cruise control
                    // the old indicator is gone before the active one is drawn.
                    ShutOffControlDevice();
                    if (_currentStatus == SpeedControlDevice.Status.Active) OnSpeedControlDeviceActive();
                }
            }
            else ShutOffControlDevice();
        }

        private void OnSpeedControlDevicePreselected()
        {

            if (_currentMode == SpeedControlDevice.Mode.SpeedLimiter)
            {
                // Preselecting one mode stops and hides the other mode's indicator.
                StopCruiserControl();

                // Repeated calls while the image is already blinking leave the running coroutine
                // alone.
                if (!_isPreselectedSpeedLimiter)
                    limiterCoroutine = _coroutineService.StartCoroutine(this, PreselectSpeedLimiter(BLINK_RATE));

            }
            else if (_currentMode == SpeedControlDevice.Mode.CruiseControl)
            {
                StopSpeedLimiter();

                if (!_isPreselectedCruiseControl)
                    cruiseControlCoroutine = _coroutineService.StartCoroutine(this, PreselectCruiseSpeed(BLINK_RATE));
            }
        }

        private void OnSpeedControlDeviceActive()
        {
            if (_currentMode == SpeedControlDevice.Mode.SpeedLimiter)
            {
                // Only the limiter shows a warning color: red while speeding, white otherwise.
                SetWarningColor(_descriptor.LimiterImage, _isExceedSpeedLimit);
                SetActive(_descriptor.LimiterImage, true);
                // Values of 0 or less hide the speed text.
                SetKilometer(_descriptor.LimiterSpeed, _targetSpeedInKmH);
            }
            else if (_currentMode == SpeedControlDevice.Mode.CruiseControl)
            {
                SetActive(_descriptor.CruiseControlImage, true);
                SetKilometer(_descriptor.CruiseControlSpeed, _targetSpeedInKmH);
            }
        }

        private IEnumerator<float> PreselectSpeedLimiter(float _blinkRate)
        {
            bool lastStatus = false;

            // The flag is set when the coroutine first runs, not when it is scheduled.
            _isPreselectedSpeedLimiter = true;

            SetActive(_descriptor.LimiterImage, false);

            // The loop ends when StopSpeedLimiter clears the flag; if the service stops the
            // coroutine outright, StopSpeedLimiter hides the image itself.
            while (_isPreselectedSpeedLimiter)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.LimiterImage, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(_blinkRate);
            }

            SetActive(_descriptor.LimiterImage, false);
        }

        private IEnumerator<float> PreselectCruiseSpeed(float _blinkRate)
        {
            bool lastStatus = false;

            _isPreselectedCruiseControl = true;

            SetActive(_descriptor.CruiseControlImage, false);

            while (_isPreselectedCruiseControl)
            {
                lastStatus = !lastStatus;
                SetActive(_descriptor.CruiseControlImage, lastStatus);
                yield return CoroutineUtils.WaitForSeconds(_blinkRate);
            }

            SetActive(_descriptor.CruiseControlImage, false);
        }

        private void ShutOffControlDevice()
        {
            StopSpeedLimiter();
            StopCruiserControl();
        }

        private void StopCruiserControl()
        {
            // Stops the coroutine, then resets the flag, image and speed, so the indicator ends
            // hidden whether or not it was blinking.
            if (ObjectUtil.IsNotNull(cruiseControlCoroutine)) _coroutineService.StopCoroutine(this, cruiseControlCoroutine);
            _isPreselectedCruiseControl = false;
            SetActive(_descriptor.CruiseControlImage, false);
            SetKilometer(_descriptor.CruiseControlSpeed, 0);
        }

        private void StopSpeedLimiter()
        {
            if (ObjectUtil.IsNotNull(limiterCoroutine)) _coroutineService.StopCoroutine(this, limiterCoroutine);
            _isPreselectedSpeedLimiter = false;
            // Resets the warning color so a later blink is not drawn red.
            SetWarningColor(_descriptor.LimiterImage, false);
            SetActive(_descriptor.LimiterImage, false);
            SetKilometer(_descriptor.LimiterSpeed, 0);
        }

        /// <summary>
        /// Requires the text to contain "&lt;mspace=" before "em&gt;". For example, in
        /// "&lt;mspace=0.6em&gt;0&lt;/mspace&gt;" start is 8 and end is 11, which returns "0.6".
        /// </summary>
        private string SetEmScale(AbstractHComponentDescriptor.UnitsDisplay unitsDisplay)
        {
            string displayText = unitsDisplay.ValueText.text;
            int start = displayText.IndexOf("<mspace=") + "<mspace=".Length;
            int end = displayText.LastIndexOf("em>");
            return displayText.Substring(start, end - start);
        }

        public void SetWarningColor(UnityEngine.UI.Image sprite, bool on)
        {
            if (on)
                sprite.color = Color.red;
            else
                sprite.color = Color.white;
        }

        private void SetKilometer(AbstractHComponentDescriptor.UnitsDisplay unitsDisplay, float kilometer)
        {
            // Hides the unit and value texts for 0 or below; the value text is still rewritten.
            if (unitsDisplay.UnitsText != null) SetActive(unitsDisplay.UnitsText, kilometer > 0);
            if (unitsDisplay.ValueText != null) SetActive(unitsDisplay.ValueText, kilometer > 0);
            // The value is truncated toward zero: 87.9 becomes "<mspace=0.6em>87</mspace>" when
            // the scale is 0.6.
            unitsDisplay.ValueText.text = $"<mspace={_emScale}em>{(int)(kilometer)}</mspace>";
        }

        /// <summary>
        /// Changes only alpha; the graphic stays enabled and keeps its RGB color.
        /// </summary>
        public void SetActive(UnityEngine.UI.Graphic graphic, bool set)
        {
            UnityEngine.Color color = graphic.color;
            color.a = set ? 1 : 0;
            graphic.color = color;
        }
    }
}
