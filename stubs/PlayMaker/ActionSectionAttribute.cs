// Stand-in for PlayMaker's ActionSectionAttribute: a section heading in the editor (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ActionSectionAttribute : Attribute
    {
        public readonly string Section;

        public ActionSectionAttribute(string section) { Section = section; }
    }
}
