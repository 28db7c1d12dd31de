// Stand-in for the vehicle physics package's common tools BiasedRatio: a 0..1 curve bent toward 0 or 1 by its bias (0.5 is linear).
using UnityEngine;

namespace EdyCommonTools
{
    public class BiasedRatio
    {
        public static float BiasedLerpRaw(float x, float bias)
        {
            x = Mathf.Clamp01(x);
            bias = Mathf.Clamp(bias, 0.0001f, 0.9999f);
            return x / ((1f / bias - 2f) * (1f - x) + 1f);
        }

        /// <summary>
        /// From a to b as t goes 0..1 along the biased curve.
        /// </summary>
        public float BiasedLerp(float a, float b, float t, float bias) => Mathf.Lerp(a, b, BiasedLerpRaw(t, bias));
    }
}
