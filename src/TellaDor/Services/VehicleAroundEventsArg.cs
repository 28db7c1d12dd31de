namespace TellaDor.Services
{
    /// <summary>
    /// A traffic vehicle found around the user: its data, its distance along the lane and the
    /// point it stands on.
    /// </summary>
    public class VehicleAroundEventsArg
    {
        public TrafficVehicleData TrafficVehicleData { get; private set; }
        public float Distance { get; private set; }
        public TSPoints Point { get; private set; }
        public bool IsEmergencyCar { get; set; }

        public VehicleAroundEventsArg(TrafficVehicleData trafficVehicleData, float distance, TSPoints point)
        {
            TrafficVehicleData = trafficVehicleData;
            Distance = distance;
            Point = point;
        }
    }
}
