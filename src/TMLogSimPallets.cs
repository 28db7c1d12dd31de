using UnityEngine;

/// <summary>
/// The logistics pallets of the exercise scene.
/// </summary>
public class TMLogSimPallets : MonoBehaviour
{
}
