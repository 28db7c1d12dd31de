// Stand-in for PlayMaker's FsmInt: an FSM variable holding an int (stand-in, not the vendor's code).
using System;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmInt : NamedVariable
    {
        public int Value;
    }
}
