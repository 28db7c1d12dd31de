// Stand-in for the vehicle physics package's collider helpers: the solid (non-trigger) colliders under a
// transform, and their gizmos (inert: nothing is drawn).
using System.Linq;
using UnityEngine;

namespace EdyCommonTools
{
    public static class ColliderUtility
    {
        public static Collider[] GetSolidColliders(Transform transform, bool includeInactive = true)
        {
            return transform.GetComponentsInChildren<Collider>(includeInactive).Where(c => !c.isTrigger).ToArray();
        }

        public static void DrawColliderGizmos(Collider[] colliders, Color color, bool intersectionOnly, bool includeTriggers)
        {
        }
    }
}
