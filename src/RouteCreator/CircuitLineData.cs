using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A circuit line's data: its name and id, colour and width, its nodes in the scene and the
    /// nodes' settings that are saved with the exercise.
    /// </summary>
    public class CircuitLineData
    {
        /// <summary>
        /// The line's nodes in order; a change marks them dirty until the floor path is rebuilt.
        /// </summary>
        public class Nodes : List<TmCircuitLineNode>
        {
            public bool IsDirty;

            public int nodeCount => Count;

            public void SetDirty() => IsDirty = true;
        }

        [XmlAttribute("id")]
        public int Id;
        [XmlAttribute("name")]
        public string Name;
        [XmlElement("color")]
        public Color LineColor = Color.white;
        [XmlAttribute("width")]
        public float LineWidth = 1f;
        [XmlArray("nodes"), XmlArrayItem("node")]
        public List<CircuitLineNodeSettings> nodeSettingsSerializable = new List<CircuitLineNodeSettings>();

        [XmlIgnore]
        public Nodes nodes = new Nodes();
    }
}
