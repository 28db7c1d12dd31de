using UnityEngine;

/// <summary>
/// Per-layer cull distances of a logic camera, as an asset.
/// </summary>
public class LogicCameraLayerCullDistanceScriptable : ScriptableObject
{
}
