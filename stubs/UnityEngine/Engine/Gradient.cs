// Stand-in for UnityEngine.Gradient: colour and alpha keys, evaluated linearly (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Gradient
    {
    }
}
