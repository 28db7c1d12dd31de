/*
 * Colors and blinks a brake-assistant image in response to device status and mode callbacks.
 * Blinking runs as a coroutine started through the injected coroutine service with this handler as
 * owner, and each mode change stops it before setting the new color. The last mode is remembered
 * so that re-enabling the device applies it again. Disabling stops any blinking and hides the
 * image through its alpha.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using TellaDor.Services;

namespace TellaDor.HUD
{
    public class BrakeAssistantHandler
    {
        private HDES_BrakeAssistant _descriptor;
        private bool _changeMode;
        /// <summary>
        /// Null until the first mode callback; after that it holds the last mode applied.
        /// </summary>
        private BrakeAssistantDevice.Mode? _mode;
        protected ICoroutineService _coroutineService;
        public VehicleDynamics.BrakeAssistantDevice.Status Status { get; private set; }

        public BrakeAssistantHandler(HDES_BrakeAssistant descriptor, ICoroutineService coroutineService)
        {
            _descriptor = descriptor;
            _coroutineService = coroutineService;
        }

        internal void OnBrakeAssitantStatus(BrakeAssistantDevice.Status status)
        {
            Status = status;

            switch (status)
            {
                case BrakeAssistantDevice.Status.ENABLED:

                    // Applying the stored mode again restarts the blinking for yellow and orange,
                    // since disabling stopped it.
                    if (_mode.HasValue)
                        OnBrakeAssitantMode(_mode.Value);
                    SetActive(_descriptor.BrakeAssistant, true);
                    break;

                case BrakeAssistantDevice.Status.DISABLED:
                    _coroutineService.StopAllCoroutines(this);
                    SetActive(_descriptor.BrakeAssistant, false);
                    break;

                // Any status other than ENABLED or DISABLED throws.
                default: throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        internal void OnBrakeAssitantMode(BrakeAssistantDevice.Mode mode)
        {

            // Set before the switch so any loop still running exits at its next check; a blink
            // started in this call sets it back to false when its body first runs.
            _changeMode = true;

            switch (mode)
            {
                case BrakeAssistantDevice.Mode.GREEN:
                    UpdateMode(_descriptor.GreenColor);
                    break;

                case BrakeAssistantDevice.Mode.YELLOW:

                    UpdateMode(_descriptor.YellowColor);
                    // Each half of the blink lasts 0.2 s, giving a 0.4 s cycle; orange uses 0.15 s
                    // halves, a 0.3 s cycle.
                    _coroutineService.StartCoroutine(this, Animation(0.2f));
                    break;

                case BrakeAssistantDevice.Mode.ORANGE:
                    UpdateMode(_descriptor.OrangeColor);
                    _coroutineService.StartCoroutine(this, Animation(0.15f));
                    break;

                case BrakeAssistantDevice.Mode.RED:
                    UpdateMode(_descriptor.RedColor);
                    break;

                case BrakeAssistantDevice.Mode.DEFAULT:
                    UpdateMode(_descriptor.DefaultColor);
                    break;

                default: throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }

            _mode = mode;
        }

        private void UpdateMode(Color color)
        {
            // Stops a running blink and turns the image back on, because the blink may have left
            // it disabled.
            _coroutineService.StopAllCoroutines(this);
            _descriptor.BrakeAssistant.enabled = true;
            _descriptor.BrakeAssistant.color = color;
        }

        /// <summary>
        /// Toggles the image's enabled flag every seconds until _changeMode turns true or the
        /// coroutine is stopped.
        /// </summary>
        private System.Collections.Generic.IEnumerator<float> Animation(float seconds)
        {

            _changeMode = false;

            while(!_changeMode)
            {
                yield return CoroutineUtils.WaitForSeconds(seconds);
                _descriptor.BrakeAssistant.enabled = true;

                yield return CoroutineUtils.WaitForSeconds(seconds);
                _descriptor.BrakeAssistant.enabled = false;
            }
        }


        /// <summary>
        /// Changes only the alpha and leaves enabled as it is, so an image hidden here stays hidden
        /// while the blink toggles enabled.
        /// </summary>
        public void SetActive(Image sprite, bool set)
        {
            var color = sprite.color;
            color.a = set ? 1.0f : 0.0f;

            sprite.color = color;
        }
    }
}
