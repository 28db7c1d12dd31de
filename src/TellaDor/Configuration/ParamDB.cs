using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise parameters that the simulator offers, looked up by id.
    /// </summary>
    public class ParamDB
    {
        [XmlElement("Param")]
        public List<ParamDefinition> Params { get; set; } = new List<ParamDefinition>();

        public ParamDefinition GetParamByID(string id)
        {
            return Params.FirstOrDefault(p => p.Id == id);
        }
    }
}
