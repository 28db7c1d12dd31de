// Stand-in for the MojoSharp scripting library's context: the smart objects and objectives the scripts see.
using System.Collections.Generic;
using MojoSharp.SmartObjects;

namespace MojoSharp.Context
{
    public class MojoContext
    {
        public List<SmartObject> SmartObjects { get; } = new List<SmartObject>();
        public Objectives Objectives { get; } = new Objectives();

        public void AddSmartObject(SmartObject smartObject) => SmartObjects.Add(smartObject);
    }
}
