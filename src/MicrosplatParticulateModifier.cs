/*
 * Pushes wind and snow particulate values to global shader floats, so every material reading those
 * globals changes at once. The nested struct holds the same three values for the inspector; Update
 * takes them as plain arguments.
 */
using System;
using UnityEngine;

public class MicrosplatParticulateModifier
{
    public float DefaultWindParticulateRotation = 0f;
    public float DefaultWindParticulateStrength = 0f;
    public float DefaultSnowParticulateStrength = 0f;

    public void Update(float windParticulateRotation, float windParticulateStrength, float snowParticulateStrength)
    {
        Shader.SetGlobalFloat("_Global_WindParticulateRotation", windParticulateRotation);
        Shader.SetGlobalFloat("_Global_WindParticulateStrength", windParticulateStrength);
        Shader.SetGlobalFloat("_Global_SnowParticulateStrength", snowParticulateStrength);
    }

    [Serializable]
    public struct MicrosplatParticulateProperties
    {
        [SerializeField]
        [Tooltip("Direction of wind particulate flow in radians. Should not be animated at runtime.")]
        public float wind_particulate_rotation;

        /// <summary>
        /// Range only limits the inspector slider; values passed to Update from code are not
        /// clamped.
        /// </summary>
        [SerializeField]
        [Range(0.0f, 1.0f)]
        [Tooltip("Strength of wind particulate effect.Zero to one values expected.")]
        public float wind_particulate_strength;

        [SerializeField]
        [Tooltip("Strength of snow particulate effect. Zero to one values expected.")]
        [Range(0.0f, 1.0f)]
        public float snow_particulate_strength;
    }
}
