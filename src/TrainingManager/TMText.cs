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
        /// <summary>
        /// "True" for a locution the editor may not rename or delete; absent otherwise.
        /// </summary>
        [XmlAttribute("locked")]
        public string Locked { get; set; }
    }
}
