using UnityEngine;
namespace TrainingManager
{
    /// <summary>
    /// Base menu entry asset. The product flags decide whether the entry is shown for the
    /// automotive and machinery products.
    /// </summary>
    [System.Serializable]
    public class ScriptableUI : ScriptableObject
    {
        /// <summary>
        /// Asset's name
        /// </summary>
        public string Name;
        /// <summary>
        /// Force the vehicle to collide with road, whatever are their properties associated.
        /// </summary>
        public bool ForceToRoadCollider;
        [SerializeField]
        /// <summary>
        /// Set it up if the asset is visible for automotive product or not.
        /// </summary> 
        [Header("Products")]
        private bool automotive = true;
        [SerializeField]
        /// <summary>
        /// Set it up if the asset is visible for machinery product or not.
        /// </summary> 
        private bool machinery = true;
        /// <summary>
        /// Asset's icon for non focused UI
        /// </summary>
        public Sprite MenuIconNormal;
        /// <summary>
        /// Asset's icon for focused UI
        /// </summary>
        public Sprite MenuIconHover;
        /// <summary>
        /// Asset's GameObject
        /// </summary>
        public GameObject Prefab;
        /// <summary>
        /// Get/Set if the assets is automotive.
        /// </summary>
        public bool Automotive { get => automotive; set => automotive = value; }
        /// <summary>
        /// Get/Set if the assets is machinery.
        /// </summary>
        public bool Machinery { get => machinery; set => machinery = value; }
    }
}
