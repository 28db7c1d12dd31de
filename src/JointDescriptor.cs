using UnityEngine;

/// <summary>
/// Marks a coupling point (front or rear joint) of a vehicle or trailer.
/// </summary>
public class JointDescriptor : MonoBehaviour
{
}
