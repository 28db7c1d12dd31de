using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A point of a route: where it is and, for a point the route creator put on the traffic
    /// network, the lane and the lane's point it lies on (-1 for none).
    /// </summary>
    [System.Serializable]
    public class RoutePoint
    {
        [XmlElement("position")]
        public Vector3 position;
        [XmlAttribute("lane")]
        public int laneId = -1;
        [XmlAttribute("point")]
        public int pointId = -1;
    }
}
