using System;

namespace Perception
{
    /// <summary>
    /// What a camera perceives: whether it is under a ceiling.
    /// </summary>
    public interface ICameraPerceptionController
    {
        event Action<bool> OnCeilingChanged;
    }
}
