/*
 * Screen data asset for free practice, carrying a title, an exercise configuration and exercise
 * selections. The constructors that take a configuration throw on null, and no constructor sets
 * Exercises or FreeExercise.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace TellaDor
{
    public class FreePracticeScreenData : ScriptableObject
    {
        [XmlAttribute("title")]
        public string Title { get; set; }

        public IExerciseConfiguration ExerciseConfiguration { get; set; }
        public Exercises Exercises { get; set; }
        public FreeExercise FreeExercise { get; set; }

        public FreePracticeScreenData() { }

        /// <summary>
        /// Supplies the fixed title free_practice_title and leaves the null check to the
        /// two-argument constructor.
        /// </summary>
        public FreePracticeScreenData(IExerciseConfiguration exerciseConfiguration)
            : this("free_practice_title", exerciseConfiguration)
        { }

        public FreePracticeScreenData(string title, IExerciseConfiguration exerciseConfiguration)
        {
            this.Title = title;

            if (exerciseConfiguration != null)
            {
                this.ExerciseConfiguration = exerciseConfiguration;
            }
            else
            {
                throw new NullReferenceException("Initializing Teaching Plan Screen Data with null parameters");
            }
        }
    }
}
