using System;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// Speaks the locutions; listeners hear when one starts and when it is completed.
    /// </summary>
    public interface IGlobalLocutionService
    {
        event Action OnSpeakStarted;
        event Action OnSpeakCompleted;
        void Stop();
        void ClearLocutions();
    }
}
