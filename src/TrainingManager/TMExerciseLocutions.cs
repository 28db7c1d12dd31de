/*
 * Keeps an exercise's locutions, each a TMText keyed by Alias, and turns them into XML. Init runs
 * from the injected constructor and creates the empty list that every other method works on.
 * Lookups and removal by alias go through GetLocution, which returns the first match. SaveFile and
 * ToXml serialize the whole object, with the list under a locutions element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using VehicleFactory;
using Zenject;

namespace TrainingManager
{
    public partial class TMExerciseLocutions : IDisposable
    {
        [Inject]
        public TMExerciseLocutions()
        {
            Init();
        }
        public void Init()
        {
            Locutions = new List<TMText>();
        }
        public bool LoadExercise(string path)
        {
            return false;
        }
        public bool AddLocution(TMText locution)
        {
            return this.Locutions.AddWithCheck(locution);
        }
        public bool RemoveLocution(TMText locution)
        {
            return this.Locutions.RemoveWithCheck(locution);
        }
        /// <summary>
        /// When no alias matches, GetLocution gives null, and List.Remove(null) returns false
        /// unless the list holds a null entry.
        /// </summary>
        public bool RemoveLocution(string alias)
        {
            return Locutions.Remove(GetLocution(alias));
        }
        /// <summary>
        /// Replaces by alias. The old entry, if any, is removed first, and then the given one goes
        /// through AddLocution; both results are ignored.
        /// </summary>
        public void ModifyLocution(TMText locution)
        {
            RemoveLocution(locution.Alias);
            AddLocution(locution);
        }
        public TMText GetLocution(string alias)
        {
            TMText locution = null;
            for (int i = 0; i < Locutions.Count && locution == null; i++)
            {
                if (Locutions[i].Alias == alias)
                    locution = Locutions[i];
            }
            return locution;
        }
        /// <summary>
        /// Builds alias-to-text pairs in list order. Dictionary.Add throws ArgumentException when
        /// two locutions share an alias, and ArgumentNullException for a null alias.
        /// </summary>
        public Dictionary<string, string> GetLocutionsDictionary()
        {
            var dict = new Dictionary<string, string>();
            foreach (var locution in Locutions)
            {
                dict.Add(locution.Alias, locution.Text);
            }
            return dict;
        }
    }
    public partial class TMExerciseLocutions : IDisposable
    {
        [XmlArray("locutions"), XmlArrayItem("locution")]
        public List<TMText> Locutions { get; set; }
 
        /// <summary>
        /// Afterwards Locutions is null, so GetLocution, GetLocutionsDictionary and a second
        /// Dispose throw NullReferenceException until Init runs again.
        /// </summary>
        public void Dispose()
        {
            Locutions.Clear();
            Locutions = null;
        }

        public static void SaveFile(TMExerciseLocutions db, string configFilePath)
        {
            // The file is deleted first because OpenOrCreate does not truncate. Without the
            // delete, a shorter new document would leave old trailing bytes.
            if (System.IO.File.Exists(configFilePath))
                System.IO.File.Delete(configFilePath);

            System.IO.FileStream stream = new System.IO.FileStream(configFilePath, System.IO.FileMode.OpenOrCreate);
            XmlSerializer xs = new XmlSerializer(typeof(TMExerciseLocutions));
            xs.Serialize(stream, db);
            stream.Flush();
            stream.Close();
        }

        public static string ToXml(TMExerciseLocutions exerciseLocutions)
        {
            // Because StringWriter reports UTF-16, the XML declaration in the returned string
            // names utf-16.
            var xmlserializer = new XmlSerializer(exerciseLocutions.GetType());

            using (var stringWriter = new System.IO.StringWriter())
            {
                xmlserializer.Serialize(stringWriter, exerciseLocutions);
                return stringWriter.ToString();
            }
        }
    }
}
