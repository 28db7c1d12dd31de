/*
 * Drives the lamp images of the automatic inflation panel held by one descriptor. Pressure, load
 * and stand-by choices are remembered in three fields, so SetInitialValues can relight the last
 * choices, or the trail, empty and long lamps before any choice exists. ChangePressure only
 * records a pressure lamp, and PressureSelectedOn and PressureSelectedOff then show or hide it,
 * which lets a caller blink it. The ignition methods switch every image in the descriptor's lights
 * collection at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class AutomaticInflationHandler
    {
        private HDES_LMVAutomaticInflation _descriptor;
        /// <summary>
        /// Last lamps chosen for each group; each is null until the matching Change method runs,
        /// which makes SetInitialValues fall back to its defaults.
        /// </summary>
        private Image
            pressureSelected,
            standByTypeSelected,
            loadSelected;

        public AutomaticInflationHandler (HDES_LMVAutomaticInflation descriptor)
        {
            _descriptor = descriptor;
        }

        public void LightsOnIgnition ()
        {
            foreach (var image in _descriptor.lights)
            {
                image.enabled = true;
            }
        }

        public void LightsOffIgnition ()
        {
            foreach (var image in _descriptor.lights)
            {
                image.enabled = false;
            }
        }

        /// <summary>
        /// Only turns lamps on and never clears the other lamps of a group.
        /// </summary>
        public void SetInitialValues ()
        {
            _descriptor.inflationOnLight.enabled = true;
            if (pressureSelected == null)
                _descriptor.trailLight.enabled = true;
            else
                pressureSelected.enabled = true;
            if (loadSelected == null)
                _descriptor.emptyLight.enabled = true;
            else
                loadSelected.enabled = true;
            if (standByTypeSelected == null)
                _descriptor.longLight.enabled = true;
            else
                standByTypeSelected.enabled = true;
        }

        /// <summary>
        /// Maps 0, 1, 2 and 3 to the road, trail, sand and critic lamps by exact float equality;
        /// any other value, such as 1.5, keeps the previous choice. Nothing is lit here.
        /// </summary>
        public void ChangePressure (float pressureID)
        {
            if (!0.0f.Equals (pressureID))
            {
                if (!1.0f.Equals (pressureID))
                {
                    if (!2.0f.Equals (pressureID))
                    {
                        if (!3.0f.Equals (pressureID))
                            return;
                        pressureSelected = _descriptor.criticLight;
                        return;
                    }

                    pressureSelected = _descriptor.sandLight;
                    return;
                }

                pressureSelected = _descriptor.trailLight;
                return;
            }

            pressureSelected = _descriptor.roadLight;
        }

        /// <summary>
        /// Keeps exactly one of the load and empty lamps lit and records it for SetInitialValues;
        /// true picks load.
        /// </summary>
        public void ChangeInflationLoad (bool load)
        {
            if (!load)
            {
                _descriptor.loadLight.enabled = false;
                _descriptor.emptyLight.enabled = true;
                loadSelected = _descriptor.emptyLight;
            }
            else
            {
                _descriptor.loadLight.enabled = true;
                _descriptor.emptyLight.enabled = false;
                loadSelected = _descriptor.loadLight;
            }
        }

        /// <summary>
        /// Same pattern for stand-by: true lights the short lamp and false the long one.
        /// </summary>
        public void ChangeStandBy (bool standBy)
        {
            if (!standBy)
            {
                _descriptor.longLight.enabled = true;
                _descriptor.shortLight.enabled = false;
                standByTypeSelected = _descriptor.longLight;
            }
            else
            {
                _descriptor.longLight.enabled = false;
                _descriptor.shortLight.enabled = true;
                standByTypeSelected = _descriptor.shortLight;
            }
        }

        /// <summary>
        /// Clears all four pressure lamps but keeps the recorded choice.
        /// </summary>
        public void AllPressuresOff ()
        {
            _descriptor.criticLight.enabled = false;
            _descriptor.sandLight.enabled = false;
            _descriptor.trailLight.enabled = false;
            _descriptor.roadLight.enabled = false;
        }

        /// <summary>
        /// Does nothing until ChangePressure has matched a value.
        /// </summary>
        public void PressureSelectedOn ()
        {
            if (!(pressureSelected != null))
                return;
            pressureSelected.enabled = true;
        }

        public void PressureSelectedOff ()
        {
            if (!(pressureSelected != null))
                return;
            pressureSelected.enabled = false;
        }

        /// <summary>
        /// The argument is the wanted state, so false turns the lamp off; a missing image is
        /// skipped.
        /// </summary>
        public void SpeedLedOn (bool enable)
        {
            if (!(_descriptor.speedLight != null))
                return;
            _descriptor.speedLight.enabled = enable;
        }

        public void BurstLedOn (bool enable)
        {
            if (!(_descriptor.burstLight != null))
                return;
            _descriptor.burstLight.enabled = enable;
        }
    }
}
