using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The ramp's moving part: reports whether it is touching something.
    /// </summary>
    public class RampCollider : MonoBehaviour
    {
        private int contacts;

        public Transform RampTransform => transform;
        public bool IsColliding => contacts > 0;

        public void Reset()
        {
            contacts = 0;
        }

        private void OnCollisionEnter(Collision collision)
        {
            contacts++;
        }

        private void OnCollisionExit(Collision collision)
        {
            contacts = Mathf.Max(0, contacts - 1);
        }
    }
}
