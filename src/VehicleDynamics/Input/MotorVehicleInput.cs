/*
 * Declares a motor vehicle's input modules on top of the basic vehicle-dynamics input. Both
 * DoorsInput and DoorsWithRampInput are present, and each runs only if its enabled flag is set.
 */
using Zenject;

namespace VehicleDynamics.Input
{
    public class MotorVehicleInput : VehicleDynamicsProBasicInput
    {
        public SteeringWheelInput steeringWheel;
        public AxisInput throttle;
        public ThrotleInput ThrottleInput;
        public ClutchInput clutch;
        public VehicleKeyInput ignition;
        public BrakesInput brakes;
        public BrakesComponentInput brakesComponent;
        public GearInput gearInput;
        public SpeedControlInput speedControl;
        public AidsInput aidsInput;
        public CargoInput cargoInput;
        public DoorsInput doorsInput;
        public DoorsWithRampInput doorsWithramp;
    }
}
