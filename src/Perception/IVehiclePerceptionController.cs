using System;

namespace Perception
{
    /// <summary>
    /// What the user vehicle perceives: whether it is under a ceiling or roof, on a railway or near
    /// power lines, and when it hits a cone or passes a stop line.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action<bool> OnCeilingChanged;
        event Action OnConeCollision;
        event Action OnStopTriggerEnterFromRightAngle;
        event Action OnStopTriggerExit;
        bool IsRoofed { get; }
        bool InARailway { get; }
        bool HasPowerLineEntities { get; }
    }
}
