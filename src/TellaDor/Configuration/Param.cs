using System;
using System.Collections.Generic;

namespace TellaDor.Configuration
{
    /// <summary>
    /// A named exercise or product parameter: its value and the values it may take.
    /// </summary>
    [Serializable]
    public class Param
    {
        public string key;
        public string value;
        public List<string> values = new List<string>();

        public Param()
        {
        }

        public Param(string key, string value)
        {
            this.key = key;
            this.value = value;
        }
    }
}
