// Stand-in for PlayMaker's NamedVariable: the base of the FSM variables; a field whose Name names an FSM variable is bound to it (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public abstract class NamedVariable
    {
        public string Name;
    }
}
