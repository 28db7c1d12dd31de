namespace TellaDor.Services
{
    /// <summary>
    /// What the traffic reports of a vehicle around the user: its type, speed and size.
    /// </summary>
    public class TrafficVehicleData
    {
        public TSLaneInfo.VehicleType VehicleType { get; private set; }
        public float Speed { get; private set; }
        public float Depth { get; private set; }
        public float Height { get; private set; }

        public TrafficVehicleData(TSLaneInfo.VehicleType vehicleType, float speed, float depth, float height)
        {
            VehicleType = vehicleType;
            Speed = speed;
            Depth = depth;
            Height = height;
        }
    }
}
