using UnityEngine;
using Zenject;

namespace PerformanceDebugger
{
    /// <summary>
    /// Placed in each scene so the debugger's windows are injected from the scene's container and
    /// reach the scene services.
    /// </summary>
    public class ScenePerformanceDebugger : MonoBehaviour
    {
        [Inject]
        public DiContainer sceneContainer;
    }
}
