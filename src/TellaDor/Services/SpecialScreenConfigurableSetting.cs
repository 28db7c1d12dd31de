using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The product's special screens: the prefab that draws each one.
    /// </summary>
    [CreateAssetMenu(fileName = "SpecialScreenConfigurableSetting.asset", menuName = "Settings/SpecialScreen Setting")]
    public class SpecialScreenConfigurableSetting : ScriptableObject
    {
        [Serializable]
        public class Screen
        {
            public SpecialScreenID id;
            public GameObject prefab;
        }

        public List<Screen> screens = new List<Screen>();

        /// <summary>
        /// Null when the product has no screen of that id.
        /// </summary>
        public GameObject GetPrefab(SpecialScreenID id)
        {
            return screens.Find(screen => screen.id == id)?.prefab;
        }
    }
}
