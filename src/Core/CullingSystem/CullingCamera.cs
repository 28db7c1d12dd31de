/*
 * Registers the attached camera with the scene's CullingManager when Start runs. It passes either
 * its own distance array or the one held by a scriptable asset, plus a flag that tells the manager
 * whether to use those distances instead of its own defaults.
 */
using UnityEngine;

namespace Core.CullingSystem
{
    [RequireComponent(typeof(Camera))]
    public class CullingCamera : MonoBehaviour
    {
        public OverrideDistance overrideMode = OverrideDistance.None;
        public CullingDistance cullingDistanceScriptable;
        public float[] cullingDistances = new float[7];

        public enum OverrideDistance
        {
            None,
            Fixed,
            Scriptable
        }

        private void Start()
        {
            AddCamera();
        }

        public void AddCamera()
        {
            // FindObjectOfType returns null when the scene has no CullingManager, so this call
            // would then throw.
            FindObjectOfType<CullingManager>().AddCamera(this, GetComponent<Camera>(), GetCullDistanceToUse(), ShouldOverride());
        }

        private float[] GetCullDistanceToUse()
        {
            // In Fixed mode the inspector array is sent. In None mode it is still sent, but
            // ShouldOverride returns false.
            if (overrideMode == OverrideDistance.Scriptable) return cullingDistanceScriptable.cullingDistances;
            return cullingDistances;
        }

        private bool ShouldOverride()
        {
            return overrideMode != OverrideDistance.None;
        }
    }
}
