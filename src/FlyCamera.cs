using UnityEngine;

/// <summary>
/// The training manager editor camera's free-flight part; the editor's camera service keeps it. No
/// caller in the tree drives it.
/// </summary>
public class FlyCamera : MonoBehaviour
{
}
