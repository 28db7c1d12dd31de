using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// The box of a culling volume; it reports whether any collider is inside it.
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class CullingTrigger : MonoBehaviour
    {
        private readonly HashSet<Collider> inside = new HashSet<Collider>();

        public bool IsInsideTrigger => inside.Count > 0;

        /// <summary>
        /// Half extents of the box in world units.
        /// </summary>
        public Vector3 Half()
        {
            return Vector3.Scale(GetComponent<BoxCollider>().size, transform.lossyScale) * 0.5f;
        }

        private void OnTriggerEnter(Collider other)
        {
            inside.Add(other);
        }

        private void OnTriggerExit(Collider other)
        {
            inside.Remove(other);
        }
    }
}
