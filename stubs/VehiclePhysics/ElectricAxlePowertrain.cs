// Stand-in for the vehicle physics package's ElectricAxlePowertrain: motor, differential, anti-spin and parking lock of one driven axle.
namespace VehiclePhysics
{
    public class ElectricAxlePowertrain
    {
        public enum DifferentialOverride { None, Open, Locked }

        public class ParkingLock
        {
            public float stateVehicleThrottle;
            public float stateVehicleBrake;
            public bool parkModeInput;
            public bool sensorCanEngageParkMode = true;
            public bool sensorCanDisengageParkMode = true;
        }

        public readonly ElectricMotor electricMotor = new ElectricMotor();
        public readonly Differential differential = new Differential();
        public readonly AntiSpin antiSpin = new AntiSpin();
        public readonly ParkingLock parkingLock = new ParkingLock();
        public DifferentialOverride differentialOverride;
        public readonly int leftWheelIndex;
        public readonly int rightWheelIndex;

        public ElectricAxlePowertrain(Wheel[] wheels, int leftWheelIndex, int rightWheelIndex)
        {
            this.leftWheelIndex = leftWheelIndex;
            this.rightWheelIndex = rightWheelIndex;
        }
    }
}
