using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// One selectable value of an exercise parameter, with the scenario flags read by the installers.
    /// </summary>
    public class ExerciseParamValue
    {
        [XmlAttribute("value")]
        public string Value { get; set; }

        [XmlAttribute("title")]
        public string Title { get; set; }

        /// <summary>The sprite the value is shown with, in the common atlas.</summary>
        [XmlAttribute("icon")]
        public string Icon { get; set; }

        /// <summary>The localisation key the value is shown as.</summary>
        [XmlAttribute("showValueAs")]
        public string ShowValueAs { get; set; }

        /// <summary>"1" for a weather that has an intensity.</summary>
        [XmlAttribute("hasIntensity")]
        public string HasIntensity { get; set; }

        [XmlAttribute("debugEnvironment")]
        public string DebugEnvironment { get; set; }

        /// <summary>"1" for a scenario with loadable dumpers; a value that does not say has none.</summary>
        [XmlAttribute("hasLoadableDumpers")]
        public string HasLoadableDumpers { get; set; } = "0";

        [XmlAttribute("hasTraffic")]
        public string HasTraffic { get; set; }

        [XmlAttribute("hasTrafficLanes")]
        public string HasTrafficLanes { get; set; }

        [XmlAttribute("hasCrossingEntities")]
        public string HasCrossingEntities { get; set; }

        /// <summary>"1" for a scenario with a level crossing's train rail.</summary>
        [XmlAttribute("hasTrainRail")]
        public string HasTrainRail { get; set; } = "0";
    }
}
