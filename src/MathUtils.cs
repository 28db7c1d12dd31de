using UnityEngine;

/// <summary>
/// Small numeric helpers shared by vehicles, sensors, HUD and replay.
/// </summary>
public static class MathUtils
{
    /// <summary>
    /// Maps the value linearly from [inMin, inMax] onto [outMin, outMax] (no clamping).
    /// </summary>
    public static float Scale(float value, float inMin, float inMax, float outMin, float outMax)
    {
        return outMin + (value - inMin) * (outMax - outMin) / (inMax - inMin);
    }

    public static bool AreEquals(float a, float b)
    {
        return Mathf.Approximately(a, b);
    }

    /// <summary>
    /// The angle in degrees brought into [0, 360).
    /// </summary>
    public static float To360Limit(float angle)
    {
        angle %= 360f;
        return angle < 0 ? angle + 360f : angle;
    }

    public static bool IsMultipleOf(int value, int divisor)
    {
        return value % divisor == 0;
    }

    /// <summary>
    /// The fractional part of the value, rounded to the given number of decimals.
    /// </summary>
    public static float GetDecimalPart(float value, int decimals)
    {
        return (float)System.Math.Round(value - (float)System.Math.Truncate(value), decimals);
    }

    /// <summary>
    /// Angle in degrees from one vector to the other, signed by the side of the axis it turns on.
    /// </summary>
    public static float SignedAngleBetween(Vector3 from, Vector3 to, Vector3 axis)
    {
        float angle = Vector3.Angle(from, to);
        return Vector3.Dot(axis, Vector3.Cross(from, to)) < 0 ? -angle : angle;
    }

    /// <summary>
    /// Interpolates Euler angles each by the shortest way round.
    /// </summary>
    public static Vector3 LerpRotation(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(Mathf.LerpAngle(from.x, to.x, t), Mathf.LerpAngle(from.y, to.y, t), Mathf.LerpAngle(from.z, to.z, t));
    }

    public static float KeepInRange(float value, float min, float max)
    {
        return Mathf.Clamp(value, min, max);
    }

    public static bool IsInRange(float value, float min, float max)
    {
        return value >= min && value <= max;
    }

    /// <summary>
    /// 0 when the two values differ by less than the resolution, otherwise -1 or 1 as a compares to b.
    /// </summary>
    public static int ComparerWithResolution(float a, float b, float resolution)
    {
        if (Mathf.Abs(a - b) < resolution) return 0;
        return a < b ? -1 : 1;
    }

    /// <summary>
    /// Grows the true samples of the area [minX..maxX] x [minZ..maxZ] by grow samples in every
    /// direction (a square), calling onGrow for each sample that becomes true; onGrow is expected
    /// to set it. aux keeps the area as it was before growing.
    /// </summary>
    public static void Dilate(ref TellaDor.Services.DeformableTerrains.SampleData<bool> data, ref TellaDor.Services.DeformableTerrains.SampleData<bool> aux,
        int minX, int minZ, int maxX, int maxZ, int grow, System.Action<int, int> onGrow)
    {
        for (int z = minZ; z <= maxZ; z++)
            for (int x = minX; x <= maxX; x++)
                aux[x, z] = data[x, z];

        for (int z = minZ; z <= maxZ; z++)
            for (int x = minX; x <= maxX; x++)
            {
                if (!aux[x, z]) continue;
                for (int nz = Mathf.Max(z - grow, minZ); nz <= Mathf.Min(z + grow, maxZ); nz++)
                    for (int nx = Mathf.Max(x - grow, minX); nx <= Mathf.Min(x + grow, maxX); nx++)
                        if (!data[nx, nz]) onGrow(nx, nz);
            }
    }
}
