using System.Xml.Serialization;

namespace TrainingManager
{
    /// <summary>
    /// A script attached to an exercise item: the method it runs and the file that holds it.
    /// </summary>
    [System.Serializable]
    public class TMScript
    {
        [XmlAttribute("method")]
        public string MethodName { get; set; }
        [XmlAttribute("file")]
        public string FileName { get; set; }
        [XmlAttribute("folder")]
        public string Folder { get; set; }
    }
}
