/*
 * Shows an engine temperature on a row of images by lighting exactly one of them white and greying
 * the rest. SetInitialValues greys the whole row, and each temperature update repaints every image
 * before it picks the one to light.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;

using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    /*
     * Logic component of HudComponent that manages displaying Images in panel.
     * If you want to create a component with Images, just inherit this class.
     */
    public partial class EngineHeatingByImageHandler
    {
        private HDES_GP_EngineHeatingByImage _descriptor;
        private Image[] _images;
        private float maxEngineTempValue;

        public EngineHeatingByImageHandler(HDES_GP_EngineHeatingByImage descriptor, Image[] images)
        {
            // Temperatures are scaled against this fixed ceiling, so a value of 150 or more lights
            // the last image.
            maxEngineTempValue = 150;
            darkGrey = new Color(0.2f, 0.2f, 0.2f);
            _descriptor = descriptor;
            _images = images;
        }

        internal void SetInitialValues()
        {
            foreach (var image in _descriptor.engineHeatingImages.totalImages)
            {
                image.color = darkGrey;
            }
        }

        internal void SetSetEngineHeatingValue(float value)
        {            
            foreach (var image in _descriptor.engineHeatingImages.totalImages)
            {
                image.color = darkGrey;
            }            
            _descriptor.engineHeatingImages.totalImages[CalculatePercentage(value)].color = Color.white;            
        }

        /// <summary>
        /// Example with 10 images: each image covers 15 degrees, so 80 gives 5.33, which rounds to
        /// 5 and yields index 4. A value of 0 gives -1, which is clamped to index 0, so the first
        /// image stays lit even when cold.
        /// </summary>
        private int CalculatePercentage(float value)
        {           
            float lightUpRange = maxEngineTempValue / _descriptor.engineHeatingImages.totalImages.Length;            
            float calculatedValue = value / lightUpRange;
            int roundedValue = Mathf.RoundToInt(calculatedValue);
            int fixedValue = roundedValue - 1;
            fixedValue = Mathf.Clamp(fixedValue, 0, _descriptor.engineHeatingImages.totalImages.Length - 1);
            return fixedValue;
        }
    }
}
