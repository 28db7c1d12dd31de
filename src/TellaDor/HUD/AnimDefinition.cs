using System;

namespace TellaDor.HUD
{
    /// <summary>
    /// One named animation of the GUI manager's configuration.
    /// </summary>
    [Serializable]
    public class AnimDefinition : IAnimDefinition
    {
        public string name;
        public string prefix;
        public float seconds;
        public int min;
        public int max;

        public string spritePrefix => prefix;
        public float frameSeconds => seconds;
        public int minValue => min;
        public int maxValue => max;
    }
}
