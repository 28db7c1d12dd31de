// Stand-in for PlayMaker's TooltipAttribute: an editor tooltip (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TooltipAttribute : Attribute
    {
        public readonly string Text;

        public TooltipAttribute(string text) { Text = text; }
    }
}
