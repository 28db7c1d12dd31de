// Stand-in for PlayMaker's ActionCategoryAttribute: the editor category of an action (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        public readonly string Category;

        public ActionCategoryAttribute(string category) { Category = category; }
    }
}
