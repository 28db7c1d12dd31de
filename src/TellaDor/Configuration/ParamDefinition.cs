using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// An exercise parameter of the database and the values it can take.
    /// </summary>
    public class ParamDefinition
    {
        [XmlAttribute("id")]
        public string Id { get; set; }

        [XmlElement("Value")]
        public List<ExerciseParamValue> Values { get; set; } = new List<ExerciseParamValue>();

        public ExerciseParamValue GetValue(string value)
        {
            return Values.FirstOrDefault(v => v.Value == value);
        }
    }
}
