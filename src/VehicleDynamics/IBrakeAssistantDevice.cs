using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The brake assistant as the cabin sees it: its warning mode and the mode's changes.
    /// </summary>
    public interface IBrakeAssistantDevice
    {
        event Action<BrakeAssistantDevice.Mode> OnBrakeAssitantMode;
        BrakeAssistantDevice.Mode CurrentMode { get; }
    }
}
