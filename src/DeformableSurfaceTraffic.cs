using UnityEngine;

/// <summary>
/// The traffic's marks on the deformable surfaces.
/// </summary>
public class DeformableSurfaceTraffic : MonoBehaviour
{
}
