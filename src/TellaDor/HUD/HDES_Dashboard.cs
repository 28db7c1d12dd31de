/*
 * Descriptors for dial gauges. The base holds needle, value label and separator template
 * transforms, daytime colour and target flags, and the target, up and down transforms. The
 * speedometer adds nothing, while the tachometer adds a units text and optional green, orange and
 * red circle transforms.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Dashboard : AbstractHComponentDescriptor
    {
        public Transform _needleTransform;

        public Transform _valueLabelTemplateTransform;

        public Transform _separatorsTemplateTransform;

        public bool _changeDaytimeColor;

        public bool _hasTarget;

        public Transform TargetTransform;

        public Transform TargetUpTransform;

        public Transform TargetDownTransform;
    }

    public class HDES_Speedometer : HDES_Dashboard
    {
    }

    public class HDES_Tachometer : HDES_Dashboard
    {
        public Text _unitsText;

        public bool _hasCircles;

        public Transform _circleGTransform;

        public Transform _circleOTransform;

        public Transform _circleRTransform;
    }
}
