/*
 * Writes engine speed, vehicle speed, gear and retarder state into the text and canvas elements of
 * the dashboard descriptor passed to the constructor. Speed and engine speed are cut to whole
 * numbers, made non-negative and zero-padded inside a monospace tag so the digits keep a fixed
 * width. The retarder display settles whether a retarder exists on its first call, and every later
 * call follows that choice. ShutOffDisplay blanks every element and sets _isShutoff.
 */
using System;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.HUD
{
    public class BasicDashboardHandler : MonoBehaviour
    {

        #region Atributos
        private HDES_IG_BasicDashboard basicDashboardDescriptor;
        private bool _hasRetarder;
        /// <summary>
        /// Becomes true after the first SetRetarder call; together with _hasRetarder it fixes how
        /// all later calls behave.
        /// </summary>
        private bool _checkRetarder;
        public bool _isShutoff = false;
        #endregion

        #region Constructor

        public BasicDashboardHandler(HDES_IG_BasicDashboard _observerDescr)
        {
            basicDashboardDescriptor = _observerDescr;
        }


        public void RemoveController(bool _enabled, GameObject _gameObject)
        {
            _enabled = false;
            Destroy(_gameObject);
        }
        #endregion

        #region Public Methods


        public void SetRPM(float _value)
        {

            SetRPM(basicDashboardDescriptor.rpm, _value);
        }

        private void SetRPM(AbstractHComponentDescriptor.UnitsDisplay _rpmDescriptor, float _rpm)
        {
            // Example: 1234.7 becomes 1234 and shows "1234"; -850.2 becomes -850, then 850, and
            // shows "0850". Values of 10000 or more print all their digits.
            _rpmDescriptor.ValueText.text = $"<mspace=0.47em>{Math.Abs((int)_rpm).ToString("0000")}</mspace>";
        }
        public void SetRetarder(bool _retarder, string _retarderValueText)
        {
            // Once the first call has reported no retarder, every later call returns here and the
            // retarder stays hidden.
            if (!_hasRetarder && _checkRetarder)
            {
                return;
            }

            // The first call decides whether a retarder exists; the canvas is hidden and the text
            // cleared when it does not.
            if (!_checkRetarder)
            {
                _hasRetarder = _retarder;
                basicDashboardDescriptor.RetarderCanvas.alpha = _hasRetarder ? 1 : 0;
                basicDashboardDescriptor.RetarderText.text = _hasRetarder ? _retarderValueText : string.Empty;
                _checkRetarder = true;
            }
            else
            {
                // A retarder was found earlier, so the canvas is shown again even if
                // ShutOffDisplay hid it.
                basicDashboardDescriptor.RetarderCanvas.alpha = 1;
                basicDashboardDescriptor.RetarderText.text = _retarderValueText;
            }
        }
        
        public void SetAutomaticGear(AbstractHComponentDescriptor.LedGearTMPText _ledGear, int _gear)
        {
            // Writes the name of the GearboxAutomaticGear member whose value is _gear;
            // Enum.GetName returns null when no member has that value.
            _ledGear.Gear.text = Enum.GetName(typeof(GearboxAutomaticGear), _gear);
            if (ObjectUtil.IsNotNull(_ledGear.ShortGearArrow)) HUDTools.SetActive(_ledGear.ShortGearArrow.gameObject, false);
            if (ObjectUtil.IsNotNull(_ledGear.LongGearArrow)) HUDTools.SetActive(_ledGear.LongGearArrow.gameObject, false);
        }

        public void SetGear(AbstractHComponentDescriptor.LedGearTMPText _ledGear, int _gear, bool _vehicleInfo, int _multiplier, bool _logear)
        {
            // With _vehicleInfo false the divisor stays 1, so any integer modulo 1 is 0, isOdd is
            // always false and both arrows stay hidden.
            int shortGear = 1;
            bool activateLogean = false;
            if (_vehicleInfo)
            {
                shortGear = _multiplier;
                activateLogean = _logear;
            }
            // With a multiplier of 2, gear 3 gives isOdd true and gear 4 gives false. A multiplier
            // of 0 throws DivideByZeroException here.
            var isOdd = Math.Abs(_gear) % shortGear == 1;
            if (shortGear != 1)
            {
                HUDTools.SetActive(_ledGear.ShortGearArrow.gameObject, isOdd && _gear != 0 && _gear >= 0);
                HUDTools.SetActive(_ledGear.LongGearArrow.gameObject, !isOdd && _gear != 0 && _gear >= 0);
            }
            else
            {
                HUDTools.SetActive(_ledGear.ShortGearArrow.gameObject, false);
                HUDTools.SetActive(_ledGear.LongGearArrow.gameObject, false);
            }

            // Gears 3 and 4 with multiplier 2 both give 2 ((3+1)/2 and 4/2); the short or long
            // arrow tells them apart.
            var gearresult = (isOdd ? _gear + 1 : _gear) / shortGear;

            if (activateLogean)
            {
                // In this mode gears 1 and 2 show "L" and higher gears count down by one: gear 5
                // with multiplier 2 gives gearresult 3 and shows "2".
                if (_gear == 0) { _ledGear.Gear.text = "0"; }
                else if (_gear < 0) { _ledGear.Gear.text = "R"; }
                else _ledGear.Gear.text = _gear switch
                {
                    1 => "L",
                    2 => "L",
                    _ => $"<mspace=0.45em>{gearresult - 1}</mspace>"
                };   
            }
            else
            {
                // Gear 0 divides to 0 and shows "0"; any negative gear shows "R".
                _ledGear.Gear.text = _gear < 0 ? "R" : $"<mspace=0.45em>{gearresult}</mspace>";
            }
        }

        public void SetVelocity(float _value)
        {
            SetKilometersPerHour(basicDashboardDescriptor.velocity, _value);
        }

        private void SetKilometersPerHour(AbstractHComponentDescriptor.UnitsDisplay _ledKilometer, float _kilometer)
        {
            // Example: 87.9 km/h shows "087"; the three-digit pad means 1000 or more prints four
            // digits.
            _ledKilometer.ValueText.text = $"<mspace=0.47em>{Math.Abs((int)_kilometer).ToString("000")}</mspace>";
        }

        public void ShutOffDisplay()
        {
            // The retarder canvas, the arrows of gears and the rpm text are null-checked;
            // littleGear's arrows and the velocity text are used directly.
            if (ObjectUtil.IsNotNull(basicDashboardDescriptor.RetarderCanvas))
                basicDashboardDescriptor.RetarderCanvas.alpha = 0;
            basicDashboardDescriptor.gears.Gear.text = string.Empty;
            basicDashboardDescriptor.littleGear.Gear.text = string.Empty;
            if (ObjectUtil.IsNotNull(basicDashboardDescriptor.gears.ShortGearArrow))
                HUDTools.SetActive(basicDashboardDescriptor.gears.ShortGearArrow.gameObject, false);
            if (ObjectUtil.IsNotNull(basicDashboardDescriptor.gears.LongGearArrow))
                HUDTools.SetActive(basicDashboardDescriptor.gears.LongGearArrow.gameObject, false);
            HUDTools.SetActive(basicDashboardDescriptor.littleGear.ShortGearArrow.gameObject, false);
            HUDTools.SetActive(basicDashboardDescriptor.littleGear.LongGearArrow.gameObject, false);
            if (ObjectUtil.IsNotNull(basicDashboardDescriptor.rpm.ValueText))
                basicDashboardDescriptor.rpm.ValueText.text = string.Empty;
            basicDashboardDescriptor.velocity.ValueText.text = string.Empty;
            _isShutoff = true;
        }

        #endregion
    }
}
