// Stand-in for the Leap Motion SDK's Controller: a device connection that is never made.
using System;

namespace Leap
{
    public class Controller : IDisposable
    {
        public enum PolicyFlag
        {
            POLICY_OPTIMIZE_HMD
        }

        public void ClearPolicy(PolicyFlag policy)
        {
        }

        public void StopConnection()
        {
        }

        public void Dispose()
        {
        }
    }
}
