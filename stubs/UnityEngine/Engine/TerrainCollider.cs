// Stand-in for UnityEngine.TerrainCollider: keeps its terrain data (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
        [field: SerializeField] public TerrainData terrainData { get; set; }
    }
}
