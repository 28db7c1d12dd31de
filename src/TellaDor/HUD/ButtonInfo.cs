/*
 * Serializable data carried with HUD buttons: the names of sprites inside a named atlas, plus two
 * texts, Info and ExtendedInfo, that a summary panel reads when a button is announced. The base
 * class stores both texts as plain properties. Each subclass overrides only their getters, which
 * read its own fields instead.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    [Serializable]
    public class ButtonInfo
    {
        /// <summary>
        /// Name of the sprite atlas; the other string fields name sprites looked up inside that
        /// atlas.
        /// </summary>
        public string Atlas;
        public string Icon;
        public string MiniIcon;
        public string HeadBackground;
        public string TitleSeparator;
        public string FootBackground;

        public virtual string Info { get; set; }
        public virtual string ExtendedInfo { get; set; }
    }

    [Serializable]
    public class ButtonDescriptionInfo : ButtonInfo
    {
        public string Title;
        public string Description;

        /// <summary>
        /// Returns Title, so the heading comes from the serialized field rather than from any value
        /// set through the base property.
        /// </summary>
        public override string Info
        {
            get
            {
                return Title;
            }
        }

        public override string ExtendedInfo
        {
            get
            {
                return Description;
            }
        }
    }

    [Serializable]
    public class CourseInfo : ButtonInfo
    {
        public Text Name;
        /// <summary>
        /// Hidden from the inspector but still serialized, since the field stays public.
        /// </summary>
        [HideInInspector]
        public string ID;
        [HideInInspector]
        public string Description;
        [HideInInspector]
        public Exercises.Exercise[] Exercises;

        /// <summary>
        /// Reads whatever the Name label currently displays, so Name must be assigned before this
        /// is read.
        /// </summary>
        public override string Info
        {
            get
            {
                return Name.text;
            }
        }

        public override string ExtendedInfo
        {
            get
            {
                return Description;
            }
        }
    }

    [Serializable]
    public class ExerciseInfo : ButtonInfo
    {
        public string ID;
        public Text Name;
        public string Description;
        public Image Type;
        public Image NoPassedCalification;
        public Image PassedCalification;

        /// <summary>
        /// Like CourseInfo, the heading follows the live text of the Name label and the extended
        /// text comes from Description.
        /// </summary>
        public override string Info
        {
            get
            {
                return Name.text;
            }
        }

        public override string ExtendedInfo
        {
            get
            {
                return Description;
            }
        }
    }
}
