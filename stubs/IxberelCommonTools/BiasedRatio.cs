// Stand-in for the vehicle physics package's common tools BiasedRatio: interpolation along a biased curve.
using UnityEngine;

namespace IxberelCommonTools
{
    public class BiasedRatio
    {
        /// <summary>
        /// From a to b as t goes 0..1, the curve leaning toward its start as the bias grows (0.5 is linear).
        /// </summary>
        public float BiasedLerp(float a, float b, float t, float bias)
        {
            t = Mathf.Clamp01(t);
            bias = Mathf.Clamp(bias, 0.01f, 0.99f);
            float biased = t / ((1f / bias - 2f) * (1f - t) + 1f);
            return Mathf.Lerp(a, b, biased);
        }
    }
}
