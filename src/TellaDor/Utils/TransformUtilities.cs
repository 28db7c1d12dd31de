using UnityEngine;

namespace TellaDor.Utils
{
    /// <summary>
    /// Transform helpers of the HUD's headset panels.
    /// </summary>
    public static class TransformUtilities
    {
        /// <summary>
        /// Sets the local position, rotation and scale together.
        /// </summary>
        public static void SetLocalValues(Transform transform, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }
    }
}
