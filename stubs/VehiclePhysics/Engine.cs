// Stand-in for the vehicle physics package's Engine block: its specifications.
namespace VehiclePhysics
{
    public class Engine
    {
        public class EngineSpecs
        {
            public float maxPowerRpm;
        }

        public float maxPowerRpm = 6000f;

        public void GetEngineSpecifications(ref EngineSpecs specs, float fuelRatio)
        {
            specs.maxPowerRpm = maxPowerRpm;
        }
    }
}
