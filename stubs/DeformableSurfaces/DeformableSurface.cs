// Stand-in for the deformable surfaces package's surface component: its deformation map (how deep the snow lies over the surface's collider, a cell every half metre), which flattening sets and the package's deformers press down while deformation is on; nothing is drawn (renderer stand-in): its deformation texture only has the map's size.
using System.Collections.Generic;
using UnityEngine;

public class DeformableSurface : MonoBehaviour
{
    private const float CellSize = 0.5f;

    public DeformableSurfaceData Data = new DeformableSurfaceData();
    public RenderTexture DeformRt;
    public bool DeformEnabled = true;

    private Bounds area;
    private float[,] offsets;

    private float[,] Offsets
    {
        get
        {
            if (offsets != null) return offsets;
            var surfaceCollider = GetComponent<Collider>();
            area = surfaceCollider != null ? surfaceCollider.bounds : new Bounds(transform.position, Vector3.zero);
            offsets = new float[Mathf.Max(1, Mathf.CeilToInt(area.size.x / CellSize)), Mathf.Max(1, Mathf.CeilToInt(area.size.z / CellSize))];
            if (DeformRt == null) DeformRt = new RenderTexture(offsets.GetLength(0), offsets.GetLength(1), 0);
            return offsets;
        }
    }

    public void Init(List<DeformableSurface> surfaces) { }

    /// <summary>
    /// Back to the surface as it was made: nothing on it.
    /// </summary>
    public void Restore() => Fill(0f);

    public void FlattenOffsetMap(float value) => Fill(value);

    /// <summary>
    /// How deep the snow lies at the point (its cell's offset); nothing off the surface.
    /// </summary>
    public float GetCollisionOffset(Vector3 point)
    {
        var map = Offsets;
        int x = Mathf.FloorToInt((point.x - area.min.x) / CellSize), z = Mathf.FloorToInt((point.z - area.min.z) / CellSize);
        return x >= 0 && z >= 0 && x < map.GetLength(0) && z < map.GetLength(1) ? map[x, z] : 0f;
    }

    private void Fill(float value)
    {
        var map = Offsets;
        for (int x = 0; x < map.GetLength(0); x++)
            for (int z = 0; z < map.GetLength(1); z++)
                map[x, z] = value;
    }

    /// <summary>
    /// While deformation is on, each deformer over the surface presses the cells under it down to
    /// its bottom's height above the surface.
    /// </summary>
    private void FixedUpdate()
    {
        if (!DeformEnabled) return;
        var map = Offsets;
        SurfaceDeformer.Active.RemoveAll(deformer => deformer == null);
        foreach (var deformer in SurfaceDeformer.Active)
        {
            Bounds box = deformer.Bounds;
            float height = Mathf.Max(0f, box.min.y - area.max.y);
            int x0 = Mathf.Max(0, Mathf.FloorToInt((box.min.x - area.min.x) / CellSize)), x1 = Mathf.Min(map.GetLength(0) - 1, Mathf.FloorToInt((box.max.x - area.min.x) / CellSize));
            int z0 = Mathf.Max(0, Mathf.FloorToInt((box.min.z - area.min.z) / CellSize)), z1 = Mathf.Min(map.GetLength(1) - 1, Mathf.FloorToInt((box.max.z - area.min.z) / CellSize));
            for (int x = x0; x <= x1; x++)
                for (int z = z0; z <= z1; z++)
                    map[x, z] = Mathf.Min(map[x, z], height);
        }
    }
}
