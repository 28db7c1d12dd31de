/*
 * Declares the machinery input modules on top of the basic vehicle-dynamics input. It has no logic
 * of its own, since BaseInput gathers these fields, keeps the enabled ones and drives them.
 */
using Zenject;

namespace VehicleDynamics.Input
{
    /// <summary>
    /// That script joins all inputs of machinery
    /// </summary>
    public class MachineryInput : VehicleDynamicsProBasicInput, IMachineryInput
    {

        /// <summary>
        /// Two ignition modules are declared here. Which of them runs for a vehicle is decided by
        /// each module's enabled flag at injection time.
        /// </summary>
        public VehicleKeyInput ignitionInput;
        public BeltBlocksIgnitionInput beltBlocksIgnitionInput;
        public WheelLoaderInput wheelLoaderInput;
        public DumperInput dumperInput;
        public TracksInput tracksInput;
        public ExcavatorBackhoeInput excavatorBackhoeInput;
        public ExcavatorLoaderInput excavatorLoaderInput;
        public BackhoeLoaderInput backhoeLoaderInput;
        public StabilizersInput stabilizersInput;
        public RabbitTurtleInput rabbitTurtleInput;
        public TwoThrottleModesInput twoThrottleModesInput;
        public MachineryBrakesInput machineryBrakes;
        public RipperInput ripperInput;
        public MachineryBladeInput machineryBladeInput;
        public RigidFrameHaulerInput rigidFrameHaulerInput;
        public SafetySpeedLimiterInput safetySpeedLimiterInput;
        public AutoSpeedModeInput autoSpeedMode;
        public RigidFrameHaulerBrakesInput rigidFrameHaulerBrakes;
        public HydraulicRpmModeInput hydraulicRpmModeInput;
        public GrillsDryerInput GrillsDryInput;
        public IgnitionBlocketInput ignitionBlocketInput;
        public HeavyLoadModeInput heavyLoadModeInput;
        public ExcavatorPriorityModesInput excavatorPriorityModesInput;
    }
}
