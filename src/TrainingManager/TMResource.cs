using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>
    /// A resource of the exercise, identified by id and typed by an int code.
    /// </summary>
    [System.Serializable]
    public class TMResource
    {
        [XmlAttribute("id")]
        public int Id { get; set; }
        [XmlAttribute("type")]
        public int Type { get; set; }
    }
}
