/*
 * Has the same XML layout as TMAsset minus the color attribute. It is kept in
 * TmExercise.LogSimAssets and copied field by field by ModifyLogSimAsset.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace TrainingManager
{
    [System.Serializable]
    public class TMLogSimAsset : TMObject
    {
        [XmlAttribute ("id")]
        public int Id { get; set; }
        [XmlAttribute ("name")]
        public string Name { get; set; }
        [XmlAttribute ("prefab")]
        public string Prefab { get; set; }

        [XmlAttribute("guid")]
        public string Guid { get; set; }

        [XmlElement ("position")]
        public Vector3 Position { get; set; }
        [XmlElement ("angle")]
        public Vector3 Angle { get; set; }
        [XmlElement ("size")]
        public Vector3 Size { get; set; }
        [XmlAttribute ("enabled")]
        public bool Enabled { get; set; }
        [XmlAttribute("vertical")]
        public bool Vertical { get; set; }
        /// <summary>
        /// Starts empty. ModifyLogSimAsset makes source and destination share this list.
        /// </summary>
        [XmlArray("scripts"), XmlArrayItem("script", Type = typeof(TMScript))]
        public List<TMScript> Scripts { get; set; } = new List<TMScript>();
    }
}
