using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>
    /// An exercise locution: the text shown for an alias.
    /// </summary>
    [System.Serializable]
    public class TMText
    {
        [XmlAttribute("alias")]
        public string Alias { get; set; }
        [XmlAttribute("text")]
        public string Text { get; set; }
    }
}
