using System.Collections.Generic;

namespace RouteCreator
{
    /// <summary>
    /// What a route is, apart from its points: its name, what its entities do at its end (loop type
    /// 0 disappear, 1 stay, 2 start again with a new one), how many run it (0 one, else one after
    /// another) and how often, their speed in km/h, and the traffic vehicles (ids of
    /// VehicleFactory.TrafficVehicleInfo.Id) that a traffic route picks from.
    /// </summary>
    [System.Serializable]
    public class RouteInfo
    {
        public string name;
        public int loopType;
        public int amount;
        public float frecuency;
        public float speed;
        public List<int> vehicleType = new List<int>();
    }
}
