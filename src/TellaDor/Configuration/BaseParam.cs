using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A key and its value, read from an XML Param element.
    /// </summary>
    [Serializable]
    public class BaseParam
    {
        [XmlAttribute("key")]
        public string key;
        [XmlAttribute("value")]
        public string value;
    }
}
