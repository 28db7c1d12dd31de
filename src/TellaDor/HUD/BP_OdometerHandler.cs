using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BP_OdometerHandler
    {
        protected HDES_BP_Odometers _descriptor;
        private float
            _odometer,
            _distanceTraveled;

        public BP_OdometerHandler (HDES_BP_Odometers descriptor)
        {
            _descriptor = descriptor;
        }

        public void SetKilometer (AbstractHComponentDescriptor.LedBikeKilometer ledKilometer, float kilometer)
        {
            // Digits come from the integer part; the cast truncates toward zero and Abs drops the
            // sign, so -12.7 shows as 12.
            var kilometer1 = System.Math.Abs ((int) kilometer) % 10;
            var num = System.Math.Abs ((int) kilometer) / 10;
            var kilometer2 = System.Math.Abs (num) % 10;
            num = System.Math.Abs (num) / 10;
            var kilometer3 = System.Math.Abs (num) % 10;
            // Everything above the hundreds lands in this digit without a modulo, so from 10000 on
            // its value is 10 or more and no thousands image matches.
            var kilometer4 = System.Math.Abs (num) / 10;
            // Fraction of the current kilometre, e.g. 123.4 gives 0.4, so the unit drum scrolls
            // smoothly between digits.
            var stepsPerUnit = kilometer - (float) System.Math.Truncate (kilometer);
            // Each digit step is 20 units high. For 123.4 the unit slider sits at 3*20 + 20*0.4 =
            // 68.
            ledKilometer.UnitSlider.anchoredPosition = new Vector3 (ledKilometer.UnitSlider.anchoredPosition.x, kilometer1 * 20 + 20 * stepsPerUnit);
            // Integer division makes 20 * kilometer1 / 10 advance the tens drum by 2 units per
            // unit digit. For 123.4 that gives 2*20 + 6 = 46, so it only creeps, with no
            // sub-kilometre motion.
            ledKilometer.TenSlider.anchoredPosition = new Vector3 (ledKilometer.TenSlider.anchoredPosition.x, kilometer2 * 20 + 20 * kilometer1 / 10);
            ledKilometer.HundredSlider.anchoredPosition = new Vector3 (ledKilometer.HundredSlider.anchoredPosition.x, kilometer3 * 20 + 20 * kilometer2 / 10);
            // Exactly one image per column is made opaque, the one whose index equals the digit;
            // all others go transparent.
            for (var index = 0; index < ledKilometer.NumbersUnit.Length; ++index)
                SetActive (ledKilometer.NumbersUnit[index], index == kilometer1);
            for (var index = 0; index < ledKilometer.NumbersTen.Length; ++index)
                SetActive (ledKilometer.NumbersTen[index], index == kilometer2);
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersHundred[index], index == kilometer3);
            // The bound comes from NumbersHundred while NumbersUnitThousand is indexed, so the two
            // arrays must be at least as long as each other.
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersUnitThousand[index], index == kilometer4);
        }

        public void SetExtendedKilometer (AbstractHComponentDescriptor.LedExtendedBikeKilometer ledKilometer, float kilometer)
        {
            var kilometer1 = System.Math.Abs ((int) kilometer) % 10;
            var num1 = System.Math.Abs ((int) kilometer) / 10;
            var kilometer2 = System.Math.Abs (num1) % 10;
            var num2 = System.Math.Abs (num1) / 10;
            var kilometer3 = System.Math.Abs (num2) % 10;
            var num3 = System.Math.Abs (num2) / 10;
            var kilometer4 = System.Math.Abs (num3) % 10;
            var num4 = System.Math.Abs (num3) / 10;
            // The hundred-thousands value num5 has no modulo, so values of 1,000,000 and above
            // match no image in that column.
            var kilometer5 = System.Math.Abs (num4) % 10;
            var num5 = System.Math.Abs (num4) / 10;
            var stepsPerUnit = kilometer - (float) System.Math.Truncate (kilometer);
            ledKilometer.UnitSlider.anchoredPosition = new Vector3 (ledKilometer.UnitSlider.anchoredPosition.x, kilometer1 * 20 + 20 * stepsPerUnit);
            ledKilometer.TenSlider.anchoredPosition = new Vector3 (ledKilometer.TenSlider.anchoredPosition.x, kilometer2 * 20 + 20 * kilometer1 / 10);
            ledKilometer.HundredSlider.anchoredPosition = new Vector3 (ledKilometer.HundredSlider.anchoredPosition.x, kilometer3 * 20 + 20 * kilometer2 / 10);
            for (var index = 0; index < ledKilometer.NumbersUnit.Length; ++index)
                SetActive (ledKilometer.NumbersUnit[index], index == kilometer1);
            for (var index = 0; index < ledKilometer.NumbersTen.Length; ++index)
                SetActive (ledKilometer.NumbersTen[index], index == kilometer2);
            for (var index = 0; index < ledKilometer.NumbersHundred.Length; ++index)
                SetActive (ledKilometer.NumbersHundred[index], index == kilometer3);
            for (var index = 0; index < ledKilometer.NumbersUnitThousand.Length; ++index)
                SetActive (ledKilometer.NumbersUnitThousand[index], index == kilometer4);
            for (var index = 0; index < ledKilometer.NumbersTenThousand.Length; ++index)
                SetActive (ledKilometer.NumbersTenThousand[index], index == kilometer5);
            for (var index = 0; index < ledKilometer.NumbersHundredThousand.Length; ++index)
                SetActive (ledKilometer.NumbersHundredThousand[index], index == num5);
        }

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
        /// Hides or shows a digit through alpha only, so the Image stays enabled and keeps its
        /// layout.
        /// </summary>
        public void SetActive (Image sprite, bool set)
        {
            var color = sprite.color;
            color.a = set ? 1f : 0f;
            sprite.color = color;
        }
    }
}
