using System;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's brake assistant: its warning mode, from DEFAULT through GREEN, YELLOW and
    /// ORANGE to RED, and whether it is switched on.
    /// </summary>
    public class BrakeAssistantDevice : BaseVehicleComponent, IBrakeAssistantDevice
    {
        public enum Mode
        {
            DEFAULT,
            GREEN,
            YELLOW,
            ORANGE,
            RED
        }

        public enum Status
        {
            ENABLED,
            DISABLED
        }

        private Mode currentMode;

        public event Action<Mode> OnBrakeAssitantMode;

        /// <summary>
        /// A new mode is told to the listeners; setting the mode it already has tells nothing.
        /// </summary>
        public Mode CurrentMode
        {
            get => currentMode;
            set
            {
                if (currentMode == value) return;
                currentMode = value;
                OnBrakeAssitantMode?.Invoke(value);
            }
        }
    }
}
