// Stand-in for agx.PropertyContainer of the native physics library: named integer properties of an object (engine stand-in).
using System.Collections.Generic;

namespace agx
{
    public class PropertyContainer
    {
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public bool hasPropertyInt(string name) => ints.ContainsKey(name);

        public void setPropertyInt(string name, int value) => ints[name] = value;
    }
}
