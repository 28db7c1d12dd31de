using UnityEngine;

/// <summary>
/// The load lamps piece of a vehicle.
/// </summary>
public class LoadweightSystemDescriptor : MonoBehaviour
{
    public GameObject GreenLight;
    public GameObject YellowLight;
    public GameObject RedLight;
}
