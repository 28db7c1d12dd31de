/*
 * Turns a kilometre value into the slider positions and visible digits of a rolling LED counter.
 * Each column has ten digit images, and only the one that matches that decimal digit gets full
 * alpha through SetActive. The units, tens and hundreds columns also have sliders that move 20
 * units of anchored y per digit, and the units slider moves by the fractional kilometre as well,
 * so the counter appears to roll. SetKilometer fills a four-column counter and
 * SetExtendedKilometer a six-column one, and the ShutOff methods hide every digit image of a
 * counter.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BP_OdometerHandler
    {
        /// <summary>
        /// Descriptor supplied by the owning panel; callers pass in counters taken from it.
        /// </summary>
        protected HDES_BP_Odometers _descriptor;
        private float
            _odometer,
            _distanceTraveled;

        public BP_OdometerHandler (HDES_BP_Odometers descriptor)
        {
            _descriptor = descriptor;
        }

        /// <summary>
        /// Digits come from the absolute integer part. For 1234.5 the units, tens, hundreds and
        /// thousands digits are 4, 3, 2 and 1; the thousands digit has no modulo, so 12345 gives 12
        /// and no thousands image lights.
        /// </summary>
        public void SetKilometer (AbstractHComponentDescriptor.LedBikeKilometer ledKilometer, float kilometer)
        {
            var unitsDigit = System.Math.Abs ((int) kilometer) % 10;
            var higherPart = System.Math.Abs ((int) kilometer) / 10;
            var tensDigit = System.Math.Abs (higherPart) % 10;
            higherPart = System.Math.Abs (higherPart) / 10;
            var hundredsDigit = System.Math.Abs (higherPart) % 10;
            var thousandsDigit = System.Math.Abs (higherPart) / 10;
            // Fractional part that rolls the units drum between digits: 1234.5 gives 0.5, which
            // places the unit slider at 4 * 20 + 20 * 0.5 = 90.
            var stepsPerUnit = kilometer - (float) System.Math.Truncate (kilometer);
            ledKilometer.UnitSlider.anchoredPosition = new Vector3 (ledKilometer.UnitSlider.anchoredPosition.x, unitsDigit * 20 + 20 * stepsPerUnit);
            // Integer division makes 20 * unitsDigit / 10 advance the tens drum by 2 units per
            // unit digit. For 123.4 that gives 2*20 + 6 = 46, so it only creeps, with no
            // sub-kilometre motion.
            ledKilometer.TenSlider.anchoredPosition = new Vector3 (ledKilometer.TenSlider.anchoredPosition.x, tensDigit * 20 + 20 * unitsDigit / 10);
            // The hundreds drum follows the same rule and is nudged by the tens digit.
            ledKilometer.HundredSlider.anchoredPosition = new Vector3 (ledKilometer.HundredSlider.anchoredPosition.x, hundredsDigit * 20 + 20 * tensDigit / 10);
            // One image per column is shown, the one whose index equals the digit; images beyond
            // index 9 never match.
            for (var index = 0; index < ledKilometer.NumbersUnit.Length; ++index)
                SetActive (ledKilometer.NumbersUnit[index], index == unitsDigit);
            for (var index = 0; index < ledKilometer.NumbersTen.Length; ++index)
                SetActive (ledKilometer.NumbersTen[index], index == tensDigit);
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersHundred[index], index == hundredsDigit);
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersUnitThousand[index], index == thousandsDigit);
        }

        /// <summary>
        /// Same layout with three more columns. For 123456.7 the digits from units upward are 6, 5,
        /// 4, 3, 2 and 1; the thousands and higher columns have no slider and only swap images.
        /// </summary>
        public void SetExtendedKilometer (AbstractHComponentDescriptor.LedExtendedBikeKilometer ledKilometer, float kilometer)
        {
            var unitsDigit = System.Math.Abs ((int) kilometer) % 10;
            var tensAndUp = System.Math.Abs ((int) kilometer) / 10;
            var tensDigit = System.Math.Abs (tensAndUp) % 10;
            var hundredsAndUp = System.Math.Abs (tensAndUp) / 10;
            var hundredsDigit = System.Math.Abs (hundredsAndUp) % 10;
            var thousandsAndUp = System.Math.Abs (hundredsAndUp) / 10;
            var thousandsDigit = System.Math.Abs (thousandsAndUp) % 10;
            var tenThousandsAndUp = System.Math.Abs (thousandsAndUp) / 10;
            // The hundred-thousands digit has no modulo, so values of 1,000,000 and above
            // match no image in that column.
            var tenThousandsDigit = System.Math.Abs (tenThousandsAndUp) % 10;
            var hundredThousandsDigit = System.Math.Abs (tenThousandsAndUp) / 10;
            var stepsPerUnit = kilometer - (float) System.Math.Truncate (kilometer);
            ledKilometer.UnitSlider.anchoredPosition = new Vector3 (ledKilometer.UnitSlider.anchoredPosition.x, unitsDigit * 20 + 20 * stepsPerUnit);
            ledKilometer.TenSlider.anchoredPosition = new Vector3 (ledKilometer.TenSlider.anchoredPosition.x, tensDigit * 20 + 20 * unitsDigit / 10);
            ledKilometer.HundredSlider.anchoredPosition = new Vector3 (ledKilometer.HundredSlider.anchoredPosition.x, hundredsDigit * 20 + 20 * tensDigit / 10);
            for (var index = 0; index < ledKilometer.NumbersUnit.Length; ++index)
                SetActive (ledKilometer.NumbersUnit[index], index == unitsDigit);
            for (var index = 0; index < ledKilometer.NumbersTen.Length; ++index)
                SetActive (ledKilometer.NumbersTen[index], index == tensDigit);
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersHundred[index], index == hundredsDigit);
            for (var index = 0; index < ledKilometer.NumbersUnitThousand.Length; ++index)
                SetActive (ledKilometer.NumbersUnitThousand[index], index == thousandsDigit);
            for (var index = 0; index < ledKilometer.NumbersTenThousand.Length; ++index)
                SetActive (ledKilometer.NumbersTenThousand[index], index == tenThousandsDigit);
            for (var index = 0; index < ledKilometer.NumbersHundredThousand.Length; ++index)
                SetActive (ledKilometer.NumbersHundredThousand[index], index == hundredThousandsDigit);
        }

        /// <summary>
        /// Hides every digit of a four-column counter by zeroing alpha, and leaves the sliders
        /// where they are.
        /// </summary>
        private void ShutOffKilometer (AbstractHComponentDescriptor.LedBikeKilometer ledKilometer)
        {
            foreach (var image in ledKilometer.NumbersHundred)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersTen)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersUnit)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersUnitThousand)
            {
                SetActive (image, false);
            }
        }

        /// <summary>
        /// Same for the six-column counter.
        /// </summary>
        private void ShutOffExtendedKilometer (AbstractHComponentDescriptor.LedExtendedBikeKilometer ledKilometer)
        {
            foreach (var image in ledKilometer.NumbersHundred)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersTen)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersUnit)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersHundredThousand)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersTenThousand)
            {
                SetActive (image, false);
            }

            foreach (var image in ledKilometer.NumbersUnitThousand)
            {
                SetActive (image, false);
            }
        }

        /// <summary>
        /// Toggles visibility through alpha alone, keeping the colour's RGB and leaving the Image
        /// component enabled.
        /// </summary>
        public void SetActive (Image sprite, bool set)
        {
            var color = sprite.color;
            color.a = set ? 1f : 0f;
            sprite.color = color;
        }
    }
}
