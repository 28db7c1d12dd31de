// Stand-in for the vehicle physics package's collider helpers: the solid (non-trigger) colliders under a transform.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EdyCommonTools
{
    public static class ColliderUtility
    {
        public static List<Collider> GetSolidColliders(Transform transform, bool includeInactive = true)
        {
            return transform.GetComponentsInChildren<Collider>(includeInactive).Where(c => !c.isTrigger).ToList();
        }
    }
}
