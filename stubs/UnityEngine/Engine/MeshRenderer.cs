// Stand-in for UnityEngine.MeshRenderer (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
        [field: SerializeField] public Mesh additionalVertexStreams { get; set; }
        public override Bounds bounds
        {
            get
            {
                var mesh = GetComponent<MeshFilter>()?.sharedMesh;
                return mesh == null ? base.bounds : new Bounds(transform.TransformPoint(mesh.bounds.center), Vector3.Scale(mesh.bounds.size, transform.lossyScale));
            }
        }
    }
}
