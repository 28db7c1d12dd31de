using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Base of the passive descriptors placed on screen prefabs: they only hold the inspector
    /// references that the components built for them read.
    /// </summary>
    public abstract class AbstractHComponentDescriptor : MonoBehaviour, IHComponentDescriptor
    {
        public RectTransform RootPanel;
        public CategoryComponentInfo CategoryComponent;

        [Serializable]
        public class CategoryComponentInfo
        {
            public Button CategoryButton;
            public GameObject[] CategoryOptions;
            public Image OpeningSprite;
        }

        /// <summary>
        /// A dial needle: the pivot turned between the rotations of the scale's ends.
        /// </summary>
        [Serializable]
        public class Needle
        {
            public Transform Pivot;
            public float MinValue;
            public float MaxValue;
            public float MinValueRotation;
            public float MaxValueRotation;
        }

        [Serializable]
        public class ImagesArray
        {
            public Image[] totalImages;
        }
    }
}
