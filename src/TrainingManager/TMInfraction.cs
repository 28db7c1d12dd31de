/*
 * An infraction entry pairing an id with a point value, both saved as attributes. The empty
 * constructor lets XmlSerializer create it.
 */
using System.Xml;
using System.Xml.Serialization;

namespace TrainingManager
{
    [System.Serializable]
    public class TMInfraction
    {
        [XmlAttribute("id")]
        public string Id { get; set; }
        [XmlAttribute("points")]
        public int Points { get; set; }

        public TMInfraction()
        { }
        public TMInfraction(string id, int points)
        {
            Id = id;
            Points = points;
        }
    }
}
