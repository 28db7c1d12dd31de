using System;
using UnityEngine;

namespace ComplexNoise
{
    /// <summary>
    /// Smooth noise between 0 and amplitude, sampled at the time given to Update.
    /// </summary>
    [Serializable]
    public class Perlin
    {
        public float amplitude = 1f;
        public float value;

        public void Update(float time)
        {
            value = amplitude * Mathf.PerlinNoise(time, 0f);
        }
    }
}
