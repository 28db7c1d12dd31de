// Stand-in for UnityEngine.Mesh: keeps vertices, triangles and the other arrays, and works out bounds (engine stand-in, not the engine's code).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] verticesValue = new Vector3[0];
        private readonly List<int[]> submeshes = new List<int[]> { new int[0] };

        public Vector3[] vertices { get => (Vector3[])verticesValue.Clone(); set { verticesValue = (Vector3[])(value ?? new Vector3[0]).Clone(); RecalculateBounds(); } }
        public int vertexCount => verticesValue.Length;
        public int[] triangles { get => submeshes.SelectMany(s => s).ToArray(); set { submeshes.Clear(); submeshes.Add((int[])(value ?? new int[0]).Clone()); } }
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Vector2[] uv3 { get; set; } = new Vector2[0];
        public Vector2[] uv4 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
        public Bounds bounds { get; set; }
        public int subMeshCount
        {
            get => submeshes.Count;
            set { while (submeshes.Count < value) submeshes.Add(new int[0]); while (submeshes.Count > value && submeshes.Count > 1) submeshes.RemoveAt(submeshes.Count - 1); }
        }
        public int blendShapeCount => 0;
        public bool isReadable => true;
        public Rendering.IndexFormat indexFormat { get; set; }

        public void SetVertices(List<Vector3> inVertices) => vertices = inVertices.ToArray();
        public void GetVertices(List<Vector3> result) { result.Clear(); result.AddRange(verticesValue); }
        public void SetNormals(List<Vector3> inNormals) => normals = inNormals.ToArray();
        public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs.ToArray(); else if (channel == 1) uv2 = uvs.ToArray(); else if (channel == 2) uv3 = uvs.ToArray(); else uv4 = uvs.ToArray(); }
        public void SetColors(List<Color> inColors) => colors = inColors.ToArray();
        public void SetTriangles(int[] tris, int submesh) { subMeshCount = System.Math.Max(subMeshCount, submesh + 1); submeshes[submesh] = (int[])tris.Clone(); }
        public void SetTriangles(List<int> tris, int submesh) => SetTriangles(tris.ToArray(), submesh);
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) => SetTriangles(indices, submesh);
        public int[] GetTriangles(int submesh) => (int[])submeshes[submesh].Clone();
        public int[] GetIndices(int submesh) => GetTriangles(submesh);

        public void Clear() => Clear(true);
        public void Clear(bool keepVertexLayout)
        {
            verticesValue = new Vector3[0];
            submeshes.Clear(); submeshes.Add(new int[0]);
            normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0];
            bounds = default;
        }

        public void RecalculateBounds()
        {
            if (verticesValue.Length == 0) { bounds = default; return; }
            var b = new Bounds(verticesValue[0], Vector3.zero);
            foreach (var v in verticesValue) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals() { if (normals.Length != verticesValue.Length) normals = new Vector3[verticesValue.Length]; }
        public void RecalculateTangents() { if (tangents.Length != verticesValue.Length) tangents = new Vector4[verticesValue.Length]; }
        public void MarkDynamic() { }
        public void UploadMeshData(bool markNoLongerReadable) { }
        public void Optimize() { }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var verts = new List<Vector3>();
            var tris = new List<int>();
            foreach (var c in combine)
            {
                if (c.mesh == null) continue;
                int offset = verts.Count;
                foreach (var v in c.mesh.verticesValue) verts.Add(useMatrices ? c.transform.MultiplyPoint3x4(v) : v);
                tris.AddRange(c.mesh.GetTriangles(c.subMeshIndex).Select(i => i + offset));
            }
            vertices = verts.ToArray();
            triangles = tris.ToArray();
        }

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

    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public int boneIndex1 { get; set; }
        public int boneIndex2 { get; set; }
        public int boneIndex3 { get; set; }
        public float weight0 { get; set; }
        public float weight1 { get; set; }
        public float weight2 { get; set; }
        public float weight3 { get; set; }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
