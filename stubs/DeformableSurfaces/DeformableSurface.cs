// Stand-in for the deformable surfaces package's surface component: its deformation map and settings; nothing is deformed or drawn (renderer stand-in).
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
    public DeformableSurfaceData Data = new DeformableSurfaceData();
    public RenderTexture DeformRt;
    public bool DeformEnabled = true;

    /// <summary>
    /// How deep the surface is pressed at the point, up to Data.MaxOffsetValue; the stand-in keeps it flat.
    /// </summary>
    public float GetCollisionOffset(Vector3 point) => 0f;

    public void FlattenOffsetMap(float value) { }
}
