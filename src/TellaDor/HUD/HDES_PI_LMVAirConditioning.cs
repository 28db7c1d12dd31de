/*
 * Descriptor for air conditioning: an air speed group with a green ON image and a wheel image, and
 * four ventilation sliders, each group under its own inspector header.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_PI_LMVAirConditioning : AbstractHComponentDescriptor
    {
        [Header("Air Speed")]
        public Image greenButtonON;
        public Image airSpeedWheel;

        [Header("Ventilation Controllers")]
        public Slider slider01;
        public Slider slider02;
        public Slider slider03;
        public Slider slider04;
    }
}
