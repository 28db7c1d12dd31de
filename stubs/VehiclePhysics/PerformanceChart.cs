// Stand-in for the vehicle physics package's PerformanceChart: a custom chart that sets up data logger channels and records into them.
namespace VehiclePhysics
{
    public abstract class PerformanceChart
    {
        public DataLogger dataLogger = new DataLogger();
        public VehicleBase vehicle;
        public VPVehicleController reference;

        public abstract string Title();
        public abstract void SetupChannels();
        public abstract void RecordData();
    }
}
