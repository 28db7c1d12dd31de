using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's debug camera buttons; the PI/PO camera service hands itself over on injection.
    /// </summary>
    public class DebugPIButtons : MonoBehaviour
    {
        public IAWSPIPOCameraService POCameraService;
    }
}
