using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The forklift model's mast animators, scrubbed by the lift and tilt of its lifter.
    /// </summary>
    public class AGXForkliftDescriptor : MonoBehaviour
    {
        public Animator MastAnimatorController;
        public Animator MastHydraulicsAnimatorController;
    }
}
