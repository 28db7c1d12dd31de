using System;

namespace TellaDor.Services.Locutions
{
    /// <summary>
    /// The project's locution service: it tells when a locution starts and when it is completed.
    /// No locution is spoken in this build, so neither event is raised.
    /// </summary>
    public class GlobalLocutionService : IGlobalLocutionService
    {
        public event Action OnSpeakStarted;
        public event Action OnSpeakCompleted;

        public void Stop()
        {
        }

        public void ClearLocutions()
        {
        }
    }
}
