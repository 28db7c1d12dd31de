// Stand-in for the vehicle physics package's DirectDrive block (an electric motor on an axle): keeps its
// inputs; with no solver it does not turn and gives the torque its input asks for.
namespace VehiclePhysics
{
    public class DirectDrive : Block
    {
        public float maxRpm = float.PositiveInfinity;
        public float maxMotorTorque;
        public float motorInput;
        public float angularVelocity;

        public float torque => motorInput * maxMotorTorque;
    }
}
