/*
 * Reads a product's settings for one country into Param objects keyed by setting key: Load builds
 * the file path from the product and country names under the application's data folder and parses
 * it with DTD processing prohibited.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A product's settings for a country, read from its model file
    /// (<c>configuration/products/&lt;product&gt;_&lt;country&gt;.xml</c>, a Setting element per key as in
    /// the settings file).
    /// </summary>
    public class ProductModelFromFile
    {
        /// <summary>
        /// Each Param's values list stays empty here, because Load fills only its key and value.
        /// </summary>
        public Dictionary<string, Param> ProductConfigParameters { get; } = new Dictionary<string, Param>();

        public static ProductModelFromFile Load(string product, string country)
        {
            var model = new ProductModelFromFile();
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            XDocument document;
            using (var reader = XmlReader.Create(Application.dataPath + "/configuration/products/" + product + "_" + country + ".xml", settings))
                document = XDocument.Load(reader);
            foreach (var setting in document.Root.Elements("Setting"))
            {
                var param = new Param { key = (string)setting.Attribute("key"), value = (string)setting.Attribute("value") };
                // A key repeated in the file keeps the last element's value, and a Setting without
                // a value attribute stores null.
                model.ProductConfigParameters[param.key] = param;
            }
            return model;
        }
    }
}
