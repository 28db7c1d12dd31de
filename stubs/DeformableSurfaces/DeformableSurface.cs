// Stand-in for the deformable surfaces package's surface component: its deformation map and settings; nothing is deformed or drawn (renderer stand-in).
using System.Collections.Generic;
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
    public DeformableSurfaceData Data = new DeformableSurfaceData();
    public RenderTexture DeformRt;
    public bool DeformEnabled = true;
    public float FlattenValue { get; private set; }

    public void Init(List<DeformableSurface> surfaces) { }
    public void Restore() { FlattenValue = 0f; }

    /// <summary>
    /// How deep the surface is pressed at the point: only the flattened level, since nothing presses it.
    /// </summary>
    public float GetCollisionOffset(Vector3 point) => FlattenValue;

    public void FlattenOffsetMap(float value) { FlattenValue = value; }
}
