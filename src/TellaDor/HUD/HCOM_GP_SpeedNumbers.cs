/*
 * Writes the vehicle speed as plain text every frame while the engine runs, and clears the text
 * otherwise.
 */
using System;
using DataBusKey = TellaDor.Services.DataBusKey;

namespace TellaDor.HUD
{
    /// <summary>
    /// Description: Displays speed value 
    /// Composition: Text
    /// </summary>
    public class HCOM_GP_SpeedNumbers : GenericPanelHandler
    {
        HDES_GP_SpeedNumbers speedNumbersDescr;

        /// <summary>
        /// _initialized keeps Update from reaching the descriptor before InitializeComponent has
        /// stored it.
        /// </summary>
        bool _initialized, _isShutoff;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);

            speedNumbersDescr = descriptor as HDES_GP_SpeedNumbers;
            _initialized = true;
        }

        void Update()
        {
            if (_initialized) SetValues();
        }

        void SetValues()
        {
            if (IsEngineRunning)
            {
                // The float is truncated and then made absolute, so a velocity of -8.9 is shown as
                // "8".
                speedNumbersDescr.speedNumbers.text = Math.Abs((int)databus.Read<float>(DataBusKey.Velocity)).ToString();
                _isShutoff = false;
            }
            else
            {
                speedNumbersDescr.speedNumbers.text = string.Empty;
                _isShutoff = true;
            }
        }
    }
}
