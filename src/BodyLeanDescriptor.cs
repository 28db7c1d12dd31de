using UnityEngine;

/// <summary>
/// How far, in degrees, the rider's view rolls at full lean input.
/// </summary>
public class BodyLeanDescriptor : MonoBehaviour
{
    public float bodyMaxLean;
}
