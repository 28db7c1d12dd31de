// Stand-in for the minimap package's map: its camera, the UI it draws on, and the items that it
// shows over the map, each an icon under the UI root following its target. The map's rendering
// is inert; once set up, it logs its items and when it is shown or hidden.
using System.Collections.Generic;
using UnityEngine;

namespace minimap
{
    public class LogicMinimap : MonoBehaviour
    {
        public Camera MinimapCamera;
        public RectTransform MMUIRoot;
        public Canvas MapCanvas;
        public MinimapDragArea DragArea;

        private bool initialized;
        private readonly List<KeyValuePair<bl_MMItemInfo, RectTransform>> items = new List<KeyValuePair<bl_MMItemInfo, RectTransform>>();

        public void Init()
        {
            initialized = true;
            Debug.Log("[Minimap] map at (" + transform.position.x + ", " + transform.position.z + ") on " + MMUIRoot.name);
        }

        public void CreateNewItem(bl_MMItemInfo item)
        {
            var icon = new GameObject(item.Target.name + " icon").AddComponent<RectTransform>();
            icon.SetParent(MMUIRoot, false);
            items.Add(new KeyValuePair<bl_MMItemInfo, RectTransform>(item, icon));
            Debug.Log("[Minimap] item following " + item.Target.name);
        }

        /// <summary>
        /// Each icon sits at its target's ground position from the map's centre.
        /// </summary>
        private void LateUpdate()
        {
            foreach (var item in items)
                if (item.Key.Target != null)
                    item.Value.anchoredPosition = new Vector2(item.Key.Target.position.x - transform.position.x, item.Key.Target.position.z - transform.position.z);
        }

        private void OnEnable()
        {
            if (initialized) Debug.Log("[Minimap] shown");
        }

        private void OnDisable()
        {
            if (initialized) Debug.Log("[Minimap] hidden");
        }
    }
}
