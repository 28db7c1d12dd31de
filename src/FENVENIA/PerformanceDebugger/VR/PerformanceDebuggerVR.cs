/*
 * Enables one camera from Camera.allCameras and disables the others, keeping the chosen index
 * between calls.
 */
using UnityEngine;

namespace FENVENIA.PerformanceDebugger.VR
{
    /// <summary>
    /// Cycles the VR view through the scene's cameras.
    /// </summary>
    public class PerformanceDebuggerVR : MonoBehaviour
    {
        private int current = -1;

        public void NextCamera()
        {
            Camera[] cameras = Camera.allCameras;
            if (cameras.Length == 0) return;
            // Starting from -1, the first call picks index 0, and the index wraps past the last
            // camera; with three cameras, 2 becomes 0.
            current = (current + 1) % cameras.Length;
            for (int i = 0; i < cameras.Length; i++)
                cameras[i].enabled = i == current;
        }
    }
}
