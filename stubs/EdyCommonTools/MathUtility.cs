// Stand-in for the vehicle physics package's common tools MathUtility: the plane projection the inclinometers use,
// the absolute value the controllers use and the angle clamping of the motion outputs.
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

        /// <summary>
        /// An angle in degrees brought into -180..180.
        /// </summary>
        public static float ClampAngle(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }
    }
}
