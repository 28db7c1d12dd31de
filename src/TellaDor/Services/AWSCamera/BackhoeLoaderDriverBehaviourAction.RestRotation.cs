using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public partial class BackhoeLoaderDriverBehaviourAction
    {
        /// <summary>
        /// The seat's local rotation that it turns toward, at most timeSmooth degrees a second.
        /// </summary>
        private Quaternion _targetRotation;
    }
}
