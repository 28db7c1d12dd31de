using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor.Configuration
{
    /// <summary>
    /// Configuration read from the settings file: a Setting element per key, the exercise
    /// parameter database and the product's exercise templates.
    /// </summary>
    public class FileConfiguration : IConfiguration, IConfigurationSettings
    {
        public const string DefaultPath = "/configuration/settings.xml";

        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public ParamDB OriginalSimParametersDB { get; private set; } = new ParamDB();

        /// <summary>
        /// The exercise's results by key, the file's ResultsParameters.
        /// </summary>
        public ResultsParamDB ResultsParametersDB { get; private set; } = new ResultsParamDB();

        /// <summary>
        /// The product's exercise templates by id; ProductExercises lists their ids in the file's order.
        /// </summary>
        public Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get; } = new Dictionary<string, ExerciseTemplate>();
        public List<string> ProductExercises { get; } = new List<string>();

        /// <summary>
        /// The product's weathers: the values its exercises offer for WEATHER_TYPE.
        /// </summary>
        public List<string> ProductWeathers => OriginalSimParametersDB.GetParamByID("WEATHER_TYPE")?.Values.Select(v => v.Value).ToList() ?? new List<string>();

        public static FileConfiguration Load(string path)
        {
            var configuration = new FileConfiguration();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            XDocument document;
            using (var reader = XmlReader.Create(path, settings)) document = XDocument.Load(reader);
            foreach (var setting in document.Root.Elements("Setting"))
                configuration.values[(string)setting.Attribute("key")] = (string)setting.Attribute("value");
            var db = document.Root.Element("SimParameters");
            if (db != null)
            {
                var serializer = new XmlSerializer(typeof(ParamDB), new XmlRootAttribute("SimParameters"));
                using (var reader = db.CreateReader()) configuration.OriginalSimParametersDB = (ParamDB)serializer.Deserialize(reader);
            }
            var results = document.Root.Element("ResultsParameters");
            if (results != null)
            {
                var serializer = new XmlSerializer(typeof(ResultsParamDB), new XmlRootAttribute("ResultsParameters"));
                using (var reader = results.CreateReader()) configuration.ResultsParametersDB = (ResultsParamDB)serializer.Deserialize(reader);
            }
            var templates = document.Root.Element("ExerciseTemplates");
            if (templates != null)
            {
                var serializer = new XmlSerializer(typeof(ExerciseTemplate), new XmlRootAttribute("ExerciseTemplate"));
                foreach (var element in templates.Elements("ExerciseTemplate"))
                    using (var reader = element.CreateReader())
                    {
                        var template = (ExerciseTemplate)serializer.Deserialize(reader);
                        configuration.ExerciseTemplatesDB[template.Id] = template;
                        configuration.ProductExercises.Add(template.Id);
                    }
            }
            return configuration;
        }

        /// <summary>
        /// Overrides or adds a setting, as a command line argument would.
        /// </summary>
        public void SetValue(string key, string value)
        {
            values[key] = value;
        }

        public string GetValue(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// A missing key, or a value that does not convert to T, returns false and leaves the default.
        /// </summary>
        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            if (!values.TryGetValue(key, out var text) || text == null) return false;
            try
            {
                if (typeof(T) == typeof(bool)) value = (T)(object)(text == "1" || bool.Parse(text == "0" ? "false" : text));
                else value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public bool IsOtherSimulatorInstanceRunning
        {
            get
            {
                var current = Process.GetCurrentProcess();
                return Process.GetProcessesByName(current.ProcessName).Any(p => p.Id != current.Id);
            }
        }

        /// <summary>
        /// Setting assets live in the Resources folder "Settings".
        /// </summary>
        public T GetSetting<T>()
        {
            return Resources.LoadAll("Settings", typeof(T)).OfType<T>().FirstOrDefault();
        }
    }
}
