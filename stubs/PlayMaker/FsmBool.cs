// Stand-in for PlayMaker's FsmBool: an FSM variable holding a bool (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmBool : NamedVariable
    {
        public bool Value;
    }
}
