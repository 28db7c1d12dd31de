/*
 * Describes an exercise setup for both Unity serialization and XmlSerializer: identity, title,
 * description, session time, scenery, a parameter list and an embedded training-manager exercise.
 * Parameters are stored in a list field that Unity serializes, while XML sees them through an
 * array property that copies the list out and back in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using TellaDor.Configuration;
using System.Xml;
using TrainingManager;


namespace TellaDor
{
    [System.Serializable]
    public class BaseExerciseConfiguration : IBaseExerciseConfiguration
    {
        public const string DEFAULT_EXERCISE_DURATION = "1800";
        public const int DEFAULT_EXERCISE_DURATION_INT = 1800;

        #region scenario properties
        [SerializeField]
        protected string _Scenery;
        #endregion

        [SerializeField]
        protected List<Param> _parameters;
        private TmExercise _tmExercise;

        public BaseExerciseConfiguration()
        {
            _parameters = new List<Param>();
            _tmExercise = new TmExercise();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the parameter list exists before the
        /// identifying fields are set.
        /// </summary>
        public BaseExerciseConfiguration(string id, string title, string description) : this()
        {
            this.Id = id;
            this.Title = title;
            this.Description = description;
            this._tmExercise = new TmExercise();
        }

        #region properties
        [XmlAttribute("id")]
        public virtual string Id { get; set; }

        [XmlAttribute("title")]
        public virtual string Title { get; set; }

        [XmlAttribute("description")]
        public virtual string Description { get; set; }

        [XmlAttribute("sessionTime")]
        public virtual int ExerciseTime { get; set; }

        [XmlAttribute("scenery")]
        public virtual string Scenery
        {
            get { return _Scenery; }
            set { _Scenery = value; }
        }

        [XmlArrayItem("parameter")]
        public virtual Param[] Parameters
        {
            // ToArray builds a new array on each read, so replacing entries in the returned array
            // leaves the stored list unchanged.
            get { return _parameters.ToArray(); }
            // Copies the incoming array into a new list; a null array makes ToList throw.
            set { this._parameters = value.ToList(); }
        }

        [XmlElement(Type = typeof(TmExercise))]
        public virtual TmExercise TrainingManagerExercise
        {
            get { return _tmExercise; }
            set { this._tmExercise = value; }
        }

        #endregion
    }
}
