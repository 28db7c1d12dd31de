using System.Collections.Generic;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// The exercise's results by key (e.g. RESULTS_SECURITY_ERROR, the count of security errors),
    /// read from the settings file's ResultsParameters.
    /// </summary>
    public class ResultsParamDB
    {
        [XmlElement("Param")]
        public List<BaseParam> Parameters { get; set; } = new List<BaseParam>();
    }
}
