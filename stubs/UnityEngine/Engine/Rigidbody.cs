// Stand-in for UnityEngine.Rigidbody: keeps what is set; no physics runs (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }
}
