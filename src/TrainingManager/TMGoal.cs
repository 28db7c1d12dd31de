/*
 * A goal entry keyed by alias with a repetition count. Only those two are saved as attributes,
 * because Text is excluded from XML.
 */
using System.Xml;
using System.Xml.Serialization;

namespace TrainingManager
{
    [System.Serializable]
    public class TMGoal
    {
        [XmlAttribute("alias")]
        public string Alias;
        [XmlIgnore]
        public string Text;
        [XmlAttribute("repetitions")]
        public int Repetitions { get; set; }
        public TMGoal()
        { }
        public TMGoal(string goalAlias, int goalRepetitions)
        {
            Alias = goalAlias;
            Repetitions = goalRepetitions;
        }
    }
}
