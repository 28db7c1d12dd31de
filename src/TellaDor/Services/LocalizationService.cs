/*
 * Reads the configured language's texts from an XML file under the application's data folder into
 * a key-to-text table when global initialization runs, then marks the service ready and raises the
 * ready event. Get answers from that table, so before initialization, or when the file is missing,
 * every key comes back unchanged. GetSetting instead picks a country-specific asset through the
 * configuration's LocalizationDataSetting.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Texts of the configured language, read from configuration/localization/&lt;language&gt;.xml;
    /// a key without a text is returned as it is.
    /// </summary>
    public class LocalizationService : ILocalizationService, IGlobalService
    {
        private readonly IConfiguration configuration;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public LocalizationService(IConfiguration configuration)
        {
            this.configuration = configuration;
        }

        public void GlobalInitialization()
        {
            configuration.TryGetValue("Configuration_Language", out string language);
            var path = Application.dataPath + "/configuration/localization/" + language + ".xml";
            if (File.Exists(path))
            {
                // DTDs are refused and no resolver is set, so loading the file reads nothing
                // outside it.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                // A later Text element with the same key replaces an earlier one; an element
                // without a key attribute gives a null key, which the dictionary indexer rejects
                // by throwing.
                using (var reader = XmlReader.Create(path, settings))
                    foreach (var text in XDocument.Load(reader).Root.Elements("Text"))
                        texts[(string)text.Attribute("key")] = text.Value;
            }
            // Reached with an empty table when the file does not exist, so the service still
            // reports ready.
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        /// <summary>
        /// The setting of type T for the country in Configuration_Country (DEFAULT when unset or
        /// unknown), from the LocalizationDataSetting asset; null when there is none.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            var setting = configuration.GetSetting<LocalizationDataSetting>();
            if (setting == null) return null;
            configuration.TryGetValue("Configuration_Country", out string country);
            // Case is ignored; a null, empty or unmatched country falls back to DEFAULT.
            if (!System.Enum.TryParse(country, true, out LocalizationParams.TLocalization localization))
                localization = LocalizationParams.TLocalization.DEFAULT;
            return setting.GetSetting<T>(localization);
        }

        public string Get(string key)
        {
            // A null key returns null.
            return key != null && texts.TryGetValue(key, out var text) ? text : key;
        }
    }
}
