/*
 * Holds every UI reference for the instructor's vehicle telemetry screen: global gear, beam,
 * blinker and consumption elements, then ten panel fields, one per vehicle kind. Four small shared
 * classes, MainIndicators, MainMSIndicators, MainSliders and OnboardTechnologies, are reused
 * inside the panel classes, and each panel holds its own instance of them. Every panel has an
 * Available bool that defaults to false, and ExcavatorIndicators also holds two views with their
 * own Available flags. The nested classes hold only references and inspector floats, with no
 * logic.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The instructor's telemetry overview of the student's vehicle: the common lamps, gear and
    /// consumption panels, and one panel per vehicle kind, of which the first marked Available is
    /// shown.
    /// </summary>
    public class HDES_PI_VehicleTelemetry : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Six lamps reused by the car, truck, bus, snowplow, pickup and LogSim panels. Each use is
        /// a separate instance with its own Image references.
        /// </summary>
        [Serializable]
        public class MainIndicators
        {
            public Image WarningImage;
            public Image PositionBeamImage;
            public Image FrontFogImage;
            public Image BeltImage;
            public Image BrakeImage;
            public Image WiperImage;
        }

        /// <summary>
        /// A subset of MainIndicators without PositionBeamImage and FrontFogImage, used only by
        /// MineSimIndicators.
        /// </summary>
        [Serializable]
        public class MainMSIndicators
        {
            public Image WarningImage;
            public Image BeltImage;
            public Image BrakeImage;
            public Image WiperImage;
        }

        /// <summary>
        /// Three Slider and Text pairs. A Slider does not write into a Text, so each pair is two
        /// references that are set separately. The car, truck, bus, motorbike, MineSim and LogSim
        /// panels use this class; the snowplow and pickup panels have none.
        /// </summary>
        [Serializable]
        public class MainSliders
        {
            public Slider DegreeRotationSlider;
            public Text DegreeRotationText;
            public Slider RPMSlider;
            public Text RPMValueText;
            public Slider SpeedSlider;
            public Text SpeedValueText;
        }

        /// <summary>
        /// ESP and ASR each have a plain Image and a Running Image, while ABS has only one. Shared
        /// by the car, truck, bus, snowplow, motorbike and pickup panels.
        /// </summary>
        [Serializable]
        public class OnboardTechnologies
        {
            public Image ESPImage;
            public Image ESPRunningImage;
            public Image ABSImage;
            public Image ASRImage;
            public Image ASRRunningImage;
        }

        /// <summary>
        /// HasPickupFunctions is a second bool besides Available, and both default to false.
        /// </summary>
        [Serializable]
        public class CarIndicators
        {
            public bool Available;
            public bool HasPickupFunctions;
            public MainIndicators BasicIndicatorsImages;
            public OnboardTechnologies OnboardTechnologiesImages;
            public MainSliders BasicSliders;
        }

        /// <summary>
        /// Uses the same three shared groups as the car panel, plus two images and a RetarderText.
        /// The bus panel below has the same layout.
        /// </summary>
        [Serializable]
        public class TruckIndicators
        {
            public bool Available;
            public Image OpenningBoxImage;
            public Image DifferentialLockImage;
            public Text RetarderText;
            public MainIndicators BasicIndicatorsImages;
            public OnboardTechnologies OnboardTechnologiesImages;
            public MainSliders BasicSliders;
        }

        [Serializable]
        public class BusIndicators
        {
            public bool Available;
            public Image DoorImage;
            public Image RampImage;
            public Text RetarderText;
            public MainIndicators BasicIndicatorsImages;
            public OnboardTechnologies OnboardTechnologiesImages;
            public MainSliders BasicSliders;
        }

        /// <summary>
        /// Has no MainSliders; all its sliders are its own fields. TurningShovel2Slider is the only
        /// one without a paired Text.
        /// </summary>
        [Serializable]
        public class SnowplowIndicators
        {
            public bool Available;
            public MainIndicators BasicIndicatorsImages;
            public OnboardTechnologies OnboardTechnologiesImages;
            public Image BeaconLightImage;
            public Image FloatingModeImage;
            public Image SpreaderSystemImage;
            public Text RetarderText;
            public Slider ShovelHeightSlider;
            public Text ShovelHeightText;
            public Slider TurningShovel1Slider;
            public Text TurningShovel1Text;
            public Slider TurningShovel2Slider;
            public Slider SaltSpreaderSlider;
            public Text SaltSpreaderText;
        }

        /// <summary>
        /// Has OnboardTechnologies and MainSliders but no MainIndicators; its three lamps are
        /// fields of its own.
        /// </summary>
        [Serializable]
        public class MotorbikeIndicators
        {
            public bool Available;
            public Image MotorFailureImage;
            public Image NeutralImage;
            public Image NoFuelImage;
            public OnboardTechnologies OnboardTechnologiesImages;
            public MainSliders BasicSliders;
        }

        /// <summary>
        /// Has no MainSliders. Instead it holds its own RPMSlider and the Rolling and Pitching
        /// sliders, each with a value Text.
        /// </summary>
        [Serializable]
        public class PickupIndicators
        {
            public bool Available;
            public MainIndicators BasicIndicatorsImages;
            public OnboardTechnologies OnboardTechnologiesImages;
            public Image DifferentialBlock;
            public Image FourH;
            public Image FourL;
            public Image TwoH;
            public Image RotaryLight;
            public Slider RPMSlider;
            public Text RPMValueText;
            public Slider Rolling;
            public Text RollingValueText;
            public Slider Pitching;
            public Text PitchingValueText;
        }

        /// <summary>
        /// Uses the reduced MainMSIndicators and has no OnboardTechnologies.
        /// </summary>
        [Serializable]
        public class MineSimIndicators
        {
            public bool Available;
            public Text RetarderText;
            public MainMSIndicators BasicIndicatorsImages;
            public MainSliders BasicSliders;
        }

        /// <summary>
        /// The loading shovel's views: top-view swing, side-view boom, arm and buckets, and the
        /// bucket height and reach indicators with their calibration.
        /// </summary>
        [Serializable]
        public class LoadingShovelView
        {
            public bool Available;
            public Text RotationDegreesValueText;
            public Image HighViewRotationImage;
            /// <summary>
            /// PlumeImage is the only Image next to the BoomRotationMinValue and
            /// BoomRotationMaxValue range.
            /// </summary>
            public Image PlumeImage;
            public float BoomRotationMinValue;
            public float BoomRotationMaxValue;
            public Image ArmImage;
            public float ArmRotationMinValue;
            public float ArmRotationMaxValue;
            public Image RearBucketImage;
            /// <summary>
            /// Here the rear bucket range is named RearBucketRotationMinValue and
            /// RearBucketRotationMaxValue, while BackhoeView names its range BucketRotationMinValue
            /// and BucketRotationMaxValue. Code cannot read both views by the same field names.
            /// </summary>
            public float RearBucketRotationMinValue;
            public float RearBucketRotationMaxValue;
            public Image FrontBucketImage;
            public Text BucketOpeningValueText;
            public float BucketOpeningMinValue;
            public float BucketOpeningMaxValue;
            /// <summary>
            /// The reference points are Transforms whose positions come from the scene, while the
            /// Min, Max and InSpecifications values are fixed inspector floats.
            /// BucketLowestPointIndicator has no range pair of its own.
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
            public float LengthMinValue;
            public float LengthMaxValue;
            public float MaxArmLenghtInSpecifications;
            public Text LengthValueText;
        }

        /// <summary>
        /// The backhoe excavator's views: as the loading shovel's, without the front bucket.
        /// </summary>
        [Serializable]
        public class BackhoeView
        {
            public bool Available;
            public Text RotationDegreesValueText;
            public Image HighViewRotationImage;
            public Image PlumeImage;
            public float BoomRotationMinValue;
            public float BoomRotationMaxValue;
            public Image ArmImage;
            public float ArmRotationMinValue;
            public float ArmRotationMaxValue;
            public Image RearBucketImage;
            public float BucketRotationMinValue;
            public float BucketRotationMaxValue;
            /// <summary>
            /// As in LoadingShovelView, the two points are live Transforms and only the highest
            /// point has a Min and Max pair.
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
            public float LengthMinValue;
            public float LengthMaxValue;
            public float MaxArmLenghtInSpecifications;
            public Text LengthValueText;
        }

        /// <summary>
        /// Holds lamps, its own RPM and speed sliders instead of MainSliders, and two views,
        /// loadingShovel and backhoe, each with an Available flag separate from this panel's.
        /// </summary>
        [Serializable]
        public class ExcavatorIndicators
        {
            public bool Available;
            public Image BeltImage;
            public Image RabbitImage;
            public Image TurtleModeImage;
            public Image WorkLightsImage;
            public Image OverRunImage;
            public Image HeavyLoadImage;
            public Image PowerModePImage;
            public Image PowerModeEImage;
            public Image PowerModeHPImage;
            public Image AguilonImage;
            public Image Priority1Image;
            public Image Priority2Image;
            public Image Priority3Image;
            public Slider RPMSlider;
            public Text RPMValueText;
            public Slider SpeedSlider;
            public Text SpeedValueText;
            public Text LoadValueText;
            public Text UnloadValueText;
            public LoadingShovelView loadingShovel;
            public BackhoeView backhoe;
        }

        /// <summary>
        /// The bucket height range of one dumper, by the exercise's VEHICLE_TYPE value.
        /// </summary>
        [Serializable]
        public class VehicleSpecifications
        {
            /// <summary>
            /// userVehicleId is a plain string. Nothing in this class keeps it unique across
            /// DumperSpecifications or orders the Min and Max values.
            /// </summary>
            public string userVehicleId;
            public float BucketHeightMinValue;
            public float BucketHeightMaxValue;
        }

        /// <summary>
        /// Holds its own sliders and lamps instead of the shared groups. There are two height
        /// ranges: BucketHeightNormalizedMinValue and BucketHeightNormalizedMaxValue here, and the
        /// BucketHeightMinValue and BucketHeightMaxValue pair in each DumperSpecifications entry.
        /// </summary>
        [Serializable]
        public class DumperIndicators
        {
            public bool Available;
            public Image BucketUpImage;
            public Image BeltImage;
            public Image ParkingBrakeImage;
            public Image LoadingBrakeImage;
            public Image GrillDryerImage;
            public Image SpeedLimitImage;
            public Image AutoRetarderImage;
            public Image CruiseSpeedImage;
            public Image WorkLightsImage;
            public Image WarningImage;
            public Slider RPMSlider;
            public Text RPMValueText;
            public Slider SpeedSlider;
            public Text SpeedValueText;
            public Text LoadValueText;
            public Text UnloadValueText;
            /// <summary>
            /// The side view has a rotation range, while BucketFront has none.
            /// BucketHighestPointReference is a live Transform next to its indicator Image.
            /// </summary>
            public Image BucketSideView;
            public float BucketRotationMinValue;
            public float BucketRotationMaxValue;
            public Text BucketRotationValueText;
            public Text BucketMaxHeightIndicatorValueText;
            public Transform BucketHighestPointReference;
            public Image BucketHighestPointIndicator;
            public Image BucketFront;
            public float BucketHeightNormalizedMinValue;
            public float BucketHeightNormalizedMaxValue;
            public Text BucketHeightIndicatorValueText;
            /// <summary>
            /// A serialized array that may be empty; its entries keep their inspector order.
            /// </summary>
            public VehicleSpecifications[] DumperSpecifications;
        }

        /// <summary>
        /// The forklift's fork views: texts, images, and the telemetry and image ranges each image
        /// is moved between.
        /// </summary>
        [Serializable]
        public class ForkElements
        {
            public Text ForkLiftText;
            public Text ForkTiltText;
            public Text SideShiftText;
            public Text SideViewForwardShiftText;
            public Text TopViewForwardShiftText;
            public Text LoadsMovedText;
            public Image ForkLiftImage;
            public Image ForkTiltImage;
            public Image ForktiltDegreesImage;
            public Image ForkSideShiftImage;
            public Image SideViewForwardshiftImage;
            public Image TopViewForwardshiftImage;
            public Image MastImage;
            /// <summary>
            /// Each fork motion has a telemetry range and an image range. Tilt, lift and side shift
            /// have one of each. Forward shift has one telemetry range and two image ranges, Side
            /// and Top, matching its two Texts and two Images.
            /// </summary>
            public float MinForkTiltValue;
            public float MaxForkTiltValue;
            public float MinImageForkTiltValue;
            public float MaxImageForkTiltValue;
            public float MinForkLiftValue;
            public float MaxForkLiftValue;
            public float MinImageForkLiftValue;
            public float MaxImageForkLiftValue;
            public float MinForkSideShiftValue;
            public float MaxForkSideShiftValue;
            public float MinImageForkSideShiftValue;
            public float MaxImageForkSideShiftValue;
            public float MinForkForwardShiftValue;
            public float MaxForkForwardShiftValue;
            public float MinSideImageForkForwardShifttValue;
            public float MaxSideImageForkForwardShiftValue;
            public float MinTopImageForkForwardShifttValue;
            public float MaxTopImageForkForwardShiftValue;
            /// <summary>
            /// MinMastFillAmount is a single bound with no Max partner, grouped with MastImage.
            /// </summary>
            public float MinMastFillAmount;
        }

        /// <summary>
        /// Combines ForkElements with the shared MainIndicators and MainSliders. The wheel angle
        /// has a Text and an Image but no range, and Mode180Image and Mode360Image are separate
        /// lamps.
        /// </summary>
        [Serializable]
        public class LogSimIndicators
        {
            public bool Available;
            public ForkElements ForkElements;
            public MainIndicators MainIndicators;
            public MainSliders MainSliders;
            public Text MotionWheelAngle;
            public Image MotionWheelImage;
            public Image RotaryLightImage;
            public Image TurtleModeImage;
            public Image FrontWorkLights;
            public Image BackWorkLights;
            public Image DeadManImage;
            public Image Mode180Image;
            public Image Mode360Image;
        }

        /// <summary>
        /// Global elements used whatever panel is active. RootCanvas is a CanvasGroup, so its alpha
        /// and interactable settings reach every child of its GameObject.
        /// </summary>
        public CanvasGroup RootCanvas;
        public Text GearText;
        public Image DippedBeamImage;
        public Image MainBeamImage;
        public Image LeftBlinkerImage;
        public Image RightBlinkerImage;
        /// <summary>
        /// Each consumption unit has a Toggle and a panel GameObject. No ToggleGroup is referenced
        /// here, and nothing in this class links a toggle to its panel.
        /// </summary>
        public Toggle ConsumptionInLetersPerHundredToggle;
        public Toggle ConsumptionInKmPerLeterToggle;
        public GameObject ConsumptionInLetersPerHundredPanel;
        public GameObject ConsumptionInKmPerLeterPanel;

        /// <summary>
        /// None of the ten panel fields has an initializer, so each is null until set in code or
        /// filled in by serialization.
        /// </summary>
        public CarIndicators CarPanel;
        public TruckIndicators TruckPanel;
        public BusIndicators BusPanel;
        public SnowplowIndicators SnowplowPanel;
        public MotorbikeIndicators MotorbikePanel;
        public PickupIndicators PickupPanel;
        public MineSimIndicators MineSimPanel;
        public ExcavatorIndicators MaqSimExcavatorPanel;
        public DumperIndicators MaqSimDumperPanel;
        public LogSimIndicators LogSimPanel;
    }
}
