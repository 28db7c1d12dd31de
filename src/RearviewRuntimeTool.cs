using UnityEngine;

/// <summary>
/// The scene's rear-view runtime tool, created with the rear-view service.
/// </summary>
public class RearviewRuntimeTool : MonoBehaviour
{
}
