using System;

namespace Perception
{
    /// <summary>
    /// What the user vehicle perceives: whether it is under a ceiling.
    /// </summary>
    public interface IVehiclePerceptionController
    {
        event Action<bool> OnCeilingChanged;
    }
}
