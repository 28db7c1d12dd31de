// Stand-in for PlayMaker's RequiredFieldAttribute: marks a field the editor requires (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class RequiredFieldAttribute : Attribute
    {
    }
}
