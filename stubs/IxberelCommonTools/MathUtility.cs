// Stand-in for the vehicle physics package's common tools MathUtility: the absolute value and angle clamping the controllers use.
namespace IxberelCommonTools
{
    public static class MathUtility
    {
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
