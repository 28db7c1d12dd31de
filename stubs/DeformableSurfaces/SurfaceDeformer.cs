// Stand-in for the deformable surfaces package's deformer, which a snow plough's cleaners carry: a box that presses the surfaces under it, while their deformation is on, down to its bottom.
using System.Collections.Generic;
using UnityEngine;

public class SurfaceDeformer : MonoBehaviour
{
    internal static readonly List<SurfaceDeformer> Active = new List<SurfaceDeformer>();

    public Vector3 center;
    public Vector3 size = Vector3.one;

    /// <summary>
    /// The box in the world, as the axis-aligned box round its turned corners.
    /// </summary>
    internal Bounds Bounds
    {
        get
        {
            var bounds = new Bounds(transform.TransformPoint(center), Vector3.zero);
            for (int corner = 0; corner < 8; corner++)
                bounds.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size / 2f, new Vector3(corner % 2 == 0 ? -1 : 1, corner / 2 % 2 == 0 ? -1 : 1, corner / 4 == 0 ? -1 : 1))));
            return bounds;
        }
    }

    private void OnEnable() => Active.Add(this);

    private void OnDisable() => Active.Remove(this);
}
