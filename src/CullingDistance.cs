using UnityEngine;

/// <summary>
/// Culling distances per layer, as an asset.
/// </summary>
public class CullingDistance : ScriptableObject
{
}
