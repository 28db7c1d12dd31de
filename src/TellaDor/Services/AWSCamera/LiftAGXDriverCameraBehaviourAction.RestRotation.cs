using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public partial class LiftAGXDriverCameraBehaviourAction
    {
        /// <summary>
        /// The camera's local rotation when first entered, eased back to while the fork is low.
        /// </summary>
        private Quaternion _originalRotation;
    }
}
