using UnityEngine;

/// <summary>
/// Marks an AGX object whose several transforms are synced.
/// </summary>
public class AGXMultipleTransformsDescriptor : MonoBehaviour
{
}
