// Stand-in for the Leap Motion Unity module's transform utilities: a rotation from a transform's local space to world space.
using UnityEngine;

namespace Leap.Unity
{
    public static class Utils
    {
        public static Quaternion TransformRotation(this Transform transform, Quaternion rotation) => transform.rotation * rotation;
    }
}
