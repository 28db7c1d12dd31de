using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// Asset holding the seven LOD distance bands of a camera.
    /// </summary>
    public class CullingDistance : ScriptableObject
    {
        public float[] cullingDistances = new float[7];
    }
}
