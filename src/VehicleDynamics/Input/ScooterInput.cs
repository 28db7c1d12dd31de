/*
 * Same module set as the motorcycle input and also derived from BaseInput directly, except that
 * ignition uses a ScooterIgnitionInput.
 */
using Zenject;

namespace VehicleDynamics.Input
{
    public class ScooterInput : BaseInput
    {
        public MotorBikeHandleBarInput steeringWheel;
        public ThresholdAxisInput throttle;
        public ThresholdAxisInput clutch;
        public ScooterIgnitionInput ignition;
        public SimpleGearInput geabox;
        public MotorcycleBrakesInput brakes;
        public LeanInput lean;
        public kickstandInput kickstand;
        public ManeuverInput maneuver;
        public FallOffInput fallOff;
    }
}
