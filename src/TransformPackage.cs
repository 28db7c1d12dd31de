using UnityEngine;

/// <summary>
/// Pose of one synced transform in a sent frame.
/// </summary>
public struct TransformPackage
{
    public int Id { get; private set; }
    public Vector3 Position { get; private set; }
    public Quaternion Rotation { get; private set; }

    public TransformPackage(int id, Vector3 position, Quaternion rotation)
    {
        Id = id;
        Position = position;
        Rotation = rotation;
    }
}
