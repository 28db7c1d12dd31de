// Stand-in for UnityEngine.Avatar (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Avatar : Object
    {
        public bool isValid => true;
        public bool isHuman => false;
    }
}
