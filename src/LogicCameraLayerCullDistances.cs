using System;

/// <summary>
/// Cull distance of each of the 32 layers, as a camera's layerCullDistances takes them.
/// </summary>
[Serializable]
public class LogicCameraLayerCullDistances
{
    public float[] cullDistances = new float[32];
}
