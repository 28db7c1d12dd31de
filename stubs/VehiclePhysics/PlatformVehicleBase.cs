// Stand-in for the vehicle physics package's PlatformVehicleBase: a vehicle whose wheels are set up per axle from tyre, steering and brake blocks.
namespace VehiclePhysics
{
    public abstract class PlatformVehicleBase : VehicleBase
    {
        public int axleCount = 2;
        public Wheel[] wheels = new Wheel[0];

        protected TireFriction[] wheelTireFriction = new TireFriction[0];

        protected virtual void OnDeserialized() { }

        protected void InitializeAxles(TireFriction tireFriction, Steering steering, Brakes brakes)
        {
            wheels = new Wheel[axleCount * 2];
            wheelState = new WheelState[wheels.Length];
            wheelTireFriction = new TireFriction[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                wheels[i] = new Wheel();
                wheelState[i] = new WheelState();
                wheelTireFriction[i] = tireFriction;
            }
        }
    }
}
