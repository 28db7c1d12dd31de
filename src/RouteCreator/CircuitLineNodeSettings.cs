using System.Xml.Serialization;
using UnityEngine;

namespace RouteCreator
{
    /// <summary>
    /// A circuit line node as the exercise saves it.
    /// </summary>
    public class CircuitLineNodeSettings
    {
        [XmlAttribute("id")]
        public int Id;
        [XmlAttribute("line")]
        public int BelongingLineId;
        [XmlElement("position")]
        public Vector3 Nodepos;
        [XmlAttribute("rendered")]
        public bool IsPartOfLineRenderPath = true;
    }
}
