// Stand-in for the deformable surfaces package's surface: a ground whose offset map is deformed and flattened (no rendering).
using System.Collections.Generic;
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
    public bool DeformEnabled { get; set; }
    public DeformableSurfaceData Data = new DeformableSurfaceData();
    public RenderTexture DeformRt;
    public float FlattenValue { get; private set; }

    public void Init(List<DeformableSurface> surfaces) { }
    public void Restore() { FlattenValue = 0f; }
    public void FlattenOffsetMap(float value) { FlattenValue = value; }
    public float GetCollisionOffset(Vector3 point) => FlattenValue;
}
