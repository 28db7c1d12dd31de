using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A route of the exercise, as the route creator draws it and its edit panel shows it: the
    /// user vehicle's route or a traffic route. It holds its points, how many entities run it
    /// (0 one, else many) and how often, their speed and what they do at its end (loop type 0
    /// disappear, 1 stay, 2 start again).
    /// </summary>
    [System.Serializable]
    public class Route : IRouteEditor
    {
        /// <summary>
        /// The routes the route belongs to; a traffic route leaves them when deleted.
        /// </summary>
        [XmlIgnore]
        public TellaDor.Services.TrainingManager.Routes Owner { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("loopType")]
        public int LoopType { get; set; }
        [XmlAttribute("amount")]
        public int Amount { get; set; }
        [XmlAttribute("frecuency")]
        public float Frecuency { get; set; }
        [XmlAttribute("speed")]
        public float Speed { get; set; }

        [XmlArray("points"), XmlArrayItem("point")]
        public List<Vector3> Points { get; set; } = new List<Vector3>();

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
