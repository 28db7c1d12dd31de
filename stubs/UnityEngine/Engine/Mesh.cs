// Stand-in for UnityEngine.Mesh: keeps its arrays and bounds, copied with the mesh (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];
        private readonly List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Bounds bounds { get; set; }

        internal void CopyFrom(Mesh other)
        {
            verticesValue = (Vector3[])other.verticesValue.Clone();
            submeshes.Clear();
            foreach (var s in other.submeshes) submeshes.Add((int[])s.Clone());
            normals = (Vector3[])other.normals.Clone(); tangents = (Vector4[])other.tangents.Clone();
            uv = (Vector2[])other.uv.Clone(); uv2 = (Vector2[])other.uv2.Clone(); colors = (Color[])other.colors.Clone();
            bounds = other.bounds;
        }
    }
}
