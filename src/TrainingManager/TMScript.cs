using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>
    /// A script attached to an exercise object, referenced by its file name.
    /// </summary>
    [System.Serializable]
    public class TMScript
    {
        [XmlAttribute("file")]
        public string FileName { get; set; }
    }
}
