// Stand-in for UnityEngine.MeshFilter: holds the mesh; the first use of mesh gives the filter its own copy (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        private bool instanced;
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        public Mesh mesh
        {
            get
            {
                if (!instanced && sharedMesh != null) { var copy = new Mesh { name = sharedMesh.name + " Instance" }; copy.CopyFrom(sharedMesh); sharedMesh = copy; }
                instanced = true;
                return sharedMesh;
            }
            set { sharedMesh = value; instanced = true; }
        }
    }
}
