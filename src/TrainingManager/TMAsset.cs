/*
 * Describes one placed asset for XML storage in TmExercise.Assets. Identity and flags become
 * attributes, while position, angle and size become elements holding the Vector3's x, y and z
 * values. It derives from TMObject.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMAsset : TMObject
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("name")]
        public string Name { get; set; }
        [XmlAttribute("prefab")]
        public string Prefab { get; set; }

        [XmlAttribute("guid")]
        public string Guid { get; set; }
        [XmlElement("position")]
        public Vector3 Position { get; set; }
        [XmlElement("angle")]
        public Vector3 Angle { get; set; }
        [XmlElement("size")]
        public Vector3 Size { get; set; }
        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute("vertical")]
        public bool Vertical { get; set; }
        /// <summary>
        /// Stored as a plain int attribute, with no color conversion here.
        /// </summary>
        [XmlAttribute("color")]
        public int Color { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new asset can take scripts without a null check.
        /// </summary>
        [XmlArray("scripts"), XmlArrayItem("script", Type = typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
