// Stand-in for the vehicle physics package's common tools MathUtility: the plane projection the inclinometers use
// and the absolute value the controllers use.
using UnityEngine;

namespace EdyCommonTools
{
    public static class MathUtility
    {
        public static Vector3 ClosestPointOnPlane(Vector3 planePoint, Vector3 planeNormal, Vector3 point)
        {
            planeNormal = planeNormal.normalized;
            return point - Vector3.Dot(point - planePoint, planeNormal) * planeNormal;
        }

        public static float FastAbs(float value) => value < 0f ? -value : value;
    }
}
