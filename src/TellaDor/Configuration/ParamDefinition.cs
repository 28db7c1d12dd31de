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

        /// <summary>The localisation key of the parameter's name.</summary>
        [XmlAttribute("title")]
        public string Title { get; set; }

        /// <summary>The menu group it belongs to (e.g. PracticeCategory, AmbientPresetCategory, UserCategory, or a vehicle one).</summary>
        [XmlAttribute("category")]
        public string Category { get; set; }

        [XmlElement("Value")]
        public List<ExerciseParamValue> Values { get; set; } = new List<ExerciseParamValue>();

        public ExerciseParamValue GetValue(string value)
        {
            return Values.FirstOrDefault(v => v.Value == value);
        }
    }
}
