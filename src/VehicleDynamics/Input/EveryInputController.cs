/*
 * Input component that declares one field for each listed input module type, on top of the basic
 * vehicle-dynamics input. It has no logic of its own: BaseInput's reflection-based GetInputModules
 * gathers these fields, keeps the enabled ones, and initializes and updates only those.
 */
using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// Declaring a field here is what makes a module type available. Whether it runs for a given
    /// vehicle depends only on that module's enabled flag at injection time, so unused modules can
    /// stay declared but disabled.
    /// </summary>
    public class EveryInputController : VehicleDynamicsProBasicInput
    {
        public AidsInput aidsInput;
        public AxisInput axisInput;
        public BrakesInput brakesInput;
        public BreakdownInput breakdownInput;
        public ButtonInput buttonInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
        public FallOffInput fallOffInput;
        public GearInput gearInput;
        public kickstandInput kickstandInput;
        public LeanInput leanInput;
        public ManeuverInput maneuverInput;
        public MotorcycleIgnitionInput motorcycleIgnitionInput;
        public SimpleGearInput simpleGearInput;
        public SnowPlowInput snowPlowInput;
        public SpeedControlInput speedControlInput;
        public SteeringWheelInput steeringWheelInput;
        public ThresholdAxisInput thresholdAxisInput;
        public TracksInput tracksInput;
        public TrailerBrakesInput trailerBrakesInput;
        public VehicleKeyInput vehicleKeyInput;
        public WheelLoaderInput wheelLoaderInput;
        public BackhoeLoaderInput backhoeLoaderInput;
        public StabilizersInput stabilizersInput;
        public RabbitTurtleInput rabbitTurtleInput;
        public TwoThrottleModesInput twoThrottleModesInput;
        public ThrotleInput throtleInput;
        public DumperInput dumperInput;
        public ExcavatorBackhoeInput excavatorBackhoeInput;
        public ExcavatorLoaderInput excavatorLoaderInput;
        public RigidFrameHaulerInput rigidFrameHaulerInput;
        public SafetySpeedLimiterInput safetySpeedLimiterInput;
        public AutoSpeedModeInput autoSpeedMode;
        public RigidFrameHaulerBrakesInput rigidFrameHaulerBrakes;
        public HydraulicRpmModeInput hydraulicRpmModeInput;
        public IgnitionBlocketInput ignitionBlocketInput;
        public HeavyLoadModeInput heavyLoadModeInput;
        public ExcavatorPriorityModesInput excavatorPriorityModesInput;
    }
}
