using UnityEngine;

/// <summary>
/// The backhoe loader model's turning seat, which carries the driver's camera, and the excavator
/// arm's bucket axis.
/// </summary>
public class BackhoeLoaderDescriptor : MonoBehaviour
{
    public Transform RotatingSeat;
    public Transform ExcavatorBucketAxis;
}
