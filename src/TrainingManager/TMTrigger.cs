/*
 * Describes one trigger stored in TmExercise.Triggers. Id, name, flags and halo type become
 * attributes, and position, angle and size become Vector3 elements. HaloType is a plain int with
 * no mapping here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMTrigger
    {
        [XmlAttribute ("id")]
        public int Id { get; set; }
        [XmlAttribute ("name")]
        public string Name { get; set; }
        [XmlElement ("position")]
        public Vector3 Position { get; set; }
        [XmlElement ("angle")]
        public Vector3 Angle { get; set; }
        [XmlElement ("size")]
        public Vector3 Size { get; set; }
        [XmlAttribute ("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute ("visible")]
        public bool Visible { get; set; }
        [XmlAttribute ("haloType")]
        public int HaloType { get; set; }
        /// <summary>
        /// Starts empty, so scripts can be added without a null check.
        /// </summary>
        [XmlArray("scripts"), XmlArrayItem("script", Type = typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
