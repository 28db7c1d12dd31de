// Stand-in for PlayMaker's UIHintAttribute: how the editor shows a field (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UIHintAttribute : Attribute
    {
        public readonly UIHint Hint;

        public UIHintAttribute(UIHint hint) { Hint = hint; }
    }
}
