/*
 * Screen data asset that carries a title and the exercise configuration a configuration screen
 * works on. The constructors that take a configuration throw on null, while the parameterless one
 * leaves both the title and the configuration unset.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor
{
    public class ConfigurationScreenData : ScriptableObject
    {
        [XmlAttribute("title")]
        public string Title { get; set; }

        private IExerciseConfiguration _ExerciseConfiguration;

        public IExerciseConfiguration ExerciseConfiguration
        {
            get { return _ExerciseConfiguration; }
            set { _ExerciseConfiguration = value; }
        }

        public ConfigurationScreenData() { }

        /// <summary>
        /// Supplies the fixed title configuration_title and leaves the null check to the
        /// two-argument constructor.
        /// </summary>
        public ConfigurationScreenData(IExerciseConfiguration exerciseConfiguration)
            : this("configuration_title", exerciseConfiguration)
        { }

        public ConfigurationScreenData(string title, IExerciseConfiguration exerciseConfiguration)
        {
            this.Title = title;

            if (exerciseConfiguration != null)
            {
                this._ExerciseConfiguration = exerciseConfiguration;
            }
            else
            {
                throw new NullReferenceException("Initializing Teaching Plan Screen Data with null parameters");
            }
        }
    }
}
