// Stand-in for the vehicle physics package's Engine block: its specifications and fuel supply (the controller stand-in stops the engine without fuel).
namespace VehiclePhysics
{
    public class Engine
    {
        public class EngineSpecs
        {
            public float maxPowerRpm;
        }

        public float maxPowerRpm = 6000f;
        public float fuelRatio = 1f;
        public bool fuelFlowBlocked;

        public void GetEngineSpecifications(ref EngineSpecs specs, float fuelRatio)
        {
            specs.maxPowerRpm = maxPowerRpm;
        }
    }
}
