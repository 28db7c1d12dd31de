// Stand-in for UnityEngine.Texture2DArray (a renderer texture; keeps what is set).
namespace UnityEngine
{
    public class Texture2DArray : Texture
    {
    }
}
