// Stand-in for UnityEngine.CapsuleCollider: keeps its shape settings (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
    }
}
