/*
 * SyncGlass holds the windscreen state as floats plus a mud colour so it can move over
 * UnityEngine.Networking in one value. That state covers damage, mud, rain drops and refraction,
 * vaho, blur and the wiper's range, position and intensities.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Replicates the state of a vehicle's windscreen: damage, mud, rain and wipers.
/// </summary>
public class VehicleGlassSync : NetworkBehaviour
{
    /// <summary>
    /// A struct, so each assignment copies every field, and a receiver never shares it with the
    /// sender.
    /// </summary>
    public struct SyncGlass
    {
        public float brokenValue;
        public float mudValue;
        public float shotValue;
        public float rainRefractionIntensity;
        public float staticRainIntensity;
        public float rainDropIntensity;
        public float customBrokenValue;
        public float timeSpeed;
        public float distortion;
        public float dynamicDropsGrid;
        public float dynamicDropSize;
        public float vaho;
        public float staticDropsGrid;
        public float staticDropsSize;
        public float blur;
        public float speedBlur;
        public float wiperRange;
        public Color mudColor;
        public float wiperPosition;
        public float wiperIntensityForward;
        public float wiperIntensityReverse;
    }
}
