using UnityEngine;

/// <summary>
/// The part of a vehicle model that carries its camera pivots.
/// </summary>
public class CameraParentDescriptor : MonoBehaviour
{
    public GameObject CameraPivotParent;
}
