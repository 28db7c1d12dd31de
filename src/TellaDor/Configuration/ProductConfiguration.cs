/*
 * Load turns the XML file into a list of bindings, and each binding's Bind registers its contract
 * type to its implementation type as one shared instance in a Zenject container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Zenject;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A product's extra bindings, read from its XML file: each names a contract type and the
    /// type that implements it.
    /// </summary>
    [XmlRoot("ProductConfiguration")]
    public class ProductConfiguration
    {
        [XmlElement("Binding")]
        public List<ProductBinding> bindings = new List<ProductBinding>();

        public static ProductConfiguration Load(string path)
        {
            var serializer = new XmlSerializer(typeof(ProductConfiguration));
            // DTDs are refused and no resolver is set, so the reader fetches no external entities.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            // Relative paths are taken from Application.dataPath, so "Config/p.xml" becomes
            // dataPath + "/Config/p.xml".
            var fullPath = Path.IsPathRooted(path) ? path : UnityEngine.Application.dataPath + "/" + path;
            using (var reader = XmlReader.Create(fullPath, settings))
                return (ProductConfiguration)serializer.Deserialize(reader);
        }
    }

    public class ProductBinding
    {
        [XmlAttribute("contract")]
        public string contract;

        [XmlAttribute("implementation")]
        public string implementation;

        public void Bind(DiContainer container)
        {
            container.Bind(FindType(contract)).To(FindType(implementation)).AsSingle();
        }

        private static Type FindType(string name)
        {
            // Without an assembly-qualified name, Type.GetType looks only in the calling assembly
            // and the core library.
            var type = Type.GetType(name);
            // A missing type throws with its name instead of reaching Bind as null.
            if (type == null) throw new TypeLoadException("Type [" + name + "] not found");
            return type;
        }
    }
}
