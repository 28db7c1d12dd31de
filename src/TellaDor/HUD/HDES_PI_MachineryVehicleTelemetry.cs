/*
 * Holds every UI reference the instructor screen needs to show one machine's telemetry: common
 * lamps, RPM and speed sliders with their Texts, load and unload texts, and five machine sections.
 * Each section is an Indicators class with an Available bool and one View class that has its own
 * Available bool, so every machine carries two flags, both false by default. Views pair moving
 * Images with Min and Max floats set in the inspector; no code here reads or checks them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's telemetry overview of the student's machine: the common lamps, sliders and
    /// cargo texts, and one machine panel with its animated views, of which the first marked
    /// Available is shown.
    /// </summary>
    public class HDES_PI_MachineryVehicleTelemetry : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Holds two tool sets in one view: the WL-prefixed boom and bucket, and the BL-prefixed
        /// boom, stick and bucket, each Image with its own rotation range. WLDumpAngle and
        /// BLBucketAngle are single floats beside their angle Texts, with no Min or Max partner.
        /// </summary>
        [Serializable]
        public class BackhoeLoaderView
        {
            public bool Available;
            public Image WLBoomImage;
            public float WLBoomRotationMinValue;
            public float WLBoomRotationMaxValue;
            public Image WLBucketImage;
            public float WLBucketRotationMinValue;
            public float WLBucketRotationMaxValue;
            public Image BLBoomImage;
            public float BLBoomRotationMinValue;
            public float BLBoomRotationMaxValue;
            public Image BLStickImage;
            public float BLStickRotationMinValue;
            public float BLStickRotationMaxValue;
            public Image BLBucketImage;
            public float BLBucketRotationMinValue;
            public float BLBucketRotationMaxValue;
            public float WLDumpAngle;
            public Text WLBucketAngleText;
            public float BLBucketAngle;
            public Text BLBucketAngleText;
        }

        /// <summary>
        /// Adds the WheelLoaderModeImage and BackhoeModeImage lamps next to the view. This
        /// Available and backhoeLoaderView.Available are separate flags.
        /// </summary>
        [Serializable]
        public class BackhoeLoaderIndicators
        {
            public bool Available;
            public Image WheelLoaderModeImage;
            public Image BackhoeModeImage;
            public BackhoeLoaderView backhoeLoaderView;
        }

        /// <summary>
        /// The excavator's views: top-view swing, side-view boom, arm and bucket, and the bucket
        /// height and reach indicators with their calibration.
        /// </summary>
        [Serializable]
        public class ExcavatorBackhoeView
        {
            public bool Available;
            public Text RotationDegreesValueText;
            public Image HighViewRotationImage;
            public Image BoomImage;
            public float BoomRotationMinValue;
            public float BoomRotationMaxValue;
            public Image ArmImage;
            public float ArmRotationMinValue;
            public float ArmRotationMaxValue;
            public Image RearBucketImage;
            public float BucketRotationMinValue;
            public float BucketRotationMaxValue;
            /// <summary>
            /// BucketRotationAngle is a single float stored with BucketAngleText, apart from the
            /// bucket's Min and Max range.
            /// </summary>
            public float BucketRotationAngle;
            public Text BucketAngleText;
            /// <summary>
            /// The two point references are Transforms, so their positions come from the scene at
            /// runtime, while every Min, Max and InSpecifications value below is a fixed inspector
            /// float. Only the highest point has its own Min and Max; BucketLowestPointIndicator
            /// has none.
            /// </summary>
            public Transform BucketHighestPointReference;
            public Transform BucketLowestPointReference;
            public Image BucketHighestPointIndicator;
            public Image BucketLowestPointIndicator;
            public Image LengthIndicator;
            public float BucketHighestPointMinValue;
            public float BucketHighestPointMaxValue;
            public float BucketLowestHeightInSpecifications;
            public float BucketHighestHeightInSpecifications;
            public Text BucketHighestPointValueText;
            public Text BucketLowestPointValueText;
            /// <summary>
            /// Reach uses its own pair, LengthMinValue and LengthMaxValue, plus
            /// MaxArmLenghtInSpecifications, grouped with LengthIndicator and LengthValueText.
            /// </summary>
            public float LengthMinValue;
            public float LengthMaxValue;
            public float MaxArmLenghtInSpecifications;
            public Text LengthValueText;
        }

        /// <summary>
        /// Holds the five mode lamps itself. The excavatorBackhoeView beside them has an Available
        /// flag separate from this one.
        /// </summary>
        [Serializable]
        public class MachineryExcavatorIndicators
        {
            public bool Available;
            public Image IdleModeImage;
            public Image EcoModeImage;
            public Image LowSwingVelocityImage;
            public Image BoomPriorityImage;
            public Image SwingPriorityImage;
            public ExcavatorBackhoeView excavatorBackhoeView;
        }

        /// <summary>
        /// Four Images, each with a rotation range. The range stored after BladeImage is named
        /// BucketRotationMinValue and BucketRotationMaxValue.
        /// </summary>
        [Serializable]
        public class BulldozerView
        {
            public bool Available;
            public Image BoomArmImage;
            public float BoomRotationMinValue;
            public float BoomRotationMaxValue;
            public Image BladeImage;
            public float BucketRotationMinValue;
            public float BucketRotationMaxValue;
            public Image RipperLiftImage;
            public float RipperLiftRotationMinValue;
            public float RipperLiftRotationMaxValue;
            public Image RipperTiltImage;
            public float RipperTiltRotationMinValue;
            public float RipperTiltRotationMaxValue;
        }

        [Serializable]
        public class BulldozerIndicators
        {
            public bool Available;
            public BulldozerView bulldozerView;
        }

        /// <summary>
        /// rackBackAngle and maxDumpAngle are single floats stored beside the boom and bucket
        /// ranges; they are not Min and Max pairs.
        /// </summary>
        [Serializable]
        public class WheelLoaderView
        {
            public bool Available;
            public Image BoomImage;
            public float BoomRotationMinValue;
            public float BoomRotationMaxValue;
            public Image BucketImage;
            public float BucketRotationMinValue;
            public float BucketRotationMaxValue;
            public float rackBackAngle;
            public float maxDumpAngle;
            public Text bucketAngleText;
        }

        [Serializable]
        public class WheelLoaderIndicators
        {
            public bool Available;
            public WheelLoaderView wheelLoaderView;
        }

        /// <summary>
        /// Left and right wheel Images share one range, WheelRotationMin to WheelRotationMax. The
        /// moldboard side shift is a position range, and the circle range goes with a Transform
        /// pivot instead of an Image. RipperImage has a position range, while RipperArm1Image and
        /// RipperArm2Image share one rotation range.
        /// </summary>
        [Serializable]
        public class MotograderView
        {
            public bool Available;
            public Image LeftWheelImage;
            public Image RightWheelImage;
            public float WheelRotationMin;
            public float WheelRotationMax;
            public Image ArticulationImage;
            public float ArticulationRotationMin;
            public float ArticulationRotationMax;
            public Image DrawbarShiftImage;
            public float DrawbarShiftRotationMin;
            public float DrawbarShiftRotationMax;
            public Image MoldboardTopImage;
            public float MoldboardSideShiftPositionMin;
            public float MoldboardSideShiftPositionMax;
            public Transform CircleRotationPivot;
            public float CircleRotationMin;
            public float CircleRotationMax;
            public Image MoldboardTipRotationImage;
            public float MoldboardTipRotationMin;
            public float MoldboardTipRotationMax;
            public Image RipperImage;
            public float RipperPositionMinValue;
            public float RipperPositionMaxValue;
            public Image RipperArm1Image;
            public Image RipperArm2Image;
            public float RipperRotationMinValue;
            public float RipperRotationMaxValue;
        }

        [Serializable]
        public class MotograderIndicators
        {
            public bool Available;
            public MotograderView motograderView;
        }

        /// <summary>
        /// Common elements for every machine. RootCanvas is a CanvasGroup, whose alpha and
        /// interactable settings reach every child of its GameObject.
        /// </summary>
        public CanvasGroup RootCanvas;
        public Image BeltImage;
        public Image TurtleModeImage;
        public Image RabbitImage;
        public Image WorkLightsBackImage;
        public Image WorkLightsFrontImage;
        public Image LowBeamImage;
        public Image HighBeamImage;
        public Image EmergencyLightsImage;
        public Image RotaryLightsImage;
        public Image FloatingDumpImage;
        public Image BucketLockedImage;
        public Image InputsBlockedImage;
        public Image SwingBlockedImage;
        public Image AguilonModeImage;
        /// <summary>
        /// A Slider does not write its value into a Text, so each slider and its value Text are two
        /// references that are set separately.
        /// </summary>
        public Slider RPMSlider;
        public Text RPMValueText;
        public Slider SpeedSlider;
        public Text SpeedValueText;
        public Text LoadValueText;
        public Text UnloadValueText;

        /// <summary>
        /// None of the five section fields has an initializer, so each is null until set in code or
        /// filled in by serialization.
        /// </summary>
        public BackhoeLoaderIndicators BackhoeLoaderPanel;
        public MachineryExcavatorIndicators MachineryExcavatorPanel;
        public BulldozerIndicators BulldozerPanel;
        public WheelLoaderIndicators WheelLoaderPanel;
        public MotograderIndicators MotograderPanel;
    }
}
