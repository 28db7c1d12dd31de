using UnityEngine;

/// <summary>
/// Angles read off rotations.
/// </summary>
public static class QuaternionUtils
{
    /// <summary>
    /// The roll (rotation about the forward axis) in degrees, -180..180.
    /// </summary>
    public static float GetRoll(Quaternion rotation)
    {
        float roll = rotation.eulerAngles.z;
        return roll > 180f ? roll - 360f : roll;
    }
}
