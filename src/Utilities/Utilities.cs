using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Utilities
{
    public static class Utilities
    {
        /// <summary>
        /// Removes every entry equal to item, keeping the order of the others.
        /// </summary>
        public static void RemoveItem<T>(Queue<T> queue, T item)
        {
            if (!queue.Contains(item)) return;
            List<T> kept = queue.Where(e => !Equals(e, item)).ToList();
            queue.Clear();
            foreach (T e in kept) queue.Enqueue(e);
        }

        /// <summary>
        /// Removes null and destroyed entries.
        /// </summary>
        public static void RemoveAllNulls<T>(List<T> list)
        {
            list.RemoveAll(e => e == null || (e is Object o && o == null));
        }

        /// <summary>
        /// A viewport point (Camera.WorldToViewportPoint) is in the frustum when it lies on the
        /// screen and between the camera's clip planes.
        /// </summary>
        public static bool PointIsInFrustum(Vector3 viewportPoint, Camera camera)
        {
            return viewportPoint.x >= 0f && viewportPoint.x <= 1f
                && viewportPoint.y >= 0f && viewportPoint.y <= 1f
                && viewportPoint.z >= camera.nearClipPlane && viewportPoint.z <= camera.farClipPlane;
        }
    }
}
