/*
 * Sets the global snow height band read by all shaders using _Global_SnowMinMaxHeight; the nested
 * struct holds that band for the inspector.
 */
using System;
using UnityEngine;

public class MicrosplatSnowModifier
{
    public Vector2 DefaultMinMaxHeight = Vector2.zero;

    public void Update(Vector2 snowMinMaxHeight)
    {
        Shader.SetGlobalVector("_Global_SnowMinMaxHeight", snowMinMaxHeight);
    }

    [Serializable]
    public struct MicrosplatSnowProperties
    {
        [SerializeField]
        [Tooltip("Begin and end height of snow in scene in meters.")]
        public Vector2 snow_minmax_height;
    }
}
