/*
 * Holds the navigation arrow's RectTransform, Background image, distance Text and an AngleOffset
 * float that defaults to zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_IG_NavigationSystem : AbstractHComponentDescriptor
    {
        public RectTransform arrowSpriteRectTransform;
        public Image Background;
        public Text distanceText;
        public float AngleOffset;
    }
}
