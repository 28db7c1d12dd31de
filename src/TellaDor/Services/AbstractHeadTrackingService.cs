/*
 * Base for head tracking services: reports the concrete runtime type's name as the service name
 * and keeps a readiness flag. Subclasses supply initialization, centering reset and both events.
 */
using UnityEngine.XR;

namespace TellaDor.Services
{
    public abstract class AbstractHeadTrackingService : IHeadTrackingService
    {
        public string ServiceName => this.GetType().ToString();

        private bool _IsServiceReady;

        public bool IsServiceReady
        {
            get => _IsServiceReady;
            // Only subclasses can change readiness, typically while initializing.
            protected set => _IsServiceReady = value;
        }

        public abstract void ResetCentering();
        public abstract void GlobalInitialization();

        public abstract event ServiceReady OnServiceReady;
        public abstract event ServiceInitializationFailed OnServiceFailed;
    }
}
