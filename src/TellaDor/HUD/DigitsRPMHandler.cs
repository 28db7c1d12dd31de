/*
 * Drives a four-digit LED tachometer. Each digit place has an array of images, one per digit
 * value. RPMDisplayBehaviour formats the RPM and lights only the image whose index equals that
 * place's digit. When the ignition key first leaves -1, InitialAnimation lights every LED for
 * InitialAnimationSeconds and then draws the current RPM. RPM is only drawn while the key is 0 or
 * 1 and no animation runs.
 */
using UnityEngine;

namespace TellaDor.HUD
{
    public class DigitsRPMHandler : GenericPanelHandler
    {
        private HDES_TP_LedRPM _descLedRPM;

        private bool _isInitialAnimation;
        private bool _isEngineRunning;
        private int _keyState = -1;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLedRPM = GetComponent<HDES_TP_LedRPM>();

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.RPM, RPMDisplayBehaviour);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
            // Starting the engine redraws the current RPM at once. A false value changes only the
            // flag.
            if (_isEngineRunning)
                RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            // A change away from -1 starts the all-LEDs animation by name. A return to -1 blanks
            // everything and cancels it.
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (!(_keyState == -1))
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else
            if (!(_keyState == -1))
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    EnableLed(false);
                    StopCoroutine("InitialAnimation");
                    // The stopped coroutine never reaches its own reset, so the flag is cleared
                    // here; otherwise RPM would never be drawn again.
                    _isInitialAnimation = false;
                }
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            EnableLed(false);
        }

        private System.Collections.IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            EnableLed(true);
            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;
            // Replaces the all-lit display with the RPM read at the moment the wait ends.
            RPMDisplayBehaviour(new DataBusObject(DataBusKey.RPM, GetValue(DataBusKey.RPM, 0f)));
        }

        public void RPMDisplayBehaviour(DataBusObject dataBusObject)
        {
            var rpm = (float)dataBusObject.Value;
            int digit = 0;
            // The custom format "0000" rounds to a whole number and pads to four digits. For
            // example, 850 becomes "0850" and 1234.6 becomes "1235".
            var rpmDigits = rpm.ToString("0000");

            // Other non -1 key values leave whatever is currently lit.
            if ((_keyState == 0 || _keyState == 1) && !_isInitialAnimation)
            {
                for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnit.Length; i++)
                {
                    // Index 3 is the units digit, 2 tens, 1 hundreds and 0 thousands. For "0850",
                    // units lights NumbersUnit[0], tens NumbersTen[5], hundreds NumbersHundred[8]
                    // and thousands NumbersUnitThousand[0].
                    int.TryParse(rpmDigits.Substring(3, 1), out digit);
                    SetActive(_descLedRPM.Tachometer.NumbersUnit[i], i == digit);
                }
                for (int i = 0; i < _descLedRPM.Tachometer.NumbersTen.Length; i++)
                {
                    int.TryParse(rpmDigits.Substring(2, 1), out digit);
                    SetActive(_descLedRPM.Tachometer.NumbersTen[i], i == digit);
                }
                for (int i = 0; i < _descLedRPM.Tachometer.NumbersHundred.Length; i++)
                {
                    int.TryParse(rpmDigits.Substring(1, 1), out digit);
                    SetActive(_descLedRPM.Tachometer.NumbersHundred[i], i == digit);
                }
                for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnitThousand.Length; i++)
                {
                    int.TryParse(rpmDigits.Substring(0, 1), out digit);
                    SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[i], i == digit);
                }
            }
        }

        /// <summary>
        /// Also switches the decimal point and the RPM indicator, which RPMDisplayBehaviour never
        /// touches.
        /// </summary>
        private void EnableLed(bool state)
        {
            for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnit.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersUnit[i], state);
            }
            for (int i = 0; i < _descLedRPM.Tachometer.NumbersTen.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersTen[i], state);
            }
            for (int i = 0; i < _descLedRPM.Tachometer.NumbersHundred.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersHundred[i], state);
            }
            for (int i = 0; i < _descLedRPM.Tachometer.NumbersUnitThousand.Length; i++)
            {
                SetActive(_descLedRPM.Tachometer.NumbersUnitThousand[i], state);
            }

            SetActive(_descLedRPM.Tachometer.Point, state);
            SetActive(_descLedRPM.Tachometer.RPMIndicator, state);
        }
    }
}
