using UnityEngine;

/// <summary>
/// The training manager editor camera's top-down orthographic part; the editor's camera service
/// keeps it. No caller in the tree drives it.
/// </summary>
public class OrthoCamera : MonoBehaviour
{
}
