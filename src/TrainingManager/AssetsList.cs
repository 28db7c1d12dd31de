using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager
{
    /// <summary>
    /// Menu category asset. Sublists nest categories recursively, and list holds the leaf items.
    /// </summary>
    [System.Serializable]
    public class AssetsList : ScriptableObject
    {
        /// <summary>
        /// Asset's Icon
        /// </summary>
        public Sprite Icon;
        /// <summary>
        /// Icon shown while the category is hovered.
        /// </summary>
        public Sprite IconHover;
        /// <summary>
        /// Asset's information description
        /// </summary>
        public string Description;
        /// <summary>
        /// List with Sublists
        /// </summary>
        public List<AssetsList> Sublists;
        /// <summary>
        /// List with Scriptable Assets
        /// </summary>
        public List<ScriptableUI> list;
    }
}
