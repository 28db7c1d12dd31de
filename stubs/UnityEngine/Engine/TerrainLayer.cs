// Stand-in for UnityEngine.TerrainLayer: a terrain texture layer's settings (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public sealed class TerrainLayer : Object
    {
        public Texture2D diffuseTexture { get; set; }
        public Texture2D normalMapTexture { get; set; }
        public Vector2 tileSize { get; set; } = Vector2.one;
        public Vector2 tileOffset { get; set; }
    }
}
