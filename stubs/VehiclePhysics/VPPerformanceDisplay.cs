// Stand-in for the vehicle physics package's VPPerformanceDisplay: no drawing; it sets the custom chart up on the vehicle and has it record each physics step.
namespace VehiclePhysics
{
    public class VPPerformanceDisplay : VehicleBehaviour
    {
        public PerformanceChart customChart;

        private PerformanceChart activeChart;

        public override void FixedUpdateVehicle()
        {
            if (customChart == null) return;
            if (activeChart != customChart)
            {
                activeChart = customChart;
                customChart.vehicle = vehicle;
                customChart.reference = vehicle as VPVehicleController;
                customChart.SetupChannels();
            }
            customChart.RecordData();
        }
    }
}
