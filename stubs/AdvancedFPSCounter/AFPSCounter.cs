// Stand-in for Code Stage's Advanced FPS Counter: the on-screen counter component, shown or hidden through enabled (renderer stand-in).
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
    public class AFPSCounter : MonoBehaviour
    {
    }
}
