/*
 * Shows a fuel level as a bar of images. A fraction from 0 to 1 lights that share of the images
 * white, counting from the start of the array, and greys the rest; SetInitialValues greys them
 * all.
 */
using UnityEngine;
using UnityEngine.UI;
using VehicleDatabase;

namespace TellaDor.HUD
{
    /*
     * Logic component of HudComponent that manages displaying the fuel quantity with Images in panel.
     */
    public partial class GasolineByImageHandler
    {
        private HDES_GP_GasolineByImage _descriptor;
        private Image[] _images;      

        public GasolineByImageHandler(HDES_GP_GasolineByImage descriptor, Image[] images)
        {
            darkGrey = new Color(0.2f, 0.2f, 0.2f);
            _descriptor = descriptor;
            _images = images;
        }

        internal void SetInitialValues()
        {
            foreach (var image in _descriptor.gasolineImages.totalImages)
            {
                image.color = darkGrey;
            }
        }

        internal void SetGasolineQuantity(float value)
        {
            // With 8 images, 0.4 gives 3.2 and lights the first 3, while 0.05 gives 0.4 and lights
            // none.
            int numberOfImagesToLightUp = Mathf.RoundToInt(value * _descriptor.gasolineImages.totalImages.Length);

            for (int i = 0; i < numberOfImagesToLightUp; ++i)
            {
                _descriptor.gasolineImages.totalImages[i].color = Color.white;
            }
            // The second loop starts where the first one stopped, so every image is repainted on
            // each call.
            for (var i = numberOfImagesToLightUp; i < _descriptor.gasolineImages.totalImages.Length; i++)
            {
                _descriptor.gasolineImages.totalImages[i].color = darkGrey;
            }
        }
    }
}
