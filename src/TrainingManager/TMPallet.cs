/*
 * Describes one pallet for XML storage in TmExercise.Pallets. Its id, name, flags, type, weight
 * and shader type become attributes, position and angle become elements, and its scripts are
 * included. Type and ShaderType are plain ints with no mapping here.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMPallet
    {
        [XmlAttribute ("id")]
        public int Id { get; set; }
        [XmlAttribute ("name")]
        public string Name { get; set; }
        [XmlAttribute ("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute ("type")]
        public int Type { get; set; }
        /// <summary>
        /// XmlSerializer writes this float in culture-independent form.
        /// </summary>
        [XmlAttribute ("weight")]
        public float Weight { get; set; }
        [XmlAttribute ("shaderType")]
        public int ShaderType { get; set; }
        [XmlAttribute ("physics")]
        public bool Physics { get; set; }
        [XmlElement ("position")]
        public Vector3 Position { get; set; }
        [XmlElement ("angle")]
        public Vector3 Angle { get; set; }
        [XmlArray("scripts"), XmlArrayItem("script", Type = typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
