// Stand-in for UnityEngine.U2D.SpriteAtlas (a renderer asset of packed sprites; plain).
namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}
