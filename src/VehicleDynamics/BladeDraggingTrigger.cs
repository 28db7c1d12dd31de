using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A trigger under a plough blade: the blade drags while a ground collider is inside it. Tells
    /// when it starts and stops dragging.
    /// </summary>
    public class BladeDraggingTrigger : MonoBehaviour
    {
        public event Action<bool> onDragging;

        private readonly List<Collider> grounds = new List<Collider>();

        public bool IsDragging() => grounds.Count > 0;

        private void OnTriggerEnter(Collider other)
        {
            if (other.isTrigger || !IsGround(other) || grounds.Contains(other)) return;
            grounds.Add(other);
            if (grounds.Count == 1) onDragging?.Invoke(true);
        }

        private void OnTriggerExit(Collider other)
        {
            if (grounds.Remove(other) && grounds.Count == 0) onDragging?.Invoke(false);
        }

        private static bool IsGround(Collider other)
        {
            return other.gameObject.layer == LayerMask.NameToLayer("P_Ground") || other.gameObject.layer == LayerMask.NameToLayer("P_GroundTerrain");
        }
    }
}
