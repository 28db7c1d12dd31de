using UnityEngine;

public partial class VRUILeapInteractionManager
{
    /// <summary>
    /// The start and end of the drawn fingertip ray.
    /// </summary>
    private Vector3[] lrPoints;
}
