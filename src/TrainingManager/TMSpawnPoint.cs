/*
 * Describes one spawn point stored in TmExercise.SpawnPoints. The initial attribute makes it a
 * candidate for GetInitialSpawnPoint, which returns the first such point in list order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using VehicleFactory;

namespace TrainingManager
{
    [System.Serializable]
    public class TMSpawnPoint
    {
        [XmlAttribute ("id")]
        public int Id { get; set; }
        [XmlAttribute ("name")]
        public string Name { get; set; }
        [XmlElement ("position")]
        public Vector3 Position { get; set; }
        [XmlElement ("angle")]
        public Vector3 Angle { get; set; }
        [XmlAttribute ("initial")]
        public bool InitialSpawnPoint { get; set; }
        [XmlAttribute ("enabled")]
        public bool Enabled { get; set; }
        /// <summary>
        /// Starts empty, and ModifySpawnPoint shares it by reference.
        /// </summary>
        [XmlArray("scripts"), XmlArrayItem("script", Type = typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
