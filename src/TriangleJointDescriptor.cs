using UnityEngine;

/// <summary>
/// A triangle joint of a machine and the triangle it moves.
/// </summary>
public class TriangleJointDescriptor : MonoBehaviour
{
    public Transform triangle;
}
