using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The speed control device as the dashboard sees it: its mode and state and their changes.
    /// </summary>
    public interface ISpeedControlDevice
    {
        event Action OnModeChanged;
        event Action OnStatusChanged;
        SpeedControlDevice.Mode CurrentMode { get; }
        SpeedControlDevice.Status CurrentStatus { get; }
    }
}
