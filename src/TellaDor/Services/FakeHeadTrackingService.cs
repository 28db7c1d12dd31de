using UnityEngine.XR;

namespace TellaDor.Services
{
    public class FakeHeadTrackingService : AbstractHeadTrackingService
    {
        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public override void ResetCentering() {

        }

        public override void GlobalInitialization()
        {
            // The flag is set before the event fires so handlers already see the service as ready.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }
    }
}
