/*
 * Abstract ScriptableObject base for the environment modifiers. It stores the serialized modifier
 * type, which the subclasses set in their constructors and return from ModifierType, plus an
 * editable preset id.
 */
using Assets.tellador.CommonTools.Utils;
using System;
using System.CodeDom.Compiler;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    public abstract class ModifierEnvironment : ScriptableObject, IModifierEnvironment
    {
        public abstract EnvironmentParams.TModifiers ModifierType { get; }
        public string ConfigurationId { get => _configurationId; set => _configurationId = value; }

        [SerializeField]
        protected EnvironmentParams.TModifiers _modifierType;
        [SerializeField]
        [Tooltip("Id del preset")]
        protected string _configurationId;
    }
}
