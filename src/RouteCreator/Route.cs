using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A route of the exercise, as the route creator draws it and its edit panel shows it: the
    /// user vehicle's route or a traffic route. It holds its points and its info (how many
    /// entities run it and how often, their speed, what they do at its end).
    /// </summary>
    [System.Serializable]
    public class Route : IRouteEditor
    {
        /// <summary>
        /// The routes the route belongs to; a traffic route leaves them when deleted.
        /// </summary>
        [XmlIgnore]
        public TellaDor.Services.TrainingManager.Routes Owner { get; set; }

        [XmlIgnore]
        public RouteInfo info = new RouteInfo();

        [XmlAttribute("name")]
        public string Name { get => info.name; set => info.name = value; }
        [XmlAttribute("loopType")]
        public int LoopType { get => info.loopType; set => info.loopType = value; }
        [XmlAttribute("amount")]
        public int Amount { get => info.amount; set => info.amount = value; }
        [XmlAttribute("frecuency")]
        public float Frecuency { get => info.frecuency; set => info.frecuency = value; }
        [XmlAttribute("speed")]
        public float Speed { get => info.speed; set => info.speed = value; }
        [XmlArray("vehicleTypes"), XmlArrayItem("vehicleType")]
        public List<int> VehicleTypes { get => info.vehicleType; set => info.vehicleType = value; }

        [XmlArray("points"), XmlArrayItem("point")]
        public List<RoutePoint> Points { get; set; } = new List<RoutePoint>();

        public bool HasPoints => Points.Count > 0;

        public RoutePoint this[int index] => Points[index];

        /// <summary>
        /// How far the position is from the route's line on the ground (heights left out), the
        /// line's nearest point to it and the index of the point that begins the segment it lies on.
        /// </summary>
        public float DistanceTo(Vector3 position, out Vector3 nearest, out int segment)
        {
            position.y = 0f;
            nearest = Points[0].position;
            segment = 0;
            float best = Vector3.Distance(position, Flat(nearest));
            for (int i = 1; i < Points.Count; i++)
            {
                Vector3 from = Flat(Points[i - 1].position);
                Vector3 along = Flat(Points[i].position) - from;
                float t = along.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(position - from, along) / along.sqrMagnitude) : 0f;
                float distance = Vector3.Distance(position, from + along * t);
                if (distance >= best) continue;
                best = distance;
                nearest = Vector3.Lerp(Points[i - 1].position, Points[i].position, t);
                segment = i - 1;
            }
            return best;
        }

        private static Vector3 Flat(Vector3 position)
        {
            return new Vector3(position.x, 0f, position.z);
        }

        /// <summary>
        /// An entity starts the route on its first point facing its second (with one point, facing
        /// the world's z axis).
        /// </summary>
        public Quaternion InitialRotation()
        {
            return Points.Count > 1 ? Quaternion.LookRotation(Points[1].position - Points[0].position) : Quaternion.identity;
        }

        /// <summary>
        /// The route creator is editing its points.
        /// </summary>
        [XmlIgnore]
        public bool EditionStatus { get; private set; }

        public void Edit()
        {
            EditionStatus = true;
        }

        /// <summary>
        /// A traffic route leaves the exercise; the user vehicle's route, which every exercise
        /// has, loses its points.
        /// </summary>
        public void Delete()
        {
            EditionStatus = false;
            if (Owner != null && Owner.TrafficRoutes.Remove(this)) return;
            Points.Clear();
        }
    }
}
