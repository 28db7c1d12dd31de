using UnityEngine;

/// <summary>
/// The excavator loader model's rear bucket axis, which the driver's camera follows.
/// </summary>
public class ExcavatorLoaderDescriptor : MonoBehaviour
{
    public Transform rearBucketAxis;
}
