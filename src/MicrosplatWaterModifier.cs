/*
 * Sends puddle, stream and rain values to global shader floats in one call. The nested struct
 * stores the same three values for inspector editing, each held to 0–1 by its slider only; Update
 * passes its arguments through unchanged.
 */
using System;
using UnityEngine;

public class MicrosplatWaterModifier
{
    public float DefaultPuddleParams = 0;
    public float DefaultStreamMax = 0;
    public float DefaultRainIntensity = 0;

    public void Update(float puddleParams, float streamMax, float rainIntensity)
    {
        Shader.SetGlobalFloat("_Global_PuddleParams", puddleParams);
        Shader.SetGlobalFloat("_Global_StreamMax", streamMax);
        Shader.SetGlobalFloat("_Global_RainIntensity", rainIntensity);
    }

    [Serializable]
    public struct MicrosplatWaterProperties
    {
        [SerializeField]
        [Range(0.0f, 1.0f)]
        [Tooltip("Maximum puddles in the scene. Zero to one values expected.")]
        public float puddle_params;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        [Tooltip("Maximum height of streams. Zero to one values expected.")]
        public float stream_max;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        [Tooltip("Rain drop intensity. Zero to one values expected.")]
        public float rain_intensity;
    }
}
