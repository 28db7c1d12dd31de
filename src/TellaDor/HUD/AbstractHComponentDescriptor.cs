/*
 * Groups inspector references for common gauges in nested serializable classes: dial needles,
 * digit sets, gear indicators, percent and cargo readouts, and unit texts. No member computes
 * anything, and subclasses add their own fields beside RootPanel and CategoryComponent.
 */
using System;
using TMPro;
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
        /// <summary>
        /// StartHud's Category sets this to a RectTransform on the category's own object.
        /// </summary>
        public RectTransform RootPanel;
        /// <summary>
        /// A category button, its option objects and an opening sprite, grouped for one category.
        /// </summary>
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
        /// <summary>
        /// LED digits: one image per figure (0-9) for each place.
        /// </summary>
        [Serializable]
        public class LedKilometer
        {
            public Image KilometerUnit;
            public Image[] NumbersUnit;
            public Image[] NumbersTen;
            public Image[] NumbersHundred;
        }

        [Serializable]
        public class LedBikeKilometer
        {
            public Image[] NumbersUnit;
            public Image[] NumbersTen;
            public Image[] NumbersHundred;
            public Image[] NumbersUnitThousand;
            public RectTransform UnitSlider;
            public RectTransform TenSlider;
            public RectTransform HundredSlider;
        }

        [Serializable]
        public class LedExtendedBikeKilometer
        {
            public Image[] NumbersUnit;
            public Image[] NumbersTen;
            public Image[] NumbersHundred;
            public Image[] NumbersUnitThousand;
            public Image[] NumbersTenThousand;
            public Image[] NumbersHundredThousand;
            public RectTransform UnitSlider;
            public RectTransform TenSlider;
            public RectTransform HundredSlider;
        }

        [Serializable]
        public class LedGearText
        {
            public Text Gear;
            public Image LongGearArrow;
            public Image ShortGearArrow;
        }

        [Serializable]
        public class LedGearTMPText
        {
            public TMP_Text Gear;
            public Image LongGearArrow;
            public Image ShortGearArrow;
        }

        [Serializable]
        public class Percent
        {
            public Text[] NumbersUnit;
            public Text[] NumbersTen;
            public Text[] NumbersHundred;
        }

        [Serializable]
        public class TonsCargo
        {
            public Text[] NumbersUnit;
            public Text[] NumbersTen;
            public Text[] NumbersHundred;
            public Text[] NumbersUnitThousand;
        }

        [Serializable]
        public class UnitsDisplay
        {
            public TMP_Text UnitsText;
            public TMP_Text ValueText;
        }
    }
}
