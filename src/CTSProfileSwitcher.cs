using CTS;
using UnityEngine;

/// <summary>
/// Cycles the terrain shader through the scene's CTS profiles, one step per call.
/// </summary>
public class CTSProfileSwitcher : MonoBehaviour
{
    public CTSProfile[] profiles;

    private int current;

    public void Switch(CompleteTerrainShader cts)
    {
        current = (current + 1) % profiles.Length;
        cts.Profile = profiles[current];
    }
}
