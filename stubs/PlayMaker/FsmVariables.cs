// Stand-in for PlayMaker's FSM variables (stand-in, not the vendor's code).
using System;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmVariables
    {
        /// <summary>
        /// This starts empty, whereas PlayMaker fills its global variables from its globals asset.
        /// </summary>
        public static FsmVariables GlobalVariables { get; } = new FsmVariables();

        public List<NamedVariable> Variables = new List<NamedVariable>();

        public T Add<T>(string name) where T : NamedVariable, new()
        {
            var variable = new T { Name = name };
            Variables.Add(variable);
            return variable;
        }

        public NamedVariable Find(string name) => Variables.FirstOrDefault(v => v.Name == name);

        public FsmObject GetFsmObject(string name) => Variables.OfType<FsmObject>().FirstOrDefault(v => v.Name == name);
    }
}
