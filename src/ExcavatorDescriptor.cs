using UnityEngine;

/// <summary>
/// The excavator model's bucket axis, which the driver's camera follows.
/// </summary>
public class ExcavatorDescriptor : MonoBehaviour
{
    public Transform bucketAxis;
}
