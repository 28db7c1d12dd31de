using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Helpers of the HUD for adding, showing and removing UI objects.
    /// </summary>
    public static class HUDTools
    {
        /// <summary>
        /// A copy of the prefab as the last child of the parent, keeping its local pose.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            var child = Object.Instantiate(prefab, parent.transform, false);
            child.layer = parent.layer;
            return child;
        }

        public static void SetActive(GameObject gameObject, bool state)
        {
            if (gameObject != null && gameObject.activeSelf != state) gameObject.SetActive(state);
        }

        public static void Destroy(GameObject gameObject)
        {
            if (gameObject != null) Object.Destroy(gameObject);
        }

        public static void DestroyChildren(Transform parent)
        {
            for (int i = parent.childCount - 1; i >= 0; i--) Object.Destroy(parent.GetChild(i).gameObject);
        }
    }
}
