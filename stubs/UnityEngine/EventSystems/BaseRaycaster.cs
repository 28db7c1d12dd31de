// Stand-in for UnityEngine.EventSystems.BaseRaycaster: a raycaster finds nothing, as nothing is drawn (engine stand-in, not the engine's code).
namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
    }
}
